// Stand-in for UnityEngine.Physics: there is no physics; a raycast hits the nearest active, enabled BoxCollider
// (its box along the world axes, rotation left out) on the mask's layers.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float distance;
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && Hits(ray, box, out distance)
                    && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = box, distance = distance, point = ray.GetPoint(distance) };
                }
            }
            return hit;
        }

        // The slab test of the ray against the box's world bounds.
        private static bool Hits(Ray ray, BoxCollider box, out float distance)
        {
            Vector3 scale = box.transform.lossyScale;
            Vector3 centre = box.transform.position + Vector3.Scale(box.center, scale);
            Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
            float near = 0f;
            float far = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float origin = ray.origin[i];
                float direction = ray.direction[i];
                float min = centre[i] - Mathf.Abs(half[i]);
                float max = centre[i] + Mathf.Abs(half[i]);
                if (Mathf.Abs(direction) < 1e-6f)
                {
                    if (origin < min || origin > max)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min - origin) / direction;
                float t2 = (max - origin) / direction;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            // A ray that starts inside the box gets a hit here at distance 0, because near starts
            // at 0; Unity's Physics.Raycast does not detect a collider that contains the ray's
            // origin.
            distance = near;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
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
