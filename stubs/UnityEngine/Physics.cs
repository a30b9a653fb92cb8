// Stand-in for UnityEngine.Physics: there is no physics, so raycasts hit nothing.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public struct Ray
    {
        private Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get { return mDirection; }
            set { mDirection = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + mDirection * distance;
        }
    }
}
