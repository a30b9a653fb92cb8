// Stand-in for UnityEngine.Debug: one console line per message, warnings and errors prefixed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
            Console.Out.Flush();
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogException(Exception exception)
        {
            string[] frames = (exception.StackTrace ?? "").Split('\n');
            string at = string.Join(" |", frames, 0, Math.Min(3, frames.Length)).Replace("\r", "");
            Write("[Error] ", exception.GetType().FullName + ": " + exception.Message + " |" + at);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray in the Scene view of the
        /// editor for the given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }
}
