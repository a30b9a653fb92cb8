// Stand-in for Unity's BaseMeshEffect: the base of the UI mesh effects (nothing is drawn here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }
}
