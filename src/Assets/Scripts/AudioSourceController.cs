/*
 * Drives one AudioSource per object. At setup it picks a random clip. Each frame it recomputes the
 * volume from baseVolume, a volume setting for the sound's category and the game state, and it can
 * alert nearby humans once. Setup runs in Awake, or in the first LateUpdate when
 * waitUntilLateUpdate is set, and AudioUpdate does nothing until setup has run. The static fields
 * are shared by every instance, so limited sources throttle one another. Suspense and sneak music
 * fade baseVolume in and out from police and trespass state read off PlayerController.
 */
using System;
using UnityEngine;

public class AudioSourceController : MonoBehaviour
{
	[Serializable]
	public class MusicTrack
	{
		public AudioSource source;

		public AudioClip clip;

		public float duration;

		public float startTime;
	}

	public bool isSourceEnabled = true;

	/// <summary>
	/// Delay in seconds before the chosen clip starts; values of 0.1 or less play at once.
	/// </summary>
	public float waitBeforePlayTime;

	/// <summary>
	/// Seconds counted from Start before the one-time alert in Update may fire.
	/// </summary>
	public float canAlertHumansDelayTime = 0.1f;

	public float soundStrength = 50f;

	public float alertAmount = 50f;

	/// <summary>
	/// When set, this source adds to numberOfSpawned and is throttled through nextSamplePlayTime.
	/// </summary>
	public bool isLimitedNumberOfSamples;

	public bool isGlass;

	/// <summary>
	/// When set, baseVolume starts at 1 instead of the volume authored on the AudioSource.
	/// </summary>
	public bool ignoreBaseVolume = true;

	public bool canAlertHumans;

	public bool canAlertUsePlayerPosition;

	public bool humansWillCallPolice;

	/// <summary>
	/// Initialize adds a random offset in plus or minus randomPitch, so 1 with randomPitch 0.1
	/// gives a pitch between 0.9 and 1.1.
	/// </summary>
	public float pitchModifier = 1f;

	public float randomPitch;

	/// <summary>
	/// When set, sound-category volume drops to 70% while the player is in a vehicle cockpit or a
	/// car steal minigame is running.
	/// </summary>
	public bool cockpitAffected = true;

	public bool is3d = true;

	public AudioClip[] audioClips;

	public static int numberOfSpawned = 0;

	public AudioSource audioSource;

	/// <summary>
	/// Earliest time at which another limited source may sound.
	/// </summary>
	private static float nextSamplePlayTime;

	[HideInInspector]
	public float baseVolume;

	public bool waitUntilLateUpdate = false;

	private bool initialized = false;

	private static float limitedTime = 0f;

	public bool isMusic;

	public bool isVoice;

	public bool isSuspenseMusic;

	public bool isSneakMusic;

	/// <summary>
	/// Stops the alert loop after the first human whose RaportSound returns true.
	/// </summary>
	public bool onlyOneTenant;

	private float alertHumansAtTime;

