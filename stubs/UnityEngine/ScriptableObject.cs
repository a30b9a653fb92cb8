// Stand-in for UnityEngine.ScriptableObject: a data asset created in code.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Lifecycle.CallByName(so, "Awake", null, false);
            Lifecycle.CallByName(so, "OnEnable", null, false);
            return so;
        }
    }
}
