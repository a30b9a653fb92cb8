// Stand-in for UnityEngine.RectTransform: anchored position (kept as the local x/y), size, anchors, pivot and rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 mSizeDelta = new Vector2(100f, 100f);
        internal Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 mPivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Unity measures this from the anchor reference point inside the parent rect. This stub
        /// instead reads and writes the local x and y directly, so it ignores the anchors and the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(mLocalPosition.x, mLocalPosition.y); }
            set { mLocalPosition = new Vector3(value.x, value.y, mLocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        private Vector2 Size
        {
            get
            {
                RectTransform p = mParent as RectTransform;
                Vector2 ps = p == null ? new Vector2(Screen.width, Screen.height) : p.Size;
                Vector2 span = mAnchorMax - mAnchorMin;
                return new Vector2(ps.x * span.x + mSizeDelta.x, ps.y * span.y + mSizeDelta.y);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-mPivot.x * s.x, -mPivot.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(mSizeDelta, mPivot); }
            set
            {
                Vector2 max = offsetMax;
                SetOffsets(value, max);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(mSizeDelta, Vector2.one - mPivot); }
            set
            {
                Vector2 min = offsetMin;
                SetOffsets(min, value);
            }
        }

        private void SetOffsets(Vector2 min, Vector2 max)
        {
            mSizeDelta = max - min;
            anchoredPosition = min + Vector2.Scale(mSizeDelta, mPivot);
        }
    }
}
