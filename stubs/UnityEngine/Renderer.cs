// Stand-in for UnityEngine.Renderer: holds the values a renderer is given; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material mMaterial;

        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }

        public Material material
        {
            get
            {
                if (mMaterial == null)
                {
                    mMaterial = new Material((Shader)null);
                }
                return mMaterial;
            }
            set { mMaterial = value; }
        }

        public Material sharedMaterial
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