	private void Initialize()
	{
		if (isLimitedNumberOfSamples)
		{
			numberOfSpawned++;
		}
		pitchModifier += UnityEngine.Random.Range(-randomPitch, randomPitch);
		// Reuses an existing AudioSource or adds one, so the code below always has a source.
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = base.gameObject.AddComponent<AudioSource>();
		}
		if (audioClips != null && audioClips.Length > 0)
		{
			// With int bounds, Random.Range excludes the upper bound, so the index runs from 0 to
			// Length - 1.
			audioSource.clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
			audioSource.Stop();
			if (waitBeforePlayTime <= 0.1f)
			{
				audioSource.Play();
			}
			else
			{
				audioSource.PlayDelayed(waitBeforePlayTime);
			}
		}
		// Captures the authored volume before muting, so AudioUpdate can rebuild loudness from it.
		baseVolume = audioSource.volume;
		if (ignoreBaseVolume)
		{
			baseVolume = 1f;
		}
		// Muted until the first AudioUpdate sets the real volume.
		audioSource.volume = 0f;
		if (!isSourceEnabled)
		{
			audioSource.volume = 0f;
		}
		if (isLimitedNumberOfSamples)
		{
			// Sources at 5.00 and 5.05: the first sets the next slot to 5.10, the second is
			// stopped for good, and one at 5.10 plays. A silenced source doesn't move the slot.
			if (nextSamplePlayTime > Time.time)
			{
				audioSource.volume = 0f;
				audioSource.Stop();
				isSourceEnabled = false;
			}
			else
			{
				nextSamplePlayTime = Time.time + 0.1f;
			}
		}
		initialized = true;
	}

	private void OnDestroy()
	{
		if (isLimitedNumberOfSamples)
		{
			numberOfSpawned--;
		}
	}

	private void Start()
	{
		// The reverb filter is enabled only if a ray toward a point 0.2 below the current camera,
		// against the House and LocalPlayer layers, first hits a collider tagged Player.
		if (GetComponent<AudioReverbFilter>() != null)
		{
			RaycastHit hitInfo;
			if (UnityEngine.Physics.Raycast(base.transform.position, (PlayerController.instance.GetCurrentCamera().transform.position - new Vector3(0f, 0.2f, 0f) - base.transform.position).normalized, out hitInfo, 1000f, LayerMask.GetMask("House", "LocalPlayer"), QueryTriggerInteraction.Ignore) && hitInfo.collider.tag == "Player")
			{
				GetComponent<AudioReverbFilter>().enabled = true;
			}
		}
		if (canAlertHumans)
		{
			alertHumansAtTime = Time.time + canAlertHumansDelayTime;
		}
	}

	private void Awake()
	{
		if (!waitUntilLateUpdate)
		{
			Initialize();
		}
	}

	public void PlayOneTime()
	{
		audioSource.Play();
	}

	public static void PlaySound2D(AudioClip audioClip, Vector3 pos)
	{
		AudioSource.PlayClipAtPoint(audioClip, pos, GameController.instance.settingValues["soundVolume"].GetFloat());
	}

	/// <summary>
	/// Virtual so subclasses can replace the per-frame volume logic; Update calls it every frame.
	/// </summary>
	protected virtual void AudioUpdate()
	{
		if (initialized)
		{
			// Silent with no police incoming. At game over it fades by unscaled time, 0.4 to 0 in
			// 4.4 s. Otherwise it rises at 1/152 per second with 2 or more stars (0 to 0.4 in
			// about 61 s) and falls at 1/5 per second below 2.
			if (isSuspenseMusic)
			{
				if (!PlayerController.instance.isPoliceIncoming)
				{
					baseVolume = 0f;
				}
				else if (GameStatesController.state == GameStatesController.States.GameOver)
				{
					baseVolume -= Time.unscaledDeltaTime / 11f;
					if (baseVolume < 0f)
					{
						baseVolume = 0f;
					}
				}
				else
				{
					if (PlayerController.instance.isPoliceStars >= 2)
					{
						baseVolume += Time.deltaTime / 152f;
						if (baseVolume > 0.4f)
						{
							baseVolume = 0.4f;
						}
					}
					if (PlayerController.instance.isPoliceStars < 2)
					{
						baseVolume -= Time.deltaTime / 5f;
						if (baseVolume < 0f)
						{
							baseVolume = 0f;
						}
					}
				}
			}
			if (isSneakMusic)
			{
				if (GameStatesController.state == GameStatesController.States.GameOver)
				{
					baseVolume -= Time.unscaledDeltaTime / 11f;
					if (baseVolume < 0f)
					{
						baseVolume = 0f;
					}
				}
				else if (PlayerController.instance.isPoliceStars <= 1 && PlayerController.trespassingTime > Time.time && PlayerController.instance.radioNearTime < Time.time)
				{
					baseVolume += Time.deltaTime / 21f;
					if (baseVolume > 0.4f)
					{
						baseVolume = 0.4f;
					}
				}
				else
				{
					baseVolume -= Time.deltaTime / 4f;
					if (baseVolume < 0f)
					{
						baseVolume = 0f;
					}
				}
			}
			// Reapplied every frame, overriding these settings if anything else changes them.
			if (is3d)
			{
				audioSource.spatialBlend = 1f;
				audioSource.spread = 70f;
				audioSource.minDistance = 11f;
			}
			float volumeFactor = 1f;
			if (cockpitAffected && PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle.currentCamera != null && PlayerController.currentControllableVehicle.currentCamera.isInCockpit)
			{
				volumeFactor = 0.7f;
			}
			if (cockpitAffected && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() != null)
			{
				volumeFactor = 0.7f;
			}
			// Voice and music ignore volumeFactor. For other sounds, baseVolume 1, soundVolume 0.8
			// and a cockpit give 0.7 × 1 × 0.8 = 0.56.
			if (isVoice)
			{
				audioSource.volume = baseVolume * GameController.instance.settingValues["voiceVolume"].GetFloat();
			}
			else if (isMusic)
			{
				audioSource.volume = baseVolume * GameController.instance.settingValues["musicVolume"].GetFloat();
			}
			else if (LoadingController.instance.isLoading)
			{
				audioSource.volume = 0f;
			}
			else
			{
				audioSource.volume = volumeFactor * baseVolume * GameController.instance.settingValues["soundVolume"].GetFloat();
			}
			// A pitchModifier of exactly 1 leaves the source's pitch as it is.
			if (pitchModifier != 1f)
			{
				audioSource.pitch = pitchModifier;
			}
			// Final override: a disabled source or a loading screen ends the frame at volume 0,
			// whichever branch ran above.
			if (!isSourceEnabled || LoadingController.instance.isLoading)
			{
				audioSource.volume = 0f;
			}
		}
	}

	private void Update()
	{
		AudioUpdate();
		// Fires on the first frame past alertHumansAtTime with baseVolume above 0.01, then clears
		// canAlertHumans so it never repeats.
		if (canAlertHumans && alertHumansAtTime < Time.time && baseVolume > 0.01f)
		{
			foreach (HumanAIObject human in PlayerController.instance.humans)
			{
				bool heard = false;
				heard = ((!canAlertUsePlayerPosition) ? human.RaportSound(base.transform.position, soundStrength, humansWillCallPolice, alertAmount) : human.RaportSound(PlayerController.instance.GetPlayerPosition(), soundStrength, humansWillCallPolice, alertAmount));
				if (onlyOneTenant && heard)
				{
					break;
				}
			}
			if (isGlass)
			{
				foreach (SoundDetector soundDetector in PlayerController.instance.soundDetectors)
				{
					if (soundDetector != null)
					{
						soundDetector.RaportSound(base.transform.position, soundStrength);
					}
				}
			}
			canAlertHumans = false;
		}
	}

	private void LateUpdate()
	{
		// The initialized flag keeps deferred setup to a single run.
		if (waitUntilLateUpdate && !initialized)
		{
			Initialize();
		}
	}
}
