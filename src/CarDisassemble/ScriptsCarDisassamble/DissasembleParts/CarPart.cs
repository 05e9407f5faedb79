/*
 * Drives one removable car part or screw in the disassembly minigame. Each Update runs the base
 * highlight logic and then this class's HighlightSystem. While the part is selected,
 * HighlightSystem flags every unremoved part in requiredCarPartsToRemove as required for 0.1 s. A
 * part inside its required window glows red until the window passes, then gets its favourite glow
 * back. UnscrewScrew and UseTongs drain currentScrewHp while scrubbing a frozen animation, and at
 * zero call RemovePart, which records the part outside jewelery minigames and deactivates it.
 */
using System.Collections.Generic;
using HighlightingSystem;
using UnityEngine;

public class CarPart : HighlightedObject
{
	public enum PartOfCar
	{
		silnik,
		podwozie,
		kolo1,
		kolo2,
		kolo3,
		kolo4
	}

	[HideInInspector]
	public bool screwIsRemoved;

	[HideInInspector]
	public bool isReqired;

	public Transform fixedPositionToGo;

	public PartOfCar partOfCar;

	/// <summary>
	/// StartHighlight shows green only when every part here has isRemoved; while this part is
	/// selected each unremoved one is flagged as required.
	/// </summary>
	public List<CarPart> requiredCarPartsToRemove;

	public bool isRemoved;

	public AnimationClip tongsAnimationClip;

	public float distanceFromCam = 0.4f;

	[SerializeField]
	public CarPartConfig carPartAsset;

	[SerializeField]
	private float screwMaxHp = 400f;

	[SerializeField]
	public List<CarPart> screws;

	[SerializeField]
	public bool gotScrews;

	[SerializeField]
	public bool isScrew;

	[SerializeField]
	public bool gotTongs;

	[SerializeField]
	private Animation animationSruba;

	[SerializeField]
	private Animation animationTongs;

	private MeshRenderer meshR;

	private float currentScrewHp;

	/// <summary>
	/// Time.time up to which the part counts as required; it starts at 0, so no part is required
	/// until SetAsRequired runs.
	/// </summary>
	private float timeForReq;

	/// <summary>
	/// Lets the red emission be applied once per required window and lets the restore branch run
	/// once when the window ends.
	/// </summary>
	private bool requiredGlowOn;

	/// <summary>
	/// Fraction of hp left, e.g. 100 of 400 gives 0.25.
	/// </summary>
	public float healthAsPercentage => currentScrewHp / screwMaxHp;

	public List<CarPart> GetCarPartsToRemove()
	{
		return requiredCarPartsToRemove;
	}

	public void SetAsRequired()
	{
		SetAsRequired(0.5f);
	}

	/// <summary>
	/// Sets the window from now rather than adding to it, so a part stays required only while calls
	/// keep coming; at Time.time 5 with 0.1 it lasts until 5.1.
	/// </summary>
	public void SetAsRequired(float duration)
	{
		timeForReq = Time.time + duration;
	}

	protected override void Update()
	{
		base.Update();
		HighlightSystem();
		// A screw's BoxCollider is enabled only on frames where isSelected is true.
		if (isScrew)
		{
			if (isSelected)
			{
				GetComponent<BoxCollider>().enabled = true;
				return;
			}
			GetComponent<BoxCollider>().enabled = false;
		}
	}

	protected override void Start()
	{
		base.Start();
		meshR = GetComponent<MeshRenderer>();
		currentScrewHp = screwMaxHp;
		// Emission starts black, so no glow shows until PrepareFav or the required window sets
		// one.
		if (meshR != null)
		{
			meshR.material.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		}
		if (isScrew)
		{
			gameObject.layer = 14;
		}
	}

