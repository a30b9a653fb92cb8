// Stand-in for UnityEngine.Renderer: holds the values a renderer is given; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
