// Stand-in for UnityEngine.SystemInfo: a fixed Android device; the id comes from the DEVICE_ID setting.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "device-0001" : id;
            }
        }

        /// <summary>
        /// Fixed at 4096 MB in this stub, unlike Unity, which reports the device's real memory.
        /// </summary>
        public static int systemMemorySize
        {
            get { return 4096; }
        }

        public static string operatingSystem
        {
            get { return "Android OS 10 / API-29 (QP1A.190711.020)"; }
        }

        public static bool supportsImageEffects
        {
            get { return true; }
        }
    }
}
