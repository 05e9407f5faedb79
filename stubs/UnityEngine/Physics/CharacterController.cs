// Stand-in for UnityEngine.CharacterController: moves its transform, lands on colliders below, keeps velocity and grounding.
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

        internal override bool LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); return true; }

        // The box's lowest point stands on the first non-trigger collider below it, within the downward move.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 bottom = transform.TransformPoint(center + Vector3.down * (Math.Max(height, radius * 2f) * 0.5f));
            Vector3 target = start + motion;
            CollisionFlags flags = CollisionFlags.None;
            if (motion.y <= 0f)
            {
                Ray down = new Ray(new Vector3(target.x, bottom.y + stepOffset, target.z), Vector3.down);
                if (Physics.Cast(down, stepOffset - motion.y + skinWidth, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore, this, out RaycastHit hit))
                {
                    target.y = start.y + (hit.point.y - bottom.y);
                    flags = CollisionFlags.Below;
                }
            }
            transform.position = target;
            isGrounded = flags == CollisionFlags.Below;
            velocity = Time.deltaTime > 0f ? (target - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }
}
