// Stand-in for Unity's LayoutGroup: the base of the layout groups (children are not laid out here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
