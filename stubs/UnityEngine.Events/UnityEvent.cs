// Stand-in for Unity's UnityEvent (zero or one argument): calls its listeners in the order they were added.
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

    /// <summary>
    /// Has no RemoveListener, unlike Unity's UnityEvent&lt;T0&gt;.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in GetDelegates())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
