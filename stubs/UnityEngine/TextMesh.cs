// Stand-in for UnityEngine.TextMesh: holds the text and its look.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
