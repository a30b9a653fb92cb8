// A persistent listener as a scene stores it: target, method name and argument. It lives on the
// object whose event calls it, so a copy made by Instantiate calls the copy's target.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// Call (from a UnityEvent) and CallWithData (from an EventTrigger entry) both go through
    /// Invoke, which finds the method by name through reflection each time it runs.
    /// </summary>
    public class HostCall : MonoBehaviour
    {
        public Component _Target;
        public string _Method;
        public string _Argument;
        public bool _HasArgument;

        public void Call()
        {
            Invoke(null);
        }

        public void CallWithData(BaseEventData data)
        {
            Invoke(data);
        }

        void Invoke(BaseEventData data)
        {
            foreach (MethodInfo info in _Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = info.GetParameters();
                // The first method by that name with at most one parameter is used, but a
                // parameterless one is skipped when an argument is stored; GetMethods returns no
                // fixed order, so among several fitting overloads any may be chosen.
                if (info.Name != _Method || parameters.Length > 1 || (_HasArgument && parameters.Length == 0))
                {
                    continue;
                }
                object[] args = new object[parameters.Length];
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    // Without a stored argument, a single parameter gets the event data only if
                    // its type accepts it, otherwise null; Call passes no data at all.
                    args[0] = _HasArgument ? Convert(_Argument, type) : (type.IsInstanceOfType(data) ? data : null);
                }
                info.Invoke(_Target, args);
                return;
            }
            throw new ArgumentException(_Target.GetType().Name + " has no method " + _Method);
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                // Enum names are parsed case-sensitively; other types go through ChangeType with
                // the invariant culture, e.g. "2.5" to a float.
                return Enum.Parse(type, value);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
