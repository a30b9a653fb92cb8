// Builds scenes as Unity loads them: objects inactive while their serialized fields are set, then
// activated in order. Serialized references that a scene would fill with art or a plain object get
// a blank placeholder; a reference to a scene's one manager or screen gets that object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Roots, shared components and left-empty fields gather in static state while a scene is
    /// built, and Finish uses and then clears it. So a scene calls Root, Child, Share, LeaveEmpty
    /// and Set first, and then Finish exactly once. The prefab holder outlives all of them.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// Bounds how far placeholders and serializable objects nest: at depth 4 a null object
        /// reference stays null, and a serializable object is created but not descended into.
        /// </summary>
        const int MaxDepth = 4;
        static readonly List<GameObject> sRoots = new List<GameObject>();
        static readonly Dictionary<Type, Component> sShared = new Dictionary<Type, Component>();
        /// <summary>
        /// Keyed by the owning component instance and the field name, so it marks one field of one
        /// component, not that field on every component of the type.
        /// </summary>
        static readonly HashSet<(object, string)> sLeftEmpty = new HashSet<(object, string)>();
        static GameObject sPrefabs;

        // A scene root, inactive until Finish.
        public static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            sRoots.Add(go);
            return go;
        }

        public static T Root<T>(string name = null) where T : Component
        {
            // The root is named after the type unless a name is given, and its component is shared
            // at once.
            T component = Root(name ?? typeof(T).Name).AddComponent<T>();
            Share(component);
            return component;
        }

        // A child object; it has a RectTransform, as UI objects have, which serves world objects too.
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            // Passing false to SetParent keeps the new object's local position, rotation and scale
            // as they are under the parent.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static T Child<T>(Component parent, string name) where T : Component
        {
            return Child(parent.gameObject, name).AddComponent<T>();
        }

        // A prefab: a template that no scene runs, kept across scene loads.
        public static GameObject Prefab(string name)
        {
            // The holder is made once, on the first prefab, and is never rebuilt afterwards.
            if (sPrefabs == null)
            {
                sPrefabs = new GameObject("Prefabs");
                sPrefabs.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(sPrefabs);
            }
            return Child(sPrefabs, name);
        }

        // The scene's one object of its type: references of that type (or a base type) point to it.
        public static void Share(Component component)
        {
            // Keyed by the exact runtime type, so sharing a second component of the same type
            // replaces the first.
            sShared[component.GetType()] = component;
        }

        // The scene's shared object of that type, while the scene is being built.
        public static T Shared<T>() where T : Component
        {
            Component component;
            // Looks up the exact type only: unlike Placeholder, which matches by assignability,
            // Shared<Base>() does not find a shared derived component.
            return sShared.TryGetValue(typeof(T), out component) ? (T)component : null;
        }

        // A serialized reference that the scene leaves empty (None), for code that creates it on first use.
        public static void LeaveEmpty(Component component, string field)
        {
            sLeftEmpty.Add((component, field));
        }

        // Fills the serialized fields of every root, then activates the roots in order.
        public static void Finish()
        {
            foreach (GameObject go in sRoots)
            {
                Fill(go);
            }
            // The list is copied and the state cleared before any root is activated, so code that
            // runs on activation can start new roots without disturbing this loop; filling every
            // root first means no root is activated with unfilled fields.
            List<GameObject> roots = new List<GameObject>(sRoots);
            sRoots.Clear();
            sShared.Clear();
            sLeftEmpty.Clear();
            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
        }

        public static void Fill(GameObject go, int depth = 0)
        {
            foreach (Component component in go.GetComponents<Component>())
            {
                FillFields(component, component.GetType(), go, depth);
            }
            // The children are collected first, after this object's own fields are filled, so
            // placeholders just added under this object are filled as well, and filling can add
            // children without breaking the enumeration.
            List<Transform> children = new List<Transform>();
            foreach (Transform child in go.transform)
            {
                children.Add(child);
            }
            foreach (Transform child in children)
            {
                // Children keep the same depth; only placeholder and serializable nesting counts
                // toward MaxDepth.
                Fill(child.gameObject, depth);
            }
        }

        static bool IsStandIn(Type type)
        {
            string ns = type.Namespace ?? string.Empty;
            // Components in these namespaces are skipped by FillFields; plain serializable objects
            // in them are still filled.
            return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") || ns.StartsWith("Lean") || ns.StartsWith("I2");
        }

        // Unity's rules: public or [SerializeField] instance fields; a [Serializable] object is never
        // null, nor an array, a list or a string.
        static void FillFields(object owner, Type type, GameObject go, int depth)
        {
            if (IsStandIn(type) && owner is Component)
            {
                return;
            }
            // Walks from the runtime type up to MonoBehaviour with DeclaredOnly, so each class's
            // own private fields are seen, and seen once.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Skips fields marked NonSerialized, readonly fields, non-public fields
                    // without SerializeField, and fields registered through LeaveEmpty.
                    if (field.IsNotSerialized || field.IsInitOnly || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        || sLeftEmpty.Contains((owner, field.Name)))
                    {
                        continue;
                    }
                    bool hidden = field.GetCustomAttribute<HideInInspector>() != null;
                    object value = field.GetValue(owner);
                    object filled = FillValue(field.FieldType, value, go, field.Name, depth, hidden);
                    // Writes back only when a new object was made, so values that are already set
                    // are never replaced.
                    if (!ReferenceEquals(filled, value))
                    {
                        field.SetValue(owner, filled);
                    }
                }
            }
        }

        static object FillValue(Type type, object value, GameObject go, string name, int depth, bool hidden)
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // The cast makes the null test go through UnityEngine.Object's equality operator;
                // fields marked HideInInspector stay null.
                if (!hidden && (UnityEngine.Object)value == null && depth < MaxDepth)
                {
                    return Placeholder(type, go, name, depth);
                }
                return value;
            }
            if (type == typeof(string))
            {
                return value ?? string.Empty;
            }
            // Only one-dimensional arrays get an empty array; other arrays are left as they are.
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return value ?? Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return value ?? Activator.CreateInstance(type);
            }
            if (IsSerializableClass(type))
            {
                if (value == null)
                {
                    value = Activator.CreateInstance(type);
                }
                // An existing object is descended into as well, so null fields nested inside it
                // are filled one level deeper.
                if (depth < MaxDepth)
                {
                    FillFields(value, type, go, depth + 1);
                }
                return value;
            }
            return value;
        }

        static bool IsSerializableClass(Type type)
        {
            // Needs a concrete, non-delegate class that is [Serializable] or a UnityEvent, with a
            // public parameterless constructor, and that is not IEnumerable, which keeps
            // collections out.
            return type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
                && (type.IsSerializable || typeof(UnityEventBase).IsAssignableFrom(type))
                && type.GetConstructor(Type.EmptyTypes) != null && !typeof(IEnumerable).IsAssignableFrom(type);
        }

        static object Placeholder(Type type, GameObject go, string name, int depth)
        {
            if (type == typeof(Sprite))
            {
                return Sprite.CreateBlank(name);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                return new Texture2D(2, 2) { name = name };
            }
            if (type == typeof(Material))
            {
                return new Material(Shader.Find("Sprites/Default")) { name = name };
            }
            if (type == typeof(SpriteAtlas))
            {
                return new SpriteAtlas { name = name };
            }
            if (type == typeof(AudioClip))
            {
                // 44100 samples at 44100 Hz on one channel make a one-second silent clip named
                // after the field.
                return AudioClip.Create(name, 44100, 1, 44100, false);
            }
            if (type == typeof(AudioMixer) || type == typeof(AudioMixerGroup))
            {
                UnityEngine.Object mixer = (UnityEngine.Object)Activator.CreateInstance(type);
                mixer.name = name;
                return mixer;
            }
            if (type == typeof(GameObject))
            {
                return PlaceholderObject(go, name);
            }
            // Abstract component types, and Unity object types not handled above, stay null.
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            // The first shared component whose type fits is used, in dictionary order, so a
            // base-type field takes whichever fitting one comes up first.
            foreach (KeyValuePair<Type, Component> shared in sShared)
            {
                if (type.IsAssignableFrom(shared.Key))
                {
                    return shared.Value;
                }
            }
            GameObject holder = PlaceholderObject(go, name);
            if (type == typeof(Transform))
            {
                return holder.transform;
            }
            // An existing component is reused, e.g. the RectTransform that Child always adds,
            // instead of adding a second one.
            Component component = holder.GetComponent(type) ?? holder.AddComponent(type);
            // A type with a static field of its own type is shared, so later references of that
            // type get this same object instead of a new placeholder.
            if (!IsStandIn(type) && IsSingleton(type))
            {
                Share(component);
            }
            // The new component's own fields are filled one level deeper, so a chain of
            // placeholders stops at MaxDepth.
            Fill(holder, depth + 1);
            return component;
        }

        // Prefab fields hold templates that the game instantiates: they are kept out of the scene.
        static GameObject PlaceholderObject(GameObject go, string name)
        {
            string lower = name.ToLowerInvariant();
            // The test is case-insensitive on the field name: "_PfUiCard" lowers to "_pfuicard"
            // and goes under the prefab holder, while "Icon" becomes a child of the filled object.
            bool prefab = lower.StartsWith("pf") || lower.StartsWith("_pf") || lower.StartsWith("m_pf") || lower.Contains("prefab");
            return prefab ? Prefab(name) : Child(go, name);
        }

        static bool IsSingleton(Type type)
        {
            // Covers public and non-public static fields that the type itself declares and whose
            // type is exactly that type.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType == type)
                {
                    return true;
                }
            }
            return false;
        }

        // A private or protected serialized field, as the scene sets it.
        public static void Set(Component component, string field, object value)
        {
            // Finds non-public instance fields of the component's runtime type, including
            // protected ones it inherits, but not private fields of its base classes.
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        }

        // A persistent listener: the button calls the handler by name, as the scene wires it.
        public static Button Button(GameObject parent, string name, Component target, string method, object argument = null)
        {
            Button button = Child(parent, name).AddComponent<Button>();
            Wire(button.onClick, button.gameObject, target, method, argument);
            return button;
        }

        public static void Wire(UnityEvent unityEvent, GameObject holder, Component target, string method, object argument = null)
        {
            // The HostCall is added to the holder, normally the event's own object, and its Call
            // method becomes the listener.
            unityEvent.AddListener(Call(holder, target, method, argument).Call);
        }

        public static void Wire(EventTrigger trigger, EventTriggerType type, Component target, string method)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            // CallWithData is the listener here, so the trigger's event data reaches the handler
            // when its parameter accepts it.
            entry.callback.AddListener(Call(trigger.gameObject, target, method, null).CallWithData);
            trigger.triggers.Add(entry);
        }

        static HostCall Call(GameObject holder, Component target, string method, object argument)
        {
            HostCall call = holder.AddComponent<HostCall>();
            call._Target = target;
            call._Method = method;
            call._HasArgument = argument != null;
            // The argument is stored as an invariant-culture string, e.g. 1.5f becomes "1.5" and
            // "Free" stays "Free"; a null argument means the handler gets none.
            call._Argument = argument == null ? null : Convert.ToString(argument, System.Globalization.CultureInfo.InvariantCulture);
            return call;
        }
    }
}
