// Replacement for Lean Touch's LeanFinger: one finger (or mouse) touching the screen.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public float Age;
        public bool Set;
        public bool LastSet;
        public bool Tap;
        public int TapCount;
        public bool Swipe;
        public bool StartedOverGui;
        public bool IsOverGui;
        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        public bool Down
        {
            get { return Set && !LastSet; }
        }

        public bool Up
        {
            get { return !Set && LastSet; }
        }

        public Vector2 SwipeScreenDelta
        {
            get { return ScreenPosition - StartScreenPosition; }
        }
    }
}
