// The game's scenes, built in code as Unity would load them.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public const string Launch = "Launch";

        public static bool Build(string name)
        {
            switch (name)
            {
                case Launch:
                    BuildLaunch();
                    return true;
                default:
                    return false;
            }
        }

        static void BuildLaunch()
        {
        }
    }
}
