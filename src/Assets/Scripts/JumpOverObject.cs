/*
 * Runs a scripted vault over an obstacle. Jump checks the HintedObject requirements, then puts the
 * player in cutscene mode and plays the animation. Update moves the camera in phases over
 * animationLength seconds. Until the last half second, the detached camera chases the animated
 * object. In the final half second, the player body is moved once to the animated point and the
 * camera eases back to head height. After the end time, the camera is reparented, the flags are
 * cleared and the yaw is applied.
 */
using UnityEngine;

public class JumpOverObject : MonoBehaviour {
    public bool isIllegal = true;
    public float animationLength = 1.6f;
    public Animation animationObject;
    private float jumpEndTime;
    private bool isJumping;
    private float height;
    private Vector3 center;
    private float radius;
    private HintedObject hObject;
    private Vector3 oVel;
    private bool oneTimePortal;

    void Jump () {
        hObject = GetComponent<HintedObject>();

        if (hObject != null) {
            // if item has a required item and the player doesn't have a piece of that item, return

            if ((hObject.requiredItem != null && PlayerInventory.instance.GetAmountOf(hObject.requiredItem) < 1) ||
                (hObject.requiredSkill != null && !hObject.requiredSkill.isLearned)) {
                // If either requirement is unmet the jump is refused. Without a HintedObject the
                // jump always proceeds.
                return;
            }
        }

        PlayerController.instance.ufpsController.GetComponent<vp_ThiefInput>().StopCrouch();
        // Example: at Time 10 with the default 1.6, the end time is 11.6. The first phase runs
        // until 11.1 and the second from 11.1 to 11.6.
        jumpEndTime = Time.time + animationLength;
        isJumping = true;
        PlayerController.instance.isCutscene = true;
        PlayerController.instance.isIllegalClimbing = isIllegal;
        animationObject.Play();
    } 

    void Update () {
        if (isJumping && jumpEndTime > Time.time + 0.5f) {
            oneTimePortal = false;
            // Unparenting lets the camera move freely while the player body stays where it is.
            PlayerController.instance.fpCamera.transform.parent = null;
            PlayerController.instance.fpCamera.transform.position = 
            Vector3.SmoothDamp(
                PlayerController.instance.fpCamera.transform.position,
                animationObject.transform.position,
                ref oVel,
                0.1f
            );
            PlayerController.instance.fpCamera.transform.rotation = 
                Quaternion.RotateTowards(
                    PlayerController.instance.fpCamera.transform.rotation,
                    animationObject.transform.rotation,
                    70f * Time.deltaTime
                );
            
        } else if (isJumping && jumpEndTime > Time.time) {
            // oneTimePortal is false on the first frame of this phase, because the earlier phase
            // resets it and it starts false. The body is therefore teleported only once, 1.7 units
            // below the animated point.
            if (!oneTimePortal) {
                PlayerController.instance.fpsObject.transform.position = animationObject.transform.position - new Vector3(0f, 1.7f, 0f);
            }
            PlayerController.instance.fpCamera.transform.position = 
            Vector3.SmoothDamp(
                PlayerController.instance.fpCamera.transform.position,
                PlayerController.instance.fpsObject.transform.position + new Vector3(0f, 1.7f, 0f),
                ref oVel,
                0.1f
            );
            PlayerController.instance.fpCamera.transform.rotation = 
                Quaternion.RotateTowards(
                    PlayerController.instance.fpCamera.transform.rotation,
                    animationObject.transform.rotation,
                    70f * Time.deltaTime
                );
            oneTimePortal = true; 
        }

        // Stop jump when animation runs out
        if (isJumping && jumpEndTime < Time.time) {
            isJumping = false;
            PlayerController.instance.fpCamera.transform.parent = PlayerController.instance.fpsObject.transform;
            PlayerController.instance.isCutscene = false;
            PlayerController.instance.isIllegalClimbing = false;
            // Only the animation object's yaw is applied; pitch is set to zero.
            PlayerController.instance.fpCamera.SetRotation(new Vector2(0f, animationObject.transform.eulerAngles.y));
        }
    }
}
