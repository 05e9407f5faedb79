/*
 * Runs one openable barrier (a door, window, safe, car lock, garage or wooden fence) through its
 * open, closed, locked, broken and tooled states. Start applies the lock-type rules and any state
 * from SaveController, then sets the visuals and animation pose to match. ToggleOpen is the main
 * entry: it either plays the open or close sound and animation, or, when the door is locked,
 * checks the key, tool and skill and starts a lock minigame. Update polls that minigame and
 * unlocks on success, drives slow opening, opens for humans standing on chosen sub-waypoints, and
 * turns colliders back on. Damage breaks windows and fences, and the hack callbacks lock and
 * unlock the door from outside.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DoorObject : HintedObject
{

    /// <summary>
    /// Gets one unit of progress each time Damage runs on a wooden fence.
    /// </summary>
    public AchievementAsset achievementAsset;

    /// <summary>
    /// Spawned at particleSpot in place of GameController's default open sound.
    /// </summary>
    public GameObject customOpenSound;

    /// <summary>
    /// Spawned at particleSpot in place of GameController's default close sound; CloseLater uses it
    /// too.
    /// </summary>
    public GameObject customCloseSound;


    /// <summary>
    /// When false, ToggleOpen and CloseLater spawn no sound at all, so particleSound is not
    /// updated.
    /// </summary>
    public bool playSound = true;

    public bool isASwitch;

    /// <summary>
    /// Static for all doors: when true, Start still registers each door for saving but does not
    /// apply saved state to it.
    /// </summary>
    public static bool dontLoadSavedDoors;

    public bool isWindowOrDoor;

	/// <summary>
	/// Current state. Start, RefreshAnimation and RewindAnimation use it to pick which clip's final
	/// pose to show.
	/// </summary>
	public bool opened;

	/// <summary>
	/// Set by Damage and possibly by saved state. Start and Update use it to show brokenObject and
	/// to turn the collider off.
	/// </summary>
	public bool broken;

	/// <summary>
	/// Set when a lock minigame finishes; Start then shows tooledObject in place of the intact
	/// visuals.
	/// </summary>
	public bool tooled;

    /// <summary>
    /// When false, ToggleOpen drops allowSlowOpen, so the held-button slow open never starts.
    /// </summary>
    public bool allowQuietOpenDoor = true;

    /// <summary>
    /// The lock type chooses which minigame a locked ToggleOpen starts. Window and WoodenFence also
    /// make Damage break the object. None and Electric start no minigame in ToggleOpen.
    /// </summary>
    public enum DoorLockTypes
    {
        None,
        SimpleKey,
        HardKey,
        Electric,
        Safe,
        CarLockKey,
        Window,
        AdvancedKey,
        WoodenFence,
        ElectricDoor,

    }

    /// <summary>
    /// Recomputed every Update. It is true only while the legacy Animation component is playing,
    /// and it stays false whenever an Animator is assigned.
    /// </summary>
    public bool isChangingState;

    public bool closeOnAlarm;

    /// <summary>
    /// When true, Update turns the collider off on every frame the door is broken.
    /// </summary>
    public bool disableColliderOnBroken;

    /// <summary>
    /// When the player carries at least one, a locked ToggleOpen unlocks and opens with no
    /// minigame.
    /// </summary>
    public ItemAsset keyItem;

    /// <summary>
    /// Start may change this from HardKey to SimpleKey, or reroll it in New Game Plus.
    /// </summary>
    public DoorLockTypes doorLockType = DoorLockTypes.HardKey;

    /// <summary>
    /// When true, Hacked also opens the door if it is closed.
    /// </summary>
    public bool openOnHacked;

    /// <summary>
    /// When a Window lock minigame finishes while the window is still locked, this spawns
    /// GameController's window cut alarm sound.
    /// </summary>
    public bool windowHasCutAlarm;

    /// <summary>
    /// Played by name on the legacy Animation component. Setting a clip's time to its length snaps
    /// it to the final frame.
    /// </summary>
    public AnimationClip openAnimation;

    public AnimationClip closeAnimation;

    /// <summary>
    /// When assigned, the "openDoor" bool and the "GarageOpen" state are used, and the legacy open
    /// and close clips are skipped.
    /// </summary>
    public Animator animator;

    public bool locked;

    public bool controlledByHouse;

	/// <summary>
	/// Instantiated by Damage as the break effect.
	/// </summary>
	public GameObject breakPrefab;

	/// <summary>
	/// The three visual variants: Damage, Start and a finished minigame hide intactObject and turn
	/// on brokenObject or tooledObject.
	/// </summary>
	public GameObject brokenObject;

	public GameObject intactObject;

	public GameObject tooledObject;

    //windows
    public int breakMaterialGlassSlot = 1;

    /// <summary>
    /// The point where sounds and effects spawn. Start points it at this object when it is left
    /// empty.
    /// </summary>
    public GameObject particleSpot;

    /// <summary>
    /// When its alarm is enabled, the parameterless ToggleOpen starts the alarm and does not open
    /// the door.
    /// </summary>
    public CarAlarmController carAlarm;

    public bool meshAsChildren;


    /// <summary>
    /// Handed to the car laser key minigame as its visual prefab.
    /// </summary>
    public GameObject minigameVisualPrefab;

    /// <summary>
    /// The minigame ToggleOpen started most recently. Update polls it for completion, and nothing
    /// here clears it.
    /// </summary>
    private MiniGameController lockMinigame;

    /// <summary>
    /// Cached in Start. Damage, ToggleOpenCollider and Update turn it on or off.
    /// </summary>
    private BoxCollider boxCollider;

    /// <summary>
    /// The value of locked taken in Start after the lock-type rules and before saved state is
    /// applied. staticLockAtStart is taken before base.Start.
    /// </summary>
    public bool lockAtStart;

    public bool staticLockAtStart;

    /// <summary>
    /// Cached legacy Animation, read only by Update's isPlaying check.
    /// </summary>
    private UnityEngine.Animation anim;

    public bool autocloseAfterHacked;

    /// <summary>
    /// Set by ToggleOpen when a slow open is allowed. slowlyTime ends the window, 0.5 s after the
    /// toggle, in which holding FunctionE slows the animation.
    /// </summary>
    public bool isOpeningSlowly;
    private float slowlyTime;

    /// <summary>
    /// One second past the last frame a human stood on any watched sub-waypoint. The door stays
    /// open until then.
    /// </summary>
    private float stayOpenByHumanTime;

    /// <summary>
    /// Set only while a human is present, so the automatic close happens only after a human-driven
    /// open.
    /// </summary>
    private bool closeAfterStayOpen;

    /// <summary>
    /// Update turns a disabled collider back on once Time.time passes this value.
    /// </summary>
    private float reactivateColliderTime;

    /// <summary>
    /// Delay in seconds before CloseLater runs. ToggleOpen turns 0 into 1.
    /// </summary>
    public float closeLaterTime;

    /// <summary>
    /// When the list is not empty, Update opens the door as an NPC while any of these waypoints has
    /// a human on it.
    /// </summary>
    public List<HouseSubWaypoint> openWhenHumanOnSubWaypoints = new List<HouseSubWaypoint>();

    /// <summary>
    /// Reacts only to locked windows and to wooden fences. The damage amount is never read, so any
    /// call counts as a break.
    /// </summary>
    public void Damage(float damage)
    {
        // A window breaks only once, because the branch needs locked and clears it right away.
        // Breaking also unlocks it, so ToggleOpen then lets it open.
        if (doorLockType == DoorLockTypes.Window && locked)
        {
            locked = false;
            //glass brake fx

            if (particleSpot != null)
            {
                Instantiate(breakPrefab, particleSpot.transform.position, particleSpot.transform.rotation);
            }
            // Marks a known, doable hint as done and shows the done HUD once, skipping hints that
            // are already done.
            if (houseHintAsset != null)
            {
                if (houseHintAsset.isDoable && houseHintAsset.isKnown)
                {
                    if (!houseHintAsset.isDone)
                    {
                        houseHintAsset.SetToDone();
                        RequestDoneHud.instance.ShowDone();
                    }
                }
            }

            if (intactObject != null)
            {
                intactObject.SetActive(false);
            }
            // The window's own mesh is hidden along with intactObject, so only brokenObject stays
            // visible.
            if (GetComponent<MeshRenderer>() != null)
            {
                GetComponent<MeshRenderer>().enabled = false;
            }


            broken = true;
            if (brokenObject != null)
            {
                brokenObject.SetActive(true);
            }

            GameController.instance.windowsAchievementAsset.RaportProgress(1);
        }
        // This branch has no locked check, so every hit on a fence reports achievement progress
        // again and re-runs the break effect.
        if (doorLockType == DoorLockTypes.WoodenFence)
        {
            locked = false;
            if (achievementAsset != null)
            {
                achievementAsset.RaportProgress(1);
            }
            if (houseHintAsset != null)
            {
                if (houseHintAsset.isDoable && houseHintAsset.isKnown)
                {
                    if (!houseHintAsset.isDone)
                    {
                        houseHintAsset.SetToDone();
                        RequestDoneHud.instance.ShowDone();
                    }
                }
            }
            if (particleSpot != null)
            {
                Instantiate(breakPrefab, particleSpot.transform.position, particleSpot.transform.rotation);
            }
            else
            {
                // Without a particleSpot, the effect spawns at the fence using the prefab's own
                // rotation.
                Instantiate(breakPrefab, transform.position, breakPrefab.transform.rotation);
            }
            if (intactObject != null)
            {
                intactObject.SetActive(false);
            }
            // Hides every child mesh, which covers fences built from several pieces.
            foreach (MeshRenderer mr in this.GetComponentsInChildren<MeshRenderer>())
            {
                mr.enabled = false;
            }
            broken = true;

            if (brokenObject != null)
            {
                brokenObject.SetActive(true);
            }
            // Update never turns a fence collider back on, so a broken fence stays passable.
            boxCollider.enabled = false;
        }
    }

    /// <summary>
    /// Snaps the current clip to its end pose and starts no playback. With an Animator, only the
    /// open state is snapped, to normalized time 1; a closed door is left alone.
    /// </summary>
    public void RewindAnimation()
    {
        if (animator != null)
        {
            if (opened)
            {
                animator.Play("GarageOpen", 0, 1);
            }
        }
        else
        {
            if (closeAnimation != null && openAnimation != null)
            {
                if (GetComponent<UnityEngine.Animation>() != null)
                {
                    if (opened)
                    {
                        this.gameObject.GetComponent<UnityEngine.Animation>()[openAnimation.name].time = openAnimation.length;
                    }
                    else
                    {
                        this.gameObject.GetComponent<UnityEngine.Animation>()[closeAnimation.name].time = closeAnimation.length;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each time the object is enabled, the pose is set again from opened.
    /// </summary>
    void OnEnable()
    {
        RefreshAnimation();
    }

    /// <summary>
    /// Legacy path only: nothing happens when an Animator is assigned, when either clip or the
    /// Animation component is missing, or for wooden fences. Play followed by time = length shows
    /// the last frame, for example the fully open pose when opened is true.
    /// </summary>
    public void RefreshAnimation()
    {
        if (this.gameObject != null)
        {
            if (this.GetComponent<DoorObject>() != null)
            {
                if (closeAnimation != null && openAnimation != null && this.GetComponent<UnityEngine.Animation>() != null)
                {
                    if (doorLockType != DoorLockTypes.WoodenFence)
                    {
                        if (opened)
                        {
                            if (animator != null)
                            {
                            }
                            else
                            {
                                if (this.gameObject.GetComponent<UnityEngine.Animation>())
                                {
                                    this.gameObject.GetComponent<UnityEngine.Animation>().Play(openAnimation.name);
                                    this.gameObject.GetComponent<UnityEngine.Animation>()[openAnimation.name].time = openAnimation.length;
                                }
                            }
                        }
                        else
                        {
                            if (animator != null)
                            {
                            }
                            else
                            {
                                if (this.gameObject.GetComponent<UnityEngine.Animation>() != null)
                                {
                                    this.gameObject.GetComponent<UnityEngine.Animation>().Play(closeAnimation.name);
                                    this.gameObject.GetComponent<UnityEngine.Animation>()[closeAnimation.name].time = closeAnimation.length;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Order matters: the lock-type rules run first, then saved state is applied, and only then are
    /// the collider, animation and visuals set, so they match the restored opened, broken and
    /// tooled values.
    /// </summary>
    protected override void Start()
	{
        staticLockAtStart = locked;
        base.Start ();
		// The default "Toggle" interact hint is cleared, so no hint text shows.
		if (iteractHintText == "Toggle") {
			iteractHintText = string.Empty;
		}


        anim = this.gameObject.GetComponent<UnityEngine.Animation>();

        // A HardKey door whose skill has minigame hardness 0 becomes a SimpleKey door that needs
        // the simple lockpick.
        if (doorLockType == DoorLockTypes.HardKey)
        {
            if (requiredSkill != null)
            {
                if (requiredSkill.minigameHardness == 0)
                {
                    requiredItem = GameController.instance.lockpickSimpleAsset;
                    doorLockType = DoorLockTypes.SimpleKey;
                }
            }
        }

        // Random.Range(0, 2) on ints returns 0 or 1. HardKey and AdvancedKey doors each become
        // HardKey or AdvancedKey at even odds, and a SimpleKey door stays simple or becomes
        // HardKey.
        if (GameController.isNewGamePlus)
        {

            if (doorLockType == DoorLockTypes.AdvancedKey || doorLockType == DoorLockTypes.HardKey)
            {
                int lockTypeRoll = UnityEngine.Random.Range(0, 2);
                if (lockTypeRoll == 0)
                {
                    doorLockType = DoorLockTypes.HardKey;
                }
                if (lockTypeRoll == 1)
                {
                    doorLockType = DoorLockTypes.AdvancedKey; ;
                }
            }

            else if (doorLockType == DoorLockTypes.SimpleKey)
            {
                int lockTypeRoll = UnityEngine.Random.Range(0, 2);
                if (lockTypeRoll == 1)
                {
                    doorLockType = DoorLockTypes.HardKey;
                }
                if (lockTypeRoll == 0)
                {
                    doorLockType = DoorLockTypes.SimpleKey;
                }
            }

            // The item and skill are reassigned to match the rolled type, so ToggleOpen checks the
            // right lockpick.
            if (doorLockType == DoorLockTypes.SimpleKey)
            {
                requiredItem = GameController.instance.lockpickSimpleAsset;
                requiredSkill = GameController.instance.lockpickSimpleSkill;
            }
            if (doorLockType == DoorLockTypes.AdvancedKey)
            {
                requiredItem = GameController.instance.advancedLockpickAsset;
                requiredSkill = GameController.instance.lockpickAdvancedSkill;

            }
            if (doorLockType == DoorLockTypes.HardKey)
            {
                requiredItem = GameController.instance.lockpickAsset;
                requiredSkill = GameController.instance.lockpickStandardSkill;

            }
        }


		if (particleSpot == null) {
			particleSpot = this.gameObject;
		}
        lockAtStart = locked;
        // Only objects with a UniqueId take part in saving.
        if (GetComponent<UniqueId>() != null)
		{
            SaveController.RaportDoorObjectForSave(this);
            if (!dontLoadSavedDoors)
            {
                SaveController.GetDoorState(this);
            }
        }

        boxCollider = GetComponent<BoxCollider>();
        if (animator != null)
        {
            animator.SetBool("openDoor", opened);
        }

		// Shows a saved open state at once, with no animation playing. The legacy branch expects
		// an Animation component and openAnimation to be assigned.
		if (opened) {
            if (animator != null)
            {
                if (opened)
                {
                    animator.Play("GarageOpen", 0, 1);
                }
            }
            else
            {
                this.gameObject.GetComponent<UnityEngine.Animation>().Play(openAnimation.name);
                this.gameObject.GetComponent<UnityEngine.Animation>()[openAnimation.name].time = openAnimation.length;
			}
		}

		if (tooledObject != null && tooled)
		{
			if (intactObject != null) {
				intactObject.SetActive (false);
			}
            if (GetComponent<MeshRenderer>() != null)
            {
                GetComponent<MeshRenderer>().enabled = false;
            }
            tooledObject.SetActive (true);
		}

		// This runs after the tooled step, so a door that is both broken and tooled shows
		// brokenObject as well as tooledObject.
		if (brokenObject != null && broken) {
			if (intactObject != null) {
				intactObject.SetActive (false);
			}
			if (GetComponent<MeshRenderer>() != null)
			{
				GetComponent<MeshRenderer>().enabled = false;
			}
			brokenObject.SetActive (true);
		}

		if (doorLockType == DoorLockTypes.WoodenFence && broken) {
			foreach (MeshRenderer mr in this.GetComponentsInChildren<MeshRenderer>()) {
				mr.enabled = false;
			}
			boxCollider.enabled = false;

		}
    }


    /// <summary>
    /// Sent by HackableHintedObject.ResetHacked. It locks the door again but does not close it.
    /// </summary>
    public void Unhacked()
    {
        locked = true;
    }

    /// <summary>
    /// Unlocks for a moment so ToggleOpen takes the plain open or close branch, then locks again.
    /// The door ends up locked even if ToggleOpen returned early because an animation was playing.
    /// </summary>
    public void ToggleOpenRemote()
    {
        locked = false;
        ToggleOpen(false, false, false);
        locked = true;
    }

    /// <summary>
    /// Sent by HackableHintedObject.OnHacked.
    /// </summary>
    public void Hacked()
    {
        
        locked = false;
        if (openOnHacked)
        {
            if (!opened)
            {
                ToggleOpen(false, false, false);
            }
        }
    }


    /// <summary>
    /// Set when a slow open starts. Update spawns the default quiet sound once, if the 0.5 s window
    /// ends while slow opening is still active.
    /// </summary>
    private bool playQuietSound;

    /// <summary>
    /// The open or close sound spawned most recently. MuteSound and slow opening change its volume.
    /// </summary>
    private GameObject particleSound;

    public void MuteSound()
    {
        if (particleSound != null)
        {
            particleSound.GetComponent<AudioSourceController>().baseVolume = 0;
        }
    }

    void Update()
    {
        // Any occupied waypoint pushes the deadline one second ahead. For example, if the last
        // human leaves at t = 10, the door closes on the first frame after t = 11. The door
        // toggles as an NPC, so the lock is ignored and the sound cannot alert humans.
        if (openWhenHumanOnSubWaypoints.Count>0)
        {
            foreach (HouseSubWaypoint hsw in openWhenHumanOnSubWaypoints)
            {
                if (hsw.currentHumanAi != null)
                {
                    stayOpenByHumanTime = Time.time + 1;
                    closeAfterStayOpen = true;
                }
            }
            if (stayOpenByHumanTime >Time.time && !opened)
            {
                ToggleOpen(true, false);
            }
            if (stayOpenByHumanTime< Time.time && opened && closeAfterStayOpen)
            {
                closeAfterStayOpen = false;
                ToggleOpen(true, false);
            }
            if (animator != null)
            {
                animator.SetBool("openDoor", opened);
            }
        }

        isChangingState = false;

        if (animator != null)
        {
        }
        else
        {
            if (anim != null && anim.isPlaying)
            {
                isChangingState = true;
            }
        }
        // Within the 0.5 s window, holding FunctionE plays both clips at 0.3 speed, mutes the
        // sound and keeps the player's slowOpenTime 0.4 s ahead. Releasing the button goes back to
        // normal speed and volume and ends slow mode.
        if (isOpeningSlowly)
        {
            if (animator != null)
            {
            }
            else
            {
                if (slowlyTime > Time.time)
                {
                if (GameController.player.GetButton("FunctionE"))
                {
                        this.gameObject.GetComponent<UnityEngine.Animation>()[openAnimation.name].speed = 0.3f;
                        this.gameObject.GetComponent<UnityEngine.Animation>()[closeAnimation.name].speed = 0.3f;



                        if (particleSound != null)
                        {
                            particleSound.GetComponent<AudioSourceController>().baseVolume = 0;
                        }
                        PlayerController.instance.slowOpenTime = Time.time + 0.4f;
                    
                }
                    else
                    {
                        this.gameObject.GetComponent<UnityEngine.Animation>()[openAnimation.name].speed = 1f;
                        this.gameObject.GetComponent<UnityEngine.Animation>()[closeAnimation.name].speed = 1f;


                        if (particleSound != null)
                        {
                            particleSound.GetComponent<AudioSourceController>().baseVolume = 1;
                        }
                        isOpeningSlowly = false;
                        PlayerController.instance.slowOpenTime = 0;
                    }
                }
                else
                {

                    if (playQuietSound)
                    {
                        playQuietSound = false;
                        Instantiate(GameController.instance.defaultQuietSound, particleSpot.transform.position, particleSpot.transform.rotation);
                    }
                }
            }
        }


        // The hint marker is destroyed once its doable hint is done.
        if (hintObject!=null)
        {

        if (houseHintAsset != null)
        {
            if (houseHintAsset.isDoable && houseHintAsset.isDone)
            {
                    Destroy(hintObject);
            }
        }
    }

		
		if (disableColliderOnBroken) {
			if (broken) {
				boxCollider.enabled = false;
			}
		}


		// When the minigame finishes, the door unlocks and switches to its tooled visuals. Because
		// lockMinigame is kept, this runs again every frame after that. The cut alarm sounds only
		// on the frame the window is still locked.
		if (lockMinigame != null) {
			if (lockMinigame.currentState == MiniGameController.State.isDone) {
                if (locked && doorLockType==DoorLockTypes.Window)
                {
                    if (windowHasCutAlarm)
                    {
                        Instantiate(GameController.instance.windowCutAlarmSound, transform.position, transform.rotation);
                    }
                }
				locked = false;
				if (tooledObject != null)
				{
					if (intactObject != null) {
						intactObject.SetActive (false);
					}
					if (GetComponent<MeshRenderer>() != null)
					{
						GetComponent<MeshRenderer>().enabled = false;
					}
					tooledObject.SetActive (true);
				}
				tooled = true;

			}
		}

        // Turns the collider back on after the delay set by ToggleOpenCollider. Fences are
        // skipped.
        if (boxCollider != null)
        {
            if (!boxCollider.enabled)
            {
                if (reactivateColliderTime<Time.time)
                {
                    if (doorLockType != DoorLockTypes.WoodenFence)
                    {
                        boxCollider.enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Windows ignore this. When opening, the collider is off for one second. The toggle runs as an
    /// NPC with closeLater set, so a locked door opens anyway and closes again on its own after
    /// closeLaterTime.
    /// </summary>
    public void ToggleOpenCollider()
    {
        if (doorLockType == DoorLockTypes.Window)
        {
            return;
        }
        if (opened)
        {
            
        }
        else
        {
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }
            reactivateColliderTime = Time.time + 1;
        }
        ToggleOpen(true, true);
    }

    /// <summary>
    /// The player's entry point. It allows a slow open, unless an enabled car alarm takes the
    /// interaction.
    /// </summary>
    public void ToggleOpen()
    {
        if (carAlarm!=null)
        {
            if (carAlarm.isEnabled)
            {
                carAlarm.StartAlarm();
                return;
            }
        }
        ToggleOpen(false, false, true);
    }
   
    /// <summary>
    /// Runs through Invoke. It closes the door regardless of the lock and skips the
    /// animation-playing check, and its sound can never alert humans.
    /// </summary>
    private void CloseLater()
    {
        opened = false;
        if (animator != null)
        {
            animator.SetBool("openDoor", false);
        }
        else
        {
            this.gameObject.GetComponent<UnityEngine.Animation>().Play(closeAnimation.name);
        }

        if (playSound)
        {
                if (customCloseSound != null)
                {
                    particleSound = Instantiate(customCloseSound, particleSpot.transform.position, particleSpot.transform.rotation);
                    particleSound.GetComponent<AudioSourceController>().canAlertHumans = false;
                }
                else
                {
                    particleSound = Instantiate(GameController.instance.defaultDoorCloseSound, particleSpot.transform.position, particleSpot.transform.rotation);
                    particleSound.GetComponent<AudioSourceController>().canAlertHumans = false;
                }
        }
    }

    public void ForceClose()
    {
        CloseLater();
    }

    /// <summary>
    /// isNPC skips the lock check, leaves locked unchanged and stops the spawned sound from
    /// alerting humans. closeLater schedules an automatic close when the door is still locked after
    /// opening. allowSlowOpen turns on held-button slow opening.
    /// </summary>
    public void ToggleOpen(bool isNPC, bool closeLater, bool allowSlowOpen = false)
    {
        // Toggles are ignored while a transition or clip is still running, so the state cannot
        // flip halfway through an animation.
        if (animator != null)
        {
            if (animator.IsInTransition(0))
            {
                return;
            }
        }
        else
        {
            if (this.gameObject.GetComponent<Animation>().isPlaying)
            {
                return;
            }

            // Resets to normal speed, in case an earlier slow open left the clips at 0.3.
            this.gameObject.GetComponent<UnityEngine.Animation>()[openAnimation.name].speed = 1f;
            this.gameObject.GetComponent<UnityEngine.Animation>()[closeAnimation.name].speed = 1f;
        }

        if (!allowQuietOpenDoor)
        {
            allowSlowOpen = false;
        }
        isOpeningSlowly = allowSlowOpen;
        if (isOpeningSlowly)
        {
            playQuietSound = true;
            slowlyTime = Time.time+ 0.5f;
        }

        // The door can toggle when it is unlocked, when it is a window during WeatherController's
        // window time, or when an NPC is acting.
        if (!locked || (doorLockType == DoorLockTypes.Window && WeatherController.instance.insideTimeForWindows>Time.time) || isNPC)
        {
            if (opened)
            {
                if (playSound)
                {

                        if (customCloseSound != null)
                        {
                            particleSound = Instantiate(customCloseSound, particleSpot.transform.position, particleSpot.transform.rotation);

                            if (isNPC)
                            {
                                particleSound.GetComponent<AudioSourceController>().canAlertHumans = false;
                            }
                        }
                        else
                        {
                            particleSound = Instantiate(GameController.instance.defaultDoorCloseSound, particleSpot.transform.position, particleSpot.transform.rotation);
                            if (isNPC)
                            {
                                particleSound.GetComponent<AudioSourceController>().canAlertHumans = false;
                            }
                        }
                }
                    
                opened = false;
                // Cancels any pending automatic close, so it cannot close the door again later.
                CancelInvoke("CloseLater");
                if (animator != null)
                {
                    animator.SetBool("openDoor", false);
                }
                else
                {

                    this.gameObject.GetComponent<UnityEngine.Animation>().Rewind();
                    this.gameObject.GetComponent<UnityEngine.Animation>().Play(closeAnimation.name);
                }

            }
            else
            {
                if (!opened)
                {
                    opened = true;

                    // A player opening the door also clears locked. So only NPC opens can reach
                    // the closeLater check below with locked still set.
                    if (!isNPC)
                    {
                        locked = false;
                    }

                    if (playSound)
                    {

                    
                        if (customOpenSound != null)
                        {
                            particleSound = Instantiate(customOpenSound, particleSpot.transform.position, particleSpot.transform.rotation);
                            if (isNPC)
                            {
                                particleSound.GetComponent<AudioSourceController>().canAlertHumans = false;
                            }
                        }
                        else
                        {
                            
                        particleSound = Instantiate(GameController.instance.defaultDoorOpenSound, particleSpot.transform.position, particleSpot.transform.rotation);
                            if (isNPC)
                            {
                                particleSound.GetComponent<AudioSourceController>().canAlertHumans = false;
                            }
                        }

                    }

                    // Opening a safe by hand completes its doable hint. The done HUD is not shown.
                    if (doorLockType==DoorLockTypes.Safe && !isNPC)
                    {
                        if (houseHintAsset != null)
                        {
                            if (houseHintAsset.isDoable && !houseHintAsset.isDone)
                            {
                                houseHintAsset.SetToDone();
                            }
                        }
                    }

                    if (closeLater && locked)
                    {
                        // For example, with closeLaterTime 0 the door closes again 1 s after an
                        // NPC opens it.
                        if (closeLaterTime == 0)
                        {
                            closeLaterTime = 1;
                        }
                        Invoke("CloseLater", closeLaterTime);
                    }
                    if (animator != null)
                    {
                        animator.SetBool("openDoor", true);
                    }
                    else
                    {
                        this.gameObject.GetComponent<Animation>().Rewind();
                        this.gameObject.GetComponent<UnityEngine.Animation>().Play(openAnimation.name);
                    }
                }

                
            }
           
        }
        else
        {
            
            // A carried key unlocks the door, and the recursive call then takes the open branch.
            if (keyItem != null && PlayerInventory.instance.GetAmountOf(keyItem) > 0)
            {
                locked = false;
                ToggleOpen(false, false, true);
                return;
            }

            // Without the required item or a learned skill, nothing happens and no feedback is
            // given.
            if (requiredItem != null && PlayerInventory.instance.GetAmountOf(requiredItem)<=0)
            {
                return;
            }

            if (requiredSkill!=null && !requiredSkill.isLearned)
            {
                return;
            }

            if (keyItem != null && PlayerInventory.instance.GetAmountOf(keyItem) > 0)
            {
                return;
            }
            

            // Each lock type starts its own minigame only when the matching tool is in the
            // inventory; Safe and ElectricDoor need no tool. The skill's hardness 0, 1 or 2 sets
            // easy, medium or hard, and any other value keeps the minigame's default difficulty.
            if (doorLockType == DoorLockTypes.HardKey && PlayerInventory.instance.GetAmountOf(MinigamesContainer.instance.GetMinigameTypePrefab(MinigamesContainer.MinigameTypes.LockHard).lockpickTool)>0)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.LockHard);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                }

                if (requiredSkill != null)
                {
                    if (requiredSkill.minigameHardness == 0)
                    {
                        startedMinigame.currentDifficulty = MiniGameController.Difficulty.easy;
                    }
                    if (requiredSkill.minigameHardness == 1)
                    {
                        startedMinigame.currentDifficulty = MiniGameController.Difficulty.medium;
                    }
                    if (requiredSkill.minigameHardness == 2)
                    {
                        startedMinigame.currentDifficulty = MiniGameController.Difficulty.hard;
                    }
                }


            }
            if (doorLockType == DoorLockTypes.Window && PlayerInventory.instance.GetAmountOf(MinigamesContainer.instance.GetMinigameTypePrefab(MinigamesContainer.MinigameTypes.GlassKnife).lockpickTool)>0)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.GlassKnife);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                }
            }
            if (doorLockType == DoorLockTypes.Safe)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.Safe);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                }
            }
            if (doorLockType == DoorLockTypes.CarLockKey && PlayerInventory.instance.GetAmountOf(MinigamesContainer.instance.GetMinigameTypePrefab(MinigamesContainer.MinigameTypes.CarLockKey).lockpickTool)>0)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.CarLockKey);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                    // The car minigame needs this door's visual prefab.
                    startedMinigame.GetComponent<CarLaserTrackKeyMinigameController>().visualPrefab = minigameVisualPrefab;
                }
            }
            if (doorLockType == DoorLockTypes.AdvancedKey && PlayerInventory.instance.GetAmountOf(GameController.instance.advancedLockpickAsset)>0)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.AdvancedLock);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                }
            }
            if (doorLockType == DoorLockTypes.SimpleKey && PlayerInventory.instance.GetAmountOf(GameController.instance.lockpickSimpleAsset)>0)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.LockSimple);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                }
            }

            if (doorLockType == DoorLockTypes.ElectricDoor)
            {
                MiniGameController startedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.Hacking);
                if (startedMinigame != null)
                {
                    lockMinigame = startedMinigame;
                }
                // Sets the hacking minigame's parameter to 1, the same value HackableHintedObject
                // passes.
                startedMinigame.minigameParameter = 1;
            }
        }

    }

}
