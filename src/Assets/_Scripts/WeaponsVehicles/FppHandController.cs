/*
 * Drives one first-person hand, left or right, each frame in LateUpdate. It reads shared state
 * from PlayerController, PhoneNotifyHud, the thief input and the game state, and chooses a clip
 * for every child Animation: phone, brick, throw, sprint or idle. It shows or hides the phone and
 * brick objects, throws the held item when FunctionE is pressed, and then moves the hand between
 * its start pose and a hidden offset. Phone, brick and throw handling apply only when isLeft is
 * set.
 */
using UnityEngine;

public class FppHandController : MonoBehaviour
{
    /// <summary>
    /// Gates the phone, brick and throw logic, and changes which conditions hide or show the hand.
    /// </summary>
    public bool isLeft = false;
    public vp_FPWeapon weapon;

    /// <summary>
    /// Rest pose captured from localPosition in Start, and the SmoothDamp target whenever the hand
    /// is shown.
    /// </summary>
    private Vector3 startOffset;

    /// <summary>
    /// Local position the hand moves toward when hidden.
    /// </summary>
    public Vector3 hiddenPositionOffset = new Vector3(0.09f, -0.56f, 0.0f);
    /// <summary>
    /// Collected once in Start, so Animation components added as children later are not driven.
    /// </summary>
    Animation[] anims;
    public GameObject brickItem;
    public GameObject phoneItem;

    ItemAsset lastHoldedItem;

    void Start()
    {
        anims = GetComponentsInChildren<Animation>();
        startOffset = transform.localPosition;
    }

