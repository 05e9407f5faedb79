/*
 * Each frame, mirrors the player's light visibility and police attention onto HUD images. The
 * percent indicator and this object's Image are hidden in hard mode and shown otherwise, toggled
 * only when their state differs. The indicator's colour and alpha follow lightVisiblity. It is
 * tinted red while the player is seen by others, or stands within 2 units of the last seen
 * position with more than one police star. The alarm icon and text appear only when that condition
 * holds and there is more than one star.
 */
using UnityEngine;
using UnityEngine.UI;
public class LightVisiblityHud : MonoBehaviour
{
    public Image percentImage;
    public Text visibleAlarmText;
    public Image visibleAlarm;

    // Use this for initialization
    void Start()
    {
        // Replaces any assigned text with the first Text under visibleAlarm.
        visibleAlarmText = this.visibleAlarm.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.hardmode)
        {
            if (this.percentImage.enabled)
            {
                this.percentImage.enabled = false;
                this.GetComponent<Image>().enabled = false;
            }
        }

        if (!GameController.hardmode)
        {
            if (!this.percentImage.enabled)
            {
                this.percentImage.enabled = true;
                this.GetComponent<Image>().enabled = true;
            }
        }

        this.visibleAlarm.enabled = false;
        this.visibleAlarmText.enabled = false;
        if (PlayerController.instance.visibleByOthersTime > Time.time
            || (PlayerController.instance.isPoliceStars > 1 && Vector3.Distance(PlayerController.instance.GetModifiedPlayerPosition(), PlayerController.instance.lastSeenPosition) < 2))
        {
            if (PlayerController.instance.isPoliceStars > 1)
            {
                this.visibleAlarm.enabled = true;
                this.visibleAlarmText.enabled = true;
            }

            // E.g. a visibility of 0.8 gives colour (0.8, 0.2, 0.2) at alpha 0.8; the untinted
            // case below uses 0.8 for every channel.
            this.percentImage.color = new Color(PlayerController.instance.lightVisiblity, PlayerController.instance.lightVisiblity / 4.0f, PlayerController.instance.lightVisiblity / 4.0f, PlayerController.instance.lightVisiblity);
        }
        else
        {
            this.percentImage.color = new Color(PlayerController.instance.lightVisiblity, PlayerController.instance.lightVisiblity, PlayerController.instance.lightVisiblity, PlayerController.instance.lightVisiblity);
        }
    }
}
