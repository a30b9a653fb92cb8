// Stand-in for Unity's PointerEventData: the pointer values a handler reads, filled by whoever raises the event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
        public InputButton button { get; set; }
    }
}
