// Stand-in internals for Unity's script messages: Awake/OnEnable/OnDisable/OnDestroy and SendMessage by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private class Target
        {
            public MethodInfo NoArg;
            public MethodInfo OneArg;
            public Type ArgType;
        }

        private static readonly Dictionary<(Type, string), Target> sMethods = new Dictionary<(Type, string), Target>();

        // The method called by name, searched up the class chain (private ones too); null when there is none.
        private static Target Find(Type type, string name)
        {
            Target found;
            if (!sMethods.TryGetValue((type, name), out found))
            {
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags).Where(x => x.Name == name && !x.IsGenericMethodDefinition))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        if (found == null && ps.Length <= 1)
                        {
                            found = new Target();
                        }
                        if (ps.Length == 0 && found.NoArg == null)
                        {
                            found.NoArg = m;
                        }
                        else if (ps.Length == 1 && found.OneArg == null)
                        {
                            found.OneArg = m;
                            found.ArgType = ps[0].ParameterType;
                        }
                    }
                }
                sMethods[(type, name)] = found;
            }
            return found;
        }

        internal static bool Has(object target, string name)
        {
            return Find(target.GetType(), name) != null;
        }

        // Calls the method by name (with the value when it takes one); returns its result; exceptions are logged as Unity does.
        internal static object CallByName(object target, string name, object value, bool hasValue)
        {
            Target t = Find(target.GetType(), name);
            if (t == null)
            {
                return null;
            }
            MethodInfo m = hasValue ? t.OneArg ?? t.NoArg : t.NoArg ?? t.OneArg;
            object[] args = m == t.NoArg ? null : new[] { ConvertArg(value, t.ArgType) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static object ConvertArg(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            try
            {
                return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
            }
            catch (Exception)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }

        // A message call; Start may be a coroutine.
        internal static void Call(Behaviour b, string name)
        {
            object result = CallByName(b, name, null, false);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = b as MonoBehaviour;
            // Any message here that returns an IEnumerator starts as a coroutine, Awake and
            // OnEnable included, while Unity lets Start run as a coroutine but rejects Awake as
            // one with an error.
            if (routine != null && mb != null && !b.mDestroyed && b.gameObject.activeInHierarchy)
            {
                Coroutines.Start(mb, routine, null);
            }
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            // Nothing is logged here when no component has the method, while Unity's SendMessage
            // logs an error in that case under its default RequireReceiver option.
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour && !c.mDestroyed)
                {
                    CallByName(c, name, value, hasValue);
                }
            }
        }

        internal static void QueueStart(Behaviour b)
        {
            if (!b.mStarted && b is MonoBehaviour)
            {
                StubRuntime.QueueStart(b);
            }
        }

        // A behaviour on an object active in the hierarchy: Awake once, then OnEnable when enabled.
        internal static void Wake(Behaviour b)
        {
            if (!b.mAwoken)
            {
                b.mAwoken = true;
                Call(b, "Awake");
            }
            if (b.mEnabled && !b.mDestroyed && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
                QueueStart(b);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.mComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.mDestroyed)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                if (child.gameObject.mActiveSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        // The object just left the active hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                Disable(c);
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                if (child.gameObject.mActiveSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.mDestroyed)
            {
                return;
            }
            if (b.mEnabled && b.mAwoken)
            {
                Call(b, "OnDisable");
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.Stop(mb, x => true);
            }
        }

        internal static void DestroyComponent(Component c, bool active)
        {
            if (c.mDestroyed)
            {
                return;
            }
            if (active)
            {
                Disable(c);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.mAwoken)
            {
                Call(b, "OnDestroy");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.Stop(mb, x => true);
                Invokes.Cancel(mb, null);
            }
            c.mDestroyed = true;
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.mDestroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c, active);
                }
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            Transform t = go.transform;
            if (t.mParent != null)
            {
                t.mParent.mChildren.Remove(t);
            }
            t.mDestroyed = true;
            go.mDestroyed = true;
            StubRuntime.Unregister(go);
        }
    }
}
