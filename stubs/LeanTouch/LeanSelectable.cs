// Replacement for Lean Touch's LeanSelectable: an object that a finger selects (the host calls Select).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
    public class LeanSelectable : MonoBehaviour
    {
        [Serializable]
        public class LeanFingerEvent : UnityEvent<LeanFinger>
        {
        }

        public bool IsSelected;
        public LeanFingerEvent OnSelect = new LeanFingerEvent();
        public UnityEvent OnDeselect = new UnityEvent();

        public void Select(LeanFinger finger)
        {
            IsSelected = true;
            OnSelect.Invoke(finger);
        }

        public void Deselect()
        {
            if (IsSelected)
            {
                IsSelected = false;
                OnDeselect.Invoke();
            }
        }
    }
}