    void LateUpdate()
    {
        if (lastHoldedItem != PlayerController.instance.holdingInLeftHand)
        {
            lastHoldedItem = PlayerController.instance.holdingInLeftHand;
        }

        // While the phone clip plays but the dialog has closed, it switches to "hide phone". Any
        // Animation left with nothing playing falls back to idle and refreshes the help keys.
        foreach (Animation anim in anims)
        {
            if (PhoneNotifyHud.instance.currentDialog == null && anim.IsPlaying("hold phone"))
            {
                anim.Stop();
                anim.Play("hide phone");
            }
            if (!anim.isPlaying)
            {
                anim.Play("FPArms_Unarmed_Idle");

                PlayerController.instance.RefreshHelpKeys();
            }
        }
        // True while any Animation still plays "hide phone". It keeps the phone visible until the
        // clip ends and also hides the hand.
        bool isHideAnim = false;
        foreach (Animation anim in anims)
        {
            if (anim.IsPlaying("hide phone"))
            {
                isHideAnim = true;
            }
        }

        // The phone object is deactivated only after the hide clip has finished and no dialog is
        // open.
        if (phoneItem != null && isLeft && phoneItem.activeSelf && !isHideAnim && PhoneNotifyHud.instance.currentDialog == null)
        {
            phoneItem.SetActive(false);
        }

        // The brick object disappears as soon as the left hand holds nothing, including the frame
        // after a throw.
        if (brickItem != null && brickItem.activeSelf && isLeft && PlayerController.instance.holdingInLeftHand == null)
        {
            brickItem.SetActive(false);
        }

        // Play is called every frame while a dialog is open. Animation.Play does not rewind a clip
        // that is already playing, so the hold pose continues.
        if (isLeft && PhoneNotifyHud.instance.currentDialog != null)
        {
            if (!phoneItem.activeSelf)
            {
                phoneItem.SetActive(true);
            }
            foreach (Animation anim in anims)
            {
                anim.Play("hold phone");
            }
        }

        // Holding an item takes precedence over the sprint clip, which needs running and a speed
        // above 2.
        if (isLeft && PlayerController.instance.holdingInLeftHand != null)
        {
            if (!brickItem.activeSelf)
            {
                brickItem.SetActive(true);
            }
            foreach (Animation anim in anims)
            {
                anim.Play("hold brick");

            }
        }
        else if (vp_ThiefInput.isRunning)
        {
            Vector3 vel = PlayerController.instance.ufpsController.Velocity;
            if (Mathf.Abs(vel.magnitude) > 2)
            {
                foreach (Animation anim in anims)
                {
                    anim.Play("FPArms_Unarmed_Sprint");
                }
            }
        }

        // Throw: the clips are stopped so the throw clip starts at once, then a copy of the held
        // prefab is spawned in front of the camera.
        if (isLeft && PlayerController.instance.holdingInLeftHand != null && GameController.player.GetButtonDown("FunctionE"))
        {
            foreach (Animation anim in anims)
            {
                anim.Stop();
                anim.Play("FPArms_Unarmed_Throw");
            }

            // Spawn point is 0.3 units forward of the camera and 0.3 units to its left, with the
            // camera's rotation.
            GameObject throwItem = Instantiate(PlayerController.instance.holdingInLeftHand.itemPrefab, PlayerController.instance.GetCurrentCamera().transform.position + PlayerController.instance.GetCurrentCamera().transform.forward * 0.3f - PlayerController.instance.GetCurrentCamera().transform.right * 0.3f, PlayerController.instance.GetCurrentCamera().transform.rotation);
            // The copy is made non-kinematic and pushed with a force of 1000 along the camera's
            // forward axis, plus a torque of 14 around that axis.
            throwItem.GetComponent<Rigidbody>().isKinematic = false;
            throwItem.GetComponent<Rigidbody>().AddForce(PlayerController.instance.GetCurrentCamera().transform.forward * 1000);
            throwItem.GetComponent<Rigidbody>().AddTorque(PlayerController.instance.GetCurrentCamera().transform.forward * 14);
            throwItem.GetComponent<ItemObject>().isSpawnedOnScene = false;
            // Clearing the held item drops the hand out of the hold branch on the next frame.
            PlayerController.instance.holdingInLeftHand = null;
            PlayerController.instance.RefreshHelpKeys();
        }

        // Assumes the hand has at least one child; GetChild(0) throws otherwise.
        if (!transform.GetChild(0).transform.gameObject.activeSelf)
        {
            transform.GetChild(0).transform.gameObject.SetActive(true);
        }
        // Hide cases: hide clip playing, grabbing, cutscene or game over. The renderers of the
        // tagged document objects are turned off with the hand.
        if (isHideAnim || vp_ThiefGrab.holdingSomething || PlayerController.instance.isCutscene || GameStatesController.state == GameStatesController.States.GameOver)
        {
            transform.localPosition = Vector3.SmoothDamp(transform.localPosition, hiddenPositionOffset, ref outVel, 0.1f);
            if (GameObject.FindGameObjectWithTag("Manual") != null)
            {
                GameObject.FindGameObjectWithTag("Manual").GetComponent<Renderer>().enabled = false;
            }
            if (GameObject.FindGameObjectWithTag("DocumentRed") != null)
            {
                GameObject.FindGameObjectWithTag("DocumentRed").GetComponent<Renderer>().enabled = false;
            }
            if (GameObject.FindGameObjectWithTag("ManualBlue") != null)
            {
                GameObject.FindGameObjectWithTag("ManualBlue").GetComponent<Renderer>().enabled = false;
            }
        }
        else
        {
            if (GameObject.FindGameObjectWithTag("Manual") != null)
            {
                GameObject.FindGameObjectWithTag("Manual").GetComponent<Renderer>().enabled = true;
            }
            if (GameObject.FindGameObjectWithTag("DocumentRed") != null)
            {
                GameObject.FindGameObjectWithTag("DocumentRed").GetComponent<Renderer>().enabled = true;
            }
            if (GameObject.FindGameObjectWithTag("ManualBlue") != null)
            {
                GameObject.FindGameObjectWithTag("ManualBlue").GetComponent<Renderer>().enabled = true;
            }

            // The left hand stays shown while a dialog is open and not hiding, or while it holds
            // an item.
            if (isLeft && ((PhoneNotifyHud.instance.currentDialog != null && !isHideAnim) || PlayerController.instance.holdingInLeftHand != null))
            {
                transform.localPosition = Vector3.SmoothDamp(transform.localPosition, startOffset, ref outVel, 0.1f);

            }
            else if (!vp_ThiefInput.crouching && (!vp_ThiefInput.isRunning || Mathf.Abs(PlayerController.instance.ufpsController.Velocity.magnitude) <= 2) && (PlayerController.instance.blockInputTime < Time.time || !isLeft))
            {
                // Hidden unless crouching, sprinting faster than 2, or, for the left hand only,
                // while input is blocked.
                transform.localPosition = Vector3.SmoothDamp(transform.localPosition, hiddenPositionOffset, ref outVel, 0.1f);
            }
            else if (!isLeft && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponIndex.Get() != 0)
            {
                // The right hand also hides while any weapon other than index 0 is selected.
                transform.localPosition = Vector3.SmoothDamp(transform.localPosition, hiddenPositionOffset, ref outVel, 0.1f);
            }
            else if (PlayerController.instance.ufpsController.GetComponent<vp_PlayerEventHandler>().Climb.Active)
            {
                transform.localPosition = Vector3.SmoothDamp(transform.localPosition, hiddenPositionOffset, ref outVel, 0.1f);
            }
            else
            {
                // During an input block the left hand returns almost immediately (0.01 s
                // smoothing); otherwise it eases back over 0.2 s.
                if (PlayerController.instance.blockInputTime > Time.time && isLeft)
                {
                    transform.localPosition = Vector3.SmoothDamp(transform.localPosition, startOffset, ref outVel, 0.01f);
                }
                else
                {
                    transform.localPosition = Vector3.SmoothDamp(transform.localPosition, startOffset, ref outVel, 0.2f);
                }
            }
        }
    }

    /// <summary>
    /// One velocity is shared by every SmoothDamp call, so motion carries over when the target
    /// switches between shown and hidden.
    /// </summary>
    Vector3 outVel;
}
