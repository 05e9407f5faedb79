/*
 * Counts counter down by 100 per second and destroys the object when it drops below zero, so the
 * default of 100 lasts about one second. A static count of live instances is kept, and a newly
 * started instance over the cap of 120 destroys itself. Burglary-reporting instances hold their
 * countdown until the player has at least two police stars.
 */
using UnityEngine;


public class AutodestructParticleSystem : MonoBehaviour
{

    public float counter = 100;

    public bool holdOnCutscene;

    public static int maxGlobalAmount = 120;

    public static int globalAmount;

    public bool raportAsBurglary;

    public bool ignoreGlobalAmount;

    public bool dontCountToGlobalAmount;

    void Start()
    {

        if(!dontCountToGlobalAmount)
            globalAmount++;

        // Destroy takes effect after the frame, so the burglary report below still runs for an
        // instance removed here; OnDestroy then undoes its count.
        if (globalAmount > maxGlobalAmount && !ignoreGlobalAmount)
        {
            Destroy(gameObject);
        }

        if (raportAsBurglary)
        {
            PlayerController.instance.closestHouse.RaportBurglary(gameObject);
        }
    }

    void Update()
    {
        if (raportAsBurglary && PlayerController.instance.isPoliceStars >= 2)
        {
            // Caps the remaining time at 110, which is about 1.1 seconds, once the police response
            // is reached.
            if (counter > 110)
                counter = 110;

            raportAsBurglary = false;
        }

        if (holdOnCutscene && GameStatesController.state == GameStatesController.States.SelectingProfile)
            return;

        if (raportAsBurglary)
            return;
        counter -= Time.deltaTime * 100;

        if (counter < 0)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
            if (!dontCountToGlobalAmount)
            globalAmount--;

            if (globalAmount < 0)
            globalAmount = 0;
    }


}
