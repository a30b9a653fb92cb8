// Stand-in for Unity's UnityEventBase: the list of runtime listeners shared by every UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> mListeners = new List<Delegate>();

        protected void AddDelegate(Delegate aListener)
        {
            if (aListener != null)
            {
                mListeners.Add(aListener);
            }
        }

        protected void RemoveDelegate(Delegate aListener)
        {
            int index = mListeners.LastIndexOf(aListener);
            if (index >= 0)
            {
                mListeners.RemoveAt(index);
            }
        }

        // A copy, so listeners may add or remove listeners while the event runs.
        protected Delegate[] GetDelegates()
        {
            return mListeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }
    }
}
