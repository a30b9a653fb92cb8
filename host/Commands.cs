// The host's commands (DESIGN.md, "The host").
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Commands
    {
        public static void Run(string line)
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "wait":
                    StubRuntime.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "help":
                    Console.WriteLine("commands: tap <button>, hold <button> <s>, swipe left|right|up|down, key <KeyCode>, push <file>, wait <s>, state, help, quit");
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
    }
}
