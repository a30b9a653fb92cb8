// Stand-in for UnityEngine.Screen: a portrait 1080x1920 phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
