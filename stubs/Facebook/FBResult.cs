// Stand-in for the Facebook SDK's results: one class for every result kind, built from an answer file.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public class FBResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; }

        public AccessToken AccessToken { get; set; }

        public Texture2D Texture { get; set; }

        /// <summary>
        /// An "error" or "cancelled" key in the answer sets neither Error nor Cancelled here, while
        /// the SDK's results read both from the reply.
        /// </summary>
        public static FBResult FromAnswer(JToken answer)
        {
            FBResult result = new FBResult();
            result.RawResult = answer.ToString(Formatting.None);
            result.ResultDictionary = ToObject(answer) as Dictionary<string, object> ?? new Dictionary<string, object>();
            return result;
        }

        public static FBResult Cancel()
        {
            FBResult result = new FBResult();
            result.Cancelled = true;
            result.RawResult = "{\"cancelled\":true}";
            result.ResultDictionary = new Dictionary<string, object>();
            result.ResultDictionary["cancelled"] = true;
            return result;
        }

        public static FBResult Fail(string error)
        {
            FBResult result = new FBResult();
            result.Error = error;
            result.ResultDictionary = new Dictionary<string, object>();
            return result;
        }

        // JSON as the SDK hands it on: objects as Dictionary<string, object>, arrays as List<object>.
        private static object ToObject(JToken token)
        {
            if (token.Type == JTokenType.Object)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    dictionary[property.Name] = ToObject(property.Value);
                }
                return dictionary;
            }
            if (token.Type == JTokenType.Array)
            {
                List<object> list = new List<object>();
                foreach (JToken item in token)
                {
                    list.Add(ToObject(item));
                }
                return list;
            }
            return ((JValue)token).Value;
        }
    }
}
