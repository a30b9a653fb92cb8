// Replacement for Lean Touch's LeanScreenDepth: screen points to world points at a fixed distance from the camera.
using System;
using UnityEngine;

namespace Lean.Touch
{
    [Serializable]
    public struct LeanScreenDepth
    {
        public float Distance;

        public Vector3 ConvertDelta(Vector2 lastScreenPoint, Vector2 screenPoint, Camera camera = null, GameObject gameObject = null)
        {
            if (camera == null)
            {
                camera = Camera.main;
            }
            if (camera == null)
            {
                return Vector3.zero;
            }
            // An unset Distance uses Lean's default of 10 units in front of the camera.
            float distance = Distance != 0f ? Distance : 10f;
            Vector3 last = camera.ScreenToWorldPoint(new Vector3(lastScreenPoint.x, lastScreenPoint.y, distance));
            Vector3 now = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, distance));
            return now - last;
        }
    }
}
