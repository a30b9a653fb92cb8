// Stand-in for UnityEngine.Camera: holds its settings; screen/world points use a plain orthographic mapping; draws nothing.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private Matrix4x4? mProjection;

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (mProjection.HasValue)
                {
                    return mProjection.Value;
                }
                return orthographic
                    ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                    : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { mProjection = value; }
        }

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        /// <summary>
        /// Always uses the orthographic mapping here, even when orthographic is false, and ignores
        /// rotation and a set projectionMatrix; Unity uses the full projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        }
    }
}
