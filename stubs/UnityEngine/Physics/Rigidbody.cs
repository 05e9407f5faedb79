// Stand-in for UnityEngine.Rigidbody: holds the body's state; forces change its velocity; the physics step moves it.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, useGravity = true, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        internal Vector3? restingAt;  // where it came to rest: it sleeps there

        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
        /// <summary>
        /// Divides by mass here; Unity divides by the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject => collider.gameObject;
    }
}
