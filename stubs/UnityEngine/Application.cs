// Stand-in for UnityEngine.Application: paths from the settings (environment), Android player, Quit/OpenURL logged.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                {
                    p = Path.Combine(Path.GetTempPath(), "restaurant-game");
                }
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("STREAMING_ASSETS_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : p;
            }
        }

        /// <summary>
        /// These three values are fixed here; Unity takes them from the build.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        public static string unityVersion
        {
            get { return "2018.4.0f1"; }
        }

        public static string identifier
        {
            get { return "com.restaurant.game"; }
        }

        public static RuntimePlatform platform
        {
            // Always Android here, whatever the host runs on.
            get { return RuntimePlatform.Android; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        // The device's language: the SYSTEM_LANGUAGE setting (a SystemLanguage name), English by default.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out language) ? language : SystemLanguage.English;
            }
        }

        public static void Quit()
        {
            // Only logs: the stub keeps running, where a Unity player would quit.
            Console.Out.WriteLine("[Application] Quit");
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[Application] OpenURL " + url);
        }
    }
}
