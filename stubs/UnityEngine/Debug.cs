// Stand-in for UnityEngine.Debug: one console line per message, warnings and errors prefixed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        private static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
            Console.Out.Flush();
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void Log(object message, Object context)
        {
            Write("", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("[Warning] ", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("[Warning] ", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("[Error] ", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("[Error] ", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            string[] frames = (exception.StackTrace ?? "").Split('\n');
            string at = string.Join(" |", frames, 0, Math.Min(3, frames.Length)).Replace("\r", "");
            Write("[Error] ", exception.GetType().FullName + ": " + exception.Message + " |" + at);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }
    }
}
