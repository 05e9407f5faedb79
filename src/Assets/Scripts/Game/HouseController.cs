/*
 * Per-house controller. Awake collects the house's child components, links them back to this
 * controller and writes debug totals into the house asset. LateUpdate then runs the house every
 * frame. It tracks the alarm and does a one-time setup once the minimap exists. It shows or hides
 * containers and AIs by player distance. It moves house-controlled doors by alarm and time of day,
 * and ties the power switch to lights, cameras and electricians. It reports trespassing and the
 * closest house to PlayerController. PointInOABB is the box test used for every zone check.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseController : MonoBehaviour {
	public bool badagabudataga = false;

	public List<ReflectionProbeUpdate> rProbes = new List<ReflectionProbeUpdate>();
	public List<HouseWaypoint> houseWaypoints = new List<HouseWaypoint>();
	public List<HumanAIObject> humanAIs = new List<HumanAIObject>();
	/// <summary>
	/// tvObjects, radioObjects and itemObjects are filled during the one-time setup in LateUpdate,
	/// only if left empty, and they include inactive children.
	/// </summary>
	public List<TvItemObject> tvObjects = new List<TvItemObject>();
	public List<RadioController> radioObjects = new List<RadioController>();
	public List<ItemObject> itemObjects = new List<ItemObject>();
	public List<SoundDetector> soundDetectors = new List<SoundDetector>();
	public List<CCTVCameraObject> cctvs = new List<CCTVCameraObject>();

	void Awake() {
		// AddRange appends to whatever the inspector already holds. detectionZones below is
		// replaced instead.
		soundDetectors.AddRange(GetComponentsInChildren<SoundDetector>());
		foreach(SoundDetector sd in soundDetectors) {
			sd.parentHouse=this;
		}
		alarmPanels.AddRange(GetComponentsInChildren<HackableHintedObject>());
		houseLights.AddRange(GetComponentsInChildren<LightDynamicController>());
		detectionZones = GetComponentsInChildren<DetectionZoneObject>();
		houseWaypoints.AddRange (GetComponentsInChildren<HouseWaypoint>());
		humanAIs.AddRange (GetComponentsInChildren<HumanAIObject>());
		rProbes.AddRange (GetComponentsInChildren<ReflectionProbeUpdate>());
		cctvs.AddRange (GetComponentsInChildren<CCTVCameraObject>());

		foreach (HumanAIObject h in humanAIs) {
			h.parentHouse=this;
			// Each AI's relatedZones is cleared and refilled with the BoxCollider of every zone in
			// this house.
			h.thiefDetector.relatedZones.Clear();
			foreach (DetectionZoneObject d in detectionZones) {
				h.thiefDetector.relatedZones.Add(d.GetComponent<BoxCollider>());
			}
		}

		HintedObject[] hintedObjects = GetComponentsInChildren<HintedObject>();
		foreach(HintedObject ho in hintedObjects) {
			ho.parentHouse = this;
			if(ho.houseHintAsset != null) {
				// This runs before the hinted object's own Start. Its hintMarked flag keeps the
				// later delayed call from spawning a second marker.
				ho.LateSpawnHint();
			}
		}
		// The debug totals and the probe refresh run only when an interior container is assigned.
		if(insideObjectsContainer != null) {
			int totalCosts = 0;
			int totalRewards = 0;
			ItemObject[] itemObjects = insideObjectsContainer.GetComponentsInChildren<ItemObject>();
			houseAsset.debugItems.Clear();
			foreach(ItemObject io in itemObjects) {
				io.parentName = this.name;
				io.parentHouse = this;
				if(io.itemAsset != null) {
					houseAsset.debugItems.Add(io.itemAsset.name+" $"+io.itemAsset.GetPrice()+" [ "+io.itemAsset.GetExp()*10f+"xp");
					// Exp is scaled by 10 and truncated per item. GetExp 2.55 shows as 25.5xp in
					// the debug line but adds 25 to the total.
					totalRewards += (int)(io.itemAsset.GetExp()*10f);
					totalCosts += io.itemAsset.GetPrice();
				}
				io.SpawnMarker();
			}
			houseAsset.debugSummary = " exp = " + totalRewards+ "   $"+ totalCosts;
			
			foreach (ReflectionProbeUpdate rp in rProbes) {
				rp.ForceRefreshNow ();
			}

			int questPrize = 0;
			int hintCosts = 0;
			// Hint prices count as costs and Request prices as the quest prize. Other hint types
			// are ignored.
			foreach (HouseHintAsset hint in houseAsset.hintAssets) {
				if(hint.hintType == HouseHintAsset.HintTypes.Hint) {
					hintCosts += hint.hintPrice;
				}
				if(hint.hintType == HouseHintAsset.HintTypes.Request) {
					questPrize += hint.hintPrice;
				}
			}
			houseAsset.debugHintsSummary = "Costs: $" + hintCosts.ToString() + " Quest prize $" + questPrize;
		}
		if(middleDistanceObjectsContainer != null) {
			// These are searched from the whole house, not the container, and include active
			// children only.
			jObjects = transform.GetComponentsInChildren<JumpOverObject>(false);
			doorsWindows = transform.GetComponentsInChildren<DoorObject>(false);
			foreach(DoorObject d in doorsWindows) {
				d.windowHasCutAlarm = windowsHaveCutAlarm;
			}
		}

	}

	/// <summary>
	/// Entries stay until LateUpdate sees police stars at 2 or more.
	/// </summary>
	public void RaportBurglary(GameObject nGameObj) {
		burglaryObjects.Add(nGameObj);
	}


	
	public HouseWaypoint GetHouseWaypoint(string waypointName) {
		foreach (HouseWaypoint h in houseWaypoints) {
			if(h.name == waypointName) {
				return h;
			}
		}
		return null;
	}

	/// <summary>
	/// The name must match exactly. A random sub waypoint is chosen through GetCurrentWaypoint, and
	/// an unknown name logs an error and returns null.
	/// </summary>
	public HouseSubWaypoint GetSubWaypoint(string waypointName) {
		foreach (HouseWaypoint h in houseWaypoints) {
			if(h.name == waypointName) {
				return h.GetCurrentWaypoint().gameObject.GetComponent<HouseSubWaypoint>();
			}
		}
		Debug.LogError("Waypoint not found");
		return null;
	}

	/// <summary>
	/// The switch is toggled only while opened. Lights and CCTVs treat the opened state as a power
	/// cut.
	/// </summary>
	public void ElectricityFixed() {
		if(mainPowerSwitch != null && mainPowerSwitch.opened == true) {
			mainPowerSwitch.ToggleOpen();
		}
	}

	bool houseAlarmOn = false;

	/// <summary>
	/// The break means only the first detector in the list is alarmed. With no detectors, only the
	/// flag is set.
	/// </summary>
	public void ActivateAlarm() {
		houseAlarmOn = true;
		Debug.Log("ACTIVATE ALARM");
		foreach(SoundDetector sd in soundDetectors) {
			sd.alarmed = true;
			sd.alarmSound.isSourceEnabled = true;
			break;
		}
	}
	void LateUpdate() {
		// The flag clears when no police are incoming, then is set again if any detector is
		// alarmed, so it tracks detector state each frame.
		if(houseAlarmOn == true && PlayerController.instance.isPoliceIncoming == false) {
			houseAlarmOn = false;
		}
		foreach(SoundDetector sd in soundDetectors) {
			if(sd.alarmed) {
				houseAlarmOn = true;
			}
		}
		// lateUpdate turns true only once the MiniMap exists, so this block repeats every frame
		// until then. The Count checks keep the lists from filling twice.
		if(false == lateUpdate) {
			if(MiniMap.instance != null) {
				MiniMap.instance.AddIcon(nearShowHintCollider.gameObject, houseAsset.minimapIcon, false);
				lateUpdate=true;
			}
			if(tvObjects.Count == 0) {
				tvObjects.AddRange (GetComponentsInChildren<TvItemObject>(true));
			}
			if(radioObjects.Count == 0) {
				radioObjects.AddRange (GetComponentsInChildren<RadioController>(true));
			}
			if(itemObjects.Count == 0) {
				itemObjects.AddRange (GetComponentsInChildren<ItemObject>(true));
				foreach(ItemObject io in itemObjects) {
					io.parentHouse = this;
					if(io.GetComponent<Rigidbody>() != null) {
						io.GetComponent<Rigidbody>().isKinematic = true;
					}
					RaycastHit hit;
					// The ray starts 1 cm above the item and reaches 0.2 m down. A small item
					// resting on a door, or on a child of a door, is parented to that door so it
					// follows the door's transform.
					if(Physics.Raycast(new Ray(io.transform.position + new Vector3(0f, 0.01f, 0f), Vector3.down), out hit, 0.2f)) {
						if(hit.collider.gameObject.GetComponent<DoorObject>() != null && io.itemAsset.isBigItem == false) {
							io.transform.parent = hit.collider.gameObject.transform;
						} else if(hit.collider.gameObject.transform.parent != null && hit.collider.gameObject.transform.parent.GetComponent<DoorObject>() != null && io.itemAsset.isBigItem == false) {
							io.transform.parent = hit.collider.gameObject.transform.parent;
						}
					}
				}
			}
		}
		if(middleDistanceObjectsContainer != null) {
			Vector3 distance = (PlayerController.instance.GetPlayerPosition() - middleDistanceObjectsContainer.transform.position);
			// The middle container hides beyond twice objectsMaxDistance (60 m by default). The
			// interior container further down uses objectsMaxDistance alone (30 m).
			if(Mathf.Abs(distance.magnitude) > objectsMaxDistance*2f) {
				if(middleDistanceObjectsContainer.activeSelf == true) {
					middleDistanceObjectsContainer.SetActive(false);
					foreach (JumpOverObject jo in jObjects) {
						jo.gameObject.SetActive(false);
					}

					bool needWindows = false;
					foreach(HumanAIObject ai in humanAIs) {
						if(ai.isOutside) {
							needWindows = true;
						}
					}

					foreach(DoorObject dor in doorsWindows) {
						if(dor.isWindowOrDoor) {
							// While hidden, static-locked doors are reset to locked and closed,
							// and the door and any vp_Switch are disabled.
							if(dor.staticLockAtStart) {
								dor.locked = true;
								dor.opened = false;
							}
							dor.enabled = false;
							if(dor.GetComponent<vp_Switch>() != null) {
								dor.GetComponent<vp_Switch>().enabled = false;
							}
						}
					}
				}
			} else {
				if(middleDistanceObjectsContainer.activeSelf == false) {
					middleDistanceObjectsContainer.SetActive(true);
					foreach (JumpOverObject jo in jObjects) {
						jo.gameObject.SetActive(true);
					}
					foreach(DoorObject dor in doorsWindows) {
						if(dor.isWindowOrDoor) {
							dor.enabled = true;
							// When shown again, each door's animation is refreshed to match its
							// stored open state.
							dor.RefreshAnimation();
							if(dor.GetComponent<vp_Switch>() != null) {
								dor.GetComponent<vp_Switch>().enabled = true;
							}
						}
					}
				}
			}
		}

		if (disableIfFarContainer != null) {
			// Distance is measured to the middle container. With the default 100 m, the container
			// turns on inside 100 m and off beyond it.
			if (Vector3.Distance (PlayerController.instance.GetPlayerPosition (), middleDistanceObjectsContainer.transform.position) < nearDistanceToActivateHumanAI) {

				if (disableIfFarContainer != null && disableIfFarContainer.activeSelf == false) {
					disableIfFarContainer.SetActive (true);
					foreach (DoorObject dor in doorsWindows) {
						dor.RefreshAnimation ();
					}
				}
			} else {
				if (disableIfFarContainer != null && disableIfFarContainer.activeSelf == true) {
					disableIfFarContainer.SetActive (false);
				}
			}
		}
		
		foreach(HumanAIObject ai in humanAIs) {
			// An AI whose disableAfterStory is done stays off, and continue skips the distance
			// logic for it.
			if(ai.routineAsset.disableAfterStory != null && ai.routineAsset.disableAfterStory.isDone) {
				ai.gameObject.SetActive(false); 
				continue;
			}

			if(Vector3.Distance (PlayerController.instance.GetPlayerPosition (), middleDistanceObjectsContainer.transform.position) < nearDistanceToActivateHumanAI) {
				if(ai.gameObject.activeSelf == false) {
					// The routine is handled before activation, and the sub waypoint is set after
					// it.
					ai.HandleRoutine();
					ai.gameObject.SetActive(true);
					ai.SetSubWaypoint();
				}
			} else {

				if(ai.gameObject.activeSelf == true) {
					ai.isAlerted = false;
					ai.gameObject.SetActive(false);	
				}
			}
		}
		// When a far container exists and the player is beyond the AI distance, everything below
		// is skipped. Without that container, the doors, power, zones and hint checks run at any
		// distance.
		if (disableIfFarContainer != null && Vector3.Distance (PlayerController.instance.GetPlayerPosition (), middleDistanceObjectsContainer.transform.position) > nearDistanceToActivateHumanAI) {
			return;
		}

		foreach (DoorObject dor in doorsWindows) {
			if(houseAlarmOn == true) {
				// A locked, house-controlled door is unlocked only around its ToggleOpen call and
				// then locked again.
				if(dor.controlledByHouse && dor.locked && dor.opened == true) {
					dor.locked = false;
					dor.ToggleOpen(true, false, false);
					dor.locked = true;
				}
				if(dor.closeOnAlarm && dor.opened) {
					dor.ToggleOpen(true, false, false);
				}
			} else {
				// The open test is strict and the close test inclusive. With open 8 and close 20,
				// hour 12 opens the door, while hours 8 and 20 close it.
				if(dor.controlledByHouse && dor.locked && dor.opened == false && WeatherController.hours > houseAsset.bindsOpenTime && WeatherController.hours < houseAsset.bindsCloseTime) {
					dor.locked = false;
					dor.ToggleOpen(true, false, false);
					dor.locked = true;
				}
				if(dor.controlledByHouse && dor.locked && dor.opened == true) {
					if( WeatherController.hours <= houseAsset.bindsOpenTime || WeatherController.hours >= houseAsset.bindsCloseTime ) {
						dor.locked = false;
						dor.ToggleOpen(true, false, false);
						dor.locked = true;
					}
				}
			}
		}

		// While the switch stays opened and no police are incoming, CallElecticians runs every
		// frame.
		if(mainPowerSwitch != null && mainPowerSwitch.opened && !PlayerController.instance.isPoliceIncoming) {
			PlayerController.instance.CallElecticians();
		}

		// Once the switch is closed again, a pending electrician is cleared and the fix time is
		// stamped.
		if(mainPowerSwitch != null && mainPowerSwitch.opened == false && PlayerController.instance.isElectricianIncoming) {
			PlayerController.instance.isElectricianIncoming = false;
			PlayerController.instance.electricityFixTime = Time.time;
			ElectricityFixed();
		}
		// Lights and CCTVs are rewritten every frame: emergency-off and cameras off while the
		// switch is opened, restored otherwise.
		foreach (LightDynamicController ld in houseLights) {
			if(mainPowerSwitch != null && mainPowerSwitch.opened == true) {
				ld.emergencyDisabled = true;
			} else {
				ld.emergencyDisabled = false;
			}
		}
		foreach(CCTVCameraObject cam in cctvs) {
			if(mainPowerSwitch != null && mainPowerSwitch.opened == true) {
				cam.cctvOn = false;
			} else {
				cam.cctvOn = true;
			}
		}

		if(insideObjectsContainer != null) {
			// With an enabler box, the interior shows only while the player is inside that box.
			// Otherwise it shows within objectsMaxDistance of the middle container.
			if(useDetectionAsInteriorObjectEnabler != null) {
				if (PointInOABB (PlayerController.instance.GetPlayerPosition (), useDetectionAsInteriorObjectEnabler)) {
					if (!insideObjectsContainer.activeSelf) {
						foreach (ReflectionProbeUpdate rp in rProbes) {
							rp.GetComponent<ReflectionProbe> ().enabled = true;
							// Probe updates are scheduled 1 to 3 seconds ahead, at random, when
							// the interior appears.
							rp.SetNextUpdateTime (Time.time + Random.Range (1.0f, 3.0f));
						}
						insideObjectsContainer.SetActive (true);
					}
				} else {
					if (insideObjectsContainer.activeSelf) {
						foreach (ReflectionProbeUpdate rp in rProbes) {
							rp.GetComponent<ReflectionProbe> ().enabled = false;
						}	
						insideObjectsContainer.SetActive (false);
					}
				}
			} else {
				if (Mathf.Abs ((PlayerController.instance.GetPlayerPosition () - middleDistanceObjectsContainer.transform.position).magnitude) > objectsMaxDistance) {
					if (insideObjectsContainer.activeSelf == true) {
						insideObjectsContainer.SetActive (false);
					}
				} else {
					if (insideObjectsContainer.activeSelf == false) {
						foreach (ReflectionProbeUpdate rp in rProbes) {
							rp.GetComponent<ReflectionProbe> ().enabled = true;
							rp.SetNextUpdateTime (Time.time + Random.Range (1.0f, 3.0f));
						}
						insideObjectsContainer.SetActive (true);
					}
				}
			}
		}
					


		foreach (DetectionZoneObject zone in detectionZones) {
			if (PointInOABB (PlayerController.instance.GetPlayerPosition (), zone.boxCollider)) {
				// In a thief vehicle inside any zone, police are called once per AI that is not
				// outside, and stars rise to at least 2.
				if(PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle.thiefsVehicle) {
					foreach(HumanAIObject ai in humanAIs) {
						if(ai.isOutside == false) {
							PlayerController.instance.CallPolice();
							if(PlayerController.instance.isPoliceStars < 2) {
								PlayerController.instance.isPoliceStars = 2;
							}
						}
					}
				}
				if (zone.isFrontYard == false) {
					// The stamp is pushed 0.2 s past Time.time each frame, so it stays ahead only
					// while the player remains in a zone.
					PlayerController.trespassingTime = Time.time + 0.2f;
				} else {
					PlayerController.frontYardTime = Time.time + 0.2f;
				}
			}
		}
		
		if (nearShowHintCollider != null && PointInOABB (PlayerController.instance.GetPlayerPosition (), nearShowHintCollider)) {
			PlayerController.instance.RefreshFarFromPoliceTime();
			// On becoming the closest house, door animations are refreshed. The claim is renewed
			// one second ahead while the player stays in the box.
			if(PlayerController.instance.closestHouse != this) {
				foreach(DoorObject dor in doorsWindows) {
					if(dor.isWindowOrDoor) {
						dor.RefreshAnimation();
					}
				}
			}
			PlayerController.instance.closestHouse = this;
			PlayerController.instance.closestHouseClearTime = Time.time + 1f;
		}
		// The interior container is moved under the far container, so the far toggle hides it too.
		if(disableIfFarContainer != null && insideObjectsContainer != null && insideObjectsContainer.transform.parent != disableIfFarContainer.transform) {
			Debug.Log("Switichn container for " + gameObject);
			insideObjectsContainer.transform.parent = disableIfFarContainer.transform;
		}
		if(PlayerController.instance.isPoliceStars >= 2 && burglaryObjects.Count>0) {
			burglaryObjects.Clear();
		}
	}

	/// <summary>
	/// The point is moved into the box's local space and offset by its center, then compared with
	/// half sizes. The comparison is strict, so a point on a face counts as outside. For size
	/// (4,2,4) and center zero, local x 1.9 is inside and x 2 is outside.
	/// </summary>
	public bool PointInOABB(Vector3 point, BoxCollider box) {
		point = box.transform.InverseTransformPoint(point) - box.center;
		
		float halfX = (box.size.x * 0.5f);
		float halfY = (box.size.y * 0.5f);
		float halfZ = (box.size.z * 0.5f);
		if (point.x < halfX && point.x > -halfX && point.y < halfY && point.y > -halfY && point.z < halfZ && point.z > -halfZ) {
			return true;
		} else {
			return false;
		}
	}

	
	public HouseAsset houseAsset;
	public GameObject disableIfFarContainer;
	public DoorObject mainPowerSwitch;
	public BoxCollider nearShowHintCollider;
	public BoxCollider useDetectionAsInteriorObjectEnabler;
	public GameObject insideObjectsContainer;
	public GameObject middleDistanceObjectsContainer;
	/// <summary>
	/// This private value sets the interior range directly and the middle range at double.
	/// </summary>
	float objectsMaxDistance = 30f;

	
	public float nearDistanceToActivateHumanAI = 100f;
	public bool windowsHaveCutAlarm = false;

	public List<HackableHintedObject> alarmPanels = new List<HackableHintedObject>();
	public List<LightDynamicController> houseLights = new List<LightDynamicController>();

	public DetectionZoneObject[] detectionZones;
	private JumpOverObject[] jObjects;
	public DoorObject[] doorsWindows;
	public GameObject policeSpawnSpot;

	/// <summary>
	/// This stays false until the minimap icon is added, which gates the one-time setup in
	/// LateUpdate.
	/// </summary>
	private bool lateUpdate;

	public List<GameObject> burglaryObjects = new List<GameObject>();
}
