// Stand-in for UnityEngine.Canvas: holds its settings; draws nothing.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
