// Stand-in for UnityEngine.Input: no device; the host presses keys with SimulateKeyDown (down and up within the next frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> sQueued = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>();

        public static void SimulateKeyDown(KeyCode key)
        {
            sQueued.Add(key);
        }

        internal static void NextFrame()
        {
            sPressed.Clear();
            sPressed.UnionWith(sQueued);
            sQueued.Clear();
        }

        internal static void ResetInput()
        {
            sQueued.Clear();
            sPressed.Clear();
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sPressed.Contains(key);
        }

        public static int touchCount
        {
            // Always 0 in this stub because no device is read, unlike Unity, which gives the
            // number of touches in the current frame.
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began
    }

    public enum KeyCode
    {
        A = 97,
        D = 100,
        F = 102,
        G = 103,
        L = 108,
        M = 109,
        P = 112,
        R = 114,
        S = 115,
        U = 117
    }
}
