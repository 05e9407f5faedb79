/*
 * Handles the player's vehicle body: it tags the object as "Player", damps spinning after a sudden
 * turn, and watches for the car being stuck upside down. It also reacts to collisions: catches by
 * police end the game, and hard hits charge the player a repair cost. FixedUpdate owns the
 * angular-drag state (prevRot, prevAngularDrag, coolDownTime). Update owns the stuck timer.
 * OnCollisionEnter reads static game singletons and needs a parent that has a ControllableVehicle
 * component.
 */
using UnityEngine;

public class MainVehicle : MonoBehaviour
{
    [SerializeField]
    private float m_WaitTime = 3f;

    [SerializeField]
    private float m_VelocityThreshold = 1f;

    /// <summary>
    /// Last time the car was upright or moving faster than m_VelocityThreshold; Update compares it
    /// against m_WaitTime.
    /// </summary>
    private float m_LastOkTime;

    private Rigidbody m_Rigidbody;

    private Quaternion prevRot;

    private float coolDownTime;

    private float prevAngularDrag;

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        prevRot = transform.rotation;

        gameObject.tag = "Player";

        prevAngularDrag = m_Rigidbody.angularDrag;
    }

    void FixedUpdate()
    {
        // Once the one-second cooldown has ended, the drag saved before the damping is restored.
        if (coolDownTime < Time.time && prevAngularDrag != m_Rigidbody.angularDrag)
        {
            m_Rigidbody.angularDrag = prevAngularDrag;
        }

        // If the rotation changes by more than 10 degrees between physics steps, the current drag
        // is saved and angular drag is raised to 200 for one second. This stops the spin quickly.
        if (coolDownTime < Time.time && Quaternion.Angle(prevRot, transform.rotation) > 10f)
        {
            prevAngularDrag = m_Rigidbody.angularDrag;
            coolDownTime = Time.time + 1;
            m_Rigidbody.angularDrag = 200;
        }

        prevRot = transform.rotation;
    }

    private void Update()
    {
        // up.y > 0 means the roof faces upward. Being upside down only counts as stuck while speed
        // is also at or below the threshold.
        if (transform.up.y > 0 ||
            m_Rigidbody.velocity.magnitude > m_VelocityThreshold)
        {
            m_LastOkTime = Time.time;
        }

        // With the default m_WaitTime of 3, RightCar runs on every frame once the car has been
        // upside down and slow for more than 3 seconds.
        if (Time.time > m_LastOkTime + m_WaitTime)
        {
            RightCar();
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // The police check runs before the 5-second level-start grace period, so a police catch
        // can end the game at any time.
        if (col.gameObject.GetComponent<HumanAIObject>() != null)
        {
            if (col.gameObject.GetComponent<HumanAIObject>().isPolice)
            {
                if (Mathf.Abs(m_Rigidbody.velocity.magnitude) > 2f)
                {
                    GameStatesController.GameOver(col.gameObject, TranslationController.Gt("You have been caught!"));
                }
            }
        }

        if (Time.timeSinceLevelLoad < 5)
        {
            return;
        }

        if (!transform.parent.GetComponent<ControllableVehicle>().thiefsVehicle)
        {
            return;
        }

        // Repair cost is the impact speed, capped at 50. Below level 5 it is divided by 10 and
        // rounded up. For example, speed 23 gives $3 at level 4 and $23 (truncated) at level 5,
        // and speed 80 gives $5 at low level.
        if (Mathf.Abs(col.relativeVelocity.magnitude) > 5)
        {
            float cost;

            cost = Mathf.Abs(col.relativeVelocity.magnitude);

            if (Mathf.Abs(col.relativeVelocity.magnitude) > 50)
            {
                cost = 50;
            }

            if (PlayerInventory.level < 5)
            {
                cost = Mathf.Ceil(cost / 10f);
            }

            PlayerInventory.instance.SpendCash((int)cost);
            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Repair cost") + " $" + (int)cost);

            if (transform.parent.GetComponent<ControllableVehicle>().breakParticle != null)
            {
                Instantiate(transform.parent.GetComponent<ControllableVehicle>().breakParticle, col.contacts[0].point, transform.parent.GetComponent<ControllableVehicle>().breakParticle.transform.rotation);
            }

            // The damage models are swapped on the vehicle PlayerController currently controls,
            // not on the one looked up through this object's parent.
            if (PlayerController.currentControllableVehicle != null)
            {
                foreach (GameObject damage in PlayerController.currentControllableVehicle.frontDamage)
                {
                    damage.SetActive(true);
                }

                foreach (GameObject damage in PlayerController.currentControllableVehicle.backDamage)
                {
                    damage.SetActive(true);
                }

                foreach (GameObject good in PlayerController.currentControllableVehicle.frontGood)
                {
                    good.SetActive(false);
                }

                foreach (GameObject good in PlayerController.currentControllableVehicle.backGood)
                {
                    good.SetActive(false);
                }
            }
        }
    }

    private void RightCar()
    {
    }
}
