/*
 * Tracks the first-person thief's exposure (detection, noise and light visibility), escalates
 * police response in stars, switches between on-foot and driving control, and keeps the cursor,
 * sky camera and on-screen help keys matched to the current mode. Detectors feed AddDetection, and
 * Update lets detection decay; reaching 99 percent in either place runs CallPolice, which only
 * arms an arrival time and sets isPoliceIncoming. Each Update then activates police cars, a
 * policeman and a helicopter as the star count allows, and clears the pursuit after a timeout.
 * Vehicle entry and exit go through OnEnterVehicle and OnExitVehicle, which toggle the FPS rig and
 * repoint the sky camera. Help keys are rebuilt only when RefreshHelpKeys has flagged them and a
 * randomized throttle has expired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Tenkoku.Core;
using Rewired;

/// <summary>
/// Other scripts reach the single scene instance through the static instance property at the bottom
/// of the class, and several methods also go through it rather than this.
/// </summary>
public class PlayerController : MonoBehaviour {
	public bool isCloaked = false;
	public bool isGhostCheat = false;
	public float policeTimeOut;
	public float farFromPoliceTime;
	public HouseController closestHouse;
	public HouseController closestLastSeenHouse;
	public SkillAsset fasterCarrySkill;
	public static float trespassingTime;
	public static float frontYardTime;
	public static ItemAsset carStealKeyRemembered;
	public TutorialAsset policePursuitTutorial;
	public static bool startInCar = false;
	public GameObject smokeDriftParticle;
	public GameObject skidDriftParticle;
	public GameObject policeCalledSound;
	public GameObject policeArrivedSound;
	public Sprite minimapPedestrianSprite;
	public ItemAsset holdingInLeftHand;
	public List<ItemObject> keysOnScene = new List<ItemObject>();
	public HelicopterController helicopter;
	public bool isPoliceIncoming = false;
	/// <summary>
	/// Pursuit level. Update activates the first isPoliceStars entries of policeCars in list order,
	/// sends a policeman from 2 stars up and a helicopter at 3 or more.
	/// </summary>
	public int isPoliceStars = 0;
	public bool isElectricianIncoming = false;
	public bool isCutscene = false;
	public bool isIllegalClimbing = false;
	public AnimationCurve noiseDetectionCurve;
	public static ControllableVehicle currentControllableVehicle;
	/// <summary>
	/// Rebuilt every Update: 1, or 0.7 while crouching, multiplied by the clamped light visibility.
	/// </summary>
	public float playerVisibility = 1f;
	public float lightVisiblity = 1f;
	/// <summary>
	/// Detection percent lost per second in Update; at 5, a full 100 drains in 20 seconds.
	/// </summary>
	public float detectionFallSpeed = 5f;

	public string callPoliceReason = string.Empty;
	public string gameOverReason = string.Empty;
	
	public vp_FPController ufpsController;
	public vp_ThiefInput ufpsInput;
	private GameObject fpWeaponCamera;
	public GameObject hintMarker;
	public GameObject storyHintMarker;
	public GameObject requestHintMarker;
	public GameObject hintMarkerTemp;

	public HumanAIObject policeman;
	public HouseController policemanHouse;
	public GameObject fpsObject;
	public GameObject driverPrefab;
	public TenkokuModule tenkokuSky;
	public bool flashLightOn;
	/// <summary>
	/// Absolute Time.time at which the police count as arrived. CallPolice sets it, and assigning a
	/// policeman pushes it 20 seconds ahead.
	/// </summary>
	public float policeArrivesTime;
	/// <summary>
	/// Absolute Time.time at which Update calls ElectricityFixed on every house; CallElecticians
	/// sets it 240 seconds ahead.
	/// </summary>
	public float electricityFixTime;
	public float blockInputTime;
	/// <summary>
	/// lastSeenPosition is refreshed by Update only while visibleByOthersTime lies in the future,
	/// so between sightings it keeps the last place the player was seen.
	/// </summary>
	[HideInInspector]
	public Vector3 lastSeenPosition;
	public List<HumanAIObject> humans=new List<HumanAIObject>();
	/// <summary>
	/// Seconds accumulated at one star with police incoming; Update clears the pursuit once it
	/// passes 10 or 15 seconds and zeroes it whenever that condition does not hold.
	/// </summary>
	public float forcePoliceTimeoutTime;
	public List<SoundDetector> soundDetectors = new List<SoundDetector>();
	public List<LightDynamicController> dynamicLights = new List<LightDynamicController>();
	public List<PoliceCarController> policeCars = new List<PoliceCarController>();
	public List<ItemObject> disabledItems = new List<ItemObject>();
	public List<ControllableVehicle> playerVehicles = new List<ControllableVehicle>();
	public GameObject trafficCarsContainer;
	private float _visibleByOthersTime;

	public float gunTennantsKnowPlayerLocationTime;
	public float radioNearTime;
	/// <summary>
	/// The setter only moves the deadline forward, so several observers can report at once without
	/// shortening it. With a stored 12.0, assigning 10.0 keeps 12.0 and assigning 14.0 stores 14.0.
	/// </summary>
	public float visibleByOthersTime{
		get{
			return _visibleByOthersTime;
		}set{
			if (_visibleByOthersTime<value){
				_visibleByOthersTime=value;
			}
		}
	}
	public float slowOpenTime;
	public bool findTheCar = false;
	public static float additionalSneakingSpeed = 1f;

	public GameObject lastSeenDebug;

	protected Rewired.Player player;
	public vp_FPCamera fpCamera;
	private ControllableVehicle[] vehicles;
	private bool lateStart = false;
	public GameObject cloakSound;
	/// <summary>
	/// Accumulated suspicion, always clamped to 0..100; 99 or more triggers the police.
	/// </summary>
	public float detectionPercent;
	/// <summary>
	/// Set by Update from movement: 45 while driving or running, 9 crouching, 25 walking, 1 when
	/// the speed is at most 0.1.
	/// </summary>
	public float noisePercent;
	/// <summary>
	/// PlayerHeard sets this one second ahead of the current time.
	/// </summary>
	public float isSeenTime;
	/// <summary>
	/// Time before which the exit key is ignored in a vehicle; OnExitVehicle sets it one second
	/// past each exit, so a quick re-entry cannot be left again until that second has passed.
	/// </summary>
	private static float enterCooldownTime;
	/// <summary>
	/// Update sets this back to false at the end of every frame, so the shorter 10 second police
	/// timeout applies only on frames where it was set true since the previous Update.
	/// </summary>
	public bool wasInside;
	public HouseController[] houses;
	private int wasPoliceStars;
	private bool wasGamepad;
	private float policeDespawnTime;
	/// <summary>
	/// Once Time.time passes this value, Update clears closestHouse, so whatever sets closestHouse
	/// has to keep pushing the deadline forward.
	/// </summary>
	public float closestHouseClearTime;
	public ControllableVehicle thiefVehicle;
	/// <summary>
	/// Default arrival delay is 15 seconds.
	/// </summary>
	public void CallPolice(string reason){
		CallPolice (reason,15f);
	}
	/// <summary>
	/// Always pushes farFromPoliceTime 30 seconds ahead and clears findTheCar, even if police are
	/// already coming; the rest runs only for the first call of a pursuit and never after game
	/// over.
	/// </summary>
	public void CallPolice(string reason,float policeWillArriveIn){
		RefreshFarFromPoliceTime ();
		instance.findTheCar = false;
		if (!isPoliceIncoming) {
			if (GameStatesController.state != GameStatesController.States.GameOver){
				callPoliceReason=reason;
				Instantiate (policeCalledSound);
				// Arrival is relative to now, so a delay of 15 at Time.time 100 gives
				// policeArrivesTime 115.
				policeArrivesTime = Time.time + 1.0f*policeWillArriveIn;
				GameController.timesNoticed+=10;

				// Among patrol pedestrians within 150 units of the player, inactive ones included,
				// only the nearest is notified. With patrols at 80 and 140 units, the one at 80
				// wins.
				if(trafficCarsContainer!=null){
					List<ThiefDetectorObject> trafficDetectors = new List<ThiefDetectorObject>();
					ThiefDetectorObject tdo=null;
					Debug.Log("try NOTIFY "+Time.time);
					trafficDetectors.AddRange(trafficCarsContainer.GetComponentsInChildren<ThiefDetectorObject>(true));
					foreach(ThiefDetectorObject o in trafficDetectors){
						if(o.pedestrianController!=null && o.pedestrianController.isPolicePatrol && Vector3.Distance(o.transform.position,instance.GetPlayerPosition())<150){
							if(tdo==null || Vector3.Distance(tdo.transform.position,instance.GetPlayerPosition())>Vector3.Distance(o.transform.position,instance.GetPlayerPosition()))
								tdo=o;

						}
					}
					if(tdo!=null){
						tdo.NotifyIfOnPolicePatrol();
					}

				}
				// Set last, so any further CallPolice skips all of the above until Update clears
				// the flag.
				isPoliceIncoming = true;
			}
		}
	}
	/// <summary>
	/// Each call re-arms a 30 second window measured from the current time.
	/// </summary>
	public void RefreshFarFromPoliceTime(){
		farFromPoliceTime = Time.time + 30f;
	}
	public void CallPolice(float policeWillArriveIn){
		CallPolice (string.Empty,policeWillArriveIn);
	}
	/// <summary>
	/// With a closest house, the first call uses that house's arrival time and sets
	/// isPoliceIncoming. The second call then only refreshes farFromPoliceTime, so the default 15
	/// seconds applies only when there is no closest house.
	/// </summary>
	public void CallPolice(){
		if (instance.closestHouse != null) {
			CallPolice (string.Empty,instance.closestHouse.houseAsset.policeArriveTime);
		}
		CallPolice (string.Empty);
		}
	/// <summary>
	/// Calls made while electricians are already on the way do not extend the 240 second repair.
	/// </summary>
	public void CallElecticians(){
		if (!isElectricianIncoming){
			electricityFixTime = Time.time + 240f;
			isElectricianIncoming = true;
		}
	}
	/// <summary>
	/// Expects an object named ThiefPlayer carrying vp_FPController, vp_ThiefInput and a child
	/// ZoomPostprocessingController, plus a TenkokuModule in the scene, because these are
	/// dereferenced without checks.
	/// </summary>
	void Awake(){
		player = ReInput.players.GetPlayer(0);
		trespassingTime = 0;
		vp_ThiefGrab.holdingSomething = false;
		holdingInLeftHand = null;
		// If several humans are flagged as police, the last one found is kept. It stays inactive
		// until Update dispatches it.
		HumanAIObject[] allHumans = FindObjectsOfType<HumanAIObject> ();
		foreach (HumanAIObject observingHuman in allHumans) {
			if(observingHuman.isPolice){
				policeman=observingHuman;
			}
		}
		if (policeman != null) {
			policeman.gameObject.SetActive (false);
		}
		NightVisionPostprocessingController.nightvisionOn = false;
		fpsObject = GameObject.Find ("ThiefPlayer");
		ufpsController = fpsObject.GetComponent<vp_FPController> ();
		ufpsInput = fpsObject.GetComponent<vp_ThiefInput> ();
		fpWeaponCamera = fpsObject.GetComponentInChildren<ZoomPostprocessingController> ().gameObject;
		fpCamera = ufpsController.GetComponentInChildren<vp_FPCamera> ();
		tenkokuSky = FindObjectOfType<TenkokuModule> ();

		helicopter = FindObjectOfType<HelicopterController> ();
		if (helicopter != null) {
			helicopter.gameObject.SetActive (false);
		}
		// Police cars start hidden, with their start positions recorded so Update can reset them
		// when the stars drop to zero.
		foreach (PoliceCarController t in policeCars) {
			t.gameObject.SetActive (false);
			t.SetStartPosition ();
		}
		// The sky follows whichever camera GetCurrentCamera picks; Update and the vehicle methods
		// keep it current after mode changes.
		tenkokuSky.manualCamera = GetCurrentCamera ().gameObject.transform;
		playerVehicles.AddRange(FindObjectsOfType<ControllableVehicle> ());
		foreach (ControllableVehicle o in playerVehicles) {
			// The thief vehicle is the one whose asset id matches GameController.currentVehicleId.
			// In the four listed scenes the other thief vehicles stay active; elsewhere they are
			// hidden.
			if(o.thiefsVehicle && o.vehicleAsset!=null && GameController.currentVehicleId == o.vehicleAsset.id){
				thiefVehicle = o;
			}else if(o.thiefsVehicle && (SceneManager.GetActiveScene().name!="house" && SceneManager.GetActiveScene().name!="pawn" && SceneManager.GetActiveScene().name!="junkyard_done" && SceneManager.GetActiveScene().name!="hideout_scene")){
				o.gameObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Runs after every Awake, so thiefVehicle and fpsObject are already resolved here.
	/// </summary>
	void Start () {
		trafficCarsContainer = GameObject.Find ("TrafficCarsContainer");
		houses = FindObjectsOfType<HouseController> ();
		RefreshHelpKeys ();

		vehicles = FindObjectsOfType<ControllableVehicle> ();
		// Tutorial placement applies only to a loaded profile or story testing in the
		// neighborhood1 scene; without a profile, tutorial mode is switched off.
		if (SaveController.currentProfileId >= 0 || GameController.instance.testingStory) {
			if (GameController.isDoingTutorial) {
				if (SceneManager.GetActiveScene ().name == "neighborhood1") {
					startInCar = false;
					fpsObject.transform.position = GameController.instance.tutorialPosition;
					fpsObject.transform.eulerAngles = new Vector3 (0, -115, 0);
					thiefVehicle.transform.position = GameController.instance.tutorialCarPosition;

				}
			}
		} else {
			GameController.isDoingTutorial = false;
		}
		// A zero vector means no position was handed over. The value is consumed so a later scene
		// load does not reuse it.
		if (SaveController.nextScenePosition != Vector3.zero) {
			fpsObject.transform.position = SaveController.nextScenePosition;
			SaveController.nextScenePosition = Vector3.zero;
		}
		// startInCar takes priority over a stored car position, and the stored car position is
		// kept when the player starts inside the car.
		if (startInCar) {
			if (thiefVehicle != null) {
				thiefVehicle.OnInteractEnterVehicle ();
				thiefVehicle.LateRefreshDriver ();
			}
		}else if (SaveController.nextSceneCarPosition != Vector3.zero) {
			// The handed-over car pose is applied and consumed only outside the four listed
			// scenes, the same scenes where Awake leaves thief vehicles alone.
			if (thiefVehicle != null && (SceneManager.GetActiveScene ().name != "house" && SceneManager.GetActiveScene().name!="pawn" && SceneManager.GetActiveScene().name!="junkyard_done" && SceneManager.GetActiveScene().name!="hideout_scene")) {
				thiefVehicle.transform.position = SaveController.nextSceneCarPosition;
				thiefVehicle.transform.eulerAngles = SaveController.nextSceneCarRotation;
				SaveController.nextSceneCarPosition = Vector3.zero;
				SaveController.nextSceneCarRotation = Vector3.zero;
			}
		}
		// Static flag, reset so it affects only the first Start after it was set.
		startInCar = false;
	}
	/// <summary>
	/// Removing the Player tag makes the tag checks on raycast hits, such as the light visibility
	/// test in Update, stop matching the player.
	/// </summary>
	public void TurnOnTheCloakingDevice(){
		isCloaked = true;
		instance.fpsObject.tag="Untagged";
		Instantiate (cloakSound, transform.position, transform.rotation);
	}
	/// <summary>
	/// With the ghost cheat on, the player stays untagged even after the cloak ends.
	/// </summary>
	public void TurnOffTheCloakingDevice(){
		isCloaked = false;
		if (!instance.isGhostCheat) {
			instance.fpsObject.tag="Player";
		}
	}
	/// <summary>
	/// Moves every tenant of every house straight to its current sub-waypoint after letting it pick
	/// its routine.
	/// </summary>
	public void RefreshTenantPositions(){
		foreach (HouseController h in houses) {
			foreach (HumanAIObject ai in h.humanAIs) {
				ai.HandleRoutine ();
				if (ai.subWaypoint != null) {
					ai.transform.position = ai.subWaypoint.transform.position;
				}
			}
		}
	}
	public void PlayerHeard(){
		isSeenTime = Time.time + 1f;
	}
	/// <summary>
	/// newDetection is a rate per second: 50 at a 0.02 second frame adds 1 point.
	/// </summary>
	public void AddDetection(float newDetection,ThiefDetectorObject tdo){
		detectionPercent += newDetection * Time.deltaTime;
		detectionPercent = Mathf.Clamp (detectionPercent, 0, 100);
		// GameController.maxWarning keeps the highest detection reached.
		if(GameController.maxWarning<detectionPercent){
			GameController.maxWarning=detectionPercent;
		}
		// Only the reporting detector calls the police here, and only when none are incoming yet.
		if (detectionPercent >= 99f) {
			if (isPoliceIncoming == false && tdo != null) {
				tdo.OnCallingPolice ();
			}
		}
	}
	/// <summary>
	/// Multiplies into the value Update already built, so calling it twice in one frame applies the
	/// light factor twice.
	/// </summary>
	public void SetLateUpdateLightVisibility(float lightAmount){
		lightVisiblity = lightAmount;
		playerVisibility *= lightVisiblity;
	}
	/// <summary>
	/// Refuses to exit above speed 1 and shows a HUD message instead.
	/// </summary>
	public void PlayerExitVehicle(){
		if (currentControllableVehicle != null && currentControllableVehicle.speed > 1f) {
			SuspiciousnessInfoHud.instance.RaportSuspiciousness (TranslationController.Gt ("You need to stop the car to exit!"));
			return;
		}
		// The player is moved to the first free exit zone in child order; if none is free, the
		// blocked message is shown after the loop.
		VehicleExitZone[] exitZones = currentControllableVehicle.GetComponentsInChildren<VehicleExitZone> ();
		foreach (VehicleExitZone zone in exitZones) {
			if (zone.isZoneFree) {
				instance.ufpsController.gameObject.transform.position = zone.transform.position;
				// Read before OnExitVehicle, which clears currentControllableVehicle. The game is
				// saved only when leaving the thief's own car with no police coming.
				bool wasThiefsVehicle = currentControllableVehicle.thiefsVehicle;
				OnExitVehicle ();
				if (wasThiefsVehicle && !instance.isPoliceIncoming) {
					SaveController.Save ();
				}
				if (MinigamesContainer.instance.currentMinigame != null) {
					MinigamesContainer.instance.ExitMinigame ();
				}
				return;
			}
		}
		SuspiciousnessInfoHud.instance.RaportSuspiciousness (TranslationController.Gt ("Exit is blocked!"));
	}
	/// <summary>
	/// Step order matters: notifications are hidden before the raycasts can show them again, and
	/// visibility is rebuilt from 1 before lights add to it.
	/// </summary>
	void Update () {

		// Switching between gamepad and keyboard changes the key glyphs, so the help keys are
		// flagged for a rebuild.
		if (wasGamepad != GameController.instance.isGamepad) {
			wasGamepad = GameController.instance.isGamepad;
			RefreshHelpKeys ();
		}
		// Reacts only on the frame the stars fall to zero, sending every police car back to its
		// start with no target.
		if (wasPoliceStars != isPoliceStars && isPoliceStars==0) {
			foreach (PoliceCarController t in policeCars) {
				t.ResetToStart ();
				t.targetWaypoint = null;
			}
		}
		wasPoliceStars = isPoliceStars;


		// Picks the house whose middle-distance container is nearest to lastSeenPosition. On a tie
		// the current choice is kept.
		foreach (HouseController h in houses) {
			if(closestLastSeenHouse==null || Vector3.Distance(closestLastSeenHouse.middleDistanceObjectsContainer.transform.position,lastSeenPosition)>Vector3.Distance(h.middleDistanceObjectsContainer.transform.position,lastSeenPosition)){
				closestLastSeenHouse = h;
			}
		}
		if (lastSeenDebug != null) {
			lastSeenDebug.transform.position = lastSeenPosition;
		}
		// While seen, a driving player is placed 2 units to the left of the vehicle; the car being
		// stolen in the car-steal minigame is treated the same way.
		if (visibleByOthersTime > Time.time) {
			if (currentControllableVehicle != null || (MinigamesContainer.instance.currentMinigame!=null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>()!=null)) {
				if (currentControllableVehicle != null) {
					lastSeenPosition = currentControllableVehicle.mainVehicle.transform.position - currentControllableVehicle.mainVehicle.transform.right*2;
				} else if (MinigamesContainer.instance.currentMinigame!=null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>()!=null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle!=null) {
					lastSeenPosition = MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.position - MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.right*2;
				}
			} else {
				lastSeenPosition = GetPlayerPosition ();
			}
			// Being seen keeps the 30 second far-from-police window open.
			RefreshFarFromPoliceTime ();
		}
		// Rebuilds at most once per 1 to 2 random seconds. The second call 0.1 seconds later
		// repeats the rebuild to pick up changes made just after the flag was set.
		if (keyUpdatePending) {
			if (Time.time > lastKeyUpdate) {
				keyUpdatePending = false;
				lastKeyUpdate = Time.time + UnityEngine.Random.Range (1f, 2f);
				UpdatehHelpKeys ();
				Invoke ("UpdatehHelpKeys", 0.1f);
			}
		}


		// Only a one-star pursuit times out here: after 10 seconds when wasInside was set, or
		// after 15 seconds when the nearest police car is farther than 120 units, or 60 inside a
		// safe-spot minigame.
		if (isPoliceStars == 1 && isPoliceIncoming == true && MinigamesContainer.instance!=null) {
			float minDistance = 120f;

			if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.isSafeSpot) {
				minDistance = 60f;
			}
			// Starts at 1000, so with no police cars the distance condition always holds.
			float closestPoliceDistance = 1000f;
			foreach (PoliceCarController t in policeCars) {
				if (Vector3.Distance (t.transform.position, GetPlayerPosition ()) < closestPoliceDistance) {
					closestPoliceDistance = Vector3.Distance (t.transform.position, GetPlayerPosition ());
				}
			}
			forcePoliceTimeoutTime += Time.deltaTime;
			if ((forcePoliceTimeoutTime > 10f && wasInside) || (forcePoliceTimeoutTime > 15f && wasInside==false && closestPoliceDistance > minDistance)) {
				forcePoliceTimeoutTime = 0;
				instance.isPoliceStars = 0;
				instance.isPoliceIncoming = false;
			}
		} else {
			forcePoliceTimeoutTime = 0;
		}
		// Runs once on the first Update; UnlockCursor hides the cursor and sets it to Locked.
		if (!lateStart) {
			lateStart = true;
			UnlockCursor ();
		}

		UpdateNearItemsBlink ();
		// Disabled items are switched back on once their hint is known and not yet done, then
		// initialized after activation.
		foreach (ItemObject io in disabledItems) {
			if (io != null && io.gameObject.activeSelf == false && io.houseHintAsset!=null && io.houseHintAsset.isKnown && io.houseHintAsset.isDone == false) {
				io.gameObject.SetActive (true);
				Debug.Log ("ENABLE ITEM " + io.gameObject);
				io.Initialize ();
			}
		}

		// With no pursuit and detection drained to zero, the star count, the car search and the
		// police reason are all reset.
		if (isPoliceIncoming == false && detectionPercent <= 0f) {
			isPoliceStars = 0;
			findTheCar = false;
			callPoliceReason = string.Empty;
		}
		// Hides the hint notification every frame; the crosshair raycasts below show it again only
		// while a hintable object is under the crosshair.
		HintableNotificationHud.instance.ShowNotification (false);

		// Fires once per CallElecticians, when the 240 second timer expires.
		if (isElectricianIncoming==true && electricityFixTime<Time.time){
			isElectricianIncoming = false;
			foreach (HouseController h in houses) {
				h.ElectricityFixed ();
			}
		}
		// Vehicles more than 20 units from the player are put to sleep and nearer ones are woken,
		// each frame.
		foreach (ControllableVehicle v in vehicles) {
			if(v!=null && v.mainVehicle!=null){
				Vector3 distance = GetPlayerPosition () - v.mainVehicle.transform.position;
				if(Mathf.Abs(distance.magnitude)>20f){
					v.Sleep ();
				}else{
					v.Wake ();
				}
			}
		}
		playerVisibility = 1f;

		if (vp_ThiefInput.crouching) {
			playerVisibility = 0.7f;
		}
		if (instance.tenkokuSky != null) {
			if (instance.tenkokuSky.manualCamera != GetCurrentCamera ().gameObject.transform) {
				instance.tenkokuSky.manualCamera = GetCurrentCamera ().gameObject.transform;
			}
		}
		// The base light visibility comes from the time of day, using hours plus minutes divided
		// by 60, so 18:30 evaluates the curve at 18.5.
		lightVisiblity = GameController.instance.lightVisibilityCurve.Evaluate (WeatherController.hours + WeatherController.minutes / 60f) ;

		// Each lit light within its far distance and its visibility zone adds 1 minus distance
		// over zone when a raycast aimed about a unit above the player hits an object tagged
		// Player. For a range of 10 at distance 4, that adds 0.6.
		foreach (LightDynamicController l in dynamicLights) {
			if (l != null) {
				if (l.isLightOn) {
					if (l.closeLight != null) {
						float distanceToPlayer;
						Vector3 distance = GetPlayerPosition () - l.closeLight.transform.position;
						distanceToPlayer = Mathf.Abs (distance.magnitude);
						if (l.farMaxDistance > distanceToPlayer) {
							Light li = l.closeLight.GetComponent<Light> ();
							// The zone is 5 units by default, the Light's range when the light has
							// one, and the custom distance when that is positive, which takes
							// precedence.
							float visibilityZone = 5f;
							if (li != null) {
								visibilityZone = li.range;
							}
							if (l.customPlayerVisibilityDistance > 0) {
								visibilityZone = l.customPlayerVisibilityDistance;
							}
							if (distanceToPlayer < visibilityZone) {
								int layerMask = ~0;
								RaycastHit hit;
								if (Physics.Raycast (l.closeLight.transform.position, GetPlayerPosition () - l.closeLight.transform.position + new Vector3 (0, 1, 0), out hit, 111f,layerMask, QueryTriggerInteraction.Ignore)) {
									if (hit.transform.gameObject.tag == "Player") {
										lightVisiblity += 1f-(distanceToPlayer)/visibilityZone;
									}
								}
							}
						}
					}
				}
			}
		}
		// A flashlight or a car counts as fully visible. flashLightOn is cleared after use, so
		// something must set it again each frame.
		if (flashLightOn || currentControllableVehicle != null) {
			lightVisiblity = 1f;
		}
		lightVisiblity = Mathf.Clamp (lightVisiblity, 0, 1f);
		playerVisibility *= lightVisiblity;
		flashLightOn = false;
		if (Mathf.Abs (ufpsController.Velocity.magnitude) > 0.1f) {
			if (currentControllableVehicle != null) {
				noisePercent = 45;
			} else if (vp_ThiefInput.isRunning) {
				noisePercent = 45;
			} else if (vp_ThiefInput.crouching) {
				noisePercent =  9;
			} else {
				noisePercent = 25;
			}
		} else {
			noisePercent = 1;
		}

		// Decay is applied after any AddDetection calls this frame, and reaching 99 or more here
		// calls the police through the parameterless overload.
		detectionPercent -= Time.deltaTime * detectionFallSpeed;
		detectionPercent = Mathf.Clamp (detectionPercent, 0, 100);
		if (detectionPercent >= 99f) {
			instance.CallPolice ();
		}
		if (!GameStatesController.isProgressHolded && ConsoleHud.isConsoleVisible==false && player.GetButtonDown ("Tutorial")) {
			GameGuiController.instance.OpenTutorialWindow ();
		}
		if (!GameStatesController.isProgressHolded && currentControllableVehicle == null) {
			if (ConsoleHud.isConsoleVisible==false) {
				RaycastHit hit;
				int markersLayerMask = LayerMask.GetMask ("Markers");
				float rayDistance = 20f;
				// The reach of the crosshair raycasts grows from 20 to 470 units only while the
				// binoculars weapon is equipped and either binocular mode is on or Function1 is
				// held.
				if (vp_ThiefInput.binocularsOn || player.GetButton ("Function1") ) {
					if (fpsObject.GetComponent<vp_PlayerInventory> ().CurrentWeaponIdentifier != null && fpsObject.GetComponent<vp_FPPlayerEventHandler> ().CurrentWeaponName.Get () == "3Binoculars") {
						rayDistance = 470f;
					}
				}
				// Marking tries two raycasts, one on all layers and one limited to Default, House
				// and Door; each can spawn a hint on what it hits.
				if (player.GetButtonDown ("Function3")) {
					if (Physics.Raycast (fpWeaponCamera.transform.position, fpWeaponCamera.transform.forward, out hit, rayDistance) && hit.collider.gameObject.GetComponent<HintedObject> () != null) {
						hit.collider.gameObject.GetComponent<HintedObject> ().SpawnHint (true);
					}
					if (Physics.Raycast (fpWeaponCamera.transform.position, fpWeaponCamera.transform.forward, out hit, rayDistance, LayerMask.GetMask ("Default", "House", "Door")) && hit.collider.gameObject.GetComponent<HintedObject> () != null) {
						hit.collider.gameObject.GetComponent<HintedObject> ().SpawnHint (true);
					}
						
				}
				HintedObject ho;
				// The notification appears for temporary hints or for unknown Hint-type hints.
				// Without the Window layer, a marker-spawning hint is required; the second raycast
				// below includes windows and drops that requirement.
				if (Physics.Raycast (fpWeaponCamera.transform.position, fpWeaponCamera.transform.forward, out hit, rayDistance, LayerMask.GetMask ("Default", "House", "Door"))) {
					ho = hit.collider.gameObject.GetComponent<HintedObject> ();
					if (ho != null) {
						if (ho.temporaryHint == true || (ho.houseHintAsset != null && ho.houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint && ho.houseHintAsset.isKnown == false && ho.houseHintAsset.spawnsMarker == true)) {
							if (ho.isMarkable) {
								HintableNotificationHud.instance.ShowNotification (true, ho.gameObject);
							}
						}
					}
				}
				HintedObject ho2;
				if (Physics.Raycast (fpWeaponCamera.transform.position, fpWeaponCamera.transform.forward, out hit, rayDistance, LayerMask.GetMask ("Default", "House", "Door","Window"))) {
					ho2 = hit.collider.gameObject.GetComponent<HintedObject> ();
					if (ho2 != null) {
						if (ho2.temporaryHint == true || (ho2.houseHintAsset != null && ho2.houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint && ho2.houseHintAsset.isKnown == false)) {
							if (ho2.isMarkable) {
								HintableNotificationHud.instance.ShowNotification (true, ho2.gameObject);
							}
						}
					}
				}
				// With the binoculars aimed, items show name, weight, favourite and stolen status.
				// The item's object must also carry a UniqueId component, because that component
				// is read without a check.
				if (player.GetButton ("Function1") && fpsObject.GetComponent<vp_FPPlayerEventHandler> ().CurrentWeaponName.Get () == "3Binoculars") {
					if (Physics.Raycast (fpWeaponCamera.transform.position, fpWeaponCamera.transform.forward, out hit, 470f)) {
						if (hit.collider.gameObject.GetComponent<ItemObject> () != null) {
							InfoCursorHud.instance.ShowInfo (hit.collider.gameObject.GetComponent<ItemObject> ().itemAsset.GetItemName (), string.Empty, hit.collider.gameObject.GetComponent<ItemObject> ().itemAsset.weight + TranslationController.Gt ("Ld"), GameController.instance.CheckIfItemInFav (hit.collider.gameObject.GetComponent<ItemObject> ().itemAsset),PlayerInventory.instance.WasItemStolen(hit.collider.gameObject.GetComponent<UniqueId>().uniqueId));
						} else if (hit.collider.gameObject.GetComponent<HintedObject> () != null) {
							InfoCursorHud.instance.ShowInfo (string.Empty, hit.collider.gameObject.GetComponent<HintedObject> ().requiredItem, hit.collider.gameObject.GetComponent<HintedObject> ().requiredSkill, hit.collider.gameObject.gameObject);
						}
					}
				}
				RaycastHit markerHit;
				// Marker info uses its own 100 unit ray limited to the Markers layer.
				if (Physics.Raycast (fpWeaponCamera.transform.position, fpWeaponCamera.transform.forward, out markerHit, 100f, markersLayerMask)) {
					if (markerHit.collider.gameObject.GetComponent<MarkerObject> () != null) {
						InfoCursorHud.instance.ShowInfo (markerHit.collider.gameObject.GetComponent<MarkerObject> ().hintText, null, null, null);
					}
				}
			}
		}
		if (currentControllableVehicle != null) {
			// Exiting requires the console closed, the game unpaused and the cooldown from the
			// previous exit expired.
			if (ConsoleHud.isConsoleVisible == false && player.GetButtonDown ("FunctionE") && enterCooldownTime < Time.time && GameStatesController.isPaused == false) {
				PlayerExitVehicle ();
			}
		}
		// Police cars are switched on one by one up to the star count. Lowering the stars does not
		// switch them off here; the cars are only reset when the count drops to zero.
		if (isPoliceIncoming == true) {
			int policeCarNumber = 0;
			policePursuitTutorial.isKnown = true;
			foreach (PoliceCarController t in policeCars) {
				policeCarNumber++;
				if (policeCarNumber <= isPoliceStars) {
					t.gameObject.SetActive (true);
				}
			}	
		}
		if (isPoliceIncoming == true && policeArrivesTime < Time.time) {
			if (isPoliceStars >= 2) {
				// The despawn timer grows while the last-seen house differs from the policeman's
				// house. It is reset only when a policeman is assigned, so after 25 seconds in
				// total the house is released.
				if (policemanHouse != null && closestLastSeenHouse != policemanHouse) {
					policeDespawnTime +=Time.deltaTime;
					if(policeDespawnTime>25){
						policemanHouse = null;
					}
				}
				// A policeman is sent only while a police car's parkedTime lies in the future. The
				// arrival time is then pushed 20 seconds ahead, which pauses this whole arrival
				// block, the helicopter check included, for those seconds.
				if (policeman != null && policemanHouse==null) {
					if (closestLastSeenHouse != policemanHouse || policeman.gameObject.activeSelf==false) {
						if (closestLastSeenHouse != null && PoliceCarController.parkedTime>Time.time) {
							policeArrivesTime = Time.time +20f;
							Instantiate (policeArrivedSound);
							policemanHouse = closestLastSeenHouse;
							policeman.parentHouse = closestLastSeenHouse;
							policeDespawnTime=0f;
							policeman.lastRecalculate = 0;
							policeman.RecalculatePoliceWaypoints ();
							// An inactive policeman, or one farther from this component's
							// transform than the nearest car, is placed 2 units to the left of
							// that car.
							if (policeman.gameObject.activeSelf == false || Vector3.Distance (instance.GetNearestPoliceCar ().transform.position, instance.transform.position) < Vector3.Distance (policeman.transform.position, instance.transform.position)) {
								policeman.transform.position = instance.GetNearestPoliceCar ().transform.position - instance.GetNearestPoliceCar ().transform.right*2;
							}

							policeman.gameObject.SetActive (true);
							// The policeman's detector zones are replaced with the box colliders
							// of the target house's detection zones.
							policeman.thiefDetector.relatedZones.Clear ();
							foreach (DetectionZoneObject d in closestLastSeenHouse.detectionZones) {
								policeman.thiefDetector.relatedZones.Add (d.GetComponent<BoxCollider> ());
							}
						}
					}
				}
				// While the player is being seen, the active policeman's waypoints are
				// recalculated every frame.
				if(visibleByOthersTime > Time.time&&policeman != null&&policeman.gameObject.activeSelf==true){
					policeman.RecalculatePoliceWaypoints ();
				}
			}
			if (isPoliceStars >= 3 && helicopter != null) {
				helicopter.gameObject.SetActive (true);
			}

		}
		// These resets run last, so other scripts have to set wasInside and extend
		// closestHouseClearTime again before the next Update.
		wasInside = false;
		if(closestHouseClearTime<Time.time){
			closestHouse=null;
		}
	}
	/// <summary>
	/// Requires at least one police car, because the first entry seeds the search; on equal
	/// distance the earlier car is kept.
	/// </summary>
	public PoliceCarController GetNearestPoliceCar(){
		PoliceCarController nearestCar = policeCars [0];
		foreach (PoliceCarController t in policeCars) {
			if (Vector3.Distance (t.transform.position, GetPlayerPosition ()) < Vector3.Distance (nearestCar.transform.position, GetPlayerPosition ())) {
				nearestCar = t;
			}
		}
		return nearestCar;
	}
	#region Progress Actions Delegates
	void OnEnable(){
		GameStatesController.OnPauseEvent += OnPause;
		GameStatesController.OnResumeEvent += OnResume;
	}
	void OnDisable(){
		GameStatesController.OnPauseEvent -= OnPause;
		GameStatesController.OnResumeEvent -= OnResume;
	}
	#endregion
	#region Getters
	public Vector3 GetPlayerVehiclePosition(){
		if (thiefVehicle == null) {
			return Vector3.zero;
		}
		return thiefVehicle.mainVehicle.transform.position;
	}
	public Vector3 GetPlayerVehicleRotation(){
		if (thiefVehicle == null) {
			return Vector3.zero;
		}
		return thiefVehicle.mainVehicle.transform.eulerAngles;
	}
	public Vector3 GetPlayerForward(){
		return ufpsController.transform.forward;
	}
	/// <summary>
	/// Returns the vehicle's position while driving and the on-foot controller's position
	/// otherwise.
	/// </summary>
	public Vector3 GetPlayerPosition(){
		if (currentControllableVehicle != null) {
			return currentControllableVehicle.mainVehicle.transform.position;
		} else {
			return ufpsController.transform.position;
		}
	}
	/// <summary>
	/// Gives an approximate head position for sight checks: 1 unit above a driven or stolen car,
	/// 0.5 above the feet while crouching, 1.5 while standing.
	/// </summary>
	public Vector3 GetModifiedPlayerPosition(){
		if (currentControllableVehicle != null) {
			return currentControllableVehicle.mainVehicle.transform.position + new Vector3 (0, 1, 0);
		} else{
			if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>()!=null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle!=null){
				return MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.transform.position + new Vector3 (0, 1, 0);
			}else
			if (vp_ThiefInput.crouching) {
				return ufpsController.transform.position + new Vector3 (0, 0.5f, 0);
			} else {
				return ufpsController.transform.position + new Vector3 (0, 1.5f, 0);
			}
		}
	}
	public Vector3 GetPlayerRotationEuler(){
		if (currentControllableVehicle != null) {
			return currentControllableVehicle.mainVehicle.transform.eulerAngles;
		} else {
			return ufpsController.transform.eulerAngles;
		}
	}
	/// <summary>
	/// Priority: vehicle camera, then a minigame that has its own camera, then the first-person
	/// camera.
	/// </summary>
	public Camera GetCurrentCamera(){
		if (currentControllableVehicle != null) {
			return currentControllableVehicle.currentCamera.GetComponent<Camera>();
		}else if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.hasOwnCamera) {
			return MinigamesContainer.instance.currentMinigame.GetMiniGameCamera();
		} else {
			return fpCamera.GetComponent<Camera>();
		}
	}
	#endregion
	#region Control Functions
	/// <summary>
	/// Acts only while the debug GUI is visible, where it frees and shows a confined cursor;
	/// otherwise the cursor is left unchanged.
	/// </summary>
	public void LockCursor(){
		if (GameGuiController.debugGuiVisible) {
			vp_Utility.LockCursor = false;
			Cursor.lockState = CursorLockMode.Confined;
			Cursor.visible = true;
		}
	}
	public void UnlockCursor(){
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		vp_Utility.LockCursor = true;
	}
	/// <summary>
	/// Only while playing. The FPS rig is frozen only on foot outside minigames, and the cursor
	/// change only takes effect with the debug GUI visible.
	/// </summary>
	public void OnPause(){
		if (GameStatesController.state == GameStatesController.States.Playing && ufpsController!=null) {
			if (currentControllableVehicle == null && MinigamesContainer.instance.currentMinigame == null) {
				PauseFpsController ();
			}
			ToggleCursorLocked (false);
		}
	}
	public void PauseFpsController(){
		PauseFpsController (true);
	}
	/// <summary>
	/// Passing false keeps the weapon camera rendering while movement, input and crosshair are
	/// frozen.
	/// </summary>
	public void PauseFpsController(bool disableCamera){
		if (disableCamera == true) {
			fpWeaponCamera.GetComponent<Camera> ().enabled = false;
		}
		ufpsController.SetState ("Freeze");
		ufpsController.GetComponent<vp_FPInput> ().enabled = false;
		ufpsController.GetComponent<vp_SimpleCrosshair> ().enabled = false;
		ufpsController.Stop ();
	}
	/// <summary>
	/// Undoes PauseFpsController, also enabling the first Camera found under the controller.
	/// </summary>
	public void ResumeFpsController(){
		if (ufpsController != null) {
			ufpsController.SetState ("Freeze", false);
			ufpsController.GetComponent<vp_FPInput>().enabled = true;
			ufpsController.GetComponentInChildren<Camera> ().enabled = true;
			ufpsController.GetComponent<vp_SimpleCrosshair> ().enabled = true;
			if (fpWeaponCamera != null) {
				fpWeaponCamera.GetComponent<Camera> ().enabled = true;
			}
		}
	}
	public void ToggleCursorLocked(bool isLocked){
		if (isLocked) {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
			vp_Utility.LockCursor = true;
		} else {
			if (GameGuiController.debugGuiVisible) {
				vp_Utility.LockCursor = false;
				Cursor.lockState = CursorLockMode.Confined;
				Cursor.visible = true;
			}
		}
	}
	/// <summary>
	/// The cursor follows the minigame's own hide and lock settings first, then stays locked while
	/// driving, and is otherwise locked through ToggleCursorLocked.
	/// </summary>
	public void OnResume(){
		if (GameStatesController.state != GameStatesController.States.Playing) {
			return;
		}
		if (currentControllableVehicle == null && MinigamesContainer.instance.currentMinigame == null) {
			ResumeFpsController ();
		}
		if (MinigamesContainer.instance.currentMinigame != null) {
			if (MinigamesContainer.instance.currentMinigame.hideCursor) {
				Cursor.visible = false;
			} else {
				Cursor.visible = true;
			}
			if (MinigamesContainer.instance.currentMinigame.lockCursor) {
				Cursor.lockState = CursorLockMode.Locked;
				vp_Utility.LockCursor = true;
			} else {
				Cursor.lockState = CursorLockMode.Confined;
				vp_Utility.LockCursor = false;
			}
		} else if (currentControllableVehicle != null) {
			Cursor.visible = false;
			vp_Utility.LockCursor = true;
			Cursor.lockState = CursorLockMode.Locked;
		} else {
			ToggleCursorLocked (true);
		}
		instance.RefreshHelpKeys ();
	}
	/// <summary>
	/// The current vehicle is set before the sky camera is updated so that GetCurrentCamera returns
	/// the vehicle's camera, and only then is the FPS rig disabled.
	/// </summary>
	public void OnEnterVehicle(ControllableVehicle controllableVehicle){
		controllableVehicle.EnterVehicle ();
		currentControllableVehicle = controllableVehicle;
		instance.RefreshHelpKeys ();
		if (instance.tenkokuSky != null) {
			if (instance.tenkokuSky.manualCamera != GetCurrentCamera ().gameObject.transform) {
				instance.tenkokuSky.manualCamera = GetCurrentCamera ().gameObject.transform;
			}
		}
		instance.ToggleFPSActive (false);
	}
	/// <summary>
	/// Static so vehicle code can call it. The FPS rig is re-enabled before weapons are refreshed,
	/// and the current vehicle is cleared before the sky camera is repointed so it lands on the
	/// first-person or minigame camera.
	/// </summary>
	public static void OnExitVehicle(){
		if (currentControllableVehicle != null) {
			// The vehicle is kept in a local because the static field is cleared before
			// RefreshDrivers runs.
			ControllableVehicle tempVehicle = currentControllableVehicle;
			currentControllableVehicle.ExitVehicle ();
			instance.ToggleFPSActive (true);
			instance.ufpsController.GetComponent<vp_FPWeaponHandler> ().RefreshAllWeapons ();
			if (GameStatesController.state == GameStatesController.States.Playing && !GameStatesController.isPaused) {
				vp_Utility.LockCursor = true;
			}
			// Blocks the exit key for one second from now.
			enterCooldownTime = Time.time + 1f;
			currentControllableVehicle = null;
			instance.RefreshHelpKeys ();
			if (instance.tenkokuSky != null) {
				instance.tenkokuSky.manualCamera = instance.GetCurrentCamera ().gameObject.transform;
			}
			tempVehicle.RefreshDrivers ();
		}
	}
	public void OnVehicleCameraChange(){
	}
	/// <summary>
	/// Toggles the controller's components and every direct child together, including the
	/// AudioListener, so only one rig listens at a time.
	/// </summary>
	public void ToggleFPSActive(bool isActive){
		ufpsController.GetComponent<AudioListener>().enabled=isActive;
		ufpsController.GetComponent<vp_FPController> ().enabled = isActive;
		ufpsController.GetComponent<vp_ThiefInput> ().enabled = isActive;
		ufpsController.GetComponent<vp_SimpleCrosshair> ().enabled = isActive;
		ufpsController.GetComponent<vp_ThiefInteractManager> ().enabled = isActive;
		ufpsController.GetComponent<vp_FPWeaponHandler> ().enabled = isActive;
		ufpsController.GetComponent<CharacterController> ().enabled = isActive;
		for (int i = 0; i < ufpsController.transform.childCount; i++) {
			ufpsController.transform.GetChild (i).gameObject.SetActive (isActive);
		}
	}
	#endregion

	#region HUD KEYS HORROR
	/// <summary>
	/// One help-bar entry: a list of Rewired action names shown together with a single translated
	/// label.
	/// </summary>
	public class RegisteredHelpKey{
		public List<string> keys;
		public string description="unnamed";

		public RegisteredHelpKey(List<string> newKeys,string newDesc){
			description = newDesc;
			keys = newKeys;
		}
	}
	private List<RegisteredHelpKey> registeredHelpKeys = new List<RegisteredHelpKey>();
	private void ClearRegisteredKeys(){
		registeredHelpKeys.Clear ();
	}
	public void RegisterNewHelpKey(List<string> newKeys,string newDesc){
		registeredHelpKeys.Add (new RegisteredHelpKey (newKeys,newDesc));
	}
	/// <summary>
	/// Outside hard mode, items of the closest house start blinking within 5 units, or 10 with the
	/// flashlight on, but only with the flashlight, night vision or during daytime hours.
	/// </summary>
	private void UpdateNearItemsBlink(){
		float blinkRadius = 5;
		if (instance.flashLightOn) {
			blinkRadius = 10;
		}
		if (GameController.hardmode == false) {
			if (closestHouse != null) {
				if (flashLightOn || NightVisionPostprocessingController.nightvisionOn || (WeatherController.hours > WeatherController.instance.dayHourStart && WeatherController.hours < WeatherController.instance.dayHourEnd)) {
					foreach (ItemObject io in closestHouse.itemObjects) {
						if (io != null && Vector3.Distance (fpsObject.transform.position, io.transform.position) < blinkRadius) {
							io.StartBlink ();
						}
					}
				}
			}
		}
	}
	private float lastKeyUpdate=0f;
	private bool keyUpdatePending=false;
	/// <summary>
	/// Rebuilds the whole list from scratch: minigame controls when in a minigame, on-foot controls
	/// otherwise, and driving controls in a vehicle.
	/// </summary>
	private void UpdatehHelpKeys(){
		ClearRegisteredKeys ();
		if (currentControllableVehicle == null) {
			if (MinigamesContainer.instance!=null && MinigamesContainer.instance.currentMinigame != null) {
				if (MinigamesContainer.instance.currentMinigame.exitOnInteract) {
					RegisterNewHelpKey (new List<string>(){"FunctionE"},TranslationController.Gt ("Exit"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() && MinigamesContainer.instance.currentMinigame.exitOnInteract==false) {
					RegisterNewHelpKey (new List<string>(){"FunctionE"},TranslationController.Gt ("Interact"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<LockpickObvController> ()) {
					RegisterNewHelpKey (new List<string>(){"Left","Right"},TranslationController.Gt ("Move"));
					RegisterNewHelpKey (new List<string>(){"Down"},TranslationController.Gt ("Pick"));
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Lock Pin"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<PicklockMinigame> ()) {
					RegisterNewHelpKey (new List<string>(){"Right"},TranslationController.Gt ("Rotate"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<PipeMiniGameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Left","Right","Up","Down"},TranslationController.Gt ("Move"));
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Rotate"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<AlarmCablesMinigameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Left","Right","Up","Down"},TranslationController.Gt ("Move"));
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Interact"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<HotwireMinigameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Left","Right","Up","Down"},TranslationController.Gt ("Move"));
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Interact"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<CuttingGlassMinigameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Cut"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<CarLaserTrackKeyMinigameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Use"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<AlarmRemoveMinigameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Use"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<SafeMinigameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Left","Right"},TranslationController.Gt ("Rotate"));
					RegisterNewHelpKey (new List<string>(){"FunctionShift"},TranslationController.Gt ("Rotate Faster"));
				}
				if (MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController> ()) {
					RegisterNewHelpKey (new List<string>(){"Left","Right","Up","Down"},TranslationController.Gt ("Rotate"));
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Interact"));
					if (MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController> ().isJeweleryMinigame == false) {
						RegisterNewHelpKey (new List<string>(){"ScrollUp","ScrollDown"},TranslationController.Gt ("Change Camera"));
					}
				}
			} else {
				RegisterNewHelpKey (new List<string>(){"FunctionESC"},TranslationController.Gt ("Menu Key"));
				if (ufpsController.GetComponent<vp_FPPlayerEventHandler> ().CurrentWeaponIndex.Get () != 0) {
					RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Use tool"));
				}
				if (holdingInLeftHand != null) {
					RegisterNewHelpKey (new List<string>(){"FunctionE"},TranslationController.Gt ("Throw"));
				}
				RegisterNewHelpKey (new List<string>(){"Function3"},TranslationController.Gt ("Mark"));
				RegisterNewHelpKey (new List<string>(){"FunctionC"},TranslationController.Gt ("Sneak"));
				RegisterNewHelpKey (new List<string>(){"FunctionTAB"},TranslationController.Gt ("QUICK SLOT"));

				// Holding something replaces Run with Throw and Drop, or with Place item while
				// placing.
				if (vp_ThiefGrab.holdingSomething) {
					if (vp_ThiefGrab.placingSomething == false) {
						RegisterNewHelpKey (new List<string>(){"Function1"},TranslationController.Gt ("Throw"));
						RegisterNewHelpKey (new List<string>(){"FunctionE"},TranslationController.Gt ("DROP"));
					} else {
						RegisterNewHelpKey (new List<string>(){"FunctionE"},TranslationController.Gt ("Place item"));
					}
				} else {
					RegisterNewHelpKey (new List<string>(){"FunctionShift"},TranslationController.Gt ("Run"));
				}
				if (vp_ThiefGrab.placingSomething == true) {
					RegisterNewHelpKey (new List<string>(){"ScrollUp","ScrollDown"},TranslationController.Gt ("Rotate"));
				}
				// placingSomething is consumed here, so the grab code has to set it again before
				// the next rebuild.
				vp_ThiefGrab.placingSomething = false;
			}
			// Flashlight and night vision keys are listed only on foot outside minigames and only
			// when the inventory holds at least one of each tool.
			if (MinigamesContainer.instance == null || MinigamesContainer.instance.currentMinigame == null) {
				if (PlayerInventory.instance.GetAmountOf (GameController.instance.flashlightAsset) > 0) {
					RegisterNewHelpKey (new List<string>(){"Flashlight"},TranslationController.Gt ("Toggle Flashlight"));
				}
				if (PlayerInventory.instance.GetAmountOf (GameController.instance.nightvisionAsset) > 0) {
					RegisterNewHelpKey (new List<string>(){"Nightvision"},TranslationController.Gt ("Toggle Night Vision"));
				}
			}
		} else {
			// In a vehicle only the menu, exit, driving and camera keys are listed.
			RegisterNewHelpKey (new List<string>(){"FunctionESC"},TranslationController.Gt ("Menu Key"));
			RegisterNewHelpKey (new List<string>(){"FunctionE"},TranslationController.Gt ("Exit"));
			RegisterNewHelpKey (new List<string>(){"Move Horizontal-","Move Horizontal+","Accelerate","Reverse"},TranslationController.Gt ("Drive"));
			RegisterNewHelpKey (new List<string>(){"FunctionC"},TranslationController.Gt ("Change Camera"));
		}
		// The list is pushed to the controls window only when that window exists.
		if (HelpControlsWindow.instance != null) {
			HelpControlsWindow.instance.RefreshControlsOnScreen (registeredHelpKeys);
		}
	}
	/// <summary>
	/// Only flags a rebuild; Update performs it once the throttle allows, so several calls in a row
	/// cost one rebuild.
	/// </summary>
	public void RefreshHelpKeys(){
		keyUpdatePending = true;
	}
	#endregion
	#region TRASHCODE
	/// <summary>
	/// Looks up the scene's PlayerController on first use and caches it in the static field.
	/// </summary>
	public static PlayerController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PlayerController> ();
			}
			return _instance;
		}
	}
	static PlayerController _instance;
	#endregion
	/// <summary>
	/// Joystick maps are searched first, buttons before axes, and the first action name match
	/// returns its element name. Keyboard bindings follow, and "None" is returned when nothing
	/// matches.
	/// </summary>
	public string GetMappingButtonName(string keyFunction){
		foreach (var joystick in player.controllers.Joysticks) {
			foreach (JoystickMap map in player.controllers.maps.GetMaps(joystick)) {
				foreach (var buttonMap in map.ButtonMaps) {
					var actionElementMap = buttonMap as ActionElementMap;
					if (ReInput.mapping.GetAction (actionElementMap.actionId).name == keyFunction) {
						return actionElementMap.elementIdentifierName;
					}
				}
				foreach (var axisMaps in map.AxisMaps) {
					if (ReInput.mapping.GetAction (axisMaps.actionId).name == keyFunction) {
						return axisMaps.elementIdentifierName;
					}
				}
			}
		}
		// Keyboard bindings without a key code are skipped, and the first usable one is returned.
		foreach (ActionElementMap am in player.controllers.maps.ButtonMapsWithAction (ControllerType.Keyboard, keyFunction, false)) {
			InputAction action = ReInput.mapping.GetAction (am.actionId);
			if (action == null) {
				continue;
			}
			if (am.keyCode == KeyCode.None) {
				continue;
			}
			string desc = action.descriptiveName;
			string key = am.keyCode.ToString ();
			// Modifiers are appended after the key, so E bound with Shift as the first modifier
			// gives "E + Shift".
			if (am.modifierKey1 != ModifierKey.None) {
				key += " + " + am.modifierKey1.ToString ();
			}
			if (am.modifierKey2 != ModifierKey.None) {
				key += " + " + am.modifierKey2.ToString ();
			}
			if (am.modifierKey3 != ModifierKey.None) {
				key += " + " + am.modifierKey3.ToString ();
			}
			if (action.type == InputActionType.Axis) {
				if (am.axisContribution == Pole.Positive) {
					desc = string.IsNullOrEmpty (action.positiveDescriptiveName) ? action.descriptiveName + " +" : action.positiveDescriptiveName;
				} else {
					desc = string.IsNullOrEmpty (action.negativeDescriptiveName) ? action.descriptiveName + " -" : action.negativeDescriptiveName;
				}
			}
			return key;
		}
		// Returned when no joystick or keyboard binding matches the action.
		return "None";
	}
}
