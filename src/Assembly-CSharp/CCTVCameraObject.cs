/*
 * Drives a security camera's visible and detecting state every frame. Child 0 is the visible
 * camera marker: it shows only when the house hint is known, the camera is on and it is not
 * hacked. The detector and indicator light follow cctvOn alone. The hacked flag is set by Hacked
 * or HackManually and cleared by Unhacked, or automatically once police stars drop back to zero
 * after having been raised.
 */
using UnityEngine;

public class CCTVCameraObject : HintedObject
{
    public bool cctvOn = true;
    public ThiefDetectorObject thiefDetector;
    public GameObject enableDiod;
    public bool isHacked = false;
    public GameObject detectedSound;
    private bool wasAlarmed;

    public void Hacked()
    {
        isHacked = true;
    }

    public void Unhacked()
    {
        isHacked = false;
    }

    public void HackManually()
    {
        isHacked = true;
    }

    protected override void Start()
    {
        base.Start();
        // The copy of child 0 is parented under child 0 itself, so Update's toggling of child 0
        // shows and hides the copy too.
        GameObject enabledCam = Instantiate(transform.GetChild(0).gameObject, transform.GetChild(0));
        enabledCam.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerController.instance.isPoliceStars > 0)
        {
            wasAlarmed = true;
        }

        if (PlayerController.instance.isPoliceStars == 0)
        {
            // wasAlarmed latches any frame with stars above zero, so hacking is only reset once
            // per alarm, on the first frame the stars return to zero.
            if (wasAlarmed)
            {
                wasAlarmed = false;
                isHacked = false;
            }
        }
        if (houseHintAsset != null)
        {
            if (houseHintAsset.isKnown && cctvOn && !isHacked)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        if (cctvOn)
        {
            thiefDetector.enabled = true;
            enableDiod.SetActive(true);
        }
        else
        {
            thiefDetector.enabled = false;
            enableDiod.SetActive(false);
        }
    }
}
