/*
 * Drives one tenant or police NPC on top of the A* Pathfinding AIPath mover. Each frame, Update
 * decides where the shared target transform should be and which animator parameters to set.
 * Tenants follow an hourly routine that picks a house waypoint and then a random sub-waypoint,
 * which they hold for a random stay time. Noise passed to RaportSound fills alertAmount, and past
 * 100 the NPC turns alerted and walks to the sound. Open doors, found burglary objects and a
 * nearby thief vehicle raise PlayerController's police stars. Police walk a per-floor
 * nearest-neighbour patrol built by RecalculatePoliceWaypoints and time out back to their car.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Pathfinding;

/// <summary>
/// AIPath asks the Seeker for its paths, so Unity adds a Seeker to any object that gets this
/// component.
/// </summary>
[RequireComponent(typeof(Seeker))]
public class HumanAIObject : AIPath
{
    /// <summary>
    /// The order matters here: startMaxSpeed is captured before any branch rewrites maxSpeed, and
    /// the target is unparented before it is first positioned. base.Start runs last, after the
    /// routine has already chosen a waypoint.
    /// </summary>
    public void Start()
    {
        if (this.randomDetail != null)
        {
            // About half of the instances show the optional detail object, since the roll is an
            // even 0..1 value compared against 0.5.
            this.randomDetail.SetActive(Random.Range(0f, 1f) > 0.5f);
        }
        // Update restores maxSpeed to this value after the afraid, gun, police and game-over
        // branches have set it to 0, 0.1, 2, 5 or 7.
        this.startMaxSpeed = this.maxSpeed;
        this.cController = base.GetComponent<CharacterController>();
        // The NPC joins PlayerController's humans list here, and nothing in this class removes it
        // again.
        PlayerController.instance.humans.Add(this);
        // The target is detached so that it stays where it was placed while this NPC moves; as a
        // child it would travel along with the NPC.
        this.target.transform.parent = null;
        // This is the rest pose of the animator. Sitting, sleeping and working poses pull the
        // animator toward a sub-waypoint child, and Update smooth-damps it back to this value
        // afterwards.
        this.animatorStartLocalPosition = this.animator.transform.localPosition;
        if (this.routineAsset != null && this.parentHouse != null)
        {
            int routineCount = this.routineAsset.routines.Count;
            for (int i = 0; i < routineCount; i++)
            {
                HumanRoutineAsset.RoutineElement routineElement = this.routineAsset.routines[i];
                // A window that does not cross midnight. For example, hourStart 8 and hourEnd 17
                // match hours from 8 up to, but not including, 17.
                if (routineElement.hourStart <= routineElement.hourEnd)
                {
                    if (routineElement.hourStart <= WeatherController.hours && WeatherController.hours < routineElement.hourEnd)
                    {
                        this.SetRoutineWaypoint(routineElement);
                    }
                }
                else if (routineElement.hourStart <= WeatherController.hours || WeatherController.hours < routineElement.hourEnd)
                {
                    this.SetRoutineWaypoint(routineElement);
                }
            }
        }
        // At spawn the NPC is placed directly on its sub-waypoint, if one is already assigned,
        // rather than walking there.
        this.SetSubWaypoint();
        this.ikController = base.GetComponentInChildren<InverseKinematicsController>();
        base.Start();
    }
    /// <summary>
    /// This registers this human with the assigned sub-waypoint and teleports the NPC onto it. It
    /// does nothing while subWaypoint is null.
    /// </summary>
    public void SetSubWaypoint()
    {
        if (this.subWaypoint != null)
        {
            this.subWaypoint.SetHumanAiObject(this);
            base.transform.position = this.subWaypoint.transform.position;
        }
    }
    public override void OnTargetReached()
    {
    }
    /// <summary>
    /// Asks the house for a sub-waypoint belonging to the current routine area, then schedules the
    /// next change. For example, with Time.time 100 and a stay range of 5..10, the next change
    /// falls between 105 and 110. SetCanSearch then opens a two-second window for the path to be
    /// recomputed toward the new spot.
    /// </summary>
    private void GenerateNewSubWaypoint()
    {
        // Deactivated NPCs do not pick new spots. Update deactivates NPCs for finished stories,
        // and police when they time out.
        if(base.gameObject.activeSelf == false)
        {
            return;
        }
        // routingWaypointName must already be set by SetRoutineWaypoint, because it selects which
        // area the sub-waypoint comes from.
        this.subWaypoint = this.parentHouse.GetSubWaypoint(this.routingWaypointName);
        this.subwaypointChangeTime = Time.time + Random.Range(this.subWaypoint.stayTimeMin, this.subWaypoint.stayTimeMax);
        this.subWaypoint.SetHumanAiObject(this);
        this.SetCanSearch();
    }
    /// <summary>
    /// New Game Plus reads the routine's alternative waypoint name. The chosen name is stored so
    /// that later sub-waypoint changes stay within the same area.
    /// </summary>
    public void SetRoutineWaypoint(HumanRoutineAsset.RoutineElement routineElement)
    {
        if(GameController.isNewGamePlus)
        {
            this.currentWaypoint = this.parentHouse.GetHouseWaypoint(routineElement.ngPlusWaypointName);
            this.routingWaypointName = routineElement.ngPlusWaypointName;
        }
        else
        {
            this.currentWaypoint = this.parentHouse.GetHouseWaypoint(routineElement.waypointName);
            this.routingWaypointName = routineElement.waypointName;
        }
        // A new sub-waypoint is drawn only when the house waypoint actually changes. Because of
        // this, HandleRoutine can call this method every frame without reshuffling the spot.
        if (this.oldWaypoint != this.currentWaypoint)
        {
            this.oldWaypoint = this.currentWaypoint;
            this.GenerateNewSubWaypoint();
        }
    }
    /// <summary>
    /// The child ThiefDetectorObject is looked up on first use and then cached. Unity's overloaded
    /// null check makes the property look it up again if the cached one has been destroyed.
    /// </summary>
    public ThiefDetectorObject thiefDetector
    {
        get
        {
            if (this._thiefDetector == null)
            {
                this._thiefDetector = base.GetComponentInChildren<ThiefDetectorObject>();
            }
            return this._thiefDetector;
        }
    }
    /// <summary>
    /// Routine updates pause while the NPC is alerted, so they do not overwrite the sound position
    /// that RaportSound placed in the target. Otherwise the routine is re-evaluated every frame.
    /// </summary>
    public void HandleRoutine()
    {
        if (!this.isAlerted && this.routineAsset != null && this.parentHouse != null)
        {
            int routineCount = this.routineAsset.routines.Count;
            for (int i = 0; i < routineCount; i++)
            {
                HumanRoutineAsset.RoutineElement routineElement = this.routineAsset.routines[i];
                if (routineElement.hourStart <= routineElement.hourEnd)
                {
                    if (routineElement.hourStart <= WeatherController.hours && WeatherController.hours < routineElement.hourEnd)
                    {
                        this.SetRoutineWaypoint(routineElement);
                    }
                }
                else if (routineElement.hourStart <= WeatherController.hours || WeatherController.hours < routineElement.hourEnd)
                {
                    this.SetRoutineWaypoint(routineElement);
                }
            }
            // The target is pinned to the sub-waypoint every frame. This also re-registers this
            // human with that sub-waypoint each time.
            if (this.subWaypoint != null)
            {
                this.subWaypoint.SetHumanAiObject(this);
                this.target.transform.position = this.subWaypoint.transform.position;
            }
            // Once the stay time drawn in GenerateNewSubWaypoint expires, the NPC moves on to
            // another spot in the same area.
            if (Time.time > this.subwaypointChangeTime)
            {
                this.GenerateNewSubWaypoint();
            }
        }
    }
    /// <summary>
    /// In this overload, the same noisePercent drives both the hearing range and the rate at which
    /// alertAmount grows.
    /// </summary>
    public bool RaportSound(Vector3 soundSourcePosition, float noisePercent, bool notifyPolice)
    {
        return this.RaportSound(soundSourcePosition, noisePercent, notifyPolice, noisePercent);
    }
    /// <summary>
    /// Returns the alert state after this report, which may be true from an earlier alert even if
    /// this call adds nothing. Several cases return false early: the NPC is outside, the sound is
    /// closer than 2 units, the house is the policeman's house while stars are above 1, or the
    /// player is in a safe-spot minigame.
    /// </summary>
    public bool RaportSound(Vector3 soundSourcePosition, float noisePercent, bool notifyPolice, float nAlertAmount)
    {
		if(isOutside)
		{
			return false;
		}
        // rangeDivisor stays at 1 when the raycast hits nothing, so the full curve range applies.
        float rangeDivisor = 1f;
        if (Vector3.Distance(soundSourcePosition, base.transform.position) < 2f)
        {
            return false;
        }
        if (this.parentHouse == PlayerController.instance.policemanHouse && PlayerController.instance.isPoliceStars > 1)
        {
            return false;
        }
        if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.isSafeSpot)
        {
            return false;
        }
        RaycastHit raycastHit;
        if (Physics.Raycast(this.thiefDetector.transform.position, soundSourcePosition - this.thiefDetector.transform.position, out raycastHit, 100f))
        {
            // A sound whose path is blocked by something other than the player carries less far.
            // For example, a curve value of 10 becomes about 7.7 units.
            if (raycastHit.collider.gameObject.tag != "Player")
            {
                rangeDivisor = 1.3f;
            }
            // At night, meaning before hour 5 or after hour 22, the blocking penalty is removed
            // again and sounds carry the full range.
            if (WeatherController.hours < 5 || WeatherController.hours > 22)
            {
                rangeDivisor = 1f;
            }
        }
        bool inDetectionZone = false;
        // The sound only counts if its position lies inside one of the house's detection boxes.
        // The loop does not stop early, but one match is enough.
        foreach (DetectionZoneObject detectionZoneObject in this.parentHouse.detectionZones)
        {
            if (this.parentHouse.PointInOABB(soundSourcePosition, detectionZoneObject.boxCollider))
            {
                inDetectionZone = true;
            }
        }
        if (inDetectionZone)
        {
            // The range comes from PlayerController's noise curve at noisePercent, divided by the
            // blocking factor.
            if (Mathf.Abs((base.transform.position - soundSourcePosition).magnitude) < PlayerController.instance.noiseDetectionCurve.Evaluate(noisePercent) / rangeDivisor)
            {
                // The growth depends on the frame time. For example, nAlertAmount 50 at 60 fps
                // adds about 0.83 per call. Update removes 10 per second, so a sound reported once
                // per frame only builds up alert when nAlertAmount is above 10.
                this.alertAmount += Time.deltaTime * nAlertAmount;
                // Above 33, the HUD shows a "Heard" hint every time this runs, even before the NPC
                // is alerted.
                if (this.alertAmount > 33f)
                {
					SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Heard"));
                }
                // The meter is clamped at 100, so repeated reports keep it full without growing
                // further.
                if (this.alertAmount > 100f)
                {
                    this.alertAmount = 100f;
                    // This runs only on the first transition of a tenant into the alerted state.
                    // It resets the police timeout and adds 15 paranoia to the house. Police
                    // officers are excluded here.
                    if (!this.isAlerted && this.parentHouse != null && !this.isPolice)
                    {
                        PlayerController.instance.policeTimeOut = 0f;
                        this.parentHouse.houseAsset.AddParanoid(15f);
                        // Once the house's paranoia reaches 99, a single alert is enough to raise
                        // the stars to at least 2 and call the police.
                        if (this.parentHouse.houseAsset.paranoidPercent >= 99f)
                        {
                            if (PlayerController.instance.isPoliceStars < 2)
                            {
                                PlayerController.instance.isPoliceStars = 2;
                            }
                            PlayerController.instance.lastSeenPosition = PlayerController.instance.GetPlayerPosition();
                            PlayerController.instance.callPoliceReason = TranslationController.Gt("A tenant called the police!");
                            PlayerController.instance.CallPolice();
                        }
                    }
                    // timesNoticed counts transitions into the alerted state, not the frames spent
                    // alerted.
                    if (!this.isAlerted)
                    {
                        GameController.timesNoticed++;
                    }
                    this.isAlerted = true;
                    // The alerted NPC walks to the sound, and SetCanSearch makes sure a new path
                    // is requested toward it.
                    this.target.transform.position = soundSourcePosition;
                    this.SetCanSearch();
                    // Only the four-argument caller can ask for this. The escalation is immediate:
                    // at least 2 stars, a police call, and +100 paranoia for tenants. HandleAlert
                    // passes false.
                    if (notifyPolice)
                    {
                        if (PlayerController.instance.isPoliceStars < 2)
                        {
                            PlayerController.instance.isPoliceStars = 2;
                        }
                        PlayerController.instance.lastSeenPosition = PlayerController.instance.GetPlayerPosition();
                        PlayerController.instance.CallPolice();
                        if (this.parentHouse != null && !this.isPolice)
                        {
                            this.parentHouse.houseAsset.AddParanoid(100f);
                        }
                    }
                }
            }
        }
        return this.isAlerted;
    }
    /// <summary>
    /// canSearch is AIPath's switch for repathing. Update clears it once canSearchTime passes, so
    /// each call opens a two-second window for the path to be recomputed.
    /// </summary>
    public void SetCanSearch()
    {
        this.canSearch = true;
        this.canSearchTime = Time.time + 2f;
    }
    /// <summary>
    /// Called once per normal frame from Update. The player is reported as a sound only while
    /// inside this NPC's detector zone and moving faster than 0.1 units per second.
    /// </summary>
    public void HandleAlert()
    {
        if (this.isAlerted)
        {
            PlayerController.instance.PlayerHeard();
        }
        if (this.thiefDetector.IsPlayerInsideZone())
        {
            Vector3 velocity = PlayerController.instance.ufpsController.Velocity;
            if (Mathf.Abs(velocity.magnitude) > 0.1f)
            {
                this.RaportSound(PlayerController.instance.GetPlayerPosition(), PlayerController.instance.noisePercent, false);
            }
        }
        if (this.isAlerted)
        {
            // Reaching the alert target within nearDistance schedules the end of the alert. The
            // invokingLateAlert flag keeps this from queuing another Invoke on every following
            // frame.
            if (Mathf.Abs((base.transform.position - this.target.transform.position).magnitude) < this.nearDistance && !this.invokingLateAlert)
            {
                this.invokingLateAlert = true;
                // Unity finds the method by its string name, so renaming LateEndAlert would
                // quietly stop alerts from ending this way.
                base.Invoke("LateEndAlert", 2f);
            }
        }
    }
    /// <summary>
    /// Clears the alert and the pending-invoke flag, then opens a search window so the path goes
    /// back to the routine target.
    /// </summary>
    public void LateEndAlert()
    {
        this.isAlerted = false;
        this.invokingLateAlert = false;
        this.SetCanSearch();
    }
    /// <summary>
    /// The child renderers are gathered on the first call and then reused, so renderers added under
    /// the object later are not toggled. The renderersOn guard skips work when the state is
    /// unchanged.
    /// </summary>
    private void ToggleRenders(bool isOn)
    {
        if(this.renderers == null)
        {
            this.renderers = new List<Renderer>();
            this.renderers.AddRange(this.gameObject.GetComponentsInChildren<Renderer>());
        }
        if (this.renderersOn != isOn)
        {
            this.renderersOn = isOn;
            foreach (Renderer renderer in this.renderers)
            {
                renderer.enabled = isOn;
            }
        }
    }
	/// <summary>
	/// At 2 or more stars, unarmed tenants drop their alert here. Gun holders and police keep
	/// theirs.
	/// </summary>
	private void HandleAlertTimeOut()
	{
		if (PlayerController.instance.isPoliceStars >= 2 && !this.isPolice && !this.hasGun)
		{
			this.isAlerted = false;
		}
		// This is the distance moved this frame, divided by deltaTime and then by 60. For example,
		// 0.05 units in 1/60 s is 3 units/s, which gives 0.05. So 0.02 is about 1.2 units/s and
		// 0.1 is about 6 units/s. A zero deltaTime, as when paused, yields 0.
		this.realDeltaSpeed = Time.deltaTime > 0f ? Mathf.Abs((base.transform.position - this.oldPosition).magnitude) / Time.deltaTime / 60f : 0f;
				speedIterationCounter++;
		speedSum += realDeltaSpeed;
		// This smooths the CharacterController speed over about 0.1 s. Police feed it to the
		// runSpeed animator parameter.
		averageSpeed = Mathf.SmoothDamp(averageSpeed, Mathf.Abs(GetComponent<CharacterController>().velocity.magnitude), ref avgspd, 0.1f);
		this.oldPosition = base.transform.position;
		// The give-up timer only advances while the NPC is alerted and nearly standing still.
		if (this.isAlerted && this.realDeltaSpeed < 0.02f)
		{
			this.alertTimeoutCounter += Time.deltaTime;
		}
		// After 12 seconds of standing alerted, the NPC gives up, plays the optional gasp sound
		// and opens a search window back to its routine.
		if (this.isAlerted && this.alertTimeoutCounter > 12f)
		{
			this.isAlerted = false;
			if (this.gaspSound != null)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.gaspSound, base.transform.position, base.transform.rotation);
			}
			this.SetCanSearch();
		}
		// Moving faster than 0.1 resets the timer. Speeds between 0.02 and 0.1 neither add to it
		// nor reset it.
		if (!this.isAlerted || this.realDeltaSpeed > 0.1f)
		{
			this.alertTimeoutCounter = 0f;
		}
	}
	/// <summary>
	/// Returns true when Update should skip the rest of the frame. Within 90 units of the player
	/// the answer is always false. Beyond that, the alert and searching are cleared and only one
	/// frame every 1–2 s gets a full update. For example, if a pass at t=10 draws 1.4, frames until
	/// 11.4 return true.
	/// </summary>
	private bool HandlePlayerFar()
	{
		isPlayerClose = true;
		if (Mathf.Abs((PlayerController.instance.GetPlayerPosition() - base.transform.position).magnitude) < 90f)
		{
			
		}
		else
		{
			this.isAlerted = false;
			this.canSearch = false;
            isPlayerClose = false;
            if (this.updateDelay < Time.time)
            {
                this.updateDelay = Time.time + Random.Range(1f, 2f);
            }
            else
            {
                return true;
            }
        }
		return false;
	}
	/// <summary>
	/// The order matters. Alert decay and the give-up timer run before detection, the far-player
	/// exit comes before base.Update so distant tenants do not pathfind, and the afraid branch
	/// returns before any routine posing. Both the afraid and the front-yard look branches leave
	/// the frame early.
	/// </summary>
	protected override void Update()
    {
		if (LoadingController.instance.isLoading)
		{
			return;
		}
		// A routine tied to a finished story deactivates the NPC. This frame still continues, and
		// a later block also turns off its colliders and renderers.
		if (this.routineAsset != null && this.routineAsset.disableAfterStory != null && this.routineAsset.disableAfterStory.isDone)
		{
			base.gameObject.SetActive(false);
		}
		if (this.isPolice || this.hasGun)
		{
			this.animator.SetFloat("hasGun", 1f);
		}
		else
		{
			this.animator.SetFloat("hasGun", 0f);
		}
		// A police officer with no house borrows the first house. Later loops read parentHouse's
		// lights, doors and TVs and need it to be set.
		if (this.isPolice && this.parentHouse == null)
		{
			this.parentHouse = PlayerController.instance.houses[0];
		}
		this.animator.SetBool("isPolice", this.isPolice);
		if (this.isOutside == false)
		{
			// The parked-vehicle check only applies away from the current waypoint. Within 4 units
			// of the thief vehicle, the NPC marks a front-yard alert.
			if(currentWaypoint == null || Vector3.Distance(base.transform.position, currentWaypoint.transform.position) > 2f)
			{
				if(PlayerController.instance.thiefVehicle != null && Vector3.Distance(base.transform.position, PlayerController.instance.thiefVehicle.mainVehicle.transform.position) < 4f)
				{
					this.isAlertedFrontYard = true;
					// For police, the game ends at the vehicle only once PlayerController's
					// visibleByOthersTime is already in the past.
					if(isPolice && PlayerController.instance.visibleByOthersTime < Time.time)
					{
						GameStatesController.GameOver(gameObject, TranslationController.Gt("Police is looking for your car!"));
					}
					// Tenants report the car instead: +20 detection, at least 1 star, the
					// last-seen position and a translated reason.
					if(!isPolice)
					{
						PlayerController.instance.AddDetection(20f, thiefDetector);
						if (PlayerController.instance.isPoliceStars < 1)
						{
							PlayerController.instance.isPoliceStars = 1;
						}
						PlayerController.instance.lastSeenPosition = PlayerController.instance.GetPlayerPosition();
						PlayerController.instance.callPoliceReason = TranslationController.Gt("Car parked in a strange place!");
					}
				}
			}
		}
		// alertAmount drains at 10 per second. For example, 50 drops to 0 in 5 s, and it can go
		// slightly below zero.
		if (this.alertAmount > 0f)
		{
			this.alertAmount -= Time.deltaTime * 10f;
		}
		// The HUD indicator is created once, when alertAmount first turns positive, and reused
		// after that.
		if (this.alertAmount > 0f && this.indicator == null)
		{
			this.indicator = IndicatorsHud.instance.AddIndicator(this.thiefDetector.indicatorSpot, IndicatorsHud.IndicatorType.Standard);
		}
		if (this.indicator != null)
		{
			this.indicator.alertAmount = this.alertAmount;
		}
		// Below zero the indicator loses its target, but this NPC keeps the reference and keeps
		// feeding it alertAmount.
		if (this.indicator != null && this.alertAmount < 0f)
		{
			this.indicator.targetGameObject = null;
		}
		this.HandleAlertTimeOut();
		if (PlayerController.instance.isPoliceStars < 2)
		{
			this.saidFreeze = false;
        }
        // Armed tenants inside the player's zone become alerted when the stars are above 1 and
        // either the gun-tenant location window is active or their house is the player's closest
        // house. In the first case they also target the player's position.
        if (this.thiefDetector != null && this.thiefDetector.IsPlayerInsideZone() && !this.isOutside)
        {
            if (this.hasGun && PlayerController.instance.gunTennantsKnowPlayerLocationTime > Time.time && PlayerController.instance.isPoliceStars > 1)
            {
                this.isAlerted = true;
                this.target.transform.position = PlayerController.instance.GetPlayerPosition();
            }
            if (this.hasGun && PlayerController.instance.isPoliceStars > 1 && PlayerController.instance.closestHouse == this.parentHouse)
            {
                this.isAlerted = true;
            }
            // Alerted gun holders run at speed 5 with the gun shown.
            if (this.hasGun && this.isAlerted)
            {
                this.animator.SetFloat("runSpeed", 5f);
                this.maxSpeed = 5f;
                this.gunObject.SetActive(true);
            }
        }
        // Calm gun holders walk at speed 2 with the gun hidden. The normal path further down then
        // resets maxSpeed to startMaxSpeed for every non-police NPC.
        if (this.hasGun && !this.isAlerted)
        {
			this.animator.SetFloat("runSpeed", 0f);
			this.maxSpeed = 2f;
			this.gunObject.SetActive(false);
		}
		// At game over, armed tenants switch to the police animator pose, stop, enable IK and show
		// the gun.
		if (this.hasGun && GameStatesController.state == GameStatesController.States.GameOver)
		{
			this.animator.SetBool("isPolice", true);
			this.maxSpeed = 0f;
			this.ikController.ikActive = true;
			this.gunObject.SetActive(true);
		}
        if (this.isPolice)
        {
            // InteriorZoneController.policeIsInside is read and then cleared for each officer. A
            // true value therefore only reaches the first officer updated after it was set; the
            // others see false and get speed 7.
            if (InteriorZoneController.policeIsInside == false)
            {
                this.animator.SetFloat("runSpeed", averageSpeed);
                this.maxSpeed = 7f;
            }
            else
            {
                this.animator.SetFloat("runSpeed", averageSpeed);
                this.maxSpeed = startMaxSpeed;
            }
            if (GameStatesController.state == GameStatesController.States.GameOver)
            {
                this.maxSpeed = 0f;
            }
            InteriorZoneController.policeIsInside = false;
            // A stationary officer, below about 0.6 units per second, adds to the shared
            // policeTimeOut. The timeout checks further down use it to send police back to their
            // car or deactivate them.
            if (this.realDeltaSpeed < 0.01f)
            {
                PlayerController.instance.policeTimeOut += Time.deltaTime;
            }
        }
        // Far-away tenants hide their renderers once and leave the frame. The wasFar flag lets the
        // visible path show them again and snap them to their sub-waypoint.
        if (!this.isPolice && this.HandlePlayerFar())
        {
            if (!this.wasFar)
            {
                this.ToggleRenders(false);
                this.wasFar = true;
            }
            return;
        }
		// repathRate is AIPath's interval between path searches: 0.5 s for police, 1 s for tenants
		// while the player is in their zone, and 5 s otherwise.
		if(isPolice)
		{
			repathRate = 0.5f;
		}
		else if(thiefDetector.IsPlayerInsideZone())
		{
			repathRate = 1f;
		}
		else
		{
			repathRate = 5f;
		}
		base.Update();
		this.animator.SetFloat("verticalSpeed", base.GetComponent<CharacterController>().velocity.y);
        // The walk animation plays above a realDeltaSpeed of 0.01, which is about 0.6 units per
        // second of actual movement.
        if(this.realDeltaSpeed > 0.01f)
        {
            this.animator.SetFloat("speed", 1f);
        }
        else
        {
            this.animator.SetFloat("speed", 0f);
        }
		// Outside or story-finished NPCs turn off their CharacterController and their first child
		// BoxCollider, so the player can pass through them. Story-finished ones are also hidden
		// and deactivated.
		if (this.isOutside || (this.routineAsset != null && this.routineAsset.disableAfterStory != null && this.routineAsset.disableAfterStory.isDone))
		{
			// This only acts on a state change, using cController.enabled as the flag, so the
			// colliders are not toggled every frame.
			if (this.cController.enabled)
			{
				this.cController.enabled = false;
				base.GetComponentInChildren<BoxCollider>().enabled = false;
				if(this.routineAsset != null && this.routineAsset.disableAfterStory != null && this.routineAsset.disableAfterStory.isDone)
				{
					ToggleRenders(false);
					gameObject.SetActive(false);
				}
			}
		}
		else if (!this.cController.enabled)
		{
			this.cController.enabled = true;
			base.GetComponentInChildren<BoxCollider>().enabled = true;
		}
		// A tenant within 1 unit of a burglary object discovers it: stars go to at least 2, the
		// detection camera targets this NPC, and the police are called for each object found.
		if (!this.isPolice)
		{
			List<GameObject> discoveredObjects = new List<GameObject>();
			foreach (GameObject burglaryObject in this.parentHouse.burglaryObjects)
			{
				if (burglaryObject != null && Vector3.Distance(burglaryObject.transform.position, base.transform.position) < 1f)
				{
					if (PlayerController.instance.isPoliceStars < 2)
					{
						PlayerController.instance.isPoliceStars = 2;
					}
					discoveredObjects.Add(burglaryObject);
					DetectedCameraController.instance.SetTarget(thiefDetector.gameObject);
					// The last-seen position is only moved to this tenant when this is the house
					// the player is closest to.
					if (parentHouse == PlayerController.instance.closestHouse)
					{
						PlayerController.instance.lastSeenPosition = base.transform.position;
					}
					PlayerController.instance.CallPolice(TranslationController.Gt("Burglary discovered by a tenant!"));
				}
			}
			// The found objects are removed after the loop, because removing items from a List
			// while iterating it with foreach throws an exception.
			foreach (GameObject discoveredObject in discoveredObjects)
			{
				this.parentHouse.burglaryObjects.Remove(discoveredObject);
			}
		}
		this.HandleAlert();
		this.HandleRoutine();
		// When a tenant returns from the far state, it is shown again and teleported to its
		// sub-waypoint, since it did not move while it was hidden.
		if (this.wasFar)
		{
			this.ToggleRenders(true);
			this.wasFar = false;
			if (this.subWaypoint != null)
			{
				base.transform.position = this.subWaypoint.transform.position;
			}
		}
		if (this.isAlerted)
		{
			this.animator.SetBool("isLookingFast", true);
		}
		else
		{
			this.animator.SetBool("isLookingFast", false);
		}
        // Tenants switch on nearby lights unless the house's main power switch is opened. In that
        // case every light is skipped.
        foreach (LightDynamicController lightDynamicController in this.parentHouse.houseLights)
        {
            if (this.parentHouse.mainPowerSwitch != null && this.parentHouse.mainPowerSwitch.opened)
            {
                continue;
            }
            // A light must be within 5 units of a point 2 units above the feet, and about 3 units
            // above the feet (±1). The NPC must not be resting at a sleep spot unless moving, and
            // the hour must be near night. For example, with dayHourStart 6 and dayHourEnd 20,
            // hours below 7 or from 19 on.
            if (lightDynamicController != null && !lightDynamicController.isNightOnly && Mathf.Abs((base.transform.position + new Vector3(0f, 2f, 0f) - lightDynamicController.transform.position).magnitude) < 5f && Mathf.Abs((base.transform.position.y + 3f) - lightDynamicController.transform.position.y) < 1f && (this.subWaypoint == null || (this.subWaypoint.name != "isSleeping" && this.subWaypoint.name != "isSleepingIdle") || this.canMove) && (WeatherController.hours < WeatherController.instance.dayHourStart + 1 || WeatherController.hours >= WeatherController.instance.dayHourEnd - 1))
            {
                bool lightInSight = true;
                RaycastHit raycastHit;
                // For lights marked humanEnableOnRaycast, a wall or door hit on the way counts as
                // the light being out of sight.
                if (lightDynamicController.humanEnableOnRaycast && Physics.Raycast(this.thiefDetector.transform.position, lightDynamicController.gameObject.transform.position - this.thiefDetector.transform.position, out raycastHit, 100f, LayerMask.GetMask(new string[]
                {
                    "House",
                    "Doors"
                })) && raycastHit.collider.gameObject != lightDynamicController.gameObject)
                {
                    lightInSight = false;
                }
                if (lightInSight)
                {
                    lightDynamicController.isLightOn = true;
                    // Each qualifying frame renews a 3-second auto-off, so the light goes out
                    // about 3 s after the tenant leaves.
                    lightDynamicController.SetAutoDisableTime(3f);
                }
            }
        }
		// Afraid or front-yard-alerted NPCs drop every activity pose, stop, and have their
		// animator eased back to its rest position.
		if (this.isAfraid || this.isAlertedFrontYard || this.frontYardLookingAtPlayerTimeout > Time.time)
		{
			this.animator.SetBool("isAfraid", true);
			this.animator.SetBool("isSleeping", false);
			this.animator.SetBool("isCrafting", false);
			this.animator.SetBool("isSleepingIdle", false);
			this.animator.SetBool("isLooking", false);
			this.animator.SetBool("isPlanting", false);
			this.animator.SetBool("isPicking", false);
			this.animator.SetBool("isOpening", false);
			this.animator.SetBool("isWorking", false);
			this.animator.SetBool("isSitting", false);
			this.animator.SetBool("isGuarding", false);
			this.animator.transform.localPosition = Vector3.SmoothDamp(this.animator.transform.localPosition, this.animatorStartLocalPosition, ref this.oVel, 0.3f);
			this.ikController.ikActive = false;
			this.ikController.lookObj = null;
			this.maxSpeed = 0f;
			// A front-yard alert on a tenant becomes a 1–2 s stare at the player. The NPC faces
			// the player and both alerts are cleared. The early return below then holds this pose
			// until the timeout passes.
			if (this.isAlertedFrontYard && !this.isAfraid && !this.isPolice)
			{
				this.frontYardLookingAtPlayerTimeout = Time.time + 1f + Random.Range(0f, 1f);
				this.animator.SetBool("isAfraid", false);
				this.target.transform.position = PlayerController.instance.GetPlayerPosition();
				this.animator.transform.forward = (new Vector3(this.target.transform.position.x, base.transform.position.y, this.target.transform.position.z) - base.transform.position).normalized;
				this.isAlerted = false;
				this.isAlertedFrontYard = false;
			}
			if (this.frontYardLookingAtPlayerTimeout > Time.time)
			{
				this.animator.SetBool("isAfraid", false);
				return;
			}
		}
        // Fear ends when the star count drops below the previous frame's value. lastStarsCount is
        // updated every afraid frame so the comparison always uses the last frame.
        if (this.isAfraid)
        {
            if (this.lastStarsCount > PlayerController.instance.isPoliceStars)
            {
                this.isAfraid = false;
            }
            this.lastStarsCount = PlayerController.instance.isPoliceStars;
            this.isAlertedFrontYard = false;
            Debug.DrawRay(this.thiefDetector.transform.position, PlayerController.instance.GetPlayerPosition() - this.thiefDetector.transform.position + Vector3.up);
            RaycastHit raycastHit;
            // The player has to be within 5 units and be the first thing hit on the Doors, House
            // or LocalPlayer layers, by a ray aimed one unit above the player's position. Trigger
            // colliders are ignored.
            if (Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < 5f && Physics.Raycast(this.thiefDetector.transform.position, PlayerController.instance.GetPlayerPosition() - this.thiefDetector.transform.position + Vector3.up, out raycastHit, 9f, LayerMask.GetMask(new string[]
            {
                "Doors",
                "House",
                "LocalPlayer"
            }), QueryTriggerInteraction.Ignore) && raycastHit.collider.gameObject.tag == "Player")
            {
                // While isAfraidRotationTime is in the future, the NPC keeps turning to face the
                // player. Afterwards it only holds its position.
                if(isAfraidRotationTime > Time.time)
                {
                    this.target.transform.position = PlayerController.instance.GetPlayerPosition();
                    this.animator.transform.forward = (new Vector3(this.target.transform.position.x, base.transform.position.y, this.target.transform.position.z) - base.transform.position).normalized;
                }
                else
                {
                    this.target.transform.position = base.transform.position;
                }
                this.maxSpeed = 0f;
                this.animator.transform.localPosition = Vector3.SmoothDamp(this.animator.transform.localPosition, this.animatorStartLocalPosition, ref this.oVel, 0.3f);
                this.ikController.ikActive = false;
                this.ikController.lookObj = null;
                // Each sighting renews the freeze for 3–5 s, so the NPC only flees once the player
                // has been out of view for that long.
                this.scaredTime = Time.time + Random.Range(3f, 5f);
            }
            else if (this.scaredTime < Time.time)
            {
                this.animator.SetBool("isAfraid", false);
                this.target.transform.position = this.parentHouse.GetHouseWaypoint("Outside").transform.position;
                this.isAlertedFrontYard = false;
                this.animator.SetFloat("runSpeed", 5f);
                this.LookForDoor();
                if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Suprised") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("Afraid"))
                {
                    this.maxSpeed = 0f;
                    this.canMove = false;
                }
                else
                {
                    this.maxSpeed = 5f;
                    this.canMove = true;
                    this.animator.transform.localEulerAngles = Vector3.zero;
                }
            }
            // Within 4 units of the Outside waypoint, the tenant is hidden and counted as outside.
            // Hearing and some checks are skipped while it is outside.
            if (Vector3.Distance(base.transform.position, this.parentHouse.GetHouseWaypoint("Outside").transform.position) < 4f)
            {
                this.ToggleRenders(false);
                this.isOutside = true;
            }
            else
            {
                this.ToggleRenders(true);
                this.isOutside = false;
            }
            // A fleeing tenant that passes within 3 units of an alarm panel flagged for escapes
            // sets off the house alarm.
            foreach (HackableHintedObject hackableHintedObject in this.parentHouse.alarmPanels)
            {
                if (hackableHintedObject.activatedOnTenantEscape && Vector3.Distance(base.transform.position, hackableHintedObject.transform.position) < 3f)
                {
                    this.parentHouse.ActivateAlarm();
                }
            }
            // A tenant flagged to call the police does so once it is more than 12 units from the
            // player, unless the stars are already at 2 or more. Either way the flag is cleared.
            if (this.tenantShouldCallPolice && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) > 12f && PlayerController.instance.isPoliceStars < 2)
            {
                PlayerController.instance.isPoliceStars = 2;
                PlayerController.instance.CallPolice();
                PlayerController.instance.visibleByOthersTime = Time.time + 1f;
                Debug.Log("Calling police " + Time.deltaTime);
                this.tenantShouldCallPolice = false;
            }
            if (PlayerController.instance.isPoliceStars >= 2)
            {
                this.tenantShouldCallPolice = false;
            }
            return;
        }
		// Normal path: first the settings that the afraid and gun branches may have changed are
		// undone.
		if (!this.hasGun && !this.isPolice)
		{
			this.animator.SetFloat("runSpeed", 0f);
		}
		this.animator.transform.localEulerAngles = Vector3.zero;
		if (!this.isPolice)
		{
			this.maxSpeed = this.startMaxSpeed;
		}
        this.animator.SetBool("isAfraid", false);
        // At game over, every NPC on this path turns to the player with a shocked pose. A maxSpeed
        // of 0.1 and a huge rotationSpeed make the mover turn in place.
        if (GameStatesController.state == GameStatesController.States.GameOver)
        {
			this.target.transform.position = PlayerController.instance.GetPlayerPosition();
			this.animator.SetBool("isShocked", true);
			this.animator.SetBool("isSleeping", false);
			this.animator.SetBool("isCrafting", false);
			this.animator.SetBool("isSleepingIdle", false);
			this.animator.SetBool("isLooking", false);
			this.animator.SetBool("isPlanting", false);
			this.animator.SetBool("isPicking", false);
			this.animator.SetBool("isOpening", false);
			this.animator.SetBool("isWorking", false);
			this.animator.SetBool("isSitting", false);
			this.animator.SetBool("isGuarding", false);
			if (!this.animator.GetBool("isSleeping") && !this.animator.GetBool("isSleepingIdle"))
			{
				// LookAt uses the NPC's own height, so it only turns around the vertical axis.
				this.transform.LookAt(new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z));
			}
			this.maxSpeed = 0.1f;
			this.rotationSpeed = 9999f;
			this.ikController.ikActive = true;
		}
		else
		{
			this.animator.SetBool("isShocked", false);
			// Arrival is judged on the ground plane. With the default nearDistance of 0.3, the NPC
			// stops once it is within 0.3 units horizontally of the target.
			if (Mathf.Abs((new Vector3(base.transform.position.x, 0f, base.transform.position.z) - new Vector3(this.target.transform.position.x, 0f, this.target.transform.position.z)).magnitude) < this.nearDistance)
			{
				this.canMove = false;
			}
			else
			{
				this.canMove = true;
			}
			// An NPC that should be moving but covers less than about 6 units per second gets a
			// fresh search window. This retries its path.
			if (this.realDeltaSpeed < 0.1f && this.canMove)
			{
				this.SetCanSearch();
			}
			if (!this.isOutside)
			{
				foreach (DoorObject doorObject in this.parentHouse.doorsWindows)
				{
					// A door that started locked and is now open and unlocked, within 6 units and
					// in direct view at chest height, is treated as evidence of a break-in.
					if (doorObject != null && !doorObject.locked && doorObject.opened && doorObject.lockAtStart && Mathf.Abs((base.transform.position - doorObject.transform.position).magnitude) < 6f)
					{
						Vector3 position = base.transform.position + new Vector3(0f, 1f, 0f);
						RaycastHit raycastHit;
						if (Physics.Raycast(position, (doorObject.transform.position - base.transform.position).normalized, out raycastHit, 6f) && raycastHit.collider.gameObject == doorObject.gameObject)
						{
							// The door is locked again. The police call and the stars only follow
							// while the player is within 50 units, but the +100 paranoia applies
							// at any distance.
							doorObject.locked = doorObject.lockAtStart;
							if(Vector3.Distance(base.transform.position, PlayerController.instance.GetPlayerPosition()) < 50f)
							{
								if (PlayerController.instance.isPoliceStars < 2)
								{
									PlayerController.instance.isPoliceStars = 2;
								}
							DetectedCameraController.instance.SetTarget(thiefDetector.gameObject);
							if (parentHouse == PlayerController.instance.closestHouse)
							{
								PlayerController.instance.lastSeenPosition = base.transform.position;
							}
							PlayerController.instance.CallPolice(TranslationController.Gt("Burglary discovered by a tenant!"));
							}
							if (this.parentHouse != null && !this.isPolice)
							{
								this.parentHouse.houseAsset.AddParanoid(100f);
							}
						}
					}
				}
				// At 2 or more stars, each door's current lock state becomes its new lockAtStart.
				// Doors the player left unlocked then stop counting as discoveries.
				foreach (DoorObject doorObject2 in this.parentHouse.doorsWindows)
				{
					if (PlayerController.instance.isPoliceStars >= 2)
					{
						doorObject2.lockAtStart = doorObject2.locked;
					}
				}
			}
			this.LookForDoor();
			if (this.canSearchTime < Time.time)
			{
				this.canSearch = false;
			}
			// Calm tenants within 20 units of the player switch on TVs and radios they can see.
			if (!this.isPolice && !this.isAlerted && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < 20f)
			{
				foreach (TvItemObject tvItemObject in this.parentHouse.tvObjects)
				{
					if (tvItemObject == null)
					{
						continue;
					}
					if (this.parentHouse.mainPowerSwitch != null && this.parentHouse.mainPowerSwitch.opened)
					{
						break;
					}
					// A TV must be within 6 units of a point 2 units above the feet, about 1 unit
					// above the feet (±1), and the tenant must not be at a sleep spot. Anything
					// else hit first on the listed layers hides it.
					if (Mathf.Abs((base.transform.position + new Vector3(0f, 2f, 0f) - tvItemObject.transform.position).magnitude) < 6f && Mathf.Abs((base.transform.position.y + 1f) - tvItemObject.transform.position.y) < 1f && (this.subWaypoint == null || (this.subWaypoint.name != "isSleeping" && this.subWaypoint.name != "isSleepingIdle")))
					{

						RaycastHit raycastHit;
						bool tvInSight = true;

						if (Physics.Raycast(this.thiefDetector.transform.position, tvItemObject.gameObject.transform.position - this.thiefDetector.transform.position, out raycastHit, 100f, LayerMask.GetMask(new string[]
						{
							"Windows",
							"House",
							"Doors",
							"Default"
						})) && raycastHit.collider.gameObject != tvItemObject.gameObject)
						{
							tvInSight = false;
						}
						if (tvInSight)
						{
							tvItemObject.TurnOn();
						}
					}
				}
				// Radios use the same range and sight rules. The loop also stops at 2 or more
				// stars or while the tenant is outside.
				foreach (RadioController radioController in this.parentHouse.radioObjects)
				{
					if (radioController == null)
					{
						continue;
					}
					if (this.parentHouse.mainPowerSwitch != null && this.parentHouse.mainPowerSwitch.opened)
					{
						break;
					}
					if (PlayerController.instance.isPoliceStars >= 2)
					{
						break;
					}
					if (this.isOutside)
					{
						break;
					}
					if (Mathf.Abs((base.transform.position + new Vector3(0f, 2f, 0f) - radioController.transform.position).magnitude) < 6f && Mathf.Abs((base.transform.position.y + 1f) - radioController.transform.position.y) < 1f && (this.subWaypoint == null || (this.subWaypoint.name != "isSleeping" && this.subWaypoint.name != "isSleepingIdle")))
					{

						RaycastHit raycastHit;
						bool radioInSight = true;
						if (Physics.Raycast(this.thiefDetector.transform.position, radioController.gameObject.transform.position - this.thiefDetector.transform.position, out raycastHit, 100f, LayerMask.GetMask(new string[]
						{
							"Windows",
							"House",
							"Doors",
							"Default"
						})) && raycastHit.collider.gameObject != radioController.gameObject)
						{
							radioInSight = false;
						}
						if (radioInSight)
						{
							radioController.TurnOnTime();
						}
					}
				}
			}
			// Police logic. visibleByOthersTime in the future means the player currently counts as
			// seen.
			if (this.isPolice)
			{
				if (PlayerController.instance.visibleByOthersTime > Time.time)
				{
					// An officer covering more than about 30 units per second resets the shared
					// timeout.
					if (this.realDeltaSpeed > 0.5f)
					{
						PlayerController.instance.policeTimeOut = 0f;
					}
					// The arrest only happens under all these conditions together: the player is
					// on foot, the officer stands still within 1 unit, the game is not already
					// over, and the player is in a safe-spot minigame. The minigame must carry a
					// CarStealMinigameController, whose doors are closed first.
					if (PlayerController.currentControllableVehicle == null && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < 1f && this.realDeltaSpeed < 0.01f && GameStatesController.state != GameStatesController.States.GameOver && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.isSafeSpot)
					{
						foreach (DoorObject doorObject3 in MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().doorsToCloseOnStart)
						{
							doorObject3.ToggleOpen(false, false, false);
						}
						UnityEngine.Object.Instantiate<GameObject>(this.discoveredSound, base.transform.position, base.transform.rotation);
						GameStatesController.GameOver(base.gameObject);
					}
				}
				else
				{
					// While the player is unseen at exactly 2 stars, an officer idle past 13 s
					// with the player more than 5 units away leaves: it deactivates, clears the
					// policeman house and drops the stars to 1.
					if (PlayerController.instance.policeTimeOut > 13f && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) > 5f && PlayerController.instance.isPoliceStars == 2)
					{
						PlayerController.instance.policeTimeOut = 0f;
						base.gameObject.SetActive(false);
						PlayerController.instance.policemanHouse = null;
						PlayerController.instance.isPoliceStars = 1;
					}
					// Past 20 s the same exit happens at 2 stars regardless of distance. At 0
					// stars the timeout is forced to 21, which makes the branch below send
					// officers to their car.
					if (PlayerController.instance.policeTimeOut > 20f)
					{
						if (PlayerController.instance.isPoliceStars == 2)
						{
							Debug.Log("HACK FOR STUCK POLICE");
							PlayerController.instance.policeTimeOut = 0f;
							base.gameObject.SetActive(false);
							PlayerController.instance.policemanHouse = null;
							PlayerController.instance.isPoliceStars = 1;
						}
					}
					else if (PlayerController.instance.isPoliceStars <= 0)
					{
						PlayerController.instance.policeTimeOut = 21f;
					}
				}
				// After more than 9 s without seeing the player, the officer walks to a point one
				// unit to the left of the nearest police car.
				if (PlayerController.instance.policeTimeOut > 9f && PlayerController.instance.visibleByOthersTime < Time.time)
				{
					this.target.transform.position = PlayerController.instance.GetNearestPoliceCar().transform.position - PlayerController.instance.GetNearestPoliceCar().transform.right;
					if (Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < 5f)
					{
						this.canMove = true;
					}
				}
				else
				{
                    // A minigame this officer remembers as a hide spot does not hide the player:
                    // the player counts as seen for 10 more seconds.
                    if (MinigamesContainer.instance.currentMinigame != null && this.rememberedHideSpots.Contains(MinigamesContainer.instance.currentMinigame))
                    {
						PlayerController.instance.visibleByOthersTime = Time.time + 10f;
					}
					// While the player is trespassing, the officer walks the patrol list front to
					// back. With no list, an active window-inside time sets the timeout to 9, so
					// idle time tips it into the return-to-car branch.
					if (PlayerController.trespassingTime > Time.time)
					{
						if (this.policeHouseWaypoints.Count == 0)
						{
							if (WeatherController.instance.insideTimeForWindows > Time.time)
							{
								PlayerController.instance.policeTimeOut = 9f;
							}
						}
						else
						{
							this.policeWaypointsTimeout += Time.deltaTime;
							this.target.transform.position = this.policeHouseWaypoints[0];
							// Reaching the head point within 1.5 units removes it and resets the
							// timeout. If the player is seen and in a minigame at that moment, the
							// game ends there.
							if (Vector3.Distance(base.transform.position, this.target.transform.position) < 1.5f)
							{
								if (Vector3.Distance(base.transform.position, this.target.transform.position) < 2f  && PlayerController.instance.visibleByOthersTime > Time.time && MinigamesContainer.instance.currentMinigame != null)
								{
									foreach (DoorObject doorObject4 in MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>().doorsToCloseOnStart)
									{
										doorObject4.ToggleOpen(false, false, false);
									}
									UnityEngine.Object.Instantiate<GameObject>(this.discoveredSound, base.transform.position, base.transform.rotation);
									GameStatesController.GameOver(base.gameObject);
								}
								this.policeHouseWaypoints.RemoveAt(0);
								PlayerController.instance.policeTimeOut = 0f;
							}
							// Once the patrol has run 80 s or is used up, the officer goes to the
							// last-seen position, unless window-inside time is still active.
							if (this.policeWaypointsTimeout > 80f || this.policeHouseWaypoints.Count == 0)
							{
								if (WeatherController.instance.insideTimeForWindows < Time.time)
								{
                                    this.target.transform.position = PlayerController.instance.lastSeenPosition;
								}
							}
							// Past 30 s, with at least one point visited and the player in a safe
							// spot, the patrol is dropped. Past 120 s it is dropped in any case.
							if (this.policeWaypointsTimeout > 30f && this.policeHouseWaypoints.Count < this.startPoliceWaypointsSize && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.isSafeSpot)
							{
								this.policeHouseWaypoints.Clear();
							}
							if (this.policeWaypointsTimeout > 120f)
							{
								this.policeHouseWaypoints.Clear();
							}
						}
					}
					else
					{
						// If the player is not trespassing, the officer goes straight to the
						// last-seen position.
						this.target.transform.position = PlayerController.instance.lastSeenPosition;
					}
				}
				// At 1 star this check runs last among the police target rules, so its police-car
				// target overrides the others.
				if (PlayerController.instance.isPoliceStars == 1)
				{
					this.target.transform.position = PlayerController.instance.GetNearestPoliceCar().gameObject.transform.position;
				}
			}
			// Without a sub-waypoint or while moving, every activity pose is cleared so that no
			// resting animation plays while walking.
			if (this.subWaypoint == null || this.canMove)
			{
				this.animator.SetBool("isSitting", false);
				this.animator.SetBool("isCrafting", false);
				this.animator.SetBool("isSleeping", false);
				this.animator.SetBool("isLooking", false);
				this.animator.SetBool("isPlanting", false);
				this.animator.SetBool("isPicking", false);
				this.animator.SetBool("isOpening", false);
				this.animator.SetBool("isGuarding", false);
				this.animator.SetBool("isWorking", false);
				this.animator.SetBool("isSleepingIdle", false);
			}
			// Footstep particles are spawned every 0.5 s of walking, but only in the house closest
			// to the player.
			if (this.canMove && velocity.magnitude > 0.3f && this.parentHouse == PlayerController.instance.closestHouse)
			{
				this.walkTime += Time.deltaTime;
				if (this.walkTime > 0.5f)
				{
					this.walkTime = 0f;
					UnityEngine.Object.Instantiate<GameObject>(this.walkingParticle, base.transform.position, base.transform.rotation);
				}
			}
			// The pose is chosen by the sub-waypoint GameObject's name once the NPC is within 1
			// unit and not moving at all. Most poses copy the rotation of the sub-waypoint's first
			// child, and several also ease the animator onto that child's position. Renaming a
			// sub-waypoint object changes the pose.
			if (this.subWaypoint != null && Mathf.Abs((this.subWaypoint.transform.position - base.transform.position).magnitude) <= 1f && this.realDeltaSpeed == 0f)
			{
				if (this.subWaypoint != null && this.subWaypoint.name == "isSitting")
				{
					this.animator.SetBool("isSitting", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
					this.animator.transform.position = Vector3.SmoothDamp(this.animator.transform.position, this.subWaypoint.transform.GetChild(0).position, ref this.oVel, 0.3f);
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isCrafting")
				{
					this.animator.SetBool("isCrafting", true);
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isLooking")
				{
					this.animator.SetBool("isLooking", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isGuarding")
				{
					this.animator.SetBool("isGuarding", true);
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isOpening")
				{
					this.animator.SetBool("isOpening", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isPicking")
				{
					this.animator.SetBool("isPicking", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isPlanting")
				{
					this.animator.SetBool("isPlanting", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
					this.animator.transform.position = Vector3.SmoothDamp(this.animator.transform.position, this.subWaypoint.transform.GetChild(0).position, ref this.oVel, 0.3f);
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isSleepingIdle")
				{
					this.animator.SetBool("isSleepingIdle", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
					this.animator.transform.position = Vector3.SmoothDamp(this.animator.transform.position, this.subWaypoint.transform.GetChild(0).position, ref this.oVel, 0.3f);
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isWorking")
				{
					this.animator.SetBool("isWorking", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
					this.animator.transform.position = Vector3.SmoothDamp(this.animator.transform.position, this.subWaypoint.transform.GetChild(0).position, ref this.oVel, 0.3f);
				}
				if (this.subWaypoint != null && this.subWaypoint.name == "isSleeping")
				{
					this.animator.SetBool("isSleeping", true);
					base.transform.rotation = this.subWaypoint.transform.GetChild(0).rotation;
					this.animator.transform.position = Vector3.SmoothDamp(this.animator.transform.position, this.subWaypoint.transform.GetChild(0).position, ref this.oVel, 0.3f);
				}
				// A sub-waypoint named Outside hides the NPC and marks it as outside. Any other
				// name counts as inside.
				if (this.subWaypoint != null && this.subWaypoint.name == "Outside")
				{
					this.ToggleRenders(false);
					this.isOutside = true;
				}
				else
				{
					this.isOutside = false;
				}
				this.animator.SetFloat("speed", 0f);
			}
			else
			{
				// While the NPC is away from its sub-waypoint or still moving, it is shown,
				// counted as inside, and its animator is eased back to the rest position.
				this.ToggleRenders(true);
				this.isOutside = false;
				this.animator.transform.localPosition = Vector3.SmoothDamp(this.animator.transform.localPosition, this.animatorStartLocalPosition, ref this.oVel, 0.3f);
			}
			// Look-at IK on the target is enabled only for police once the game is over.
			if (this.isPolice && GameStatesController.state == GameStatesController.States.GameOver)
			{
				this.ikController.ikActive = true;
				this.ikController.lookObj = this.target;
			}
			else
			{
				this.ikController.ikActive = false;
				this.ikController.lookObj = null;
			}
			// Unarmed tenants have any left-hand IK target cleared.
			if (!this.hasGun && !this.isPolice && this.ikController != null && this.ikController.leftHandObj != null)
			{
				this.ikController.leftHandObj = null;
			}
		}
	}
    /// <summary>
    /// Casts 0.5 units forward from one unit up. A hit with no DoorObject retries after 0.1–0.5 s,
    /// a DoorObject hit waits 2 s, and with no hit the check runs again on the next call.
    /// </summary>
    public void LookForDoor()
    {
        RaycastHit raycastHit;
        if (this.openDelay < Time.time && Physics.Raycast(this.transform.position + new Vector3(0f, 1f, 0f), this.transform.forward, out raycastHit, 0.5f))
        {
            if (raycastHit.collider.gameObject.GetComponent<DoorObject>() != null)
            {
                // A door that started locked but is now unlocked is relocked and reported: at
                // least 2 stars, a police call, a camera focus and +100 paranoia for tenants.
                if (raycastHit.collider.gameObject.GetComponent<DoorObject>().locked == false && raycastHit.collider.gameObject.GetComponent<DoorObject>().lockAtStart == true)
                {
                    if (PlayerController.instance.isPoliceStars < 2)
                    {
                        PlayerController.instance.isPoliceStars = 2;
                    }
                    raycastHit.collider.gameObject.GetComponent<DoorObject>().locked = raycastHit.collider.gameObject.GetComponent<DoorObject>().lockAtStart;
					PlayerController.instance.CallPolice(TranslationController.Gt("Burglary discovered by a tenant!"));
					if (this.parentHouse == PlayerController.instance.closestHouse)
                    {
                        PlayerController.instance.lastSeenPosition = base.transform.position;
                    }
                    DetectedCameraController.instance.SetTarget(thiefDetector.gameObject);
                    if (this.parentHouse != null && !this.isPolice)
                    {
                        this.parentHouse.houseAsset.AddParanoid(100f);
                    }
                }
                // Moving NPCs open the door in front of them. The SendMessage call needs a
                // ToggleOpenCollider receiver on the hit object, and Unity logs an error if there
                // is none.
                if (this.canMove)
                {
                    this.openingDoorTime = Time.time + 0.5f;
                    if (raycastHit.collider.gameObject.GetComponent<DoorObject>() != null && raycastHit.collider.gameObject.GetComponent<DoorObject>().isWindowOrDoor == true)
                    {
                        raycastHit.collider.gameObject.SendMessage("ToggleOpenCollider");
                    }
                }
                this.openDelay = Time.time + 2f;
            }
            else
            {
                this.openDelay = Time.time + Random.Range(0.1f, 0.5f);
            }
        }
    }
    /// <summary>
    /// A height band of house waypoint indices. A waypoint belongs to the band when its height is
    /// within ±1 of positionY. sortedWaypoints holds the visiting order that
    /// RecalculatePoliceWaypoints computes.
    /// </summary>
    [System.Serializable]
    public class WaypointFloor
    {
        public float positionY;
        public List<int> waypoints = new List<int>();
        public List<int> sortedWaypoints = new List<int>();

        public WaypointFloor(float nPos, int waypointIndex)
        {
            positionY = nPos;
            waypoints.Add(waypointIndex);
        }

        /// <summary>
        /// This form starts a band at the last-seen height with no waypoints of its own. Nearby
        /// waypoints can still join it, because AddWaypointFloor checks existing bands first.
        /// </summary>
        public WaypointFloor(float nPos)
        {
            positionY = nPos;
        }
    }
    /// <summary>
    /// Rebuilt on every recalculation. It is only read while RecalculatePoliceWaypoints builds the
    /// patrol.
    /// </summary>
    private List<WaypointFloor> waypointFloors = new List<WaypointFloor>();
    public float sleepVelocity = 0.4f;
    /// <summary>
    /// The routine area name that GenerateNewSubWaypoint passes to the house.
    /// </summary>
    private string routingWaypointName = string.Empty;
    /// <summary>
    /// The arrival radius, used both for ending alerts and for stopping at the target.
    /// </summary>
    public float nearDistance = 0.3f;
    /// <summary>
    /// Starts true, so the first ToggleRenders(true) call does nothing.
    /// </summary>
    private bool renderersOn = true;
    /// <summary>
    /// Rebuilds the police patrol at most once every 1–2 s. While the player is trespassing, the
    /// last-seen position comes first. Then interior waypoints are grouped into height bands, and
    /// each band is ordered by greedy nearest neighbour, starting from the waypoint closest to that
    /// first point.
    /// </summary>
    public void RecalculatePoliceWaypoints()
    {
        if (this.lastRecalculate < Time.time)
        {
            this.lastRecalculate = Time.time + Random.Range(1f, 2f);
        }
        else
        {
            return;
        }
        PlayerController.instance.policeTimeOut = 0f;
        this.policeHouseWaypoints = new List<Vector3>();
        Debug.Log("Recalculating " + this.lastRecalculate);
        this.waypointFloors = new List<WaypointFloor>();
        this.policeWaypointsTimeout = 0f;
        if (this.parentHouse == null)
        {
            this.parentHouse = PlayerController.instance.closestLastSeenHouse;
        }
        if (PlayerController.trespassingTime > Time.time)
        {
            // A zero last-seen position is replaced by the house's first waypoint, so the patrol
            // starts inside the house.
            if (PlayerController.instance.lastSeenPosition == Vector3.zero)
            {
                PlayerController.instance.lastSeenPosition = this.parentHouse.houseWaypoints[0].transform.position;
            }
            this.policeHouseWaypoints.Add(PlayerController.instance.lastSeenPosition);
            this.waypointFloors.Add(new WaypointFloor(PlayerController.instance.lastSeenPosition.y));
        }
        int waypointIndex = 0;
        foreach (HouseWaypoint houseWaypoint in this.parentHouse.houseWaypoints)
        {
            // Waypoints with these names are left out of the patrol. The index still advances, so
            // stored indices keep matching houseWaypoints.
            if (houseWaypoint != null && houseWaypoint.gameObject.name != "Outside" && houseWaypoint.gameObject.name != "Garden" && houseWaypoint.gameObject.name != "Garden 2" && houseWaypoint.gameObject.name != "Front" && houseWaypoint.gameObject.name != "GarageDoor" && houseWaypoint.gameObject.name != "Pool" && houseWaypoint.gameObject.name != "Side" && houseWaypoint.gameObject.name != "Porch" && houseWaypoint.gameObject.name != "Back")
            {
                this.AddWaypointFloor(this.waypointFloors, waypointIndex);
            }
            waypointIndex++;
        }
        foreach (WaypointFloor waypointFloor in this.waypointFloors)
        {
            int iterations = 0;
            // A band with no waypoints, such as the last-seen band when nothing joined it, adds
            // nothing to the patrol.
            if (waypointFloor.waypoints.Count == 0)
            {
                continue;
            }
            int previousWaypoint = waypointFloor.waypoints[0];
            // When the patrol already has a first point, each band starts at its waypoint nearest
            // to that point. Otherwise it starts at the band's first listed waypoint.
            if (this.policeHouseWaypoints.Count > 0)
            {
                int nearestWaypoint = -1;
                float nearestDistance = 100000f;
                foreach (int waypoint in waypointFloor.waypoints)
                {
                    if (nearestDistance > Vector3.Distance(this.parentHouse.houseWaypoints[waypoint].transform.position, this.policeHouseWaypoints[0]))
                    {
                        nearestWaypoint = waypoint;
                        nearestDistance = Vector3.Distance(this.parentHouse.houseWaypoints[waypoint].transform.position, this.policeHouseWaypoints[0]);
                    }
                }
                previousWaypoint = nearestWaypoint;
            }
            waypointFloor.sortedWaypoints.Add(previousWaypoint);
            // Greedy ordering: the next waypoint is always the closest unvisited one to the
            // previous. For example, with A at 0, B at 5 and C at 2 starting from A, the order is
            // A, C, B.
            while (waypointFloor.sortedWaypoints.Count < waypointFloor.waypoints.Count)
            {
                int nextWaypoint = -1;
                float nearestDistance = 10000f;
                foreach (int waypoint in waypointFloor.waypoints)
                {
                    if (!waypointFloor.sortedWaypoints.Contains(waypoint) && nearestDistance > Vector3.Distance(this.parentHouse.houseWaypoints[waypoint].transform.position, this.parentHouse.houseWaypoints[previousWaypoint].transform.position))
                    {
                        nextWaypoint = waypoint;
                        nearestDistance = Vector3.Distance(this.parentHouse.houseWaypoints[waypoint].transform.position, this.parentHouse.houseWaypoints[previousWaypoint].transform.position);
                    }
                }
                waypointFloor.sortedWaypoints.Add(nextWaypoint);
                previousWaypoint = nextWaypoint;
                iterations++;
                // A cap of 1000 steps ends the loop if the sorted list stops growing.
                if (iterations > 1000)
                {
                    Debug.Log("LOOP INFINITE");
                    break;
                }
            }
        }
        // Bands are appended in the order they were created, so one floor's whole tour finishes
        // before the next floor begins.
        foreach (WaypointFloor waypointFloor in this.waypointFloors)
        {
            foreach (int sortedWaypoint in waypointFloor.sortedWaypoints)
            {
                this.policeHouseWaypoints.Add(this.parentHouse.houseWaypoints[sortedWaypoint].transform.position);
            }
        }
        // The initial length is kept so that the 30-second safe-spot rule can tell when at least
        // one point has been visited.
        this.startPoliceWaypointsSize = this.policeHouseWaypoints.Count;
    }
    /// <summary>
    /// The waypoint joins the first band whose founding height is within ±1 of its own; otherwise
    /// it founds a new band. For example, with a band at 0, a waypoint at 0.9 joins it but one at
    /// 1.5 starts a new band, even if a waypoint at 0.9 exists.
    /// </summary>
    public void AddWaypointFloor(List<WaypointFloor> waypointFloors, int waypointIndex)
    {
        bool added = false;
        foreach (WaypointFloor waypointFloor in waypointFloors)
        {
            if (this.parentHouse.houseWaypoints[waypointIndex].transform.position.y <= waypointFloor.positionY + 1f && this.parentHouse.houseWaypoints[waypointIndex].transform.position.y >= waypointFloor.positionY - 1f)
            {
                waypointFloor.waypoints.Add(waypointIndex);
                added = true;
                break;
            }
        }
        if (!added)
        {
            waypointFloors.Add(new WaypointFloor(this.parentHouse.houseWaypoints[waypointIndex].transform.position.y, waypointIndex));
        }
    }
    /// <summary>
    /// The patrol queue. Index 0 is the officer's current goal, and it is removed when reached.
    /// </summary>
    public List<Vector3> policeHouseWaypoints = new List<Vector3>();
    /// <summary>
    /// Minigames where this officer has seen the player hide. Hiding in one of them again counts as
    /// being seen.
    /// </summary>
    public List<MiniGameController> rememberedHideSpots = new List<MiniGameController>();
    public GameObject randomDetail;
    public bool saidFreeze;
    public GameObject discoveredSound;
    public GameObject farFreezeSound;
    public GameObject gaspSound;
    public GameObject walkingParticle;
    public ItemAsset holdingKey;
    /// <summary>
    /// While true, the routine pauses and the NPC pursues the target.
    /// </summary>
    public bool isAlerted;
    public bool isAlertedFrontYard;
    public bool isOutside;
    /// <summary>
    /// The hearing meter, clamped at 100 in RaportSound and drained at 10 per second in Update.
    /// </summary>
    public float alertAmount;
    public HouseController parentHouse;
    public HumanRoutineAsset routineAsset;
    public bool isPolice;
    public bool hasGun;
    public float openingDoorTime;
    private ThiefDetectorObject _thiefDetector;
    /// <summary>
    /// Per-frame movement as distance divided by deltaTime and then by 60. Many thresholds in
    /// Update are measured on this scale.
    /// </summary>
    public float realDeltaSpeed;
    private Vector3 oldPosition;
    public Animator animator;
    private CharacterController cController;
    private Vector3 animatorStartLocalPosition;
    protected Vector3 lastTarget;
    private float openDelay;
    private float scaredTime;
    public HouseWaypoint currentWaypoint;
    /// <summary>
    /// Time at which the NPC moves to another sub-waypoint in the same area.
    /// </summary>
    private float subwaypointChangeTime;
    /// <summary>
    /// The last house waypoint that drew a sub-waypoint. Used to detect routine changes.
    /// </summary>
    private HouseWaypoint oldWaypoint;
    public HouseSubWaypoint subWaypoint;
    /// <summary>
    /// Time at which Update clears canSearch again.
    /// </summary>
    private float canSearchTime;
    private bool invokingLateAlert;
    private List<Renderer> renderers;
    private InverseKinematicsController ikController;
    private Vector3 oVel;
    /// <summary>
    /// Next time a far-away NPC gets a full update.
    /// </summary>
    private float updateDelay;
    public bool isPlayerClose;
    /// <summary>
    /// Seconds spent alerted while nearly still. At 12 the NPC gives up.
    /// </summary>
    private float alertTimeoutCounter;
    private float avgspd;
    private int lastStarsCount;
    private float startMaxSpeed;
    private Indicator indicator;
    private float walkTime;
    public GameObject gunObject;
    public float isAfraidRotationTime;
    public bool isAfraid;
    private bool wasFar;
    /// <summary>
    /// While in the future, a tenant stares at the player and Update returns early.
    /// </summary>
    private float frontYardLookingAtPlayerTimeout;
    private int speedIterationCounter;
    private float speedSum;
    public float averageSpeed;
    /// <summary>
    /// When set, a fleeing tenant calls the police once it is more than 12 units from the player.
    /// </summary>
    public bool tenantShouldCallPolice;
    /// <summary>
    /// Seconds spent on the current patrol, driving the 30, 80 and 120 second rules.
    /// </summary>
    private float policeWaypointsTimeout;
    public float lastRecalculate;
    public int startPoliceWaypointsSize;
}
