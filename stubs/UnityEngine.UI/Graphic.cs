// Stand-in for Unity's UI Graphic: holds the color and material that would be drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color mColor = Color.white;
        private Material mMaterial;

        public virtual Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public virtual Material material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
