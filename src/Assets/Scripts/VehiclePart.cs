/*
 * Base behaviour for one part of a controllable vehicle, with virtual PartStart, PartUpdate and
 * PartLateUpdate hooks for subclasses. Start runs the start hook, builds a looping audio source
 * when partSound is set, tags the object "Player" and records its starting local rotation. Every
 * Update drives that sound from the parent vehicle's control state, speed and the part's input
 * fields, then runs the update hook. Every LateUpdate runs the late hook and, when rotateOnOperate
 * is set, turns the part 180 degrees about Y while the vehicle is in Operate mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePart : MonoBehaviour
{
  public enum PartSoundTypes
  {
    Engine,
    Hydraulics,
    BackingUp
  }

  public float demolishRatio = 0.5f;
  public float massBonus = 1f;
  public VehiclePartAsset partAsset;

  public bool isPuncturable;

  public bool ignoreVelocityOnDemolish;

  public bool rotateOnOperate = false;
  Vector3 startEulerAngles = Vector3.zero;

  public GameObject collisionParticle;
  public GameObject collisionGroundParticle;

  public GameObject cameraOffset;

  public PartSoundTypes soundType = PartSoundTypes.Engine;
  public AudioClip partSound;
  public AudioClip partStartSound;
  public AudioClip partStopSound;
  public AudioSourceController audioController;
  public float soundPitch = 1f;

  public float inputX;
  public float inputX2;
  public float inputY;
  public float inputY2;

  private List<Renderer> allRenderers;
  HighlightingSystem.Highlighter hl;

  public ControllableVehicle parentVehicle;
  protected bool wasControlled;

  float nextCollisionTime = 0f;
  ParticleSystem smokeParticle;

  bool wasDamaged = false;

  /// <summary>
  /// PartStart runs before SoundSetup, so a subclass's start hook sees no audio controller yet.
  /// startEulerAngles is read last and becomes the Drive-mode rotation that LateUpdate restores.
  /// </summary>
  void Start ()
  {
    PartStart ();
    SoundSetup ();
    tag = "Player";
    startEulerAngles = transform.localEulerAngles;
  }

  public virtual void SpecialFunctionUp (){}

  /// <summary>
  /// The source starts silent, looping and stopped. Hydraulics and BackingUp sources start playing
  /// at once with the source disabled, so SoundUpdate later only switches isSourceEnabled for them.
  /// Engine sources stay stopped until SoundUpdate sees the vehicle gain control.
  /// </summary>
  protected virtual void SoundSetup()
  {
    if (partSound != null)
    {
      audioController = gameObject.AddComponent<AudioSourceController> ();
      audioController.audioSource.clip = partSound;
      audioController.audioSource.playOnAwake = false;
      audioController.audioSource.volume = 0f;
      audioController.audioSource.Stop();
      audioController.audioSource.loop = true;
      audioController.audioSource.spatialBlend = 0.5f;
      audioController.audioSource.maxDistance = 20f;
      if (soundType == PartSoundTypes.Hydraulics || soundType == PartSoundTypes.BackingUp)
      {
        audioController.audioSource.Play ();
        audioController.isSourceEnabled = false;
      }
    }
  }

  protected virtual void SoundUpdate()
  {
    if (audioController != null)
    {
      // The sound is enabled only while the vehicle is network controlled or is the local player's
      // current vehicle, and is not damaged. The Hydraulics and BackingUp branches below overwrite
      // this choice.
      if (parentVehicle != null && (parentVehicle.isNetworkControlled || PlayerController.currentControllableVehicle == parentVehicle) && !parentVehicle.wasDamaged)
      {
        audioController.isSourceEnabled = true;
      }
      else
      {
        audioController.isSourceEnabled = false;
      }
      if (soundType == PartSoundTypes.Engine)
      {
        if (parentVehicle != null)
        {
          // The pitch rises with the speed ratio and is capped at 1 + soundPitch. For speed 5,
          // maxSpeed 10 and soundPitch 1 the pitch modifier is 1 + min(0.5, 1) = 1.5.
          audioController.pitchModifier = 1 + Mathf.Min (Mathf.Abs(parentVehicle.speed / parentVehicle.maxSpeed * 1f * soundPitch), soundPitch);
        }

        // wasControlled turns the control state into edges. The stop clip plays once when control
        // is lost, and the start clip plays once when control is gained.
        if (parentVehicle != null && wasControlled && PlayerController.currentControllableVehicle != parentVehicle && !parentVehicle.isNetworkControlled)
        {
          wasControlled = false;
          if (partStopSound != null)
          {
            AudioSourceController.PlaySound2D(partStopSound, transform.position);
          }
        }
        if (parentVehicle != null && !wasControlled && (PlayerController.currentControllableVehicle == parentVehicle || parentVehicle.isNetworkControlled))
        {
          wasControlled = true;
          // The engine loop starts one second after the start clip, which plays at once.
          audioController.audioSource.PlayDelayed (1f);
          if (partStartSound != null)
          {
            AudioSourceController.PlaySound2D(partStartSound, transform.position);
          }
        } 
      }
      if (soundType == PartSoundTypes.Hydraulics)
      {
        // The inputs are summed before the test, so opposite inputs cancel: 0.5 and -0.5 give
        // silence. For inputX 0.3, inputY 0.2 and soundPitch 1 the pitch modifier is 1.5.
        if (Mathf.Abs (inputX + inputY) > 0)
        {
          audioController.isSourceEnabled = true;
          audioController.pitchModifier = 1 + Mathf.Min (Mathf.Abs ((inputX + inputY) * soundPitch), soundPitch);
        }
        else
        {
          audioController.isSourceEnabled = false;
        }
      }
      if (soundType == PartSoundTypes.BackingUp)
      {
        // The beeper is on only while the vehicle moves backwards faster than 1 along its local z
        // axis.
        if (parentVehicle != null && parentVehicle.localSpeed.z < -1f)
        {
          audioController.isSourceEnabled = true;
        }
        else
        {
          audioController.isSourceEnabled = false;
        }
      }
    }
  }


  protected virtual void PartStart (){}

  void LateUpdate ()
  {
    PartLateUpdate ();
    if (rotateOnOperate)
    {
      // Operate flips the part 180 degrees from its start rotation and Drive restores it. Any
      // other mode, or a missing parent vehicle, leaves the current rotation unchanged.
      if (parentVehicle != null && parentVehicle.mode == PartControl.ControlModes.Operate)
      {
        transform.localEulerAngles = startEulerAngles + new Vector3(0f, 180f, 0f);
      }
      else if (parentVehicle != null && parentVehicle.mode == PartControl.ControlModes.Drive)
      {
        transform.localEulerAngles = startEulerAngles;
      }

    }
  }

  protected virtual void PartLateUpdate (){}

  /// <summary>
  /// Copies the target's pose. When the target sits on the UI layer, the part and all of its
  /// children move to that layer too. A part without a Rigidbody becomes a sibling of
  /// objectToAttach by taking that object's parent.
  /// </summary>
  public virtual void Prepare (Transform targetTransform, GameObject objectToAttach)
  {
    transform.position = targetTransform.position;
    transform.rotation = targetTransform.rotation;
    
    if (targetTransform.gameObject.layer == ControllableVehicle.UILayer)
    {
      transform.gameObject.layer = ControllableVehicle.UILayer;

      Transform[] transforms = GetComponentsInChildren<Transform>();
      foreach (Transform childTransform in transforms)
      {
        childTransform.gameObject.layer = ControllableVehicle.UILayer;  
      }

    }
    if (GetComponent<Rigidbody>() == null)
    {
      transform.parent = objectToAttach.transform.parent;
    }
  }

  /// <summary>
  /// Adds the Highlighter the first time it is needed. Black switches the constant highlight off,
  /// and any other colour switches it on, with 0.25 passed in both cases.
  /// </summary>
  void ChangeColor (Color newColor)
  {
    if (hl == null)
    {
      hl = gameObject.AddComponent<HighlightingSystem.Highlighter> ();
    }
    if (hl != null)
    {
      if (newColor == new Color(0f,0f,0f))
      {
        hl.ConstantOff (0.25f);
      }
      else
      {
        hl.ConstantOn (newColor, 0.25f);
      }
    }
  }
 
  void Update ()
  {
    SoundUpdate ();
    PartUpdate ();
  }

  protected virtual void PartUpdate (){}

  public void FakeOnCollisionEnter (Collision col){}

}
