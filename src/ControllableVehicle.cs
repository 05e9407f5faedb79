/*
 * Drives one vehicle's root object. It wires up child parts and lights, spawns driver dolls and
 * tracks speed, and each frame derives a gear number and normalised engine revs. It also handles
 * entering, exiting and cycling cameras. Awake caches child rigidbodies and wheel colliders and
 * calls PrepareVehicle, which is guarded by isPrepared, so the call from the first Update adds
 * nothing. Control state flows from isControlled and mode into RefreshControlParts, which rescans
 * every vehicle in the scene. The static vehicleSpawned list and isFppCamera flag are shared by
 * all instances.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Rewired;

public class ControllableVehicle : MonoBehaviour {

	public HouseHintAsset houseHintAsset;
	public HouseHintAsset additionalHintAsset;
	public StealableCarAsset stealableCarAsset;

	public RadioController radio;

	public Sprite icon;
	public bool thiefsVehicle;

	public VehicleAsset vehicleAsset;

	public bool isPassanger;
	public bool isInGui;
	public float additionalDrag;
	public GameObject thiefSleeping;

	public static int UILayer = 5;

	[System.Serializable]
	public class VehiclePosition
	{
		public GameObject parentObject;
		public GameObject mainVehicle;
		public Vector3 lastPosition;
		public Transform transform;
		public bool isActive = true;
		public VehicleAsset vehicleAsset;

		public WheelCollider[] wheels;

		public VehiclePosition( GameObject nParentObject, GameObject nMainVehicle, VehicleAsset nVehicleAsset )
		{
			mainVehicle = nMainVehicle;
			parentObject = nParentObject;
			lastPosition = Vector3.zero;
			transform = nParentObject.transform;
			vehicleAsset = nVehicleAsset;
		}
	}

	/// <summary>
	/// Shared by every instance; this class only adds to it, once per vehicle through
	/// PrepareVehicle.
	/// </summary>
	public static List<ControllableVehicle.VehiclePosition> vehicleSpawned = new List<VehiclePosition>();

	public bool showDriver = true;
	public List<GameObject> drivers= new List<GameObject>();

	public int driversVisualId	= -1;
	public int passengerVisualId = -1;

	public VehicleCamera currentCamera;
	/// <summary>
	/// Static, so the first- or third-person choice applies to every vehicle. EnterVehicle reloads
	/// it from the camFppCar setting and ToggleCamera writes it back.
	/// </summary>
	public static bool isFppCamera = true;

	public float spawnMargin	= 3f;
	bool isControlled      = false;
	public bool isNetworkControlled;
	public GameObject cameraOffset;
	
	public MainVehicle mainVehicle;

	VehicleExitZone[] exitZones;

	public GameObject[] frontDamage;
	public GameObject[] frontGood;

	public GameObject[] backDamage;
	public GameObject[] backGood;
	
	public GameObject breakParticle;

    public DoorObject openOnExitDoor;

	protected Rewired.Player player;

	/// <summary>
	/// Zero means not yet captured. Update records MainVehicle's position while this is still zero,
	/// so a MainVehicle sitting exactly at the origin is recaptured every frame.
	/// </summary>
	Vector3 startPosition = Vector3.zero;

	List<PartControl> partControlList;

	[HideInInspector]public float maxSpeed = 100;
	public float speed;

	public MeshRenderer[] skinMaterialMeshes;

	List<Quaternion> startChildRotations;

	public int noOfGears         = 3;
	public int gearMaxSpeed = 80;
	/// <summary>
	/// Splits the 0..1 rev range: as gears rise, each gear's lowest revs climb from 0 toward this
	/// value and its highest revs climb from this value toward 1.
	/// </summary>
	[SerializeField] private float m_RevRangeBoundary = 1f;

	public bool isAsleep;
	Rigidbody[] rigidBodies;
	WheelCollider[] wheelColliders;

	PlayerAnimationScript playerExitAnimation;

	float dragClearTime = 0f;

	public bool wasDamaged;

	GameObject markerObject;
	bool isPrepared;
	public PartControl.ControlModes mode;
	int m_GearNum;
	float m_GearFactor;

	/// <summary>
	/// Applies the asset's current skin material to every listed mesh; does nothing if the asset or
	/// its current skin is null.
	/// </summary>
	public void SwitchCarSkin()
	{
		if ( vehicleAsset != null && vehicleAsset.currentSkinAsset != null )
		{
			Debug.Log ("switching skin " + vehicleAsset.currentSkinAsset);
			foreach ( MeshRenderer skinMaterialMesh in skinMaterialMeshes )
			{
				Debug.Log ("switching skin mesh " + skinMaterialMesh.gameObject);
				skinMaterialMesh.material = vehicleAsset.currentSkinAsset.skinMaterial;
			}
		}
	}

	/// <summary>
	/// Freezes physics by making every cached rigidbody kinematic and disabling the wheel
	/// colliders; relies on the arrays cached in Awake, and the isAsleep guard makes repeat calls
	/// no-ops.
	/// </summary>
	public void Sleep()
	{
		if ( !isAsleep )
		{
			isAsleep = true;
			foreach ( Rigidbody rigidBody in rigidBodies )
			{
				rigidBody.isKinematic = true;
			}
			foreach ( WheelCollider wheelCollider in wheelColliders )
			{
				wheelCollider.enabled = false;
			}
		}
	}

	/// <summary>
	/// Reverses Sleep, and only acts when isAsleep is set.
	/// </summary>
	public void Wake()
	{
		if ( isAsleep )
		{
			isAsleep = false;

			foreach ( Rigidbody rigidBody in rigidBodies )
			{
				rigidBody.isKinematic = false;
			}
			foreach ( WheelCollider wheelCollider in wheelColliders )
			{
				wheelCollider.enabled = true;
			}
		}
	}

	void Awake()
	{
		SwitchCarSkin ();

		player = ReInput.players.GetPlayer ( 0 );
		// Outside the scene named pawn, a vehicle whose asset isn't bought is deactivated; the
		// rest of Awake still runs, so it is still prepared and registered.
		if ( vehicleAsset != null && !vehicleAsset.isBought && SceneManager.GetActiveScene().name != "pawn" )
		{
			gameObject.SetActive (false);
		}

		// Added at runtime and used only for the return animation that ExitVehicle starts.
		playerExitAnimation = (PlayerAnimationScript) gameObject.AddComponent ( typeof(PlayerAnimationScript) );
		playerExitAnimation.onlyReturnAnimation = true;

		if ( GetComponentInChildren<CarBigItemSpot> () != null )
			GetComponentInChildren<CarBigItemSpot> ().parentVehicle = this;

		// Exit zones stay hidden until this vehicle becomes the current one; Update toggles them
		// every frame.
		exitZones = GetComponentsInChildren<VehicleExitZone> ();
		foreach ( VehicleExitZone exitZone in exitZones )
		{
			exitZone.gameObject.SetActive ( false );
		}
		rigidBodies = GetComponentsInChildren<Rigidbody>();
		wheelColliders = GetComponentsInChildren<WheelCollider>();
		PrepareVehicle ();
		tag = "Player";

		// Destroy takes effect at the end of the frame, so the light and alarm wiring below still
		// runs for a stolen car.
		if ( stealableCarAsset != null && stealableCarAsset.wasStolen )
			Destroy ( gameObject );

		// lights
		{
			CarLightController[] lights = GetComponentsInChildren<CarLightController>();

			foreach ( CarLightController light in lights )
			{
				light.parentControllableVehicle = this;
			}

			if ( GetComponentInChildren<CarAlarmController>() != null )
			{
				GetComponentInChildren<CarAlarmController>().parentControllableVehicle = this;
			}
		}
	}

	void LateUpdate()
	{
		// Drag set through SetAdditionalDrag lapses one second after the last time it was raised.
		if ( dragClearTime < Time.time )
		{
			additionalDrag = 0f;
		}

		if ( thiefSleeping != null && thiefsVehicle )
		{
			// The sleeping thief shows only while a TimePassMinigame runs outside the house scene.
			if ( SceneManager.GetActiveScene().name != "house" && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<TimePassMinigame>() != null )
			{
				thiefSleeping.SetActive(true);
			}
			else if ( thiefSleeping.activeSelf )
			{
				thiefSleeping.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Keeps the strongest drag requested, and a weaker request neither lowers it nor extends the
	/// timer. For example, 2 then 1 within a second leaves 2, which clears one second after the
	/// first call.
	/// </summary>
	public void SetAdditionalDrag( float drag )
	{
		if ( additionalDrag < drag )
		{
			additionalDrag = drag;
			dragClearTime = Time.time + 1f;
		}
	}

	/// <summary>
	/// Shifts every direct child by the offset between MainVehicle's current and start positions
	/// and restores the recorded rotations. For example, MainVehicle at (10,0,5) with start (0,0,5)
	/// moves each child by -10 on x. Needs Update to have run once so startChildRotations exists.
	/// </summary>
	public void ResetPosition()
	{
		var diffPosition = GetComponentInChildren<MainVehicle>().transform.position - startPosition;
		for ( var i = 0; i < gameObject.transform.childCount; i++ )
		{
			gameObject.transform.GetChild(i).position = gameObject.transform.GetChild(i).position - diffPosition;
			if ( startChildRotations.Count > i )
			{
				gameObject.transform.GetChild(i).rotation = startChildRotations [i];
			}

			if ( gameObject.transform.GetChild(i).gameObject.GetComponent<Rigidbody>() != null )
			{
				gameObject.transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
				gameObject.transform.GetChild(i).gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
		}
	}

	Rigidbody m_Rigidbody;
	
	void ChangePartControlState( bool isDamaged )
	{
		PartControl[] partControlList = GetComponentsInChildren<PartControl> ();
		foreach ( PartControl partControl in partControlList )
		{
			partControl.vehicleDamaged = isDamaged;
		}
	}
	
	public Vector3 localSpeed;
	bool minimapAdded;
	DollController doll;

	List<VehicleCamera> cameras;
	public CarBigItemSpot carBigItemSpot;

	void Update()
	{
		if ( PlayerController.currentControllableVehicle == this )
		{
			foreach ( VehicleExitZone exitZone in exitZones )
			{
				exitZone.gameObject.SetActive ( true );
			}
		}
		else
		{
			foreach ( VehicleExitZone exitZone in exitZones )
			{
				exitZone.gameObject.SetActive ( false );
			}
		}

		if ( !minimapAdded && MiniMap.instance != null && thiefsVehicle && icon != null )
		{
			MiniMap.instance.AddIcon( mainVehicle.gameObject, icon, false, 1 );
			minimapAdded = true;
		}

		// First-frame setup. A marker is spawned if either hint is known, taking its text from
		// houseHintAsset when that one is known. Driver visibility is then set.
		if ( !lateStart )
		{
			PrepareVehicle();
			lateStart = true;

			if ( ( houseHintAsset != null && houseHintAsset.isKnown ) || ( additionalHintAsset != null && additionalHintAsset.isKnown ) )
			{
				markerObject = Instantiate ( PlayerController.instance.hintMarker, transform.position, transform.rotation );
				markerObject.GetComponent<MarkerObject>().hintText = ( houseHintAsset != null && houseHintAsset.isKnown ? houseHintAsset : additionalHintAsset ).GetHintDescription ();
			}

			RefreshDrivers();
		}

		{
			// Revs and gear use the speed from the previous frame, because speed is recomputed
			// after them.
			CalculateRevs();
			GearChanging();

			// Converts metres per second to miles per hour; 10 m/s gives about 22.4.
			speed = m_Rigidbody.velocity.magnitude * 2.23693629f;
			localSpeed = mainVehicle.gameObject.transform.InverseTransformDirection ( m_Rigidbody.velocity );
		}

		if ( startPosition == Vector3.zero )
		{
			startChildRotations = new List<Quaternion>();
			//store child rotations

			startPosition = GetComponentInChildren<MainVehicle>().transform.position;
			for ( var i = 0; i < gameObject.transform.childCount; i++ )
			{
				startChildRotations.Add( gameObject.transform.GetChild(i).rotation );
			}
		}

		// Releasing FunctionC cycles cameras only for the current vehicle, while playing and while
		// progress isn't held.
		if ( !GameStatesController.isProgressHolded && GameStatesController.state == GameStatesController.States.Playing && player.GetButtonUp("FunctionC") && PlayerController.currentControllableVehicle == this )
		{
			ToggleCamera();
		}
	}

	public float Revs { get; private set; }
	bool lateStart;

	/// <summary>
	/// With 3 gears, gearMaxSpeed 80, gear 1 and speed 40, the speed ratio is 0.5 inside the range
	/// 0.333..0.667, so the target is 0.5. m_GearFactor then eases toward it at a rate of 5 per
	/// second.
	/// </summary>
	private void CalculateGearFactor()
	{
		float f = (1/(float) noOfGears);
		// gear factor is a normalised representation of the current speed within the current gear's range of speeds.
		// We smooth towards the 'target' gear factor, so that changes are not so abrupt when shifting gear.
		var targetGearFactor = Mathf.InverseLerp(f*m_GearNum, f*(m_GearNum + 1), Mathf.Abs( speed/(float)gearMaxSpeed ));
		m_GearFactor = Mathf.Lerp(m_GearFactor, targetGearFactor, Time.deltaTime*5f);
	}


	/// <summary>
	/// Eases out: 0.5 maps to 0.75, and 0 and 1 are unchanged.
	/// </summary>
	private static float CurveFactor(float factor)
	{
		// increase curve factor (must increase faster towards number 1 max)
		return 1 - (1 - factor) * (1 - factor);
	}
	
	
	/// <summary>
	/// With gear 1 of 3 and boundary 1, the minimum is CurveFactor(0.333), about 0.556, and the
	/// maximum is 1. Revs is therefore 0.556 plus 0.444 times the gear factor. With the default
	/// boundary the maximum is always 1.
	/// </summary>
	private void CalculateRevs()
	{
		// calculate engine revs (for display / sound)
		// (this is done in retrospect - revs are not used in force/power calculations)
		CalculateGearFactor();
		var gearNumFactor = m_GearNum/(float) noOfGears;
		var revsRangeMin = ULerp(0f, m_RevRangeBoundary, CurveFactor(gearNumFactor));
		var revsRangeMax = ULerp(m_RevRangeBoundary, 1f, gearNumFactor);
		Revs = ULerp(revsRangeMin, revsRangeMax, m_GearFactor);
	}

	/// <summary>
	/// Unclamped, so a value outside 0..1 extrapolates past the ends.
	/// </summary>
	private static float ULerp(float from, float to, float value)
	{
		return (1.0f - value)*from + value*to;
	}

	/// <summary>
	/// Shifts at most one gear each way per frame, within 0..noOfGears-1. With 3 gears and
	/// gearMaxSpeed 80, a speed of 30 gives a ratio of 0.375, which is above 1/3, so gear 0 steps
	/// up to 1. A downshift can't be followed by an upshift in the same frame, because the up limit
	/// is computed from the old gear.
	/// </summary>
	private void GearChanging()
	{
		var f = Mathf.Abs( speed/(float)gearMaxSpeed );
		var upgearlimit = (1/(float) noOfGears)*(m_GearNum + 1);
		var downgearlimit = (1/(float) noOfGears)*m_GearNum;
		
		if (m_GearNum > 0 && f < downgearlimit)
		{
			m_GearNum--;
		}
		
		if (f > upgearlimit && (m_GearNum < (noOfGears - 1)))
		{
			m_GearNum++;
		}
	}

	protected void PrepareVehicle()
	{
		if ( isPrepared )
			return;

		isPrepared = true;
		mainVehicle = GetComponentInChildren<MainVehicle>();
		carBigItemSpot = GetComponentInChildren<CarBigItemSpot>();

		// Registers the vehicle; the isPrepared guard keeps each vehicle to one entry.
		vehicleSpawned.Add( new VehiclePosition ( gameObject, mainVehicle.gameObject, vehicleAsset ) );
		
		m_Rigidbody = mainVehicle.GetComponent<Rigidbody>();
		cameras = new List<VehicleCamera>();
		
		cameras.AddRange( GetComponentsInChildren<VehicleCamera>() );

		// If several cameras are active by default, the last one found wins.
		foreach ( VehicleCamera camera in cameras )
		{
			if ( camera.activeOnDefault )
			{
				currentCamera = camera;
			}
		}
		
		// Requires a VehicleCenterOfMass child and a Rigidbody on MainVehicle.
		mainVehicle.GetComponent<Rigidbody>().centerOfMass = GetComponentInChildren<VehicleCenterOfMass>().transform.localPosition;
		
		var driverSpots = GetComponentsInChildren<DriverSpot>();

		foreach ( DriverSpot spot in driverSpots )
		{
			var newDriver = Instantiate ( PlayerController.instance.driverPrefab, spot.transform.position, spot.transform.rotation );
			newDriver.transform.parent = spot.transform;

			// The first spot always sets doll, and each later non-driver-passenger spot overwrites
			// it. doll thus ends up as the last non-passenger spot's doll, or the first spot's if
			// every spot is a passenger.
			if ( doll == null || !spot.isPassenger )
				doll = newDriver.GetComponentInChildren<DollController>();
			drivers.Add ( newDriver );
		}

		VehiclePart[] vehicleParts = GetComponentsInChildren<VehiclePart> ();
		foreach ( VehiclePart vehiclePart in vehicleParts )
			vehiclePart.parentVehicle = this;

		SteeringWheelSlot[] steeringWheelSlots = GetComponentsInChildren<SteeringWheelSlot>();
		// Steering wheel slots bind that doll's hands, so any slot requires at least one
		// DriverSpot.
		foreach ( SteeringWheelSlot steeringWheelSlot in steeringWheelSlots )
		{
			if ( steeringWheelSlot.isRightHand )
				doll.GetComponent<DollController>().rightHandObj = steeringWheelSlot.transform;
			else
				doll.GetComponent<DollController>().leftHandObj = steeringWheelSlot.transform;
		}
	}


	public void OnInteractEnterVehicle()
	{
		NightVisionPostprocessingController.nightvisionOn = false;
		PlayerController.instance.OnEnterVehicle( this );
		RefreshDrivers();
		if ( radio != null )
			radio.ToggleRadio();
		// Entering a stealable car marks its asset stolen, so a later Awake destroys this vehicle.
		if ( stealableCarAsset != null )
		{
			GameController.lastStolenCarAsset = stealableCarAsset;
			stealableCarAsset.wasStolen = true;
		}
	}

	/// <summary>
	/// Shows driver dolls only while this is the current vehicle, and hides them otherwise.
	/// </summary>
	public void RefreshDrivers()
	{
		foreach ( GameObject driver in drivers )
		{
			Debug.Log ("DRIVER " + PlayerController.currentControllableVehicle);

			if ( PlayerController.currentControllableVehicle != this )
			{
				Debug.Log ("DRIVER " + PlayerController.currentControllableVehicle + " - " + gameObject + " - off");
				driver.GetComponentInChildren<DollController>().ToggleRenders( false );
			}
			else
			{
				Debug.Log ("DRIVER " + PlayerController.currentControllableVehicle + " - " + gameObject + " - on");
				driver.GetComponentInChildren<DollController>().ToggleRenders( true );
			}
		}
	} 
	
	/// <summary>
	/// Static, and rescans every vehicle in the scene. On a controlled vehicle, parts whose mode
	/// matches the vehicle's mode or is Both are put under control; on any other vehicle all parts
	/// are released.
	/// </summary>
	public static void RefreshControlParts()
	{
		var allControllableVehicles = FindObjectsOfType ( typeof(ControllableVehicle) );
		
		foreach ( ControllableVehicle controllableVehicle in allControllableVehicles )
		{
			controllableVehicle.partControlList = new List<PartControl>();
			controllableVehicle.partControlList.AddRange( controllableVehicle.GetComponentsInChildren<PartControl> () );

			if ( controllableVehicle.isControlled )
			{
				foreach ( PartControl partControl in controllableVehicle.partControlList )
				{
					if ( partControl.mode == controllableVehicle.mode || partControl.mode == PartControl.ControlModes.Both )
					{
						partControl.isUnderControl = true;
					}
					else
					{
						partControl.isUnderControl = false;
					}
				}
			}
			else
			{
				foreach ( PartControl partControl in controllableVehicle.partControlList )
				{
					partControl.isUnderControl = false;
				}
			}

			VehiclePart[] vehicleParts = controllableVehicle.GetComponentsInChildren<VehiclePart> ();
			foreach ( VehiclePart vehiclePart in vehicleParts )
				vehiclePart.parentVehicle = controllableVehicle;
		}
	}

	public void LateRefreshDriver()
	{
		// Invoked by method name, so renaming RefreshDrivers stops this call from reaching it.
		Invoke ( "RefreshDrivers", 0.5f);
	}

	public void EnterVehicle()
	{
		isFppCamera = GameController.instance.settingValues["camFppCar"].GetBool();

		isControlled = true;
		RefreshControlParts();
		
		// Picks the first camera of the preferred kind; if none matches, the current camera is
		// kept.
		foreach ( VehicleCamera camera in cameras )
		{
			if ( camera.GetComponent<VehicleFPPCamera>() != null && isFppCamera )
			{
				currentCamera = camera;
				break;
			}
			if ( camera.GetComponent<VehicleTPPCamera>() != null && !isFppCamera )
			{
				currentCamera = camera;
				break;
			}
		}

		currentCamera.OnActivateCamera();

		Cursor.visible = false;
		// Confines the cursor to the window and hides it while driving.
		Cursor.lockState = CursorLockMode.Confined;
	}
	
	public void ExitVehicle()
	{
		driversVisualId = -1;

		playerExitAnimation.StartReturnAnimation();
		playerExitAnimation.animationReturnSmoothTime = 0.3f;
		playerExitAnimation.animationEndLength = 1f;

		VehicleCamera fppCam = null;

		// Requires a VehicleFPPCamera child, and the last one found is used. The player's camera
		// is placed at its pose so the exit animation starts from the seat.
		foreach ( VehicleCamera camera in cameras )
		{
			if ( camera.GetComponent<VehicleFPPCamera>() != null )
			{
				fppCam = camera;
			}
		}

		playerExitAnimation.onlyReturnStartPos = fppCam.transform.position;
		playerExitAnimation.onlyReturnStartRot = fppCam.transform.rotation;

		PlayerController.instance.fpCamera.transform.position = fppCam.transform.position;
		PlayerController.instance.fpCamera.transform.rotation = fppCam.transform.rotation;
		
		// Must precede RefreshControlParts so this vehicle's parts are released.
		isControlled = false;
		RefreshControlParts();
		
		foreach ( VehicleCamera camera in cameras )
		{
			camera.OnDeactivateCamera();
		}

		if ( radio != null )
			radio.DisableRadioStation();

        if (openOnExitDoor != null && !openOnExitDoor.opened)
        {
            openOnExitDoor.ToggleOpen();
        }
	}

	public void ToggleCamera()
	{
		// A camera not in the list gives -1, which becomes 0. With three cameras, index 2 wraps to
		// 0. The choice is saved to the setting.
		var cameraIndex = cameras.IndexOf ( currentCamera );
		cameraIndex++;
		
		currentCamera.OnDeactivateCamera();
		
		if ( cameraIndex >= cameras.Count )
		{
			cameraIndex = 0;
		}
		currentCamera = cameras [cameraIndex];
		
		currentCamera.OnActivateCamera();
		isFppCamera = currentCamera.GetComponent<VehicleFPPCamera>() != null;
		GameController.instance.settingValues["camFppCar"].SetBool ( isFppCamera );

		PlayerController.instance.OnVehicleCameraChange();
	}
}
