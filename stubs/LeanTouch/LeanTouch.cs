// Replacement for Lean Touch's LeanTouch: finger events that the host's input raises frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTouch : MonoBehaviour
    {
        // A release within TapThreshold seconds of the press is a tap, or a swipe when the finger
        // moved at least SwipeThreshold pixels.
        public const float TapThreshold = 0.2f;
        public const float SwipeThreshold = 50f;

        /// <summary>
        /// Filled only by SimulateTap and SimulateSwipe; unlike Lean Touch, this stub never reads
        /// touch or mouse input.
        /// </summary>
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerSet;
        public static event Action<LeanFinger> OnFingerUp;
        public static event Action<LeanFinger> OnFingerTap;
        public static event Action<LeanFinger> OnFingerSwipe;

        // Scripted gestures: each is the finger's screen position for each frame it is held.
        private static readonly Queue<List<Vector2>> sPending = new Queue<List<Vector2>>();
        private static List<Vector2> sCurrent;
        private static int sFrame;
        private static LeanFinger sFinger;
        private static bool sHooked;

        public static List<LeanFinger> GetFingers(bool ignoreStartedOverGui = false, bool ignoreIsOverGui = false, int requiredFingerCount = 0)
        {
            List<LeanFinger> fingers = new List<LeanFinger>();
            foreach (LeanFinger f in Fingers)
            {
                if ((ignoreStartedOverGui && f.StartedOverGui) || (ignoreIsOverGui && f.IsOverGui))
                {
                    continue;
                }
                fingers.Add(f);
            }
            if (requiredFingerCount > 0 && fingers.Count != requiredFingerCount)
            {
                fingers.Clear();
            }
            return fingers;
        }

        // Press at the position, release on the next frame: OnFingerDown, OnFingerSet, OnFingerUp, OnFingerTap.
        public static void SimulateTap(Vector2 screenPosition)
        {
            Enqueue(new List<Vector2> { screenPosition });
        }

        // Press at from, move to to over 3 frames, release: ..., OnFingerUp, OnFingerSwipe.
        public static void SimulateSwipe(Vector2 from, Vector2 to)
        {
            List<Vector2> path = new List<Vector2>();
            for (int i = 0; i <= 3; i++)
            {
                path.Add(from + (to - from) * (i / 3f));
            }
            Enqueue(path);
        }

        private static void Enqueue(List<Vector2> path)
        {
            if (!sHooked)
            {
                sHooked = true;
                StubRuntime.BeforeUpdate += Advance;
            }
            sPending.Enqueue(path);
        }

        private static void Advance()
        {
            if (sFinger != null && sFinger.Up)
            {
                Fingers.Remove(sFinger);
                sFinger = null;
            }
            if (sCurrent == null)
            {
                if (sPending.Count == 0)
                {
                    return;
                }
                sCurrent = sPending.Dequeue();
                sFrame = 0;
                sFinger = new LeanFinger();
                sFinger.StartScreenPosition = sFinger.LastScreenPosition = sFinger.ScreenPosition = sCurrent[0];
                Fingers.Add(sFinger);
            }
            else
            {
                sFinger.Age += Time.unscaledDeltaTime;
            }

            LeanFinger f = sFinger;
            f.LastSet = f.Set;
            f.LastScreenPosition = f.ScreenPosition;
            if (sFrame < sCurrent.Count)
            {
                f.Set = true;
                f.ScreenPosition = sCurrent[sFrame];
                sFrame++;
                if (f.Down)
                {
                    Raise(OnFingerDown, f);
                }
                Raise(OnFingerSet, f);
                return;
            }

            f.Set = false;
            sCurrent = null;
            Raise(OnFingerUp, f);
            if (f.Age <= TapThreshold)
            {
                if (f.SwipeScreenDelta.magnitude >= SwipeThreshold)
                {
                    f.Swipe = true;
                    Raise(OnFingerSwipe, f);
                }
                else
                {
                    f.Tap = true;
                    // TapCount is always 1 here, while Lean Touch counts quick repeated taps on
                    // the same spot.
                    f.TapCount = 1;
                    Raise(OnFingerTap, f);
                }
            }
        }

        private static void Raise(Action<LeanFinger> handler, LeanFinger finger)
        {
            if (handler != null)
            {
                handler(finger);
            }
        }
    }
}
