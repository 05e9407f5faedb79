/*
 * Outlines a house resident so the player can spot them. Each frame the marked flag follows
 * whether the resident's house has the current hour recorded as known, which SetMarked writes. The
 * outline switches only when its state changes, and a change in the AI's alert state forces it off
 * so it restarts in the matching colour.
 */
using UnityEngine;

public class HumanObject : MonoBehaviour
{
	protected HighlightingSystem.Highlighter highlighter;

	private bool highlightOn;

	private float minimumHighlightDistance = 4f;

	private float minimumHighlightDistancePolice = 24f;

	public bool isMarked;

	private HumanAIObject humanAi;

	private bool wasAlerted;

	private void Start()
	{
		humanAi = base.transform.parent.GetComponent<HumanAIObject>();
		base.gameObject.AddComponent<HighlightingSystem.Highlighter>();
		highlighter = GetComponent<HighlightingSystem.Highlighter>();
	}

	private void OnEnable()
	{
		highlightOn = false;
	}

	public void SetMarked()
	{
		if (!isMarked)
		{
			GetComponentInParent<HumanAIObject>().parentHouse.houseAsset.SetTimeSectionKnown(WeatherController.hours);
			RequestDoneHud.instance.ShowDoneTenant();
			isMarked = true;
		}
	}

	private void Update()
	{
		// Marking mirrors the house's record for the current hour. Only non-police residents are
		// marked here, but any resident with a house is unmarked when that hour is unknown.
		if (humanAi && !humanAi.isPolice && humanAi.parentHouse && humanAi.parentHouse.houseAsset.IsTimeSectionKnown(WeatherController.hours))
		{
			isMarked = true;
		}
		if (humanAi && humanAi.parentHouse && !humanAi.parentHouse.houseAsset.IsTimeSectionKnown(WeatherController.hours))
		{
			isMarked = false;
		}
		// The outline shows outside hard mode when the player crouches within 4 m. It also shows
		// when the resident is marked and either belongs to the player's closest house or, with no
		// closest house, is within 15 m.
		if (!GameController.hardmode && (Mathf.Abs((PlayerController.instance.GetPlayerPosition() - base.transform.position).magnitude) < minimumHighlightDistance && vp_ThiefInput.crouching || (isMarked && (humanAi.parentHouse == PlayerController.instance.closestHouse || PlayerController.instance.closestHouse == null && Vector3.Distance(PlayerController.instance.GetPlayerPosition(), base.transform.position) < 15f))))
		{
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
		// Turning it off on either alert transition lets the next frame restart it with orange for
		// alerted or white for calm.
		if (humanAi.isAlerted && !wasAlerted)
		{
			wasAlerted = true;
			StopHighlight();
			highlightOn = false;
		}
		if (!humanAi.isAlerted && wasAlerted)
		{
			wasAlerted = false;
			StopHighlight();
			highlightOn = false;
		}
	}

	public void StopHighlight()
	{
		highlighter.ConstantOff(0.25f);
	}

	public void StartHighlight()
	{
		if (humanAi.isAlerted)
		{
			highlighter.ConstantOn(new Color(1f, 0.4f, 0f), 0.25f);
		}
		else
		{
			highlighter.ConstantOn(new Color(1f, 1f, 1f), 0.25f);
		}
	}
}
