// Stand-in for Unity's UI Button: onClick calls its listeners; the host presses it with Press().
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return mOnClick; }
            set { mOnClick = value; }
        }

        // Stand-in helper for the host: a click reaches onClick only on an active, enabled, interactable button.
        public bool Press()
        {
            if (!enabled || !gameObject.activeInHierarchy || !IsInteractable())
            {
                return false;
            }
            mOnClick.Invoke();
            return true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }
    }
}
