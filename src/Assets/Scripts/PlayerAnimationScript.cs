/*
 * Drives a scripted first-person camera move. StartAnimation saves the camera pose, flags a
 * cutscene and glides the camera to cameraSpot. After rTime it sends rFunction to a target object
 * and eases the camera back over animationEndLength. While any minigame is open the sequence is
 * held: the end time keeps moving forward and nothing is sent. StartReturnAnimation skips the
 * outgoing part. An object with onlyReturnAnimation ignores StartAnimation and brings the camera
 * down to head height above the player body.
 */
using UnityEngine;

public class PlayerAnimationScript : MonoBehaviour {
    public GameObject cameraSpot;

    public float animationEndLength = 1f;
    public float animationReturnSmoothTime = 0.3f;
    public bool onlyReturnAnimation;
    private float animationEndTime;
    private bool animationStarted;
    private Vector3 outVel;

    private GameObject returnGameObject;
    private string returnFunction;
    private float returnTime;
    private bool wasSended;

    public Vector3 startPos;
    public Quaternion startRot;

    public Vector3 onlyReturnStartPos;
    public Quaternion onlyReturnStartRot;

    public void StartAnimation(GameObject rGameObject, string rFunction, float rTime)
    {
        if (onlyReturnAnimation)
        {
            // With onlyReturnAnimation set, only StartReturnAnimation can start a sequence.
            return;
        }
        returnGameObject = rGameObject;
        returnFunction = rFunction;
        returnTime = Time.time + rTime;
        wasSended = false;

        // E.g. rTime 2 and animationEndLength 1 at Time.time 10: the message goes out at 12 and
        // the cutscene ends at 13.
        animationEndTime = Time.time + rTime + animationEndLength;

        PlayerController.instance.isCutscene = true;
        animationStarted = true;

        startPos = PlayerController.instance.fpCamera.transform.position;
        startRot = PlayerController.instance.fpCamera.transform.rotation;
    }

    public void StartReturnAnimation()
    {
        returnGameObject = gameObject;
        // wasSended is already true, so this name is never sent.
        returnFunction = "none";
        returnTime = Time.time;
        wasSended = true;

        animationEndTime = Time.time + animationEndLength;

        PlayerController.instance.isCutscene = true;
        animationStarted = true;

        startPos = PlayerController.instance.fpCamera.transform.position;
        startRot = PlayerController.instance.fpCamera.transform.rotation;
    }

    private void Update()
    {
        // An open minigame freezes the sequence: the end stays one animationEndLength ahead and
        // nothing else runs this frame.
        if (animationStarted && MinigamesContainer.instance.currentMinigame != null)
        {
            animationEndTime = Time.time + animationEndLength;
            PlayerController.instance.isCutscene = true;
            return;
        }

        if (animationStarted && returnTime < Time.time)
        {
            PlayerController.instance.isCutscene = true;

            if (onlyReturnAnimation)
            {
                // Holds the camera at onlyReturnStartPos until less than 0.7 seconds remain, then
                // eases it to 1.7 units above fpsObject and syncs the look angles; with a length
                // of 1 the hold lasts 0.3 seconds.
                if (animationEndTime < Time.time + 0.7f)
                {
                    PlayerController.instance.fpCamera.transform.position = Vector3.SmoothDamp(PlayerController.instance.fpCamera.transform.position, PlayerController.instance.fpsObject.transform.position + new Vector3(0f, 1.7f, 0f), ref outVel, animationReturnSmoothTime);
                    PlayerController.instance.fpCamera.SetRotation(new Vector2(PlayerController.instance.fpCamera.transform.eulerAngles.x, PlayerController.instance.fpCamera.transform.eulerAngles.y));
                }
                else
                {
                    PlayerController.instance.fpCamera.transform.position = onlyReturnStartPos;
                }
            }
            else
            {
                PlayerController.instance.fpCamera.transform.position = Vector3.SmoothDamp(PlayerController.instance.fpCamera.transform.position, startPos, ref outVel, animationReturnSmoothTime);
                // The camera turns back at 120 degrees per second and moves out toward cameraSpot
                // at 70.
                PlayerController.instance.fpCamera.transform.rotation = Quaternion.RotateTowards(PlayerController.instance.fpCamera.transform.rotation, startRot, 120f * Time.deltaTime);
            }
        }
        else if (animationStarted && cameraSpot != null)
        {
            PlayerController.instance.fpCamera.transform.position = Vector3.SmoothDamp(PlayerController.instance.fpCamera.transform.position, cameraSpot.transform.position, ref outVel, 0.5f);
            PlayerController.instance.fpCamera.transform.rotation = Quaternion.RotateTowards(PlayerController.instance.fpCamera.transform.rotation, cameraSpot.transform.rotation, 70f * Time.deltaTime);
        }

        // Sent once, only after returnTime and only when no minigame is open.
        if (animationStarted && !wasSended && returnTime < Time.time && MinigamesContainer.instance.currentMinigame == null)
        {
            returnGameObject.SendMessage(returnFunction);
            wasSended = true;
        }

        // The cutscene flag is cleared only after the end time with no minigame open.
        if (animationStarted && animationEndTime < Time.time && MinigamesContainer.instance.currentMinigame == null)
        {
            animationStarted = false;
            PlayerController.instance.isCutscene = false;
        }
    }
}
