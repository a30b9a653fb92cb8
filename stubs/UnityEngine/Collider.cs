// Stand-in for UnityEngine.Collider: an enable flag; no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
