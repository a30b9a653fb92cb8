// Stand-in for UnityEngine.RectTransform: anchored position (kept as the local x/y), size, anchors, pivot and rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 mSizeDelta = new Vector2(100f, 100f);
        internal Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 mPivot = new Vector2(0.5f, 0.5f);

        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(mLocalPosition.x, mLocalPosition.y); }
            set { mLocalPosition = new Vector3(value.x, value.y, mLocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            get { return mAnchorMin; }
            set { mAnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return mAnchorMax; }
            set { mAnchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return mPivot; }
            set { mPivot = value; }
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

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            RectTransform p = mParent as RectTransform;
            Vector2 ps = p == null ? new Vector2(Screen.width, Screen.height) : p.Size;
            int i = (int)axis;
            float span = (mAnchorMax - mAnchorMin)[i] * ps[i];
            Vector2 sd = mSizeDelta;
            sd[i] = size - span;
            mSizeDelta = sd;
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
