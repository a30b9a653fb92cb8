// Stand-in for UnityEngine.Shader: a named placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> sIds = new Dictionary<string, int>();

        public bool isSupported
        {
            get { return true; }
        }

        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!sIds.TryGetValue(name, out id))
            {
                id = sIds.Count + 1;
                sIds[name] = id;
            }
            return id;
        }
    }
}
