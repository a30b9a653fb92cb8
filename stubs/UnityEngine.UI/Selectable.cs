// Stand-in for Unity's Selectable: the interactable flag and target graphic of buttons and sliders.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool mInteractable = true;
        private Graphic mTargetGraphic;

        public bool interactable
        {
            get { return mInteractable; }
            set { mInteractable = value; }
        }

        // Unassigned, it is the object's own Graphic, as the editor sets it when the component is added.
        public Graphic targetGraphic
        {
            get
            {
                if (ReferenceEquals(mTargetGraphic, null))
                {
                    mTargetGraphic = GetComponent<Graphic>();
                }
                return mTargetGraphic;
            }
            set { mTargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return mInteractable;
        }
    }
}
