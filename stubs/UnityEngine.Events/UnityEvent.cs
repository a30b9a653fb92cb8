// Stand-in for Unity's UnityEvent (zero to four arguments): calls its listeners in the order they were added.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (Delegate listener in GetDelegates())
            {
                ((UnityAction)listener)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in GetDelegates())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate listener in GetDelegates())
            {
                ((UnityAction<T0, T1>)listener)(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate listener in GetDelegates())
            {
                ((UnityAction<T0, T1, T2>)listener)(arg0, arg1, arg2);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2, T3> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Delegate listener in GetDelegates())
            {
                ((UnityAction<T0, T1, T2, T3>)listener)(arg0, arg1, arg2, arg3);
            }
        }
    }
}
