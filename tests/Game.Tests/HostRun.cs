using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    // Starts the game as `dotnet run --project host` does, in its own process, with an answers
    // folder and a data folder of the test's own, and sends the commands on standard input.
    public sealed class HostRun : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public HostRun()
        {
            CopyDirectory(Path.Combine(AppContext.BaseDirectory, "answers"), Answers);
            Directory.CreateDirectory(Data);
        }

        public string Answers
        {
            get { return Path.Combine(Folder, "answers"); }
        }

        public string Data
        {
            get { return Path.Combine(Folder, "data"); }
        }

        // Writes an answer file (path relative to the answers folder).
        public HostRun Answer(string path, string json)
        {
            string file = Path.Combine(Answers, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
            return this;
        }

        // The scene that the host loads instead of the launch scene (its command line argument).
        public string Scene;

        // Settings of the run (environment variables such as CONTENT_ROOT or SYSTEM_LANGUAGE).
        public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

        public string Run(params string[] commands)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + Scene)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = Folder,
            };
            start.Environment["STUB_ANSWERS"] = Answers;
            start.Environment["PERSISTENT_DATA_PATH"] = Data;
            foreach (KeyValuePair<string, string> setting in Settings)
            {
                start.Environment[setting.Key] = setting.Value;
            }
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(string.Join("\n", commands) + "\n");
                process.StandardInput.Close();
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }

        // What one command printed, the first run of it at or after from.
        public static string Section(string output, string command, int from = 0)
        {
            int start = output.IndexOf("> " + command, from);
            int end = output.IndexOf("\n> ", start + 1);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
