using UnityEngine;

/// <summary>
/// Engine audio driven by parentVehicle.Revs and speed. It is audible only while the vehicle is
/// current or network controlled and not damaged.
/// </summary>
public class GearedEngineVehiclePart : VehiclePart {

	public enum EngineAudioOptions
	{
		Simple,              // Simple style audio
		FourChannel          // four Channel audio
	}

	public EngineAudioOptions engineSoundStyle = EngineAudioOptions.FourChannel; // Set the default audio options to be four channel
	public AudioClip lowAccelClip;                                               // Audio clip for low acceleration
	public AudioClip lowDecelClip;                                               // Audio clip for low deceleration
	public AudioClip highAccelClip;                                              // Audio clip for high acceleration
	public AudioClip highDecelClip;                                              // Audio clip for high deceleration
	public AudioClip idleClip;
	public float pitchMultiplier = 1f;                                           // Used for altering the pitch of vehicle audio.
	public float lowPitchMin = 1f;                                               // The lowest possible pitch for the low sounds
	public float lowPitchMax = 6f;                                               // The highest possible pitch for the low sounds
	public float highPitchMultiplier = 0.25f;                                   // Used for altering the pitch of high sounds.
	public float maxRolloffDistance = 500;                                       // The maximum distance where rollof starts to take place
	public float dopplerLevel = 1;                                               // The mount of doppler effect used in the audio
	public bool useDoppler = true;                                               // Toggle for using doppler
	
	private AudioSource m_LowAccel; // Source for the low acceleration sounds
	private AudioSource m_LowDecel; // Source for the low deceleration sounds
	private AudioSource m_HighAccel; // Source for the high acceleration sounds
	private AudioSource m_HighDecel; // Source for the high deceleration sounds
	private AudioSource m_idle;
	private bool m_StartedSound;                                               // flag for knowing if we have started sounds

	private float smoothAcc;
	private float accSpeed;
	private float oldRevs;


	// Setup the basic engine audio sound
	private void StartSound()
	{
		// In Simple mode only this source exists. The others stay null, and the Simple branch
		// touches only m_HighAccel.
		m_HighAccel = SetUpEngineAudioSource(highAccelClip);
		
		// if we have four channel audio setup the four audio sources
		if (engineSoundStyle == EngineAudioOptions.FourChannel)
		{
			m_LowAccel = SetUpEngineAudioSource(lowAccelClip);
			m_LowDecel = SetUpEngineAudioSource(lowDecelClip);
			m_HighDecel = SetUpEngineAudioSource (highDecelClip);

			m_idle = SetUpEngineAudioSource (idleClip);
		}
		
		// flag that we have started the sounds playing
		m_StartedSound = true;
	}
	
	
	// Stop the sound from playing
	private void StopSound()
	{
		//Destroy all audio sources on this object:
		foreach (var source in GetComponents<AudioSource>())
		{
			Destroy(source);
		}
		
		m_StartedSound = false;
	}

	protected override void SoundSetup()
	{
		if ( partSound != null )
		{

		}
	}

