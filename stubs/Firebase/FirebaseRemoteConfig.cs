// Stand-in for Firebase Remote Config: a fetch answers on the next frame from firebase/remoteconfig.json over the defaults; no file = failed fetch. Continuations run in the frame loop (StubRuntime runs frames on its own task scheduler).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StubServers;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Throttled,
        Error
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }

        public FetchFailureReason LastFetchFailureReason { get; internal set; }

        public DateTime FetchTime { get; internal set; }

        public DateTime ThrottledEndTime { get; internal set; }
    }

    /// <summary>
    /// Only StringValue is offered here; Firebase's ConfigValue also converts to bool, long and
    /// double.
    /// </summary>
    public class ConfigValue
    {
        public string StringValue { get; private set; }

        internal ConfigValue(string value)
        {
            StringValue = value;
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, string> sDefaults = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> sActive = new Dictionary<string, string>();
        private static Dictionary<string, string> sFetched;

        private static readonly ConfigInfo sInfo = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static ConfigInfo Info
        {
            get { return sInfo; }
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            sDefaults.Clear();
            foreach (KeyValuePair<string, object> pair in defaults)
            {
                sDefaults[pair.Key] = pair.Value is bool ? ((bool)pair.Value ? "true" : "false") : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The cacheExpiration argument is ignored, so every call reads the answer file anew, while
        /// Firebase serves a recent fetch from its cache.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            TaskCompletionSource<bool> fetch = new TaskCompletionSource<bool>();
            sInfo.LastFetchStatus = LastFetchStatus.Pending;
            StubRuntime.Post(() =>
            {
                JToken answer = StubAnswers.Next("firebase/remoteconfig.json");
                if (answer == null)
                {
                    sInfo.LastFetchStatus = LastFetchStatus.Failure;
                    sInfo.LastFetchFailureReason = FetchFailureReason.Error;
                }
                else
                {
                    sFetched = new Dictionary<string, string>();
                    foreach (JProperty property in ((JObject)answer).Properties())
                    {
                        sFetched[property.Name] = property.Value.Type == JTokenType.String ? (string)property.Value : property.Value.ToString(Formatting.None);
                    }
                    sInfo.LastFetchStatus = LastFetchStatus.Success;
                    sInfo.FetchTime = DateTime.UtcNow;
                }
                Debug.Log("[Firebase] remote config fetch -> " + (answer == null ? "failed" : "ok"));
                // The task completes without error even when the fetch failed; in Firebase a
                // failed fetch faults the task. Here a failure shows only in Info.LastFetchStatus.
                fetch.SetResult(true);
            });
            return fetch.Task;
        }

        public static bool ActivateFetched()
        {
            if (sFetched == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, string> pair in sFetched)
            {
                sActive[pair.Key] = pair.Value;
            }
            sFetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            if (!sActive.TryGetValue(key, out value) && !sDefaults.TryGetValue(key, out value))
            {
                value = string.Empty;
            }
            return new ConfigValue(value);
        }
    }
}
