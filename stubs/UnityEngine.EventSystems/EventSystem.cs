// Stand-in for Unity's EventSystem: knows the current one; no raycasts, so no pointer is over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
