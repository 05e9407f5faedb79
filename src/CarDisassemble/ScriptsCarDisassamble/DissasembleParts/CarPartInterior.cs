/*
 * Interior piece that plays its open or close clip on each click unless locked. It clears
 * isSelected every LateUpdate, so it stays selected only on frames where something sets it again.
 */
using UnityEngine;

public class CarPartInterior : HighlightedObject
{
	[SerializeField]
	private AnimationClip openAnimation;

	[SerializeField]
	private AnimationClip closeAnimation;

	public override void OnClick(params Vector3[] allVectors3)
	{
		ToggleOpen();
	}

	private void ToggleOpen()
	{
		Debug.Log("OnClick");
		if (locked)
		{
			return;
		}
		if (opened)
		{
			opened = false;
			// Needs an Animation component that holds both clips.
			gameObject.GetComponent<Animation>().Play(closeAnimation.name);
		}
		else if (!opened)
		{
			opened = true;
			gameObject.GetComponent<Animation>().Play(openAnimation.name);
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	private void LateUpdate()
	{
		isSelected = false;
	}
}
