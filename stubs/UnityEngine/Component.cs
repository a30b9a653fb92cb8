// Stand-in for UnityEngine.Component: a part of a GameObject, forwarding the lookups to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject == null ? null : mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject == null ? base.name : mGameObject.name; }
            set
            {
                if (mGameObject != null)
                {
                    mGameObject.name = value;
                }
            }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return mGameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return mGameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return mGameObject.GetComponents(type);
        }

        public void GetComponents<T>(List<T> results)
        {
            mGameObject.GetComponents(results);
        }

        public bool TryGetComponent<T>(out T component)
        {
            return mGameObject.TryGetComponent(out component);
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return mGameObject.GetComponentInChildren(type);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return mGameObject.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return mGameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            mGameObject.GetComponentsInChildren(includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return mGameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return mGameObject.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return mGameObject.GetComponentInParent(type);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return mGameObject.GetComponentsInParent<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            mGameObject.SendMessageUpwards(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            mGameObject.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            mGameObject.BroadcastMessage(methodName, parameter, options);
        }
    }
}
