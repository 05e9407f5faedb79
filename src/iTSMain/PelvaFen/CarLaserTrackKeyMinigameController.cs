/*
 * A key-turning minigame. While running, LockControl raises currentPosition, the target Z angle of
 * laserTrackKeyObject, from Function1 input, and the game is done at 90. In manual mode each press
 * adds 9 and holding adds 12 per second with drill and crack effects. In automatic mode holding
 * adds 22 per second and tilts automaticKeyButton. TryOpen and StartAnimation form a separate
 * path: an alarm if securityAlarm isn't removed, or else the rotate animation when the inventory
 * holds the required item.
 */
using UnityEngine;

public class CarLaserTrackKeyMinigameController : MiniGameController
{
    [SerializeField]
    private AlarmRemoveMinigameController securityAlarm;

    [SerializeField]
    private ItemAsset requiredItemPuzzleAsset;

    [SerializeField]
    private Animation buttonClickAnimation;

    [SerializeField]
    private AnimationClip rotateAnimationName;
    [SerializeField]
    private AnimationClip buttonClickDownkAnimationName;
    [SerializeField]
    private AnimationClip buttonClickUpkAnimationName;

    [SerializeField]
    private AudioClip audioClipAlarmSound;

    public GameObject minigameContentContainer;
    [SerializeField]
    private AudioClip crackingSound;

    public GameObject soundSuccess;

    [SerializeField]
    private GameObject alarmLights;

    [SerializeField]
    GameObject laserTrackKeyObject;

    [SerializeField]
    GameObject automaticKeyButton;

    [SerializeField]
    bool automaticKey;

    private AudioSource audioSource;

    private Animation keyRotateAnimation;

    private float animationTimeEnd;

    private bool playedAnimationOnce = true;

    private bool sendMessage;

    private bool buttonIsClicked = false;

    private float currentButtonPosition = 0.3f;

    private float currentPosition = 0;

    private float playerTurningSpeed = 100;

    private float gameTurningBackwardsSpeed = 20;

    private Vector3 velocity = Vector3.zero;

    private Vector3 targetVector = new Vector3(0, 0, 0);

    private Quaternion outputRotation;
    private Quaternion outputButtonRotation;

    public GameObject visualPrefab;

    public Animation animationDrill;

    void Start()
    {
        // Starts the button unpressed, overriding the 0.3 initializer.
        currentButtonPosition = 0;
        if (automaticKeyButton != null)
        {
            targetVector = new Vector3(automaticKeyButton.transform.rotation.x - 12, automaticKeyButton.transform.rotation.y, automaticKeyButton.transform.rotation.z);
        }
        audioSource = GetComponent<AudioSource>();
        keyRotateAnimation = GetComponent<Animation>();
        if (visualPrefab != null)
        {
            // Spawns the visual as a child of the first child at that child's pose, so the object
            // needs at least one child.
            Instantiate(visualPrefab, transform.GetChild(0).transform.position, transform.GetChild(0).transform.rotation, transform.GetChild(0));
        }
    }

    void Update()
    {

        if(currentState == State.isRunning)
        LockControl();


        // The tilt below runs every frame whatever the state. The cursor's screen fraction maps X
        // to a Y angle from -2 to +2 degrees and Y to a Z angle from -1 to +1, so a centred cursor
        // gives a zero rotation.
        float xDirection = Input.mousePosition.x / Screen.width;
            xDirection = Mathf.Clamp(xDirection, 0, 1);

            float yDirection = Input.mousePosition.y / Screen.height;
            yDirection = Mathf.Clamp(yDirection, 0, 1);

            transform.eulerAngles = new Vector3(0, xDirection * 4 -2 , yDirection * 2 - 1);
    }

