// Stand-in for UnityEngine.BoxCollider: a box (centre and size in local units) that Physics.Raycast hits.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
