// Stand-in for Unity's EventTriggerType: the kinds of event an EventTrigger entry listens to.
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4
    }
}