    private void TryOpen()
    {
        // With the alarm still on, the alarm sound loops and the lights turn on. Otherwise the
        // first inventory item matching requiredItemPuzzleAsset starts the animation, and with no
        // match nothing happens.
        if (!securityAlarm.isRemoved)
        {
            audioSource.clip = audioClipAlarmSound;
            audioSource.loop = true;
            audioSource.Play();
            alarmLights.gameObject.SetActive(true);
        }
        else
        {
            foreach (var item in PlayerInventory.itemsList)
            {
                if(item.itemAsset==requiredItemPuzzleAsset)
                {
                    StartAnimation();
                    break;
                }
            }

        }
    }

    private void StartAnimation()
    {
        keyRotateAnimation.Play(rotateAnimationName.name);
        // Records when the rotate clip will finish, from its length.
        animationTimeEnd = Time.time + rotateAnimationName.length;
        sendMessage = true;
    }

    void LockControl()
    {
        outputRotation = Quaternion.Euler(laserTrackKeyObject.transform.eulerAngles.x, laserTrackKeyObject.transform.eulerAngles.y, currentPosition);
        // Quaternion.Lerp clamps t to 1, so at 100 times frame time any frame longer than 0.01 s
        // snaps the key straight to its target angle.
        laserTrackKeyObject.transform.rotation = Quaternion.Lerp(laserTrackKeyObject.transform.rotation, outputRotation, Time.deltaTime * playerTurningSpeed);



        // currentPosition isn't clamped. The success sound spawns only on the first crossing
        // because the state becomes done, and LockControl is only called while running.
        if (currentPosition >= 90)
        {
         if(currentState != State.isDone && soundSuccess!=null)
            Instantiate(soundSuccess, this.transform.position, this.transform.rotation);
            currentState = State.isDone;
            sendMessage = true;
        }

        // Reads the flag set by the previous frame's hold, so the button target moves to 12 one
        // frame after the press.
        if (buttonIsClicked && automaticKey)
        {
            currentButtonPosition = 12;
        }

        if (automaticKey && GameController.player.GetButtonUp("Function1"))
        {
            buttonIsClicked = false;
            currentButtonPosition = 0;
        }

        if (!automaticKey)
        {
            if (GameController.player.GetButton("Function1"))
            {
                // On the press frame both this block and the one below run, so that frame adds 9
                // plus 12 times frame time. Example: one press then about 6.75 s of holding
                // reaches 90 (9 + 81).
                currentPosition += 12 * Time.deltaTime;
                if(!animationDrill.isPlaying)
                {
                    animationDrill.Rewind();
                    animationDrill.Play();
                    audioSource.PlayOneShot(crackingSound);
                }

            }

            if (GameController.player.GetButtonDown("Function1"))
            { 
                animationDrill.Rewind();
                animationDrill.Play();
                currentPosition += 9;
                audioSource.PlayOneShot(crackingSound);
            }
        }
        else
        {
            if (automaticKeyButton != null)
            {
                outputButtonRotation = Quaternion.Euler(automaticKeyButton.transform.eulerAngles.x, automaticKeyButton.transform.eulerAngles.y, currentButtonPosition);
                // The button eases toward its target at only frame time per frame.
                automaticKeyButton.transform.rotation = Quaternion.Lerp(automaticKeyButton.transform.rotation, outputButtonRotation, Time.deltaTime * 1);
            }

            if (GameController.player.GetButton("Function1"))
            {
                // Example: a continuous hold reaches 90 in about 4.1 s (90 / 22).
                currentPosition += 22 * Time.deltaTime;
                buttonIsClicked = true;
                playedAnimationOnce = false;
                if (!audioSource.isPlaying)
                {
                    audioSource.PlayOneShot(crackingSound);
                }

            }
            if (GameController.player.GetButtonUp("Function1"))
            {
                playedAnimationOnce = false;
                buttonIsClicked = false;
            }
        }
    }

    protected override void TurnOn()
    {
        base.TurnOn();
        minigameContentContainer.SetActive(true);

    }

    protected override void TurnOff()
    {
        base.TurnOff();
        // TurnOn assumes the container is assigned; TurnOff tolerates its absence.
        if(minigameContentContainer!=null)
        minigameContentContainer.SetActive(false);

    }
}
