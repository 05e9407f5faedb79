using UnityEngine;

public class CarPartInterior : HighlightedObject
{
	[SerializeField]
	private AnimationClip openAnimation;

	[SerializeField]
	private AnimationClip closeAnimation;

	public override void OnClick(params Vector3[] allVectors3)
	{
		ToogleOpen();
	}

	private void ToogleOpen()
	{
		Debug.Log((object)"OnClick");
		if (locked)
		{
			return;
		}
		if (opened)
		{
			opened = false;
			((Component)this).gameObject.GetComponent<Animation>().Play(((Object)closeAnimation).name);
		}
		else if (!opened)
		{
			opened = true;
			((Component)this).gameObject.GetComponent<Animation>().Play(((Object)openAnimation).name);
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
