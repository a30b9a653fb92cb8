// Stand-in for Firebase Analytics: events are kept in FirebaseAnalytics.Events and logged, not sent.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }

        public object Value { get; private set; }

        /// <summary>
        /// Only a string value is taken here; the Firebase Parameter also has long and double
        /// constructors.
        /// </summary>
        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<KeyValuePair<string, Parameter[]>> Events = new List<KeyValuePair<string, Parameter[]>>();

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
            Debug.Log("[Firebase] event " + name);
        }
    }
}
