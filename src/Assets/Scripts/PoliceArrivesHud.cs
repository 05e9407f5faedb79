/*
 * Shows a HUD panel whose contents follow PlayerController state each frame, in priority order: an
 * incoming police call with its reason and a one-to-three star level, else a countdown until the
 * electricity is fixed, else an info text while the player counts as seen, else nothing. Start
 * hides the panel and every star object, so nothing shows before the first state check. Only the
 * panel's CanvasGroup alpha and the enabled flags of its texts are switched. The star canvas is a
 * separate CanvasGroup with its own alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PoliceArrivesHud : MonoBehaviour
{
    public Text policeText;
    public Text countText;
    public Text infoText;
    CanvasGroup canvasGroup;
    public GameObject oneStar;
    public GameObject twoStars;
    public GameObject threeStars;
    public CanvasGroup starsCanvas;
    float updateTime;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        policeText.enabled = false;
        countText.enabled = false;
        infoText.enabled = false;
        oneStar.SetActive(false);
        twoStars.SetActive(false);
        threeStars.SetActive(false);
    }

    void Update()
    {
        if (updateTime > Time.time)
        {
            return;
        }

        if (PlayerController.instance.isPoliceIncoming)
        {            
            canvasGroup.alpha = 1;
            policeText.enabled = true;
            countText.enabled = true;

            // From 20 seconds before farFromPoliceTime onward, and with at least one star, the
            // star canvas alpha is left as it is; otherwise it is forced to 1. For example, with
            // farFromPoliceTime 100 it is left alone at time 85 (85 > 80) and set to 1 at time 70.
            if ((Time.time > PlayerController.instance.farFromPoliceTime-20) && PlayerController.instance.isPoliceStars >= 1)
            {                
            }
            else
            {
                starsCanvas.alpha = 1;
            }

            // A non-empty reason from the player replaces the generic translated message; the
            // count text is blanked in both cases because no countdown applies to a police call.
            if (PlayerController.instance.callPoliceReason != string.Empty)
            {
                policeText.text = PlayerController.instance.callPoliceReason;
                countText.text = string.Empty;
            }
            else
            {
                policeText.text = TranslationController.Gt("Police was called!");
                countText.text = string.Empty;

            }            

            infoText.enabled = false;

            // Levels 1, 2 and 3 each show exactly one matching star object; any other value leaves
            // the star objects as they were.
            if (PlayerController.instance.isPoliceStars == 1)
            {
                oneStar.SetActive(true);
                twoStars.SetActive(false);
                threeStars.SetActive(false);
            }

            if (PlayerController.instance.isPoliceStars == 2)
            {
                oneStar.SetActive(false);
                twoStars.SetActive(true);
                threeStars.SetActive(false);
            }

            if (PlayerController.instance.isPoliceStars == 3)
            {
                oneStar.SetActive(false);
                twoStars.SetActive(false);
                threeStars.SetActive(true);
            }

        }
        else if (PlayerController.instance.electricityFixTime > Time.time)
        {
            canvasGroup.alpha = 1;
            policeText.enabled = true;
            countText.enabled = true;

            // Remaining seconds are rounded to the nearest whole number; for example, a fix time
            // of 12.6 at Time.time 2.0 gives 10.6, shown as 11.
            countText.text = Mathf.RoundToInt(PlayerController.instance.electricityFixTime - Time.time) + "";

            infoText.enabled = false;
            policeText.text = TranslationController.Gt("Electricity will be fixed in") + ":";

        }        
        else if (PlayerController.instance.isSeenTime > Time.time)
        {
            canvasGroup.alpha = 1;
            policeText.enabled = false;
            countText.enabled = false;
            infoText.enabled = true;

            // Rewinding before stopping returns the panel's animation to its first frame instead
            // of leaving it at the point where it was stopped.
            if (GetComponent<Animation>().isPlaying)
            {
                GetComponent<Animation>().Rewind();
                GetComponent<Animation>().Stop();
            }
        }
        else
        {
            // Default state: stars hidden and panel transparent, with the star canvas reset to
            // full alpha for the next time the stars are shown.
            oneStar.SetActive(false);
            twoStars.SetActive(false);
            threeStars.SetActive(false);
            canvasGroup.alpha = 0;
            starsCanvas.alpha = 1;

        }



    }

}
