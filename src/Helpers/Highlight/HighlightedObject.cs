/*
 * Base for clickable highlighted objects. Start adds a Highlighter, and Update switches the
 * highlight on when isSelected becomes true and off when it becomes false. Subclasses override
 * StartHighlight for colour and OnClick for behaviour.
 */
using HighlightingSystem;
using UnityEngine;

public class HighlightedObject : MonoBehaviour
{
	protected Highlighter highlighter;

	protected bool highlightOn;

	public bool isSelected;

	protected bool locked;

	protected bool opened;

	private void HighlightSystem()
	{
		if (isSelected)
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
		// Forces the highlight off whenever no minigame is current, even if the object is still
		// selected.
		if (MinigamesContainer.instance.currentMinigame == null && highlightOn)
		{
			StopHighlight();
			highlightOn = false;
		}
	}

	public void StopHighlight()
	{
		highlighter.ConstantOff(0.1f);
	}

	public virtual void StartHighlight()
	{
		highlighter.ConstantOn(new Color(0f, 0.6f, 1f), 0.1f);
	}

	protected virtual void Update()
	{
		HighlightSystem();
	}

	protected virtual void Start()
	{
		gameObject.AddComponent<Highlighter>();
		highlighter = GetComponent<Highlighter>();
	}

	public virtual void OnClick(params Vector3[] allVectors3)
	{
	}
}
