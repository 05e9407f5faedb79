/*
 * Decides, every frame, whether the player is being watched by one observer and how hard to react.
 * The observer is a pedestrian, an indoor human AI or a CCTV camera, depending on which of those
 * references is assigned. Start caches helper components, builds an anchor object for the HUD
 * indicator and registers minimap icons. Update first stops and detaches the indicator when the
 * player is over 30 units away. After that, police human AIs run a close-range taser check and a
 * long-range pursuit check. Then at most one of the camera, pedestrian or human-AI branches runs,
 * raising the shared detection, police stars, HUD messages or ending the game. Timers held here
 * carry over between frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThiefDetectorObject : MonoBehaviour
{
    /// <summary>
    /// When set, Start takes the animator and IK controller from its children, and Update uses the
    /// pedestrian branch unless an active, unhacked camera is assigned.
    /// </summary>
    public PedestrianController pedestrianController;
    /// <summary>
    /// Used only while its cctvOn flag is set and isHacked is false; otherwise Update falls through
    /// to the pedestrian and human-AI checks.
    /// </summary>
    public CCTVCameraObject cctvCameraObject;

    /// <summary>
    /// Boxes tested by IsPlayerInsideZone. Null entries are skipped, and an empty list means the
    /// player is never inside.
    /// </summary>
    public List<BoxCollider> relatedZones = new List<BoxCollider>();

    /// <summary>
    /// Gates only the human-AI branch of Update; the camera, pedestrian and police checks ignore
    /// it.
    /// </summary>
    public bool isLooking = true;

    /// <summary>
    /// Assigned only in Start, and only when pedestrianController is set.
    /// </summary>
    Animator animator;

    public HumanAIObject humanAiObject;

    /// <summary>
    /// Shown by OnCallingPolice. When it is null, that call does nothing at all.
    /// </summary>
    public GameObject phone;

    /// <summary>
    /// Created in Start as a child of this object and passed to the HUD as the point the indicator
    /// follows.
    /// </summary>
    public GameObject indicatorSpot;
    /// <summary>
    /// Found under pedestrianController in Start. Only the pedestrian branch of Update uses it, to
    /// make the walker look at the player.
    /// </summary>
    InverseKinematicsController iKinematics;
    /// <summary>
    /// Reach of most sight raycasts here. The human-AI branch raises it to 60 for armed humans in
    /// daytime, then sets it to 3 (sleeping) or 20 further down in the same pass.
    /// </summary>
    float maxDistance = 20;

    /// <summary>
    /// SpawnIndicator asks the HUD for an indicator only while this is null. RemoveIndicator clears
    /// the indicator's target but leaves this reference set.
    /// </summary>
    public Indicator indicator;

    /// <summary>
    /// Seconds counted while a pursuing police AI barely moves and the player is more than 6 units
    /// away. It is cleared only when it passes 1 second and the push fires, so separate short
    /// stalls add up.
    /// </summary>
    public float stuckBetweenZones;

    /// <summary>
    /// Looked up under humanAiObject in Start and hidden there. It is switched on again when this
    /// observer ends the game by tasering or shooting.
    /// </summary>
    TaserParticleController taserParticleController;

    /// <summary>
    /// Earliest time the next gasp may play; it is pushed 4 to 9 seconds ahead each time one plays.
    /// </summary>
    float lastGaspTime;

    /// <summary>
    /// Set one second ahead on every frame a non-patrol pedestrian has a clear view of the player.
    /// </summary>
    public float detectorSeePlayerTime;
    /// <summary>
    /// Set one second ahead whenever a pedestrian sees a suspicious act. While it lies in the
    /// future, the pedestrian keeps looking and may gasp even when the police stars are below 2.
    /// </summary>
    public float detectorSeePlayerDoCrimeTime;

    /// <summary>
    /// The three role checks below are independent, so an object with both references gets both
    /// sets of setup.
    /// </summary>
    void Start()
    {
        // The anchor gets a world position first. Assigning the parent afterwards keeps that world
        // position, so the offset is in world units.
        indicatorSpot = new GameObject();
        indicatorSpot.transform.position = transform.position + new Vector3(0, 0.5f, 0);
        indicatorSpot.transform.parent = transform;
        if (pedestrianController != null)
        {
            animator = pedestrianController.GetComponentInChildren<Animator>();
            iKinematics = pedestrianController.GetComponentInChildren<InverseKinematicsController>();
            // Pedestrians and human AIs move the anchor 17 units up instead of the 0.5 used for a
            // camera.
            indicatorSpot.transform.position = transform.position + new Vector3(0, 17, 0);
        }
        if (humanAiObject != null)
        {
            taserParticleController = humanAiObject.GetComponentInChildren<TaserParticleController>();
            if (taserParticleController != null)
            {
                // The taser effect stays hidden until a game-over here switches it back on.
                taserParticleController.gameObject.SetActive(false);
            }
            indicatorSpot.transform.position = transform.position + new Vector3(0, 17, 0);
            if (humanAiObject.isPolice)
            {
                // Only police human AIs get a minimap icon. Pedestrians get the same icon below,
                // whether or not they patrol.
                MiniMap.instance.AddIcon(gameObject, PlayerController.instance.minimapPedestrianSprite,false,3);
            }
        }
        if (pedestrianController != null)
        {
            MiniMap.instance.AddIcon(gameObject, PlayerController.instance.minimapPedestrianSprite, false, 3);
        }
        // Runs after the anchor is parented. If this object started at another scale, the anchor's
        // stored local offset is rescaled with it. For example, at scale 2 a 17-unit offset is
        // stored as 8.5 and ends up 8.5 units above.
        transform.localScale = new Vector3(1 , 1, 1);
    }

    /// <summary>
    /// Shows the phone and sets the animator's callingPolice flag. The animator exists only when
    /// pedestrianController was found in Start.
    /// </summary>
    public void OnCallingPolice()
    {
        if (phone != null)
        {
            phone.SetActive(true);
            animator.SetBool("callingPolice", true);
        }
    }
    /// <summary>
    /// Returns true at the first related box that contains the player's position, tested with
    /// PointInOABB. Null boxes are skipped, and it returns false when none match.
    /// </summary>
    public bool IsPlayerInsideZone()
    {

        foreach (BoxCollider zone in relatedZones)
        {
            if (zone != null)
            {
                if (PointInOABB(PlayerController.instance.GetPlayerPosition(), zone))
                {
                    return true;
                }
            }
        }
        return false;

    }
    /// <summary>
    /// Requests at most one indicator per observer. The HUD anchors it to indicatorSpot using the
    /// standard type.
    /// </summary>
    void SpawnIndicator()
    {
        if (indicator == null)
        {
            indicator = IndicatorsHud.instance.AddIndicator(indicatorSpot, IndicatorsHud.IndicatorType.Standard);
        }
    }

    /// <summary>
    /// Detaches the indicator from its target instead of destroying it or clearing the field.
    /// </summary>
    void RemoveIndicator()
    {
        if (indicator != null)
        {
            indicator.targetGameObject = null;
        }
    }

    /// <summary>
    /// Only police-patrol pedestrians react. They move the single shared policeman to this
    /// pedestrian's position and rotation, copy whether this pedestrian's randomDetail is active,
    /// then activate the policeman.
    /// </summary>
    public void NotifyIfOnPolicePatrol()
    {
        if (pedestrianController != null)
        {

            if (pedestrianController.isPolicePatrol)
            {
                Debug.Log("NOTIFY " + Time.time);
                PlayerController.instance.policeman.transform.position = pedestrianController.transform.position;
                PlayerController.instance.policeman.transform.rotation = pedestrianController.transform.rotation;
                if (PlayerController.instance.policeman.randomDetail != null)
                {
                    // The policeman's extra detail mirrors this pedestrian's, so
                    // pedestrianController.randomDetail must be assigned whenever the policeman
                    // has one.
                    PlayerController.instance.policeman.randomDetail.SetActive(pedestrianController.randomDetail.activeSelf);
                }
                PlayerController.instance.policeman.gameObject.SetActive(true);
            }
        }
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Seconds the police taser condition has held on consecutive frames. freezeFrame records the
    /// last frame it held. If frame 101 is skipped after frame 100, frame 102 restarts the count
    /// from 0.
    /// </summary>
    float freezeTime;
    int freezeFrame;

    /// <summary>
    /// Rises 4 per second while an armed human sees a nearby trespasser, and falls 0.5 per second
    /// at the end of each Update. The net gain is 3.5 per second, so it passes 1 (the shot) after
    /// about 0.29 seconds of unbroken sight.
    /// </summary>
    float hasGunCharge;

    // Update is called once per frame
    void Update()
    {
        // Point the sight rays aim at: 0.2 below the active camera on foot, or 0.5 above the
        // player's position while driving.
        Vector3 playerPosition = PlayerController.instance.GetCurrentCamera().transform.position - new Vector3(0, 0.2f, 0);

        if (PlayerController.currentControllableVehicle != null)
        {
            playerPosition = PlayerController.instance.GetPlayerPosition() + new Vector3(0, 0.5f, 0);
        }


        // Past 30 units everything is skipped, including the hasGunCharge decay at the end, so the
        // charge stays frozen while the player is far away.
        if (Vector3.Distance(playerPosition, transform.position) > 30)
        {
            RemoveIndicator();
            return;
        }

        if (humanAiObject != null)
        {
            if (humanAiObject.isPolice)
            {
                // openingDoorTime blocks this check until that moment has passed.
                if (humanAiObject.openingDoorTime < Time.time)
                {
                    // Taser reach is 8 units on foot and only 4 in a vehicle.
                    float playerDistance = 8;

                    if (PlayerController.currentControllableVehicle != null)
                    {
                        playerDistance = 4;
                    }



                    Vector3 playerDirection = playerPosition - transform.position;
                    RaycastHit hitInfo;
                    // The centre ray must hit a Player-tagged collider first. Any closer collider
                    // on these layers, including a window, blocks it.
                    if (Physics.Raycast(transform.position, playerDirection.normalized, out hitInfo, playerDistance, LayerMask.GetMask("Default", "Window", "Doors", "House", "LocalPlayer")))
                    {
                        if (hitInfo.collider.tag == "Player")
                        {
                            Debug.DrawRay(transform.position - transform.right * 0.1f, (playerPosition - transform.position - transform.right * 0.1f).normalized);
                            Debug.DrawRay(transform.position + transform.right * 0.1f, (playerPosition - transform.position + transform.right * 0.1f).normalized);
                            RaycastHit hitInfoRight;
                            // Two more rays start 0.1 to each side of the centre and aim at the
                            // player from their own origins. All three must reach the player, so a
                            // gap narrower than about 0.2 is not enough.
                            if (Physics.Raycast(transform.position + transform.right * 0.1f, (playerPosition - transform.position - transform.right * 0.1f).normalized, out hitInfoRight, playerDistance, LayerMask.GetMask("Default", "Window", "Doors", "House", "LocalPlayer")))
                            {
                                if (hitInfoRight.collider.tag == "Player")
                                {
                                    RaycastHit hitInfoLeft;
                                    if (Physics.Raycast(transform.position - transform.right * 0.1f, (playerPosition - transform.position + transform.right * 0.1f).normalized, out hitInfoLeft, playerDistance, LayerMask.GetMask("Default", "Window", "Doors", "House", "LocalPlayer")))
                                    {

                                        if (hitInfoLeft.collider.tag == "Player")
                                        {
                                            // Any one of three cases allows the taser. First, a
                                            // car-steal minigame is running on a vehicle whose
                                            // point one unit along its negative right axis is
                                            // within 2.5 of this officer. Second, the player is on
                                            // foot with no minigame. Third, the player's vehicle
                                            // moves slower than 3 with that same point within 2.5.
                                            if ((MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle != null && (Vector3.Distance(MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.position - MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.right, humanAiObject.transform.position) < 2.5f)) || (PlayerController.currentControllableVehicle == null && MinigamesContainer.instance.currentMinigame == null) || (PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle.speed < 3 && Vector3.Distance(PlayerController.currentControllableVehicle.mainVehicle.transform.position - PlayerController.currentControllableVehicle.mainVehicle.transform.right, humanAiObject.transform.position) < 2.5f))
                                            {
                                                if (freezeFrame != Time.frameCount - 1)
                                                {
                                                    freezeTime = 0;
                                                }
                                                freezeFrame = Time.frameCount;
                                                freezeTime += Time.deltaTime;
                                                // Opens the exit door of the player's current
                                                // vehicle if it is closed.
                                                if (PlayerController.currentControllableVehicle != null && !PlayerController.currentControllableVehicle.openOnExitDoor.opened)
                                                {
                                                    PlayerController.currentControllableVehicle.openOnExitDoor.ToggleOpen();
                                                }
                                                // For the minigame's vehicle, the door is toggled
                                                // only while it reports itself opened.
                                                if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.GetComponentInParent<ControllableVehicle>().openOnExitDoor.opened)
                                                {
                                                    MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.GetComponentInParent<ControllableVehicle>().openOnExitDoor.ToggleOpen();
                                                }
                                                // The taser fires after half a second of unbroken
                                                // contact. The state check keeps it from repeating
                                                // once the game is already over.
                                                if (freezeTime > 0.5f && GameStatesController.state != GameStatesController.States.GameOver)
                                                {
                                                    Instantiate(humanAiObject.discoveredSound, transform.position, transform.rotation);
                                                    if (taserParticleController != null)
                                                    {
                                                        taserParticleController.gameObject.SetActive(true);
                                                    }

                                                    Debug.Log("TASSERING ");

                                                    GameStatesController.instance.playerWasShot = true;
                                                    GameStatesController.GameOver(gameObject);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Police pursuit check with a 50-unit reach. The Window layer is not in this mask, so
        // windows do not block this ray.
        if (humanAiObject != null)
        {
            if (humanAiObject.isPolice)
            {
                Vector3 playerDirection = PlayerController.instance.GetModifiedPlayerPosition() - transform.position;
                RaycastHit hitInfo;
                if (Physics.Raycast(transform.position, playerDirection.normalized, out hitInfo, 50, LayerMask.GetMask("Default", "House", "Doors", "LocalPlayer")))
                {
                    // The ray counts as seeing the player in three cases: a Player-tagged collider
                    // carrying the thief input component while on foot, the rigidbody of the
                    // player's current vehicle, or the car-steal minigame's vehicle. The &&
                    // operators bind first, so the first three tests form one case.
                    if (hitInfo.collider.tag == "Player" && PlayerController.currentControllableVehicle == null && hitInfo.collider.gameObject.GetComponent<vp_ThiefInput>() != null || (PlayerController.currentControllableVehicle != null && hitInfo.collider.attachedRigidbody != null && hitInfo.collider.attachedRigidbody.gameObject == PlayerController.currentControllableVehicle.mainVehicle.gameObject) || (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle != null && hitInfo.collider.attachedRigidbody != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.gameObject == hitInfo.collider.attachedRigidbody.gameObject))
                    {


                        // Keeps the player marked as seen by others for 5 seconds after each
                        // sighting.
                        PlayerController.instance.visibleByOthersTime = Time.time + 5;

                        // Stall detection. A police AI whose measured speed is under 0.02 while
                        // the player is more than 6 units away is treated as stuck.
                        if (humanAiObject.realDeltaSpeed < 0.02f && Vector3.Distance(transform.position, PlayerController.instance.GetModifiedPlayerPosition()) > 6)
                        {
                            stuckBetweenZones += Time.deltaTime;
                        }
                        if (stuckBetweenZones > 1)
                        {
                            Debug.Log("pushing " + Time.time);
                            stuckBetweenZones = 0;
                            // The push is one Move call in the direction of the player.
                            humanAiObject.Move((PlayerController.instance.GetModifiedPlayerPosition() - transform.position).normalized);
                        }

                        // The far-freeze warning plays once per AI, the first time the player is
                        // seen within 15 units. The flag is set even when no sound is assigned.
                        if (!humanAiObject.saidFreeze)
                        {
                            if (Vector3.Distance(transform.position, PlayerController.instance.GetModifiedPlayerPosition()) < 15)
                            {
                                if (humanAiObject.farFreezeSound != null)
                                {
                                    Instantiate(humanAiObject.farFreezeSound, transform.position, transform.rotation);
                                }
                                humanAiObject.saidFreeze = true;
                            }
                        }
                    }
                }
            }
        }


        // Starts false on each frame. Only the pedestrian branch sets it true, and only that
        // branch detaches the indicator because of it.
        bool outOfSight = false;
        if (indicator != null)
        {
            // The indicator shows the global detection value, not a value kept by this observer.
            indicator.alertAmount = PlayerController.instance.detectionPercent;
        }
        if (cctvCameraObject != null && cctvCameraObject.cctvOn && cctvCameraObject.isHacked == false)
        {
            Vector3 playerDir = PlayerController.instance.GetPlayerPosition() - transform.position;
            Vector3 playerCarDir = PlayerController.instance.GetPlayerVehiclePosition() - transform.position;

            // Angle from the camera's forward axis. Under 45 degrees gives a 90-degree view cone,
            // measured to the player's position.
            float dot = Vector3.Dot(playerDir.normalized, transform.forward);
            float angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
            if (angle < 45)
            {
                Debug.DrawRay(transform.position, (playerPosition - transform.position).normalized);
                RaycastHit hitInfo;
                // The ray aims at the camera-based point from the top of Update and reaches only
                // maxDistance (20 unless the human-AI branch changed it). Windows block it.
                if (Physics.Raycast(transform.position, (playerPosition - transform.position).normalized, out hitInfo, maxDistance, LayerMask.GetMask( "Default" , "Window", "House", "Doors", "LocalPlayer")))
                {
                    // A camera reacts only while the player is trespassing.
                    if (hitInfo.collider.tag == "Player" && Mathf.Abs(playerDir.magnitude) < 50 && PlayerController.trespassingTime > Time.time)
                    {
                        SpawnIndicator();
                        outOfSight = false;
                        // A camera sighting adds 100 detection and lifts the police stars to at
                        // least 2.
                        PlayerController.instance.AddDetection(100, this);
                        if (PlayerController.instance.isPoliceStars < 2)
                        {
                            PlayerController.instance.isPoliceStars = 2;
                        }
                        SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Seen by a camera!"));

                        // The sound plays only if nobody has seen the player during the last
                        // second. Because each sighting pushes that time one second ahead, the
                        // sound plays once per unbroken sighting.
                        if (PlayerController.instance.visibleByOthersTime < Time.time && cctvCameraObject.detectedSound != null)
                        {
                            Instantiate(cctvCameraObject.detectedSound, transform.position, transform.rotation);
                        }
                        PlayerController.instance.visibleByOthersTime = Time.time + 1;
                    }
                }
            }
        }
        else if (pedestrianController != null)
        {
            // Pedestrian view test, aimed at the modified player position.
            Vector3 playerDir = PlayerController.instance.GetModifiedPlayerPosition() - transform.position;
            Vector3 playerCarDir = PlayerController.instance.GetPlayerVehiclePosition() - transform.position;

            float angle = Vector3.Angle(playerDir.normalized, transform.forward);
            float dot = Vector3.Dot(playerDir.normalized, transform.forward);

            float viewAngle = Mathf.Acos(dot) * Mathf.Rad2Deg;
            float visibilityDistance = 50;
            // The view cone is 140 degrees wide (under 70 each side). The reach is 50 units scaled
            // by playerVisibility, so a visibility of 0.5 gives 25 units.
            if (viewAngle < 70 && Mathf.Abs(playerDir.magnitude) < visibilityDistance * PlayerController.instance.playerVisibility)
            {
                RaycastHit hitInfo;

                // This ray includes the Window layer. If glass is the first thing hit, the reach
                // below is halved to 25 scaled units.
                if (Physics.Raycast(transform.position, (PlayerController.instance.GetModifiedPlayerPosition() - transform.position).normalized, out hitInfo, maxDistance, LayerMask.GetMask("Default", "Window", "House", "Doors", "LocalPlayer"))){
                    if(hitInfo.collider.transform.gameObject.layer == LayerMask.NameToLayer("Window")){
                        visibilityDistance = 25;
                    }
                }

                // Example with visibility 1: a player 30 units away passes the 50-unit test above
                // but fails here when seen through a window.
                if (Mathf.Abs(playerDir.magnitude) < visibilityDistance * PlayerController.instance.playerVisibility)
                {
                    // This ray leaves out the Window layer, so glass never blocks the view; it
                    // only shortens the reach. Its range is maxDistance, so a player beyond it is
                    // not seen even inside the visibility reach.
                    if (Physics.Raycast(transform.position, (PlayerController.instance.GetModifiedPlayerPosition() - transform.position).normalized, out hitInfo, maxDistance, LayerMask.GetMask("Default", "House", "Doors", "LocalPlayer")))
                    {
                        // Same on-foot or own-vehicle identification as the police check, without
                        // the minigame vehicle case.
                        if (hitInfo.collider.tag == "Player" && PlayerController.currentControllableVehicle == null && hitInfo.collider.gameObject.GetComponent<vp_ThiefInput>() != null || (PlayerController.currentControllableVehicle != null && hitInfo.collider.attachedRigidbody != null && hitInfo.collider.attachedRigidbody.gameObject == PlayerController.currentControllableVehicle.mainVehicle.gameObject))
                        {
                            vp_FPPlayerEventHandler playerEventHandler = PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>();
                            if (pedestrianController.isPolicePatrol)
                            {
                                // A patrol reacts within 5 units when the player drives and within
                                // 20 on foot.
                                if ((PlayerController.currentControllableVehicle != null && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), transform.position) < 5) || (PlayerController.currentControllableVehicle == null && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), transform.position) < 20))
                                {
                                    PlayerController.instance.policeman.transform.position = pedestrianController.transform.position;
                                    PlayerController.instance.policeman.transform.rotation = pedestrianController.transform.rotation;
                                    PlayerController.instance.policeman.gameObject.SetActive(true);
                                    PlayerController.instance.CallPolice();
                                    // Unlike the other branches, which only raise the stars, this
                                    // sets them to exactly 2.
                                    PlayerController.instance.isPoliceStars = 2;
                                }
                            }
                            else
                            {
                                // Once the stars are at 2 or more, or a crime was seen in the last
                                // second, the pedestrian keeps watching. Seeing the player also
                                // keeps them marked as seen.
                                if (PlayerController.instance.isPoliceStars >= 2 || detectorSeePlayerDoCrimeTime > Time.time)
                                {
                                    iKinematics.LookAtPlayerFor(2);

                                    PlayerController.instance.visibleByOthersTime = Time.time + 1;

                                    // The gasp needs zero detection and an expired cooldown.
                                    if (PlayerController.instance.detectionPercent <= 0 && pedestrianController.gaspSound != null && lastGaspTime < Time.time)
                                    {
                                        Instantiate(pedestrianController.gaspSound, transform.position, transform.rotation);
                                        lastGaspTime = Time.time + Random.Range(4f, 9f);
                                    }
                                }


                                detectorSeePlayerTime = Time.time + 1;

                                // Only the first matching behaviour counts, in this order: illegal
                                // climbing (2000), illegal minigame (50), trespassing (35),
                                // grabbing (25), left hand (25), tool (15), skid noise (15),
                                // crouching (10). The first four lift the stars to at least 2 and
                                // the rest to at least 1.
                                if (PlayerController.instance.isIllegalClimbing)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    iKinematics.LookAtPlayerFor(2);
                                    // Unlike most cases below, climbing does not set the
                                    // pedestrian's stop time.
                                    PlayerController.instance.AddDetection(2000, this);
                                    if (PlayerController.instance.isPoliceStars < 2)
                                    {
                                        PlayerController.instance.isPoliceStars = 2;
                                    }
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Doing something illegal!"));
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                }
                                else if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.isIllegalForPeople && PlayerController.currentControllableVehicle == null)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    iKinematics.LookAtPlayerFor(2);
                                    PlayerController.instance.AddDetection(50, this);
                                    if (PlayerController.instance.isPoliceStars < 2)
                                    {
                                        PlayerController.instance.isPoliceStars = 2;
                                    }
                                    // stopTime one second ahead is refreshed on each frame the act
                                    // stays visible.
                                    pedestrianController.stopTime = Time.time + 1;
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Doing something illegal!"));
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                }
                                else if (PlayerController.trespassingTime > Time.time)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    PlayerController.instance.AddDetection(35, this);
                                    if (PlayerController.instance.isPoliceStars < 2)
                                    {
                                        PlayerController.instance.isPoliceStars = 2;
                                    }
                                    pedestrianController.stopTime = Time.time + 1;
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Trespassing"));
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                    iKinematics.LookAtPlayerFor(2);
                                }
                                else if (vp_ThiefGrab.holdingSomething)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    iKinematics.LookAtPlayerFor(2);
                                    PlayerController.instance.AddDetection(25, this);
                                    if (PlayerController.instance.isPoliceStars < 2)
                                    {
                                        PlayerController.instance.isPoliceStars = 2;
                                    }
                                    pedestrianController.stopTime = Time.time + 1;
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Doing something shady!"));
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                }
                                else if (PlayerController.instance.holdingInLeftHand != null)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    PlayerController.instance.AddDetection(25, this);
                                    if (PlayerController.instance.isPoliceStars < 1)
                                    {
                                        PlayerController.instance.isPoliceStars = 1;
                                    }
                                    pedestrianController.stopTime = Time.time + 1;
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Doing something shady!"));
                                    iKinematics.LookAtPlayerFor(2);
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                }
                                else if (PlayerController.currentControllableVehicle == null && playerEventHandler.CurrentWeaponIndex.Get() != 0 && playerEventHandler.CurrentWeaponIndex.Get() != 3)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    PlayerController.instance.AddDetection(15, this);
                                    if (PlayerController.instance.isPoliceStars < 1)
                                    {
                                        PlayerController.instance.isPoliceStars = 1;
                                    }
                                    pedestrianController.stopTime = Time.time + 1;

                                    if (PlayerController.instance.detectionPercent > 20)
                                    {
                                        SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Holding a thief's tool!"));
                                    }
                                    iKinematics.LookAtPlayerFor(2);
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                }
                                else if (WheelVehiclePart.skidTimeForAttention > Time.time)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    iKinematics.LookAtPlayerFor(2);
                                    PlayerController.instance.AddDetection(15, this);
                                    if (PlayerController.instance.isPoliceStars < 1)
                                    {
                                        PlayerController.instance.isPoliceStars = 1;
                                    }
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Making noise!"));
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;

                                    pedestrianController.stopTime = Time.time + 1;
                                }
                                else if (vp_ThiefInput.crouching && PlayerController.currentControllableVehicle == null)
                                {
                                    SpawnIndicator();
                                    outOfSight = false;
                                    iKinematics.LookAtPlayerFor(2);
                                    PlayerController.instance.AddDetection(10, this);
                                    if (PlayerController.instance.isPoliceStars < 1)
                                    {
                                        PlayerController.instance.isPoliceStars = 1;
                                    }
                                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Crouching in a weird place!"));
                                    detectorSeePlayerDoCrimeTime = Time.time + 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached when the ray hits no collider within maxDistance.
                        outOfSight = true;
                    }
                }
            }
            else
            {
                outOfSight = true;
            }

            // Distances to the on-foot body and to the thief's car, both needed whatever the view
            // test found.
            float dist = Vector3.Distance(PlayerController.instance.fpsObject.transform.position, transform.position);
            float distCar = Vector3.Distance(PlayerController.instance.thiefVehicle.mainVehicle.transform.position, transform.position);

            // A pedestrian fully stopped by traffic AI reacts to either within 5 units, even
            // without a clear view, and this overrides outOfSight.
            if (pedestrianController.GetComponent<TSTrafficAI>().FullStop)
            {
                if (dist < 5 || distCar < 5)
                {
                    PlayerController.instance.AddDetection(10, this);
                    // The closer one decides the case. For example, body at 3 and car at 4 means
                    // "blocking path"; equal distances go to the car case.
                    if (dist < distCar)
                    {
                        if (PlayerController.instance.isPoliceStars < 1)
                        {
                            PlayerController.instance.isPoliceStars = 1;
                        }
                        if (PlayerController.instance.detectionPercent > 20)
                        {
                            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Blocking path!"));
                        }
                        iKinematics.LookAtPlayerFor(2);
                        outOfSight = false;
                        SpawnIndicator();
                    }
                    else
                    {
                        if (PlayerController.instance.isPoliceStars < 1)
                        {
                            PlayerController.instance.isPoliceStars = 1;
                        }
                        // The car search starts only while the stars are still 1 at most after
                        // being raised.
                        if (PlayerController.instance.isPoliceStars <= 1)
                        {
                            PlayerController.instance.callPoliceReason = TranslationController.Gt("Police is looking for your car!");
                            PlayerController.instance.findTheCar = true;
                        }
                        outOfSight = false;
                        SpawnIndicator();
                        if (PlayerController.instance.detectionPercent > 30)
                        {
                            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Car parked in a strange place!"));
                        }
                    }
                }
            }

            // The indicator is detached only when the view or the ray failed and the traffic stop
            // did not bring the player back into sight.
            if (outOfSight)
            {
                RemoveIndicator();
            }
        }
        else if (humanAiObject != null)
        {
            if (isLooking)
            {
                // Indoor humans react only while the player is in one of the related boxes or is
                // holding something.
                if (IsPlayerInsideZone() || vp_ThiefGrab.holdingSomething)
                {
                    if (!LoadingController.instance.isLoading && !humanAiObject.isOutside && humanAiObject.openingDoorTime < Time.time)
                    {
                        Vector3 playerDir = PlayerController.instance.GetPlayerPosition() - transform.position;
                        float dot = Vector3.Dot(playerDir.normalized, transform.forward);
                        float angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
                        float visionAngle = 80;

                        // When afraid or in either sleeping state, the 360-degree limit accepts
                        // every angle, because Acos returns at most 180.
                        if (humanAiObject.isAfraid || humanAiObject.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleeping Idle") || humanAiObject.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleeping"))
                        {
                            visionAngle = 360;
                        }

                        //HUMAN NOTICING
                        if (angle < visionAngle)
                        {
                            RaycastHit hitInfo;

                            bool hitWindow = false;

                            // Looks at a point 0.2 below the camera on foot, or 1 unit above the
                            // vehicle's main body while driving.
                            Vector3 lookPosition = PlayerController.instance.GetCurrentCamera().transform.position - new Vector3(0, 0.2f, 0);
                            if (PlayerController.currentControllableVehicle != null)
                            {
                                lookPosition = PlayerController.currentControllableVehicle.mainVehicle.transform.position + new Vector3(0, 1f, 0);
                            }

                            float visionMax = 25;

                            if (humanAiObject.hasGun)
                            {
                                // Armed humans see farther only while the hour is strictly between
                                // 7 and 21.
                                if (WeatherController.hours > 7 && WeatherController.hours < 21)
                                {
                                    visionMax = 70;
                                    maxDistance = 60;
                                }
                            }

                            // hitWindow is set for any first hit that is not the player. The next
                            // ray ignores the Window layer, so when that ray does reach the
                            // player, the first blocker must have been on the Window layer.
                            if (Physics.Raycast(transform.position, (lookPosition - transform.position).normalized, out hitInfo, maxDistance, LayerMask.GetMask("Default", "Doors", "House", "Window", "LocalPlayer")))
                            {
                                if (hitInfo.collider.tag != "Player")
                                {
                                    hitWindow = true;
                                }
                            }


                            if (Physics.Raycast(transform.position, (lookPosition - transform.position).normalized, out hitInfo, maxDistance, LayerMask.GetMask("Default", "Doors", "House", "LocalPlayer")))
                            {
                                if (hitInfo.collider.tag == "Player")
                                {
                                    // Close and open reaches are 10 and 25 on foot, and 7 and 10
                                    // in a vehicle.
                                    float visionCloseDistance = 10;

                                    float visionOpenDistance = 25;

                                    if (PlayerController.currentControllableVehicle != null)
                                    {
                                        visionCloseDistance = 7;
                                        visionOpenDistance = 10;
                                    }

                                    // Close range while trespassing with no glass between: armed
                                    // humans charge toward a shot, police only extend visibility,
                                    // and other tenants become afraid at once.
                                    if (PlayerController.trespassingTime > Time.time && Mathf.Abs(playerDir.magnitude) < visionCloseDistance * PlayerController.instance.playerVisibility && !hitWindow)
                                    {
                                        if (humanAiObject.hasGun)
                                        {
                                            hasGunCharge += Time.deltaTime * 4;
                                            if (hasGunCharge > 1)
                                            {
                                                if (GameStatesController.state != GameStatesController.States.GameOver)
                                                {
                                                    Instantiate(humanAiObject.discoveredSound, transform.position, transform.rotation);
                                                }
                                                // The game is ended on every frame the charge stays
                                                // above 1. Only the sound is guarded by the state
                                                // check.
                                                GameStatesController.GameOver(gameObject);
                                                humanAiObject.isPolice = true;
                                                humanAiObject.gunObject.SetActive(true);
                                                if (taserParticleController != null)
                                                {
                                                    taserParticleController.gameObject.SetActive(true);
                                                }
                                                GameStatesController.instance.playerWasShot = true;
                                            }
                                            PlayerController.instance.visibleByOthersTime = Time.time + 2;
                                        }
                                        else if (humanAiObject.isPolice)
                                        {
                                            PlayerController.instance.visibleByOthersTime = Time.time + 5;
                                        }
                                        else
                                        {
                                            PlayerController.instance.visibleByOthersTime = Time.time + 1;
                                            PlayerController.instance.gunTennantsKnowPlayerLocationTime = Time.time + 1;

                                            // The sound and the police-call request happen only
                                            // when the tenant first becomes afraid.
                                            if (!humanAiObject.isAfraid)
                                            {
                                                humanAiObject.isAfraidRotationTime = Time.time + 1;
                                                Instantiate(humanAiObject.discoveredSound, transform.position, transform.rotation);
                                                humanAiObject.tenantShouldCallPolice = true;
                                            }
                                            humanAiObject.isAfraid = true;
                                        }
                                    }
                                    else if (Mathf.Abs(playerDir.magnitude) < visionMax * PlayerController.instance.playerVisibility)
                                    {
                                        if (humanAiObject != null)
                                        {
                                            if (humanAiObject.isPolice)
                                            {
                                                PlayerController.instance.visibleByOthersTime = Time.time + 5;
                                            }
                                        }
                                        if (humanAiObject != null)
                                        {
                                            if (!humanAiObject.isPolice)
                                            {
                                                float detectionMultiplyer = 1f;

                                                if (PlayerController.trespassingTime > Time.time)
                                                {
                                                }
                                                else
                                                {
                                                    // Outside trespassing the rate drops to a fifth.
                                                    detectionMultiplyer = 0.2f;
                                                }

                                                if (WeatherController.instance.dayHourStart < WeatherController.hours && WeatherController.hours < WeatherController.instance.dayHourEnd)
                                                {
                                                    PlayerController.instance.visibleByOthersTime = Time.time + 1;
                                                    PlayerController.instance.gunTennantsKnowPlayerLocationTime = Time.time + 1;
                                                    // The alert grows faster when the player is closer.
                                                    // Example: daytime, trespassing, 10 units,
                                                    // visibility 1 gives 700/10 = 70 per second, so 100
                                                    // is reached in about 1.4 seconds. Without
                                                    // trespassing it is 14 per second, about 7 seconds.
                                                    humanAiObject.alertAmount += Time.deltaTime * 700 * detectionMultiplyer / Mathf.Abs(playerDir.magnitude) / PlayerController.instance.playerVisibility;
                                                }
                                                else
                                                {
                                                    PlayerController.instance.gunTennantsKnowPlayerLocationTime = Time.time + 1;
                                                    PlayerController.instance.visibleByOthersTime = Time.time + 1;
                                                    // At night the same case gives 300/10 = 30 per
                                                    // second, about 3.3 seconds to 100.
                                                    humanAiObject.alertAmount += Time.deltaTime * 300 * detectionMultiplyer / Mathf.Abs(playerDir.magnitude) / PlayerController.instance.playerVisibility;
                                                }


                                                // When the player is not trespassing, being in the
                                                // front yard or holding something marks the tenant
                                                // as alerted in the front yard.
                                                if (PlayerController.trespassingTime < Time.time)
                                                {
                                                    if (PlayerController.frontYardTime > Time.time || vp_ThiefGrab.holdingSomething)
                                                    {
                                                        humanAiObject.isAlertedFrontYard = true;
                                                    }
                                                }

                                                // alertAmount is not lowered here, so once it
                                                // reaches 100 this block runs on every frame the
                                                // player stays in view.
                                                if (humanAiObject.alertAmount >= 100)
                                                {
                                                    PlayerController.instance.policeTimeOut = 0;
                                                    if (PlayerController.trespassingTime > Time.time)
                                                    {
                                                        if (humanAiObject.hasGun)
                                                        {
                                                            // An armed human that is alerted sends its target to
                                                            // the player's last seen position within the open
                                                            // reach, and charges a shot within the close reach
                                                            // when no glass is between.
                                                            if (Mathf.Abs(playerDir.magnitude) < visionOpenDistance)
                                                            {
                                                                humanAiObject.target.transform.position = PlayerController.instance.lastSeenPosition;
                                                                humanAiObject.isAlerted = true;
                                                            }
                                                            if (Mathf.Abs(playerDir.magnitude) < visionCloseDistance && !hitWindow)
                                                            {
                                                                hasGunCharge += Time.deltaTime * 4;
                                                                if (hasGunCharge > 1)
                                                                {
                                                                    if (GameStatesController.state != GameStatesController.States.GameOver)
                                                                    {
                                                                        Instantiate(humanAiObject.discoveredSound, transform.position, transform.rotation);
                                                                    }
                                                                    GameStatesController.GameOver(gameObject);
                                                                    humanAiObject.isPolice = true;
                                                                    humanAiObject.gunObject.SetActive(true);
                                                                    if (taserParticleController != null)
                                                                    {
                                                                        taserParticleController.gameObject.SetActive(true);
                                                                    }
                                                                    Debug.Log("TASSERING ");
                                                                    GameStatesController.instance.playerWasShot = true;
                                                                }
                                                            }
                                                        }
                                                        else if (GameController.isDoingTutorial)
                                                        {
                                                            GameStatesController.GameOver(gameObject);
                                                        }
                                                        else
                                                        {
                                                            if (!humanAiObject.isAfraid)
                                                            {
                                                                humanAiObject.isAfraidRotationTime = Time.time + 1;
                                                                Instantiate(humanAiObject.discoveredSound, transform.position, transform.rotation);
                                                                humanAiObject.tenantShouldCallPolice = true;
                                                                Debug.Log("TENANT SHOULD CALL A " + Time.time);
                                                            }
                                                            humanAiObject.isAfraid = true;
                                                            // timesNoticed is counted only when the tenant was
                                                            // not already alerted.
                                                            if (!humanAiObject.isAlerted)
                                                            {
                                                                GameController.timesNoticed++;
                                                            }
                                                            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Seen by a tenant!"));
                                                        }
                                                    }
                                                    else if (PlayerController.frontYardTime > Time.time || vp_ThiefGrab.holdingSomething)
                                                    {
                                                        if (PlayerController.instance.isPoliceStars < 1)
                                                        {
                                                            PlayerController.instance.isPoliceStars = 1;
                                                        }
                                                        PlayerController.instance.CallPolice();
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            if (humanAiObject != null)
                            {
                                if (humanAiObject.isOutside)
                                {
                                    humanAiObject.alertAmount = 0;
                                }
                            }
                            // Sleeping humans see only 3 units; awake ones get the default 20
                            // back, which also undoes the daytime 60 set above.
                            if (humanAiObject.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleeping Idle") || humanAiObject.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleeping"))
                            {
                                maxDistance = 3;
                            }
                            else
                            {
                                maxDistance = 20;
                            }
                            //NPC SEEING IN SLEEP
                            if (humanAiObject.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleeping Idle") || humanAiObject.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleeping"))
                            {
                                if (PlayerController.trespassingTime > Time.time)
                                {
                                    if (Physics.Raycast(transform.position, (playerPosition - transform.position).normalized, out hitInfo, maxDistance, LayerMask.GetMask("Default", "Doors", "House", "LocalPlayer")))
                                    {
                                        if (hitInfo.collider.tag == "Player")
                                        {
                                            PlayerController.instance.visibleByOthersTime = Time.time + 1;
                                            if (Mathf.Abs(playerDir.magnitude) < 4 * PlayerController.instance.playerVisibility)
                                            {
                                                if (humanAiObject.hasGun)
                                                {
                                                    hasGunCharge += Time.deltaTime * 4;
                                                    if (hasGunCharge > 1)
                                                    {
                                                        if (GameStatesController.state != GameStatesController.States.GameOver)
                                                        {
                                                            Instantiate(humanAiObject.discoveredSound, transform.position, transform.rotation);
                                                        }
                                                        GameStatesController.GameOver(gameObject);
                                                        humanAiObject.isPolice = true;
                                                        humanAiObject.gunObject.SetActive(true);
                                                        if (taserParticleController != null)
                                                        {
                                                            taserParticleController.gameObject.SetActive(true);
                                                        }
                                                        Debug.Log("TASSERING ");
                                                        GameStatesController.instance.playerWasShot = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // Sleeping police do nothing here.
                                                    if (humanAiObject.isPolice)
                                                    {

                                                    }
                                                    else
                                                    {
                                                        // Unlike the awake case, a woken tenant neither
                                                        // plays a sound nor asks to call the police here.
                                                        if (!humanAiObject.isAfraid)
                                                        {
                                                            humanAiObject.isAfraidRotationTime = Time.time + 1;
                                                        }
                                                        humanAiObject.isAfraid = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // The charge decays by half a unit per second and never goes below 0.
        hasGunCharge -= Time.deltaTime / 2;
        if (hasGunCharge < 0)
        {
            hasGunCharge = 0;
        }
    }
    /// <summary>
    /// Tests whether a world point lies inside a possibly rotated or scaled box collider. The point
    /// is moved into the box's local space and offset by the box centre, then compared with half
    /// the size on each axis.
    /// </summary>
    bool PointInOABB(Vector3 point, BoxCollider box)
    {
        // InverseTransformPoint removes the box's position, rotation and scale, so the result can
        // be compared directly with box.size. Example: size (4,2,4), centre (0,1,0), local point
        // (1,1.5,-1) gives (1,0.5,-1), which is inside.
        point = box.transform.InverseTransformPoint(point) - box.center;

        float halfX = (box.size.x * 0.5f);
        float halfY = (box.size.y * 0.5f);
        float halfZ = (box.size.z * 0.5f);
        // The comparisons are strict, so a point exactly on a face counts as outside.
        if (point.x < halfX && point.x > -halfX &&
           point.y < halfY && point.y > -halfY &&
           point.z < halfZ && point.z > -halfZ)
            return true;
        else
            return false;
    }
}
