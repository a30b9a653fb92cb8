// Stand-in internals for Object.Instantiate: clones a GameObject hierarchy with new components of the same types,
// copies their serialized fields (Unity's rule; all fields of the stand-in components) and remaps references that
// point inside the cloned hierarchy to their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3 position, Quaternion rotation, bool setPose)
        {
            if (ReferenceEquals(original, null) || original.mDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (sourceGo == null)
            {
                Object copy = (Object)CopyPlain(original, new Dictionary<object, object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(sourceGo, map);
            root.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
            {
                if (kv.Key is Component)
                {
                    CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
                }
            }
            Transform t = root.transform;
            if (parent != null)
            {
                t.mParent = parent;
                parent.mChildren.Add(t);
                if (worldStays)
                {
                    t.position = sourceGo.transform.position;
                    t.rotation = sourceGo.transform.rotation;
                }
            }
            if (setPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            if (root.activeInHierarchy)
            {
                Lifecycle.Activate(root);
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, true);
            map[source] = go;
            go.mActiveSelf = source.mActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            if (source.transform is RectTransform)
            {
                go.ReplaceTransform(new RectTransform());
            }
            Transform st = source.transform;
            Transform t = go.transform;
            t.mLocalPosition = st.mLocalPosition;
            t.mLocalRotation = st.mLocalRotation;
            t.mLocalScale = st.mLocalScale;
            map[st] = t;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform || c.mDestroyed)
                {
                    continue;
                }
                Component nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)nc).mEnabled = b.mEnabled;
                }
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.mParent = t;
                t.mChildren.Add(cc.transform);
            }
            return go;
        }

        private static bool IsStubType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        // Copies the fields declared below the base stand-in classes (Object, Component, Behaviour, MonoBehaviour, Transform).
        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    break;
                }
                bool all = IsStubType(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || (!all && !JsonUtility.IsSerialized(f) && !(f.IsPublic && typeof(Object).IsAssignableFrom(f.FieldType))))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map, all));
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, bool stub)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            object mapped;
            if (map.TryGetValue(v, out mapped))
            {
                return mapped;
            }
            if (v is Object)
            {
                return v;
            }
            Type type = v.GetType();
            // Structs are copied by value only. A list or object reference inside one stays the
            // original's and isn't remapped to the clone, where Unity's serializer would copy and
            // remap it.
            if (type.IsValueType)
            {
                return v;
            }
            Delegate d = v as Delegate;
            if (d != null)
            {
                // A delegate is kept, with each target inside the hierarchy swapped for its clone.
                // Unity doesn't serialize delegates, so a clone there doesn't get them.
                return RemapDelegate(d, map);
            }
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[v] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, stub), i);
                }
                return copy;
            }
            if (type.IsGenericType && v is IList && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (object item in (IList)v)
                {
                    copy.Add(CopyValue(item, map, stub));
                }
                return copy;
            }
            // Dictionaries are copied here. Unity's serializer skips them, so in Unity such a
            // field of a clone keeps the value its constructor gave.
            if (type.IsGenericType && v is IDictionary && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    copy[e.Key] = CopyValue(e.Value, map, stub);
                }
                return copy;
            }
            if ((type.IsDefined(typeof(SerializableAttribute), false) || IsStubType(type)) && !(type.Namespace ?? "").StartsWith("System"))
            {
                return CopyPlain(v, map, IsStubType(type));
            }
            return v;
        }

        // A field by field copy of a plain object (a [Serializable] class, or a stand-in's inner object).
        private static object CopyPlain(object v, Dictionary<object, object> map, bool all)
        {
            Type type = v.GetType();
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            // Recording the copy before its fields keeps shared and cyclic references shared in
            // the clone. Unity's serializer gives each field its own copy of a plain
            // [Serializable] object.
            map[v] = copy;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool allFields = all || IsStubType(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral)
                    {
                        continue;
                    }
                    bool copyIt = allFields || JsonUtility.IsSerialized(f);
                    object value = f.GetValue(v);
                    f.SetValue(copy, copyIt ? CopyValue(value, map, allFields) : value);
                }
            }
            return copy;
        }

        private static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                object target;
                Delegate nd = single;
                if (single.Target != null && map.TryGetValue(single.Target, out target))
                {
                    nd = Delegate.CreateDelegate(single.GetType(), target, single.Method, false) ?? single;
                }
                result = Delegate.Combine(result, nd);
            }
            return result;
        }
    }
}
