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

        public static bool GetKeyDown(KeyCode key)
        {
            return sPressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sPressed.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return sPressed.Contains(key);
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122
    }
}
