// Replacement for Lean Touch's LeanGesture: values computed from a set of fingers.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public static class LeanGesture
    {
        public static Vector2 GetScreenCenter(List<LeanFinger> fingers)
        {
            return Center(fingers, false);
        }

        public static Vector2 GetLastScreenCenter(List<LeanFinger> fingers)
        {
            return Center(fingers, true);
        }

        private static Vector2 Center(List<LeanFinger> fingers, bool last)
        {
            Vector2 sum = Vector2.zero;
            if (fingers == null || fingers.Count == 0)
            {
                return sum;
            }
            foreach (LeanFinger f in fingers)
            {
                sum += last ? f.LastScreenPosition : f.ScreenPosition;
            }
            return sum / fingers.Count;
        }
    }
}
