/*
 * An item that lights its screen by setting the material's emission colour when turned on, then
 * switches it off three seconds later in LateUpdate. Once taken it counts as unplugged, can no
 * longer be turned on, and also disables any attached radio.
 */
using UnityEngine;

public class TvItemObject : ItemObject
{
	public MeshRenderer meshRendererForTv;

	private float autoTurnOffTime;

	private bool unplugged;

	private bool tvIsOn;

	public void TurnOn()
	{
		// Turns on only while the rigidbody is kinematic and the item has not been taken.
		if (!base.GetComponent<Rigidbody>().isKinematic || this.unplugged)
			return;
		
		// Each call pushes the switch-off time three seconds past now, so repeated calls keep the
		// screen lit.
		this.autoTurnOffTime = Time.time + 3f;
		this.tvIsOn = true;
		this.meshRendererForTv.material.SetColor("_EmissionColor", new Color(1f, 1f, 1f));
	}

	public void TurnOff()
	{
		this.tvIsOn = false;
		this.meshRendererForTv.material.SetColor("_EmissionColor", new Color(0f, 0f, 0));
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		if (this.tvIsOn && autoTurnOffTime < Time.time)
		{
			this.TurnOff();
		}
	}

	public override void OnTaken()
	{
		base.OnTaken();
		this.unplugged = true;

		if(base.GetComponent<RadioController>() != null)
		{
			base.GetComponent<RadioController>().DisableRadioStation();
			base.GetComponent<RadioController>().unplugged = true;
		}

		this.TurnOff();
	}
}