	/// <summary>
	/// Gives the part a green emission when its config is in the favourites for the minigame's car
	/// asset name, and black otherwise; carDis must not be null.
	/// </summary>
	public void PrepareFav(CarDisasembleMiniGameController carDis)
	{
		if (meshR != null)
		{
			if (carPartAsset != null && GameController.instance.CheckIfItemInFav(carPartAsset, carDis.stealableCarAsset.name))
			{
				meshR.material.EnableKeyword("_EMISSION");
				meshR.material.SetColor("_EmissionColor", new Color(0f, 0.5f, 0f));
			}
			else
			{
				meshR.material.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
			}
		}
	}

	public void DisableFav()
	{
		if (meshR != null)
		{
			meshR.material.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
		}
	}

	public void RemovePart()
	{
		// Recording is skipped when there is no config or the current minigame is a jewelery one;
		// the part is still marked removed and deactivated.
		if (carPartAsset != null && !MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().isJeweleryMinigame)
		{
			// A random number plus a suffix, e.g. "1234567 carPart", used as the id for both the
			// storage entry and the save report.
			string itemId = Random.Range(0, 9999999) + " carPart";
			if (carPartAsset.isGoingToStorage)
			{
				CarsDisassembleController.instance.storageForParts.AddItem(carPartAsset, 100f, itemId, MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().stealableCarAsset.name);
				SaveController.RaportBoughtObjectForSave(itemId, carPartAsset, MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().stealableCarAsset.name);
			}
			// Requires a UniqueId component on the part.
			CarsDisassembleController.instance.AddRemovedPart(carPartAsset, GetComponent<UniqueId>().uniqueId);
			carPartAsset.SetIsRemoved(boolToSet: true);
		}
		isRemoved = true;
		gameObject.SetActive(false);
	}

	public void RemovePartByLoad()
	{
		// Restores the removed state without adding to storage or the controller; carPartAsset
		// must be set.
		isRemoved = true;
		carPartAsset.SetIsRemoved(boolToSet: true);
		gameObject.SetActive(false);
	}

	public void ResetScrew()
	{
		gameObject.SetActive(true);
		screwIsRemoved = false;
		animationSruba.Rewind();
		currentScrewHp = screwMaxHp;
		// Rewinds to 0.01 s, and the 0.01 damage call then replays the frozen clip at that frame.
		// Hp ends at screwMaxHp minus 0.01, and the HUD percent computes as 0.
		animationSruba["Unscrew"].time = 0.01f;
		UnscrewScrew(0.01f);
	}

	public void ResetTongs()
	{
		// Removed parts stay hidden. Unlike ResetScrew, this does not call UseTongs, so the clip
		// is not played again.
		if (!isRemoved)
		{
			gameObject.SetActive(true);
			screwIsRemoved = false;
			animationTongs.Rewind();
			currentScrewHp = screwMaxHp;
			if (tongsAnimationClip != null)
				animationTongs[tongsAnimationClip.name].time = 0.01f;
		}
	}

	public void UnscrewScrew(float damageToDeal)
	{
		// Percent comes from the hp before this hit, e.g. 300 of 400 gives 25.
		DetachingPartHud.percent = 100 - Mathf.RoundToInt(currentScrewHp / screwMaxHp * 100f);
		// Decided before clamping, so any hit that reaches or passes zero detaches the part.
		bool isDetached = currentScrewHp - damageToDeal <= 0f;
		currentScrewHp = Mathf.Clamp(currentScrewHp - damageToDeal, 0f, screwMaxHp);
		if (animationSruba != null)
		{
			// Speed 0 freezes the clip, so damage scrubs it: with damage 50 and a 2 s clip, time
			// moves 50 / 200 = 0.25 s.
			animationSruba["Unscrew"].time += damageToDeal / (animationSruba["Unscrew"].length * 100f);
			animationSruba["Unscrew"].speed = 0f;
			animationSruba.Play("Unscrew");
		}
		if (isDetached)
		{
			screwIsRemoved = true;
			currentScrewHp = Mathf.Clamp(currentScrewHp - damageToDeal, 0f, screwMaxHp);
			RemovePart();
			// The HUD is reset after removal so the next part starts from 0.
			DetachingPartHud.percent = 0;
		}
	}

