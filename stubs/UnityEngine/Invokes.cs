// Stand-in internals for MonoBehaviour.Invoke/InvokeRepeating: calls by method name when their (scaled) time comes.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invokes
    {
        private class Entry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private static readonly List<Entry> sAll = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            sAll.Add(new Entry { Target = target, Method = method, Time = UnityEngine.Time.time + delay, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            sAll.RemoveAll(e => e.Target == (object)target && (method == null || e.Method == method));
        }

        internal static void Clear()
        {
            sAll.Clear();
        }

        internal static void RunDue()
        {
            foreach (Entry e in sAll.ToArray())
            {
                if (!sAll.Contains(e) || UnityEngine.Time.time < e.Time - 1e-5f)
                {
                    continue;
                }
                if (e.Target.mDestroyed)
                {
                    sAll.Remove(e);
                    continue;
                }
                if (e.Repeat < 0f)
                {
                    sAll.Remove(e);
                }
                else
                {
                    e.Time += Mathf.Max(e.Repeat, 1e-4f);
                }
                // A method name that matches nothing returns null from CallByName and is skipped
                // without any message here, while Unity logs an error that the method couldn't be
                // called.
                Lifecycle.CallByName(e.Target, e.Method, null, false);
            }
        }
    }
}
