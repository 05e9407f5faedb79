// Stand-in for UnityEngine.Camera: a pinhole (or orthographic) camera over Screen's size for rays and screen points; it draws nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 5f;

        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// Unity lets scripts set a camera's aspect; here it is always Screen's width over height,
        /// so every ray and screen point uses that ratio.
        /// </summary>
        float aspect => (float)Screen.width / Screen.height;
        // Half the view's height at that depth: a pinhole's view widens with depth, an orthographic one doesn't.
        float HalfHeight(float depth) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;

        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));

        Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);

        Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (HalfHeight(l.z) * aspect) + 1f) * 0.5f, (l.y / HalfHeight(l.z) + 1f) * 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));

        Vector3 ViewportToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3((2f * p.x - 1f) * HalfHeight(p.z) * aspect, (2f * p.y - 1f) * HalfHeight(p.z), p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));

        internal bool Sees(Vector3 p)
        {
            if (!isActiveAndEnabled) return false;
            Vector3 v = WorldToViewportPoint(p);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }
}
