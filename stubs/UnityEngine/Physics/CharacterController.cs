// Stand-in for UnityEngine.CharacterController: moves its transform, stops at solid colliders and slides along them,
// steps onto what is lower than its step offset, lands on colliders below, keeps velocity and grounding.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f, stepOffset = 0.3f, skinWidth = 0.08f;
        public Vector3 center = Vector3.zero;

        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        Vector3 size => new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);

        internal override bool LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; return true; }

        // The upright box above its step offset moves (sideways and up) until it meets a solid collider, not one of its
        // own object or children, then slides along it; then the box's lowest point stands on the first solid collider
        // below it, within the downward move.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Bounds box = new Bounds(transform.TransformPoint(center), size);
            float bottom = box.min.y;
            box.center += Vector3.up * (stepOffset * 0.5f);
            box.extents -= Vector3.up * (stepOffset * 0.5f);
            CollisionFlags flags = CollisionFlags.None;
            Vector3 moved = Vector3.zero, rest = new Vector3(motion.x, Math.Max(0f, motion.y), motion.z);
            for (int i = 0; i < 2 && rest != Vector3.zero; i++)
            {
                if (!Sweep(box.center + moved, box.extents, rest, out float distance, out Vector3 normal)) { moved += rest; break; }
                Vector3 direction = rest.normalized;
                moved += direction * distance + normal * 0.001f;
                flags |= normal.y < 0f ? CollisionFlags.Above : CollisionFlags.Sides;
                rest -= direction * distance;
                rest -= normal * Vector3.Dot(rest, normal);
            }
            Vector3 target = start + moved;
            bottom += moved.y;
            if (motion.y <= 0f)
            {
                target.y += motion.y;
                Ray down = new Ray(new Vector3(target.x, bottom + stepOffset, target.z), Vector3.down);
                if (Physics.Cast(down, stepOffset - motion.y + skinWidth, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore, this, out RaycastHit hit))
                {
                    target.y = start.y + moved.y + (hit.point.y - bottom);
                    flags |= CollisionFlags.Below;
                }
            }
            transform.position = target;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0f ? (target - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }

        // How far a box (centre, half size) goes along motion before it meets a solid collider's bounds, and that
        // face's normal; colliders it already overlaps (as the ground it stands in) don't stop it.
        bool Sweep(Vector3 from, Vector3 extents, Vector3 motion, out float distance, out Vector3 normal)
        {
            distance = motion.magnitude;
            normal = Vector3.zero;
            Vector3 d = motion / distance;
            bool found = false;
            foreach (Collider c in Physics.Live())
            {
                if (c.isTrigger || c.transform.IsChildOf(transform)) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min - extents, hi = b.max + extents;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3 && enter < exit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f) { if (from[i] <= lo[i] || from[i] >= hi[i]) exit = enter; continue; }
                    float t1 = (lo[i] - from[i]) / d[i], t2 = (hi[i] - from[i]) / d[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > enter) { enter = t1; axis = i; }
                    exit = Math.Min(exit, t2);
                }
                if (axis < 0 || enter >= exit || enter < 0f || enter > distance) continue;
                distance = enter;
                normal = Vector3.zero;
                normal[axis] = -Math.Sign(d[axis]);
                found = true;
            }
            return found;
        }
    }
}