	protected override void SoundUpdate ()
	{
		if ( !m_StartedSound && parentVehicle != null )
		{
			StartSound();
		}

		// Edge from controlled to not controlled: plays the stop sound once.
		if ( parentVehicle != null && wasControlled && PlayerController.currentControllableVehicle != parentVehicle && !parentVehicle.isNetworkControlled )
		{
			wasControlled = false;

			if ( partStopSound != null )
			{
				AudioSourceController.PlaySound2D( partStopSound, transform.position );
			}
		}

		if ( parentVehicle != null && !wasControlled )
		{
			// Edge into control: plays the start sound and restarts the loops after 0.1 s, which
			// the shutdown block below may have stopped.
			if ( PlayerController.currentControllableVehicle == parentVehicle || parentVehicle.isNetworkControlled )
			{
				wasControlled = true;

				if ( partStartSound != null )
				{
					AudioSourceController.PlaySound2D( partStartSound, transform.position );
				}

				if ( m_idle != null )
					m_idle.PlayDelayed (0.1f);
				
				if ( m_LowAccel != null )
					m_LowAccel.PlayDelayed (0.1f);

				if ( m_HighAccel != null )
					m_HighAccel.PlayDelayed (0.1f);

				if ( m_HighDecel != null )
					m_HighDecel.PlayDelayed (0.1f);

				if ( m_LowDecel != null )
					m_LowDecel.PlayDelayed (0.1f);

			}
		}

		float enterStateMul = 1f;
		if ( PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle.currentCamera != null && PlayerController.currentControllableVehicle.currentCamera.isInCockpit )
		{
			enterStateMul = 1f;
		}

		if ( m_StartedSound && parentVehicle != null )
		{
			// ULerp is unclamped, so only the top is capped. For example, min 1, max 6 and Revs
			// 0.5 give pitch 3.5.
			float individualPitch = ULerp(lowPitchMin, lowPitchMax, parentVehicle.Revs);
			individualPitch = Mathf.Min(lowPitchMax, individualPitch);

			// set the audio ouput/pitch levels based on the current gear/inputs
			if ( engineSoundStyle == EngineAudioOptions.Simple )
			{
				m_HighAccel.pitch = individualPitch * pitchMultiplier * highPitchMultiplier;
				m_HighAccel.dopplerLevel = useDoppler?dopplerLevel:0;
				m_HighAccel.volume = enterStateMul * Mathf.Min( 1, m_HighAccel.pitch * m_HighAccel.pitch) * GameController.instance.settingValues["soundVolume"].GetFloat();

				if ( LoadingController.instance.isLoading || GameStatesController.isPaused || ( GameGuiController.instance != null && GameGuiController.instance.pauseCanvas.gameObject.activeSelf ) )
				{
					m_HighAccel.enabled = false;
				}
				else
				{
					m_HighAccel.enabled = true;
				}
			}
			else
			{
				m_LowAccel.pitch = individualPitch * pitchMultiplier;
				m_LowDecel.pitch = individualPitch * pitchMultiplier;

				m_HighAccel.pitch = individualPitch * highPitchMultiplier * pitchMultiplier;
				m_HighDecel.pitch = individualPitch * highPitchMultiplier * pitchMultiplier;

				// When Revs fall faster than 1 per second, the accelerate layer fades within 0.1
				// s. Otherwise it follows |inputY| over 0.3 s.
				if ( parentVehicle.Revs < oldRevs && Mathf.Abs ( parentVehicle.Revs - oldRevs ) > 1f * Time.deltaTime )
				{
					smoothAcc = Mathf.SmoothDamp ( smoothAcc, 0, ref accSpeed, 0.1f );
				}
				else
				{
					smoothAcc = Mathf.SmoothDamp ( smoothAcc, Mathf.Abs ( inputY ), ref accSpeed, 0.3f );
				}

				oldRevs = parentVehicle.Revs;

				float accFactor = smoothAcc;
				float decFactor = 1f - accFactor;

				// Speed 0 gives volume 0.8 and pitch 1. At 25 or more the volume floors at 0.08
				// and the pitch reaches about 1.71.
				m_idle.volume = enterStateMul * 0.8f * Mathf.Max(0.1f, 1f - Mathf.Min ( 25f, parentVehicle.speed ) / 25f ) * GameController.instance.settingValues["soundVolume"].GetFloat();
				m_idle.pitch = 1 + Mathf.Min ( 25f, parentVehicle.speed ) / 25f / 1.4f;

				// This is 0 below Revs 0.2 and 1 above 0.8, crossfading low clips into high clips.
				// Both sides then get the same ease as CurveFactor.
				float accFactor2 = Mathf.InverseLerp ( 0.2f, 0.8f, parentVehicle.Revs );
				float decFactor2 = 1f - accFactor2;
				
				accFactor2 = 1 - ( 1 - accFactor2) * (1 - accFactor2);
				decFactor2 = 1 - ( 1 - decFactor2) * (1 - decFactor2);

				accFactor = 1 - ( 1 - accFactor) * (1 - accFactor);
				decFactor = 1 - ( 1 - decFactor) * (1 - decFactor);

				// smoothAcc enters both through accFactor and directly, so accelerate volumes fall
				// off faster than decelerate ones.
				m_LowAccel.volume = enterStateMul * 1.0f * decFactor2 * accFactor * GameController.instance.settingValues["soundVolume"].GetFloat() * smoothAcc;
				m_LowDecel.volume = enterStateMul * 1.0f * decFactor2 * decFactor * GameController.instance.settingValues["soundVolume"].GetFloat();
				
				m_HighAccel.volume = enterStateMul * 0.8f * accFactor2 * accFactor * GameController.instance.settingValues["soundVolume"].GetFloat() * smoothAcc;
				m_HighDecel.volume = enterStateMul * 0.7f * accFactor2 * decFactor * GameController.instance.settingValues["soundVolume"].GetFloat();
				
				m_HighAccel.dopplerLevel = useDoppler?dopplerLevel:0;
				m_LowAccel.dopplerLevel = useDoppler?dopplerLevel:0;
				m_HighDecel.dopplerLevel = useDoppler?dopplerLevel:0;
				m_LowDecel.dopplerLevel = useDoppler?dopplerLevel:0;
			}
		}

		// When the vehicle is not driven, or is damaged, every source is muted and stopped each
		// frame. Playback resumes only on the next edge into control, so damage while driving
		// stays silent until re-entry.
		if ( !( parentVehicle != null && (PlayerController.currentControllableVehicle == parentVehicle || parentVehicle.isNetworkControlled) && parentVehicle.wasDamaged == false ) )
		{
			if ( m_HighAccel != null )
			{
				m_HighAccel.volume = 0;
				m_HighAccel.Stop ();
			}
			
			if ( m_HighDecel != null )
			{
				m_HighDecel.volume = 0;
				m_HighDecel.Stop ();
			}
			
			if ( m_LowDecel != null )
			{
				m_LowDecel.volume = 0;
				m_LowDecel.Stop ();
			}
			
			if ( m_LowAccel != null )
			{
				m_LowAccel.volume = 0;
				m_LowAccel.Stop ();
			}
			
			if ( m_idle != null )
			{
				m_idle.volume = 0;
				m_idle.Stop ();
			}
		}
	}
	
	/// <summary>
	/// Starts looping at volume 0, fully 3D. A null clip throws at clip.length.
	/// </summary>
	AudioSource SetUpEngineAudioSource(AudioClip clip)
	{
		// create the new audio source component on the game object and set up its properties
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = 0;
		source.loop = true;

		source.spatialBlend = 1f;
		source.spread = 110f;
		// start the clip from a random point
		source.time = Random.Range(0f, clip.length);
		source.Play();
		source.minDistance = 5;
		source.maxDistance =  maxRolloffDistance;
		source.dopplerLevel = 0;

		return source;
	}

	// unclamped version of Lerp, to allow value to exceed the from-to range
	private static float ULerp(float from, float to, float value)
	{
		return (1.0f - value)*from + value*to;
	}
}
