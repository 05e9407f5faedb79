/*
 * Replaces the object with breakPrefab when a non-trigger collider enters its trigger with a
 * rigidbody heavier than 50 moving faster than 1 unit per second.
 */
using UnityEngine;

public class BreakOnCollision : MonoBehaviour
{
    bool isDead;

    public GameObject breakPrefab;

    void OnTriggerEnter(Collider col)
    {
        // Destroy is deferred to the end of the frame, so this flag stops a second entry in the
        // same frame from spawning another prefab.
        if (isDead)
            return;

        if (!col.isTrigger && col.attachedRigidbody!=null && col.attachedRigidbody.mass > 50)
        {
            if (Mathf.Abs(col.attachedRigidbody.velocity.magnitude) > 1)
            {
                Instantiate(breakPrefab, transform.position, transform.rotation);
                isDead = true;
                Destroy(gameObject);
            }
        }
    }

}
