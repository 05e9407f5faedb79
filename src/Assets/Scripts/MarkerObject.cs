/*
 * Shows or hides a marker's particle object and collider based on hard mode and player distance,
 * checked at random 1 to 2 second intervals. In hard mode both are disabled and the distance rules
 * are skipped. Otherwise the collider is off within 5 units, and child 0 shows according to the
 * closest house, zoom and distance bands.
 */
using UnityEngine;

public class MarkerObject : MonoBehaviour {
    public HouseController parentHouse;
    public GameObject parentGameObject;
    public bool destroyIfNoGameObject;
    public string hintText = "Marked Object";

    private BoxCollider bCol;
    private ParticleSystem pSystem;
    private float nextUpdate;

    void Start () {
        bCol = GetComponent<BoxCollider>();
        pSystem = GetComponentInChildren<ParticleSystem>();
    }

    void Update () {
        if (destroyIfNoGameObject && parentGameObject == null) {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            Destroy(gameObject);
        }

        if (nextUpdate < Time.time) {       
            nextUpdate = Time.time + Random.Range(1f,2f);
        } else {
            return;
        }

        // Disable markers in hardmode
        if (pSystem != null) {
            if (GameController.hardmode && pSystem.gameObject.activeSelf) {
                pSystem.gameObject.SetActive(false);
                bCol.enabled = false;
            }

            if (!GameController.hardmode && !pSystem.gameObject.activeSelf) {
                pSystem.gameObject.SetActive(true);
                bCol.enabled = true;
            }
        }
        
        if (!GameController.hardmode) {
            float pDistance = Mathf.Abs((PlayerController.instance.GetPlayerPosition() - transform.position).magnitude);
            // Disable at a short distance! The player doesn't need help
            if (pDistance < 5f && bCol.enabled) {
                bCol.enabled = false;
            } else if (pDistance > 5f && !bCol.enabled) {
                bCol.enabled = true;
            }

            // && binds tighter than ||, so the first clause is (under 30 units and no closest
            // house). Example: at 80 units a marker with no parentHouse shows, while at 100 units
            // it stays hidden unless zoom is active.
            if (pDistance < 5f) {
                transform.GetChild(0).gameObject.SetActive(false);
            } else if (pDistance < 30f && PlayerController.instance.closestHouse == null || 
                       (PlayerController.instance.closestHouse != null && 
                        parentHouse == PlayerController.instance.closestHouse) ||
                       (pDistance < 200f && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().Zoom.Active) ||
                       (pDistance < 90f && parentHouse == null)) {
                transform.GetChild(0).gameObject.SetActive(true);
            } else {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
