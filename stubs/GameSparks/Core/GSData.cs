// Stand-in for GameSparks (the game's server): GSData, a JSON object with typed getters (missing keys give null).
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        readonly JObject mObject;

        public GSData(JObject obj)
        {
            mObject = obj ?? new JObject();
        }

        public string JSON
        {
            get { return mObject.ToString(Formatting.None); }
        }

        public bool ContainsKey(string key)
        {
            return mObject[key] != null;
        }

        public string GetString(string key)
        {
            JValue value = mObject[key] as JValue;
            return value == null ? null : value.Value<string>();
        }

        public long? GetNumber(string key)
        {
            JValue value = mObject[key] as JValue;
            if (value == null)
                return null;
            if (value.Type == JTokenType.Integer)
                return value.Value<long>();
            if (value.Type == JTokenType.Float)
                return (long)value.Value<double>();
            return null;
        }

        public int? GetInt(string key)
        {
            long? number = GetNumber(key);
            return number == null ? (int?)null : (int)number.Value;
        }

        public bool? GetBoolean(string key)
        {
            JValue value = mObject[key] as JValue;
            return value == null || value.Type != JTokenType.Boolean ? (bool?)null : value.Value<bool>();
        }

        public GSData GetGSData(string key)
        {
            JObject obj = mObject[key] as JObject;
            return obj == null ? null : new GSData(obj);
        }

        public List<GSData> GetGSDataList(string key)
        {
            JArray array = mObject[key] as JArray;
            if (array == null)
                return null;
            List<GSData> list = new List<GSData>();
            foreach (JToken item in array)
            {
                list.Add(item is JObject ? new GSData((JObject)item) : null);
            }
            return list;
        }

        internal JToken Get(string key)
        {
            return mObject[key];
        }
    }
}
