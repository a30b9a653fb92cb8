// The example that does Unity's part: loads the launch scene, runs frames, then reads commands.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            StubRuntime.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene(Scenes.Launch);
            RunUntilIdle();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }
                Console.WriteLine("> " + line);
                Commands.Run(line);
            }
            return 0;
        }

        // Frames run until the game has had time to settle.
        public static void RunUntilIdle()
        {
            StubRuntime.RunSeconds(5f);
        }
    }
}
