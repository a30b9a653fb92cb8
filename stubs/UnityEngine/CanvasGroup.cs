// Stand-in for UnityEngine.CanvasGroup: alpha and input flags for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
