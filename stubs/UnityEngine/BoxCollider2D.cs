// Stand-in for UnityEngine.Collider2D/BoxCollider2D: holds offset and size; no physics.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }
}
