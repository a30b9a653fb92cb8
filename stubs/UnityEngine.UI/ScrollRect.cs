// Stand-in for Unity's ScrollRect: holds the scroll directions and normalized position; nothing scrolls by itself.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 mNormalizedPosition = new Vector2(0f, 1f);
        private ScrollRectEvent mOnValueChanged = new ScrollRectEvent();
        public bool vertical = true;

        public Vector2 normalizedPosition
        {
            get { return mNormalizedPosition; }
            set
            {
                if (mNormalizedPosition == value)
                {
                    return;
                }
                mNormalizedPosition = value;
                // Raised at once here; Unity raises it in LateUpdate after the content has moved,
                // and here nothing moves.
                mOnValueChanged.Invoke(value);
            }
        }

        public float verticalNormalizedPosition
        {
            get { return mNormalizedPosition.y; }
            set { normalizedPosition = new Vector2(mNormalizedPosition.x, value); }
        }
    }
}
