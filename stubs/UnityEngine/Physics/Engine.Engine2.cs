// Stand-in for Unity's physics step in the player loop: bodies in motion fly under gravity and stop on the first
// solid collider in their way (OnCollisionEnter on both); bodies at rest sleep until given a velocity; then triggers.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void StepPhysics()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic && body.velocity != Vector3.zero) Move(body, Time.deltaTime);
            Physics.UpdateTriggers();
        }

        static void Move(Rigidbody body, float dt)
        {
            if (body.useGravity) body.velocity += Physics.gravity * dt;
            Vector3 step = body.velocity * dt;
            Collider own = body.GetComponentInChildren<Collider>();
            Vector3 from = own != null ? own.bounds.center : body.transform.position;
            float reach = own != null ? Vector3.Scale(own.bounds.extents, step.normalized).magnitude : 0f;
            RaycastHit hit = default;
            bool found = false;
            foreach (RaycastHit h in Physics.RaycastAll(new Ray(from, step), step.magnitude + reach, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                if (h.collider.attachedRigidbody != body && !(h.collider is CharacterController) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
            if (!found) { body.transform.position += step; return; }
            body.transform.position += step.normalized * Mathf.Max(0f, hit.distance - reach);
            var contact = new ContactPoint { point = hit.point, normal = hit.normal };
            body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider, relativeVelocity = body.velocity, contacts = new[] { contact } }, SendMessageOptions.DontRequireReceiver);
            hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own, relativeVelocity = -body.velocity, contacts = new[] { contact } }, SendMessageOptions.DontRequireReceiver);
            body.velocity = Vector3.zero;
        }
    }
}
