/*
 * Plays an AudioSource either by toggling or in bursts, where each TurnOnTime call keeps it
 * playing for 3 more seconds. Update stops the source once that deadline passes.
 */
using UnityEngine;

public class RadioController : MonoBehaviour
{
	public AudioSource audioSource;

	public bool unplugged;

	private float autoTurnOffTime;

	public void TurnOnTime()
	{
		if (this.unplugged)
			return;

		// Repeated calls push the deadline forward, so the radio stops 3 s after the last call.
		this.autoTurnOffTime = Time.time + 3f;
		if (!this.audioSource.isPlaying)
			this.audioSource.Play();
	}

	public void ToggleRadio()
	{
		if (this.audioSource.isPlaying)
			this.DisableRadioStation();
		else
			this.audioSource.Play();
	}

	public void DisableRadioStation()
	{
		// A value of 0 means no deadline, so Update leaves a toggled-on radio playing.
		this.autoTurnOffTime = 0f;
		this.audioSource.Stop();
	}

	private void Update()
	{
		if (this.autoTurnOffTime > 0f && this.autoTurnOffTime < Time.time)
		{
			this.DisableRadioStation();
		}
	}
}
