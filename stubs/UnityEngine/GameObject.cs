// Stand-in for UnityEngine.GameObject: components, hierarchy activation, tags, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mDontDestroyOnLoad;
        private string mTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            StubRuntime.Register(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Keeps any int in this stub, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return mTag; }
            // Stores any string in this stub, unlike Unity, which throws when the tag is not
            // defined in the project's tag list.
            set { mTag = value; }
        }

        public bool CompareTag(string tag)
        {
            return mTag == tag;
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf)
                {
                    return false;
                }
                Transform p = mTransform.mParent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value || mDestroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            mActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                if (now)
                {
                    Lifecycle.Activate(this);
                }
                else
                {
                    Lifecycle.Deactivate(this);
                }
            }
        }

        // Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && GetComponent(req) == null)
                    {
                        AddComponent(req);
                    }
                }
            }
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(mTransform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return mTransform;
            }
            Component c = AddComponentRaw(type);
            Behaviour b = c as Behaviour;
            if (b != null && activeInHierarchy)
            {
                Lifecycle.Wake(b);
            }
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = mTransform;
            t.mGameObject = this;
            t.mLocalPosition = old.mLocalPosition;
            t.mLocalRotation = old.mLocalRotation;
            t.mLocalScale = old.mLocalScale;
            t.mParent = old.mParent;
            t.mChildren.AddRange(old.mChildren);
            foreach (Transform child in old.mChildren)
            {
                child.mParent = t;
            }
            if (old.mParent != null)
            {
                int i = old.mParent.mChildren.IndexOf(old);
                old.mParent.mChildren[i] = t;
            }
            mComponents[0] = t;
            mTransform = t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T && !c.mDestroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return mComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed);
        }

        public T[] GetComponents<T>()
        {
            return mComponents.Where(c => c is T && !c.mDestroyed).Cast<T>().ToArray();
        }

        private IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                foreach (GameObject go in child.gameObject.Descendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Descendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Passes true, so inactive parents are searched too in this stub, unlike Unity's
            // overload without the flag, which skips inactive GameObjects.
            return GetComponentsInParent<T>(true).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        // Messages

        public void SendMessage(string methodName)
        {
            Lifecycle.Send(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Lifecycle.Send(this, methodName, value, true);
        }

        // Find

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            bool rootOnly = name.StartsWith("/");
            foreach (GameObject go in StubRuntime.AllGameObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.mTransform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.mParent;
                    match = t != null && t.gameObject.name == parts[i];
                }
                if (match && (!rootOnly || t.mParent == null))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
