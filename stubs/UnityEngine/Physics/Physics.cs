// Stand-in for UnityEngine.Physics: ray queries against collider boxes, and trigger enter/stay/exit from overlapping bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// Gives the collider's own transform even when the collider has an attached Rigidbody,
        /// unlike Unity, which gives the Rigidbody's transform in that case.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesHitTriggers = true;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Collider[] Live()
        {
            Collider.all.RemoveAll(c => c.isDestroyed);
            return Collider.all.FindAll(c => c.Live).ToArray();
        }

        static List<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q, Collider skip)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Live())
            {
                if (c == skip || (c.isTrigger && !triggers) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.RayTest(ray, maxDistance, out RaycastHit h)) hits.Add(h);
            }
            return hits;
        }

        internal static bool Cast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q, Collider skip, out RaycastHit hit)
        {
            hit = default;
            bool found = false;
            foreach (RaycastHit h in Hits(ray, maxDistance, layerMask, q, skip))
                if (!found || h.distance < hit.distance) { hit = h; found = true; }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray, maxDistance, layerMask, queryTriggerInteraction, null, out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction, null, out _);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Hits(ray, maxDistance, layerMask, queryTriggerInteraction, null).ToArray();

        // Called once a frame by the frame loop: pairs of overlapping colliders, one a trigger and one on a body, get
        // OnTriggerEnter on the first frame, OnTriggerStay after and OnTriggerExit when they part, on both objects.
        internal static void UpdateTriggers()
        {
            Collider[] all = Live();
            Bounds[] bounds = Array.ConvertAll(all, c => c.bounds);
            Rigidbody[] bodies = Array.ConvertAll(all, c => c.attachedRigidbody);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                if (!(all[i] is CharacterController) && bodies[i] == null) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (i == j || !(a.isTrigger || b.isTrigger) || (bodies[j] != null && bodies[j] == bodies[i])) continue;
                    // Overlap is judged by axis-aligned bounds only, so two colliders whose boxes
                    // meet count as touching even where their shapes do not, unlike Unity, which
                    // tests the collider shapes themselves.
                    if (now.Contains((b, a)) || !bounds[i].Intersects(bounds[j])) continue;
                    now.Add((a, b));
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var p in now) Send(p, before.Contains(p) || before.Contains((p.Item2, p.Item1)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Contains(p) && !now.Contains((p.Item2, p.Item1)) && p.Item1 != null && p.Item2 != null && p.Item1.Live && p.Item2.Live) Send(p, "OnTriggerExit");
        }

        static void Send((Collider, Collider) p, string message)
        {
            SendTo(p.Item1, p.Item2, message);
            SendTo(p.Item2, p.Item1, message);
        }

        static void SendTo(Collider self, Collider other, string message)
        {
            if (self == null || other == null) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (self != null && body != null && body.gameObject != go) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