	public void UseTongs(float damageToDeal)
	{
		DetachingPartHud.percent = 100 - Mathf.RoundToInt(currentScrewHp / screwMaxHp * 100f);
		bool isDetached = currentScrewHp - damageToDeal <= 0f;
		currentScrewHp = Mathf.Clamp(currentScrewHp - damageToDeal, 0f, screwMaxHp);
		if (tongsAnimationClip != null)
		{
			// Same scrubbing as in UnscrewScrew, on the clip named by tongsAnimationClip.
			animationTongs[tongsAnimationClip.name].time += damageToDeal / (animationTongs[tongsAnimationClip.name].length * 100f);
			animationTongs[tongsAnimationClip.name].speed = 0f;
			animationTongs.Play(tongsAnimationClip.name);
		}
		if (isDetached)
		{
			if (animationTongs != null && tongsAnimationClip != null)
			{
				// Snaps the clip to its last frame on detach.
				animationTongs[tongsAnimationClip.name].time = tongsAnimationClip.length;
			}
			screwIsRemoved = true;
			currentScrewHp = Mathf.Clamp(currentScrewHp - damageToDeal, 0f, screwMaxHp);
			RemovePart();
			DetachingPartHud.percent = 0;
		}
	}

	public new void StopHighlight()
	{
		// CarPart's own HighlightSystem calls this version, which hides the base method with new.
		highlighter.ConstantOff(0.1f);
	}

	public override void StartHighlight()
	{
		// Stays true for an empty list, so a part with no prerequisites highlights green; any
		// unremoved prerequisite switches the colour to red-pink.
		bool allRequiredRemoved = true;
		foreach (CarPart item in GetCarPartsToRemove())
		{
			if (!item.isRemoved)
			{
				allRequiredRemoved = false;
			}
		}
		if (allRequiredRemoved)
		{
			highlighter.ConstantOn(new Color(0f, 1f, 0.5f), 0.1f);
		}
		else
		{
			highlighter.ConstantOn(new Color(1f, 0.5f, 0.5f), 0.1f);
		}
	}

	public void StartHighlightRed()
	{
		if (Time.time < timeForReq)
		{
			// Layer 18 applies only while the window is open; HighlightSystem sets layer 0 when it
			// ends.
			gameObject.layer = 18;
		}
	}

	private void HighlightSystem()
	{
		if (isSelected)
		{
			// highlightOn is shared with the base HighlightSystem, which runs first from
			// base.Update.
			foreach (CarPart item in GetCarPartsToRemove())
			{
				if (!item.isRemoved)
				{
					item.SetAsRequired(0.1f);
				}
			}
			if (!highlightOn)
			{
				StartHighlight();
				highlightOn = true;
			}
		}
		else if (highlightOn)
		{
			StopHighlight();
			highlightOn = false;
		}
		if (timeForReq > Time.time)
		{
			if (!requiredGlowOn)
			{
				if (meshR != null)
				{
					meshR.material.EnableKeyword("_EMISSION");
					meshR.material.SetColor("_EmissionColor", new Color(1f, 0f, 0f));
				}
				requiredGlowOn = true;
			}
			isReqired = true;
			StartHighlightRed();
		}
		// Runs once when the window lapses. It sets layer 0, clears the flag and restores
		// favourite green or black emission. It also sets highlightOn false, so a part that is
		// still selected calls StartHighlight again on the next frame.
		if (Time.time > timeForReq && requiredGlowOn)
		{
			gameObject.layer = 0;
			isReqired = false;
			if (meshR != null)
			{
				if (MinigamesContainer.instance.currentMinigame != null && !MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().isJeweleryMinigame && GameController.instance.CheckIfItemInFav(carPartAsset, MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController>().stealableCarAsset.name))
				{
					meshR.material.EnableKeyword("_EMISSION");
					meshR.material.SetColor("_EmissionColor", new Color(0f, 0.5f, 0f));
				}
				else
				{
					meshR.material.SetColor("_EmissionColor", new Color(0f, 0f, 0f));
				}
			}
			highlightOn = false;
			requiredGlowOn = false;
		}
	}
}
