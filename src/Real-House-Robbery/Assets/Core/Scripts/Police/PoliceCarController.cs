/*
 * Controls one police car. It patrols its patrol waypoints, or, while the wanted level is 2 or
 * more, drives a breadth-first route over the waypoint graph to the waypoint nearest the player's
 * last seen position, handing each list to the ISMART driver. Each frame it also recovers from
 * getting stuck and raycasts for sightings that refresh the player's visibility or start a direct
 * chase of the player's vehicle. It can also place the foot policeman beside itself, and it ends
 * the game on contact with the player's vehicle. Every reset reuses the pose saved by
 * SetStartPosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoliceCarController : MonoBehaviour
{
	public Sprite icon;

	private Indicator indicator;

	public GameObject discoveredSound;

	private Vector3 startPosition;

	private Quaternion startRotation;

	private bool onTheHunt;

	private bool wasOnTheHunt;

	private List<PoliceWaypoint> checkedWaypoints = new List<PoliceWaypoint>();

	private List<PoliceWaypoint> toCheckWaypoints = new List<PoliceWaypoint>();

	public List<PoliceWaypoint> patrolWaypoints;

	public List<PoliceWaypoint> waypoints;

	public PoliceWaypoint targetWaypoint;

	private PoliceWaypoint nearestWaypoint;

	public List<PoliceWaypoint> toGoWaypoints;

	/// <summary>
	/// Shared by all cars. It is pushed one second ahead of now while any car is parking, and Start
	/// resets it to 0.
	/// </summary>
	public static float parkedTime;

	private float stuckTime;

	private float stuckReturnToCheckpointTime;

	private bool isOnPatrol = true;

	private void Start()
	{
		parkedTime = 0f;
		GetComponent<ISMART>().SetNewWaypoints(patrolWaypoints);
		GetComponent<ISMART>().ResetWaypoints();
	}

	public void SetStartPosition()
	{
		startPosition = base.transform.position;
		startRotation = base.transform.rotation;
	}

	private void OnEnable()
	{
		Invoke("LateEnable", 1f);
	}

	private void LateEnable()
	{
		MiniMap.instance.AddIcon(base.gameObject, icon, center: false, 2);
	}

	/// <summary>
	/// Breadth-first search from the given waypoint to targetWaypoint over joinedWaypoints,
	/// recording on each newly queued node the node it came from. The caller clears the three lists
	/// first. Afterwards the path is read back from the target through those links and reversed, so
	/// toGoWaypoints runs from the start waypoint to the target.
	/// </summary>
	private void SearchTree(PoliceWaypoint waypoint)
	{
		toCheckWaypoints.Add(waypoint);
		bool searching = true;
		int steps = 0;
		while (searching)
		{
			PoliceWaypoint policeWaypoint = toCheckWaypoints[0];
			toCheckWaypoints.RemoveAt(0);
			checkedWaypoints.Add(policeWaypoint);
			if (policeWaypoint == targetWaypoint)
			{
				break;
			}
			foreach (PoliceWaypoint joinedWaypoint in policeWaypoint.joinedWaypoints)
			{
				// Each node is queued once, so its first recorded parent lies on a path with the
				// fewest hops.
				if (!toCheckWaypoints.Contains(joinedWaypoint) && !checkedWaypoints.Contains(joinedWaypoint))
				{
					toCheckWaypoints.Add(joinedWaypoint);
					joinedWaypoint.parentForSearch = policeWaypoint;
				}
			}
			steps++;
			if (steps > 1000)
			{
				Debug.LogError("Long while -BREAK");
				break;
			}
		}
		toGoWaypoints.Add(targetWaypoint);
		RecursiveAddParent(targetWaypoint);
		toGoWaypoints.Reverse();
	}

	/// <summary>
	/// Appends the chain of parents from way back to the search start. Each level wipes
	/// parentForSearch on all waypoints only after its recursive call returns, so every parent is
	/// read before it is cleared and no links carry over into the next search.
	/// </summary>
	private void RecursiveAddParent(PoliceWaypoint way)
	{
		if (way.parentForSearch)
		{
			toGoWaypoints.Add(way.parentForSearch);
			RecursiveAddParent(way.parentForSearch);
		}
		foreach (PoliceWaypoint waypoint in waypoints)
		{
			waypoint.parentForSearch = null;
		}
	}

	/// <summary>
	/// Requires SetStartPosition to have run, otherwise the car is sent to the world origin. The
	/// driver is reset only when it has waypoints.
	/// </summary>
	public void ResetToStart()
	{
		base.transform.position = startPosition;
		base.transform.rotation = startRotation;
		if (GetComponent<ISMART>().policeWaypoints.Count > 0)
		{
			GetComponent<ISMART>().ResetWaypoints();
			GetComponent<ISMART>().CarType = CType.Custom;
			GetComponent<ISMART>().PoliceLights.SetActive(false);
			if (PlayerController.instance.isPoliceStars > 1)
			{
				// Clearing the target makes the next Update see the chosen waypoint as new and
				// plan a fresh route from here.
				targetWaypoint = null;
			}
		}
	}

	private void Update()
	{
		// This flag is cleared every frame, so the hunt lasts only while the 35 m ray below keeps
		// catching the player's vehicle ahead.
		onTheHunt = false;
		if (PlayerController.instance.isPoliceStars > 1)
		{
			isOnPatrol = false;
			PoliceWaypoint policeWaypoint = null;
			foreach (PoliceWaypoint waypoint in waypoints)
			{
				// Finds the waypoint closest to lastSeenPosition, and the route is rebuilt only
				// when that choice changes.
				if (policeWaypoint == null || Vector3.Distance(policeWaypoint.transform.position, PlayerController.instance.lastSeenPosition) > Vector3.Distance(waypoint.transform.position, PlayerController.instance.lastSeenPosition))
				{
					policeWaypoint = waypoint;
				}
			}
			if (policeWaypoint != targetWaypoint)
			{
				targetWaypoint = policeWaypoint;
				// nearestWaypoint is not cleared first, so the old choice is the starting best,
				// and the loop still ends on the waypoint closest to the car.
				foreach (PoliceWaypoint waypoint in waypoints)
				{
					if (nearestWaypoint == null || Vector3.Distance(nearestWaypoint.transform.position, base.transform.position) > Vector3.Distance(waypoint.transform.position, base.transform.position))
					{
						nearestWaypoint = waypoint;
					}
				}
				toGoWaypoints = new List<PoliceWaypoint>();
				checkedWaypoints = new List<PoliceWaypoint>();
				toCheckWaypoints = new List<PoliceWaypoint>();
				SearchTree(nearestWaypoint);
				GetComponent<ISMART>().SetNewWaypoints(toGoWaypoints);
			}
		}
		else if (!isOnPatrol)
		{
			isOnPatrol = true;
			GetComponent<ISMART>().SetNewWaypoints(patrolWaypoints);
			GetComponent<ISMART>().ResetWaypoints();
		}
		// stuckTime clears only while parking or when it fires, so standing time from separate
		// stops adds up.
		if (GetComponent<ISMART>().Speed < 0.1f && !GetComponent<ISMART>().Parking)
		{
			stuckTime += Time.deltaTime;
		}
		// A slow car more than 100 m from the player is moved onto its current driver waypoint
		// after 3 s.
		if (GetComponent<ISMART>().Speed < 0.3f && !GetComponent<ISMART>().Parking && Vector3.Distance(base.transform.position, PlayerController.instance.transform.position) > 100f)
		{
			stuckReturnToCheckpointTime += Time.deltaTime;
		}
		if (GetComponent<ISMART>().Parking)
		{
			stuckTime = 0f;
			parkedTime = Time.time + 1f;
		}
		if (stuckReturnToCheckpointTime > 3f && Vector3.Distance(base.transform.position, PlayerController.instance.transform.position) > 100f)
		{
			stuckReturnToCheckpointTime = 0f;
			base.transform.position = GetComponent<ISMART>().policeWaypoints[GetComponent<ISMART>().currentWaypoint].transform.position;
		}
		// After 5 s stopped, the car does the same reset as ResetToStart but without its
		// waypoint-count check.
		if (stuckTime > 5f)
		{
			stuckTime = 0f;
			base.transform.position = startPosition;
			base.transform.rotation = startRotation;
			onTheHunt = false;
			GetComponent<ISMART>().ResetWaypoints();
			GetComponent<ISMART>().CarType = CType.Custom;
			GetComponent<ISMART>().PoliceLights.SetActive(false);
			if (PlayerController.instance.isPoliceStars > 1)
			{
				targetWaypoint = null;
			}
		}
		// With no wanted level the car waits at its start, disabled, and OnEnable restores its
		// minimap icon a second after it returns.
		if (PlayerController.instance.isPoliceStars == 0 && GameStatesController.state != GameStatesController.States.GameOver)
		{
			base.transform.position = startPosition;
			base.transform.rotation = startRotation;
			base.gameObject.SetActive(false);
		}
		if (PlayerController.instance.isPoliceStars >= 2)
		{
			PlayerController.instance.findTheCar = false;
			GetComponent<ISMART>().PoliceLights.SetActive(true);
		}
		else
		{
			GetComponent<ISMART>().PoliceLights.SetActive(false);
		}
		RaycastHit hitInfo;
		// The short 20 m ray works only after the windows time has passed. Hitting the player on
		// foot, the player's vehicle, or the car under the car-steal minigame keeps the player
		// visible to others for 5 s.
		if (WeatherController.instance.insideTimeForWindows < Time.time && Physics.Raycast(base.transform.position, (PlayerController.instance.GetModifiedPlayerPosition() - base.transform.position).normalized, out hitInfo, 20f, LayerMask.GetMask("Terrain", "Default", "Window", "House", "Doors", "LocalPlayer"), QueryTriggerInteraction.Ignore) && ((hitInfo.collider.tag == "Player" && PlayerController.currentControllableVehicle == null && hitInfo.collider.gameObject.GetComponent<vp_ThiefInput>()) || ((PlayerController.currentControllableVehicle && hitInfo.collider.attachedRigidbody && hitInfo.collider.attachedRigidbody.gameObject && hitInfo.collider.attachedRigidbody.gameObject == PlayerController.currentControllableVehicle.mainVehicle.gameObject) || (MinigamesContainer.instance.currentMinigame && hitInfo.collider.attachedRigidbody && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.gameObject && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().parentMainVehicle.gameObject == hitInfo.collider.attachedRigidbody.gameObject))))
		{
			PlayerController.instance.visibleByOthersTime = Time.time + 5f;
		}
		// The 35 m ray leaves out the minigame case. A hit raises the wanted level to at least 2
		// and may start a chase.
		if (WeatherController.instance.insideTimeForWindows < Time.time && Physics.Raycast(base.transform.position, (PlayerController.instance.GetModifiedPlayerPosition() - base.transform.position).normalized, out hitInfo, 35f, LayerMask.GetMask("Terrain", "Default", "Window", "House", "Doors", "LocalPlayer"), QueryTriggerInteraction.Ignore) && ((hitInfo.collider.tag == "Player" && PlayerController.currentControllableVehicle == null && hitInfo.collider.gameObject.GetComponent<vp_ThiefInput>()) || (PlayerController.currentControllableVehicle && hitInfo.collider.attachedRigidbody && hitInfo.collider.attachedRigidbody.gameObject && hitInfo.collider.attachedRigidbody.gameObject == PlayerController.currentControllableVehicle.mainVehicle.gameObject)))
		{
			if (PlayerController.instance.isPoliceStars < 2)
			{
				PlayerController.instance.isPoliceStars = 2;
			}
			Vector3 normalized = (PlayerController.instance.GetPlayerPosition() - base.transform.position).normalized;
			float facingDot = Vector3.Dot(normalized, base.transform.forward);
			// Acos of the dot of two unit vectors gives the angle from the car's forward axis,
			// from 0 to 180 degrees. A player straight ahead gives 0, and one directly beside the
			// car gives 90.
			float angleToPlayer = Mathf.Acos(facingDot) * Mathf.Rad2Deg;
			PlayerController.instance.visibleByOthersTime = Time.time + 5f;
			// A chase needs the player driving, either within 35 m and under 40 degrees or within
			// 7 m and under 90 degrees. The driver switches to Police mode on the first hunting
			// frame.
			if (PlayerController.currentControllableVehicle && ((Vector3.Distance(PlayerController.instance.GetModifiedPlayerPosition(), base.transform.position) < 35f && angleToPlayer < 40f) || (Vector3.Distance(PlayerController.instance.GetModifiedPlayerPosition(), base.transform.position) < 7f && angleToPlayer < 90f)))
			{
				onTheHunt = true;
				if (!wasOnTheHunt)
				{
					GetComponent<ISMART>().CarType = CType.Police;
					GetComponent<ISMART>().Target = PlayerController.currentControllableVehicle.mainVehicle.gameObject;
				}
				wasOnTheHunt = true;
			}
		}
		if (onTheHunt && !PlayerController.instance.findTheCar && PlayerController.currentControllableVehicle)
		{
			GetComponent<ISMART>().Target = PlayerController.currentControllableVehicle.mainVehicle.gameObject;
		}
		// The HUD indicator is created once, within 40 m of the camera. Beyond that its target is
		// cleared, but the reference is kept.
		Vector3 toCamera = PlayerController.instance.GetCurrentCamera().transform.position - base.transform.position;
		if (Mathf.Abs(toCamera.magnitude) < 40f)
		{
			if (indicator == null)
			{
				indicator = IndicatorsHud.instance.AddIndicator(base.gameObject, IndicatorsHud.IndicatorType.Police);
			}
		}
		else if (indicator != null)
		{
			indicator.targetGameObject = null;
		}
		// Sets the range for placing the foot policeman: 18 m normally, 50 m when he is inactive,
		// and 20 m when he is active but no camera renders him.
		float noticeDistance = 18f;
		if (!PlayerController.instance.policeman.gameObject.activeSelf)
		{
			noticeDistance = 50f;
		}
		else if (!PlayerController.instance.policeman.GetComponentInChildren<SkinnedMeshRenderer>().isVisible)
		{
			noticeDistance = 20f;
		}
		if (!onTheHunt && PlayerController.instance.visibleByOthersTime > Time.time && !PlayerController.instance.findTheCar && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < noticeDistance)
		{
			// He is moved only while playing, with this car nearly stopped and at least 5 m closer
			// to the player than he is. He must also be more than 20 m away, and the player must
			// be on foot or in a vehicle slower than 3.
			if (GameStatesController.state == GameStatesController.States.Playing && GetComponent<ISMART>().Speed < 3f && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < Vector3.Distance(PlayerController.instance.GetPlayerPosition(), PlayerController.instance.policeman.transform.position) - 5f && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), PlayerController.instance.policeman.transform.position) > 20f && (PlayerController.currentControllableVehicle == null || PlayerController.currentControllableVehicle.speed < 3f))
			{
				PlayerController.instance.policeman.transform.position = base.transform.position - base.transform.right * 2f;
				PlayerController.instance.policeman.gameObject.SetActive(true);
			}
		}
		// On the first frame without a hunt, the driver returns to its waypoints as a normal car
		// with chasing off.
		if (!onTheHunt && wasOnTheHunt)
		{
			GetComponent<ISMART>().ResetWaypoints();
			GetComponent<ISMART>().CarType = CType.Custom;
			GetComponent<ISMART>().Chase = false;
			wasOnTheHunt = false;
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.GetComponent<MainVehicle>() && PlayerController.currentControllableVehicle && other.gameObject.GetComponent<MainVehicle>() && other.gameObject.GetComponent<MainVehicle>() == PlayerController.currentControllableVehicle.mainVehicle)
		{
			PlayerController.instance.isPoliceIncoming = false;
			// The sound plays only if the game is not already over, so repeated contacts do not
			// stack it.
			if (GameStatesController.state != GameStatesController.States.GameOver)
			{
				Object.Instantiate(discoveredSound, base.transform.position, base.transform.rotation);
			}
			GameStatesController.GameOver(base.gameObject);
		}
	}
}
