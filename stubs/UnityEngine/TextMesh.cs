// Stand-in for UnityEngine.TextMesh: holds the text and its look.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
    }
}
