/*
 * Places a HUD marker for a target object each frame. While the target is in front of the camera
 * and inside the screen, the on-screen image sits at the target's projected point under
 * unmaskedParent. Otherwise the indicator moves under maskedParent, and the off-screen arrow is
 * clamped near the screen edge and eased toward it. For Standard indicators, alertAmount tints the
 * on-screen image and picks one of three arrow sprites. When the target is gone, the indicator
 * removes itself from IndicatorsHud's list and destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour {
    public Image OnScreenSprite;
    public Image OffScreenSprite;
    public Sprite lowDetection;
    public Sprite medDetection;
    public Sprite highDetection;
    public GameObject targetGameObject = null;
    public float alertAmount = 0f;
    public IndicatorsHud.IndicatorType iType;
    public GameObject unmaskedParent;
    public GameObject maskedParent;
    public Vector3 objectPoolPos;
    private Vector3 screenCenter;
    private Vector3 vel;

    void Awake () {
        screenCenter = new Vector3(Screen.width,Screen.height,0f)  * .5f;
    }

	void LateUpdate () {
        // Unity's equality check makes a destroyed target compare equal to null, so this path also
        // runs after the target object is destroyed.
        if (targetGameObject == null) {
            IndicatorsHud.instance.indicators.Remove(this);
            Destroy(gameObject);
        } else {
            PlaceIndicators();
        }
        // Fade out items
        if (iType == IndicatorsHud.IndicatorType.Item) {
            // Only alpha changes, dropping by half per second. Starting from 1, the text is fully
            // transparent after about two seconds.
            GetComponentInChildren<Text>().color = new Color(GetComponentInChildren<Text>().color.r, GetComponentInChildren<Text>().color.g, GetComponentInChildren<Text>().color.b, GetComponentInChildren<Text>().color.a - Time.deltaTime/2f);
        }
    }
    void PlaceIndicators () {
        alertAmount = Mathf.Clamp(alertAmount,0f,100f);
        if (iType == IndicatorsHud.IndicatorType.Standard) {
            // Example: alertAmount 25 gives red 0.25 and green 0.75, shifting from green toward
            // red as alert rises. The existing alpha is kept.
            OnScreenSprite.color = new Color(alertAmount/100f,(1f - alertAmount/100f),0.2f,OnScreenSprite.color.a);
            // Bands: below 30 uses the low sprite, 30 up to under 60 uses medium, and 60 to 100
            // uses high.
            if (alertAmount < 30f) {
                OffScreenSprite.sprite = lowDetection;
            } else if (alertAmount < 60f) {
                OffScreenSprite.sprite = medDetection;
            } else {
                OffScreenSprite.sprite = highDetection;
            }
        }

        // The result is in pixels, and z is the distance in front of the camera. A z of zero or
        // less means the target is behind the camera, which the check below treats as off screen.
        Vector3 screenpos = PlayerController.instance.GetCurrentCamera().WorldToScreenPoint(targetGameObject.transform.position);
        // If the object is on the screen
        if (screenpos.z > 0 && 
            screenpos.x < Screen.width && screenpos.x > 0 &&
            screenpos.y < Screen.height && screenpos.y > 0) {
            transform.SetParent(unmaskedParent.transform);
            OnScreenSprite.rectTransform.position = screenpos;
            if (!OnScreenSprite.enabled) {
                OnScreenSprite.enabled = true;
                if (iType == IndicatorsHud.IndicatorType.Item) {
                    GetComponentInChildren<Text>().enabled = true;
                }
            }
            if (OffScreenSprite.enabled) {
                OffScreenSprite.enabled = false;
            }
        } else {
            // If the object is offscreen
            transform.SetParent(maskedParent.transform);
            if (OnScreenSprite.enabled) {
                OnScreenSprite.enabled = false;
                if (iType == IndicatorsHud.IndicatorType.Item) {
                    GetComponentInChildren<Text>().enabled = false;
                }
                // On the frame the target leaves the screen, the arrow snaps to the edge instead
                // of easing from wherever it was last left.
                PlaceOffscreen(screenpos, true);
            }

            // Turns the arrow so its local x-axis points from the indicator toward its new
            // parent's position.
            OffScreenSprite.transform.right = transform.parent.position - transform.position;

            if (!OffScreenSprite.enabled) {
                OffScreenSprite.enabled = true;
                PlaceOffscreen(screenpos, true);
            }
            // Every off-screen frame then eases toward the edge point, so the arrow slides as the
            // target moves.
            PlaceOffscreen(screenpos, false);
        }
    }

    void PlaceOffscreen(Vector3 screenpos, bool now) {
        float xCoord = screenpos.x;
        float yCoord = screenpos.y;

        // only if the object is locked in on point will it work well
        // therefore determine which edge it is closest to and lock in
        const float edgeOffset = 120f;
        // xCoord and yCoord were read before this negation. Example: a target behind the camera
        // projected to (500, 300, -5) on a 1920x1080 screen becomes (-500, -300, 5), so both
        // coordinates clamp to 120 below.
        if (screenpos.z < 0) {
            screenpos = -screenpos;
        }
        // Each axis is clamped on its own. Example: x = 2500 on a 1920-wide screen gives 1800,
        // while an in-range y keeps its projected value.
        if (screenpos.x > Screen.width) {
            xCoord = Screen.width - edgeOffset;
        }
        if (screenpos.x < 0) {
            xCoord = edgeOffset;
        }
        if (screenpos.y > Screen.height) {
            yCoord = Screen.height - edgeOffset;
        }
        if (screenpos.y < 0) {
            yCoord = edgeOffset;
        }
        if (now) {
            OffScreenSprite.rectTransform.position = new Vector3(xCoord,yCoord,0f);
        } else {
            // vel carries the damping velocity between frames, and 0.2 s is the approximate time
            // to reach the target point.
            OffScreenSprite.rectTransform.position = Vector3.SmoothDamp(OffScreenSprite.rectTransform.position, new Vector3(xCoord,yCoord,0f), ref vel, .2f);
        }
    }
}
