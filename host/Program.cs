// The example that does Unity's part: loads the launch scene, runs frames until the game settles,
// then reads the player's commands from standard input (DESIGN.md, "The host").
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        // An argument names the scene to load instead of the launch scene (a test scene).
        public static int Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : Scenes.Launch);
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
                try
                {
                    Commands.Run(line);
                }
                catch (Exception e)
                {
                    // Unity logs an exception of an input handler and goes on.
                    Debug.LogException(e);
                }
            }
            return 0;
        }

        // Loads the launch scene (or the given one) and runs the start-up. The carnival, which reads
        // the player's profile, is loaded after the launch scene's login, where "Gameplay" would be.
        public static void Start(string scene = Scenes.Launch)
        {
            StubRuntime.SceneBuilder = name => Scenes.Build(scene == Scenes.Carnival && name == Scenes.Gameplay ? scene : name);
            CameraController._AfterCameraSuccessfullyMoved += screen => Console.WriteLine("[Screen] " + screen);
            SceneManager.LoadScene(scene == Scenes.Carnival ? Scenes.Launch : scene);
            RunUntilIdle(StartSeconds);
        }

        // Frames run until the game has settled: a few seconds of game time.
        public static void RunUntilIdle(float seconds = 2f)
        {
            StubRuntime.RunSeconds(seconds);
        }

        const float StartSeconds = 6f;
    }
}
