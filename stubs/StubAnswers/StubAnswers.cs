// Stand-in support: reads the answers of the stand-in servers (GameSparks, Facebook, Remote Config,
// IronSource) from the folder named by STUB_ANSWERS (default: answers/ beside the program).
// A file holds one answer, or an array of answers given in turn, the last one repeating.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServers
{
    public static class StubAnswers
    {
        static readonly Dictionary<string, int> mTurns = new Dictionary<string, int>();

        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("STUB_ANSWERS");
                return string.IsNullOrEmpty(folder) ? Path.Combine(AppContext.BaseDirectory, "answers") : folder;
            }
        }

        // The next answer of the file (relative to the folder), or null when there is no file.
        public static JToken Next(string relativePath)
        {
            string path = Path.Combine(Folder, relativePath);
            if (!File.Exists(path))
                return null;
            JToken token;
            using (JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None })
            {
                token = JToken.ReadFrom(reader);
            }
            if (token.Type != JTokenType.Array)
                return token;
            JArray answers = (JArray)token;
            if (answers.Count == 0)
                return null;
            string key = Path.GetFullPath(path);
            int turn;
            mTurns.TryGetValue(key, out turn);
            mTurns[key] = turn + 1;
            return answers[Math.Min(turn, answers.Count - 1)];
        }
    }
}
