// Stand-in for Unity's physics step in the player loop: bodies in motion move (slowed by their drag), fall under gravity
// unless they rest on a solid collider below them (sliding to a stop on it) or roll on their wheels, and stop at the first solid collider in their way
// or land on one (OnCollisionEnter on both); a body with gravity that has nothing solid below it falls on; bodies at rest sleep until given a velocity or moved; then triggers.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void StepPhysics()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic || Time.deltaTime <= 0f) continue;
                bool rolling = WheelCollider.Drive(body, Time.deltaTime);
                if (body.velocity == Vector3.zero && (!body.useGravity || body.restingAt == body.transform.position)) continue;
                body.restingAt = Move(body, Time.deltaTime, rolling) ? body.transform.position : (Vector3?)null;
            }
            Physics.UpdateTriggers();
        }

        // The nearest solid collider along a ray, not the body's own.
        static bool Solid(Rigidbody body, Vector3 from, Vector3 direction, float distance, out RaycastHit hit)
        {
            hit = default;
            bool found = false;
            foreach (RaycastHit h in Physics.RaycastAll(new Ray(from, direction), distance, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                if (h.collider.attachedRigidbody != body && !(h.collider is CharacterController) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
            return found;
        }

        // One step of the body; true when it has come to rest on something solid below it.
        static bool Move(Rigidbody body, float dt, bool rolling)
        {
            Collider own = body.GetComponentInChildren<Collider>();
            Vector3 from = own != null ? own.bounds.center : body.transform.position;
            Vector3 extents = own != null ? own.bounds.extents : Vector3.zero;
            RaycastHit ground = default;
            bool resting = rolling || Solid(body, from, Vector3.down, extents.y + 0.05f, out ground);
            body.velocity *= 1f / (1f + body.drag * dt);
            if (body.useGravity && !(resting && body.velocity.y <= 0f)) body.velocity += Physics.gravity * dt;
            else if (resting && !rolling)  // settles on what it rests on; friction with it: about 6 m/s² less sliding speed
            {
                if (body.velocity.y < 0f)  // lands on it
                {
                    body.transform.position += Vector3.down * (ground.distance - extents.y);
                    Collide(body, own, ground);
                }
                Vector3 slide = new Vector3(body.velocity.x, 0f, body.velocity.z);
                body.velocity = slide.normalized * Mathf.Max(0f, slide.magnitude - 6f * dt) + Vector3.up * Mathf.Max(0f, body.velocity.y);
            }
            Vector3 step = body.velocity * dt;
            if (step == Vector3.zero) return resting;
            float reach = Vector3.Scale(extents, step.normalized).magnitude;
            if (!Solid(body, from, step, step.magnitude + reach, out RaycastHit hit)) { body.transform.position += step; return false; }
            body.transform.position += step.normalized * Mathf.Max(0f, hit.distance - reach);
            Collide(body, own, hit);
            // The body stops dead and its rotation never changes in this stub. In Unity, an
            // off-centre hit also turns the body.
            body.velocity = Vector3.zero;
            return false;  // whether it rests where it stopped is seen in the next step
        }

        // OnCollisionEnter on the body and on what it hit, with the body's velocity.
        static void Collide(Rigidbody body, Collider own, RaycastHit hit)
        {
            var contact = new ContactPoint { point = hit.point, normal = hit.normal };
            body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider, relativeVelocity = body.velocity, contacts = new[] { contact } }, SendMessageOptions.DontRequireReceiver);
            hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own, relativeVelocity = -body.velocity, contacts = new[] { contact } }, SendMessageOptions.DontRequireReceiver);
        }
    }
}
