// Stand-in for UnityEngine.Collider and its box, mesh and wheel kinds: shapes kept as boxes for rays and triggers;
// wheels on the ground roll their body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public bool enabled = true;
        public bool isTrigger;

        public Collider() { all.Add(this); }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // The collider's box in its transform's local space; false when it has no shape to hit.
        internal virtual bool LocalBox(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; return false; }

        internal bool Live => enabled && gameObject.activeInHierarchy && LocalBox(out _, out _);

        public Bounds bounds
        {
            get
            {
                if (!LocalBox(out Vector3 c, out Vector3 s)) return new Bounds(transform.position, Vector3.zero);
                Vector3 e = s * 0.5f, p = transform.TransformPoint(c);
                Bounds b = new Bounds(p, Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }

        // Ray test against the oriented box, in local space where it is axis-aligned; as in Unity, a ray starting inside misses.
        internal bool RayTest(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (!LocalBox(out Vector3 c, out Vector3 s)) return false;
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = c - s * 0.5f, hi = c + s * 0.5f;
            float tmin = 0f, tmax = maxDistance;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i], sg = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sg = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            hit = new RaycastHit { collider = this, distance = tmin, point = ray.GetPoint(tmin), normal = transform.TransformDirection(n).normalized };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; return true; }
    }

    public class MeshCollider : Collider
    {
    }

    public struct WheelHit
    {
        public Collider collider;
        public Vector3 point, normal;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, stiffness;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle;
        public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { extremumSlip = 0.4f, stiffness = 1f };
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { extremumSlip = 0.2f, stiffness = 1f };

        // Ground contact: a ray down from the wheel's centre over its radius and suspension travel.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Ray ray = new Ray(transform.position, -transform.up);
            if (!Physics.Cast(ray, radius + suspensionDistance, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore, this, out RaycastHit r)) return false;
            hit = new WheelHit { collider = r.collider, point = r.point, normal = r.normal };
            return true;
        }

        // A body's wheels on the ground carry it and drive it along its heading: motor torque over the radius pushes,
        // brake torque over the radius slows the rolling speed down to a stop, the tyres don't slip sideways, and the
        // steered wheels turn the body as a bicycle does (turn rate = speed x tan(mean steer) / wheelbase); without them the
        // body turns at the rate its torque gave it.
        internal static bool Drive(Rigidbody body, float dt)
        {
            Transform t = body.transform;
            float push = 0f, brake = 0f, steer = 0f, front = float.MinValue, rear = float.MaxValue;
            int steered = 0, grounded = 0;
            foreach (WheelCollider w in body.GetComponentsInChildren<WheelCollider>())
            {
                float z = t.InverseTransformPoint(w.transform.position).z;
                front = Math.Max(front, z); rear = Math.Min(rear, z);
                if (!w.GetGroundHit(out _)) continue;
                grounded++;
                push += w.motorTorque / w.radius * (float)Math.Cos(w.steerAngle * Mathf.Deg2Rad);
                brake += Math.Abs(w.brakeTorque) / w.radius;
                if (w.steerAngle != 0f) { steer += w.steerAngle; steered++; }
            }
            if (grounded == 0) return false;
            float speed = Vector3.Dot(body.velocity, t.forward) + push / body.mass * dt, slow = brake / body.mass * dt;
            speed = Math.Abs(speed) <= slow ? 0f : speed - Math.Sign(speed) * slow;
            float turn = steered > 0 && front > rear ? speed * (float)Math.Tan(steer / steered * Mathf.Deg2Rad) / (front - rear) : 0f;
            if (steered == 0)
            {
                // No steered wheels (tracks): the torque the body was given turns it, and the brakes stop that too.
                turn = Vector3.Dot(body.angularVelocity, t.up);
                turn = Math.Abs(turn) <= slow ? 0f : turn - Math.Sign(turn) * slow;
            }
            body.angularVelocity = t.up * turn;
            t.rotation = Quaternion.AngleAxis(turn * dt * Mathf.Rad2Deg, t.up) * t.rotation;
            body.velocity = t.forward * speed + t.up * Math.Max(0f, Vector3.Dot(body.velocity, t.up));
            return true;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
        }
    }
}
