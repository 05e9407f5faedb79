/*
 * Turns the base part's inputX, inputY and inputY2 into WheelCollider steering, motor torque,
 * brake torque and friction changes. PartStart caches the collider, rigidbody, base drag and
 * sideways slip, and creates drift effects on handbrake wheels. PartUpdate resets rigidbody drag,
 * and FixedUpdate applies throttle, reverse, braking, handbrake drift and burnout rules.
 * FixedUpdate then runs, in order, the steering helper, airborne traction cut, speed cap and
 * downforce. The static trail parent and skidTimeForAttention are shared by every wheel.
 */
using System.Collections;
using UnityEngine;

public class WheelVehiclePart : VehiclePart
{
    /// <summary>
    /// When true, acceleration and footbrake keep their previous values instead of following input,
    /// and brake torque is forced to 0 each step.
    /// </summary>
    public bool isFreeRotateOnNoY;

    /// <summary>
    /// Created only for handBrakeAxis1 wheels and null on the others, which is why the burnout code
    /// checks it.
    /// </summary>
    private ParticleSystem driftParticle;

    private AudioSourceController driftSound;

    [Tooltip("torque for hand brake")]
    public float noInputXBreakTorque = 1f;

    [Tooltip("positive is in front of ground, negative is inside ground")]
    public float m_Downforce = 1f;

    [Tooltip("drift part")]
    public GameObject skidParticlesPrefab;

    [Tooltip("Maximum Speed (km)")]
    public float m_Topspeed = 1f;

    /// <summary>
    /// Copies of inputY and inputY2 that are kept between steps.
    /// </summary>
    private float acceleration;

    private float footbrake;

    [Tooltip("engine force on wheelcolliders")]
    public float motorTorque = 100f;

    [Tooltip("engine force on reverse")]
    public float reverseTorque = 100f;

    [Tooltip("foot brake force on wheelcolliders")]
    public float m_BrakeTorque = 100f;

    [Tooltip("angle of rotation")]
    public float rotationAngle = 10f;

    [Tooltip("smooth steering")]
    public float steerLatency = 0.01f;

    [Tooltip("break force")]
    public float breakStiffness = 3f;

    public bool handBrakeAxis1;

    private WheelCollider wheelCollider;

    private Rigidbody m_Rigidbody;

    public bool cargoHack;

    private float smoothSteer;

    private float velocitySteer;

    /// <summary>
    /// Original sideways extremumSlip, restored whenever drifting ends.
    /// </summary>
    private float handBreakStart;

    private bool skidding;

    /// <summary>
    /// Single parent for detached skid trails, created by the first wheel whose PartStart runs.
    /// </summary>
    public static Transform skidTrailsDetachedParent;

    /// <summary>
    /// Set to one second ahead while a wheel drifts or burns out.
    /// </summary>
    public static float skidTimeForAttention;

    private Transform m_SkidTrail;

    //steering
    private float lastSteer;

    /// <summary>
    /// Overwritten in PartStart with the rigidbody's own drag.
    /// </summary>
    private float baseDrag = 0.1f;

    /// <summary>
    /// 1 normally. It is 0 while braking forward below 15, which switches SteerHelper off for that
    /// step.
    /// </summary>
    private float steerHelperRemover = 1f;

    /// <summary>
    /// Reset every step and true only during the low-speed braking turn.
    /// </summary>
    public bool breakingFakeWheel;

    [Tooltip("0 - no helper, 1 - 100% helper")]
    public float m_SteerHelper;

    private float m_OldRotation;


    /// <summary>
    /// Rigidbody speed times 2.23693634, the same factor CapSpeed uses; for example, 10 m/s gives
    /// about 22.37.
    /// </summary>
    public float CurrentSpeed
    {
        get
        {
            return this.m_Rigidbody.velocity.magnitude * 2.23693634f;

        }
    }

    /// <summary>
    /// Re-enabling the collider lets PartUpdate and FixedUpdate run again, since both return early
    /// while it is disabled.
    /// </summary>
    void LateWheelsFix()
    {
        this.wheelCollider.enabled = true;
    }

    protected override void PartStart()
    {
        // The collider is fetched before base.PartStart, and the rigidbody is then taken from it.
        this.wheelCollider = GetComponent<WheelCollider>();
        base.PartStart();
        this.m_Rigidbody = this.wheelCollider.attachedRigidbody;
        this.baseDrag = this.m_Rigidbody.drag;
        this.handBreakStart = this.wheelCollider.sidewaysFriction.extremumSlip;
        if (this.skidParticlesPrefab != null)
        {
            GameObject skidParticles = UnityEngine.Object.Instantiate<GameObject>(this.skidParticlesPrefab, base.transform.position, base.transform.rotation);
            skidParticles.transform.parent = base.transform;
        }

        // Handbrake wheels get a smoke object with sound, starting with zero emission and the
        // sound off.
        if (this.handBrakeAxis1)
        {
            if (driftSound != null)
                driftSound.isSourceEnabled = false;

            GameObject driftObject = GameObject.Instantiate(PlayerController.instance.smokeDriftParticle, transform.position, transform.rotation);
            driftParticle = driftObject.GetComponent<ParticleSystem>();
            driftParticle.emissionRate = 0;
            driftObject.transform.parent = transform;
            driftSound = driftObject.GetComponent<AudioSourceController>();
            driftSound.isSourceEnabled = false;
        }

        if (WheelVehiclePart.skidTrailsDetachedParent == null)
        {
            WheelVehiclePart.skidTrailsDetachedParent = new GameObject("Skid Trails - Detached").transform;
        }
    }

    /// <summary>
    /// Sets skidding first, so FixedUpdate does not start a second trail on the next step. The
    /// trail is placed one wheel radius below the centre and parented to the wheel.
    /// </summary>
    public IEnumerator StartSkidTrail()
    {
        this.skidding = true;
        this.m_SkidTrail = UnityEngine.Object.Instantiate<GameObject>(PlayerController.instance.skidDriftParticle, base.transform.position - (Vector3.up * this.wheelCollider.radius), PlayerController.instance.skidDriftParticle.transform.rotation).transform;
        while (this.m_SkidTrail == null)
        {
            yield return null;
        }
        this.m_SkidTrail.parent = base.transform;
        this.m_SkidTrail.localPosition = -Vector3.up * this.wheelCollider.radius;
    }

    /// <summary>
    /// Does nothing when not skidding, so it can be called every step. The trail moves to the
    /// shared parent, stays in the world and is destroyed after 10 s.
    /// </summary>
    public void EndSkidTrail()
    {
        if (!this.skidding)
        {
            return;
        }
        if (driftSound != null)
            driftSound.isSourceEnabled = false;
        this.skidding = false;
        this.m_SkidTrail.parent = WheelVehiclePart.skidTrailsDetachedParent;
        UnityEngine.Object.Destroy(this.m_SkidTrail.gameObject, 10f);
    }

    /// <summary>
    /// Drag is rebuilt from baseDrag on each call, so additionalDrag never accumulates.
    /// </summary>
    protected override void PartUpdate()
    {
        if (!this.wheelCollider.enabled)
        {
            return;
        }
        float drag = this.baseDrag;
        if (this.parentVehicle != null)
        {
            drag += this.parentVehicle.additionalDrag;
        }
        this.m_Rigidbody.drag = drag;
    }

    private void FixedUpdate()
    {
        if (!this.wheelCollider.enabled)
        {
            return;
        }

        breakingFakeWheel = false;

        if (parentVehicle != null)
        {
            // Each wheel writes its top speed into the vehicle on every step.
            parentVehicle.maxSpeed = m_Topspeed;
        }

        // Steering eases toward inputX but snaps to it when returning toward centre or reversing
        // direction. For example, smoothSteer 0.8 after 0.9 snaps to inputX. Handbrake wheels skip
        // this, so their smoothSteer stays at its initial 0.
        if (!handBrakeAxis1)
        {
            this.smoothSteer = Mathf.SmoothDamp(this.smoothSteer, this.inputX, ref this.velocitySteer, this.steerLatency);
            if (this.smoothSteer < 0f && this.lastSteer < this.smoothSteer)
            {
                this.smoothSteer = this.inputX;
            }
            if (this.smoothSteer > 0f && this.lastSteer > this.smoothSteer)
            {
                this.smoothSteer = this.inputX;
            }
            if (inputX != 0)
            {
                if (inputX > 0 && this.smoothSteer < 0)
                {
                    this.smoothSteer = this.inputX;
                }
                if (inputX < 0 && this.smoothSteer > 0)
                {
                    this.smoothSteer = this.inputX;
                }
            }
            this.lastSteer = this.smoothSteer;
        }
        this.wheelCollider.steerAngle = this.rotationAngle * this.smoothSteer;
        // With no throttle, a light holding brake is applied and the motor is cut; later branches
        // can override both.
        if ((Mathf.Abs(inputY) < 0.1f))
        {
            this.wheelCollider.brakeTorque = noInputXBreakTorque;
            this.wheelCollider.motorTorque = 0f;
        }
        // z is forward speed along the wheel.
        Vector3 localVelocity = base.transform.InverseTransformDirection(this.m_Rigidbody.velocity);

        if (!isFreeRotateOnNoY)
        {
            this.footbrake = inputY2;
            this.acceleration = inputY;

        }
        float driveTorque = this.acceleration * this.motorTorque;
        WheelFrictionCurve forwardFriction = this.wheelCollider.forwardFriction;
        // Stiffness is 1 above 5 forward, or when almost stopped or reversing with no throttle. It
        // is 3 otherwise, for example at 3 forward.
        if ((localVelocity.z > 5f) || (localVelocity.z < 0.1f && acceleration == 0))
        {
            forwardFriction.stiffness = 1f;
        }
        else
        {
            forwardFriction.stiffness = 3f;
        }
        steerHelperRemover = 1;

        // Throttle while rolling backward faster than 1 acts as a brake rather than drive.
        if ((localVelocity.z < -1f) && (acceleration > 0f))
        {
            forwardFriction.stiffness = this.breakStiffness;
            if (this.breakStiffness > 0)
            {
                this.wheelCollider.brakeTorque = this.m_BrakeTorque;
            }
        }
        else if (acceleration > 0.1f)
        {
            this.wheelCollider.motorTorque = driveTorque;
            this.wheelCollider.brakeTorque = 0f;
        }

        // Footbrake while rolling forward brakes. Below 15 the steer angle is inverted at 70%; for
        // example, rotationAngle 10 and smoothSteer 0.5 give -3.5.
        if ((localVelocity.z > 1f) && (footbrake > 0f))
        {

            if (this.breakStiffness > 0)
            {
                forwardFriction.stiffness = this.breakStiffness;
            }
            else
            { forwardFriction.stiffness = 0; }

            if (this.breakStiffness > 0)
            {
                this.wheelCollider.brakeTorque = this.m_BrakeTorque;
            }
            else
            {
                this.wheelCollider.brakeTorque = 0;
            }
            if (localVelocity.z < 15)
            {
                steerHelperRemover = 0;
                breakingFakeWheel = true;
                wheelCollider.steerAngle = -smoothSteer * rotationAngle * 0.7f;

            }
        }
        else if ((footbrake > 0.1f) && (acceleration <= 0.01f))
        {
            // Footbrake without throttle when not moving forward faster than 1 drives in reverse,
            // scaled by pedal depth.
            this.wheelCollider.brakeTorque = 0f;
            this.wheelCollider.motorTorque = -this.reverseTorque * footbrake;
        }

        if (isFreeRotateOnNoY)
        {
            wheelCollider.brakeTorque = 0;
        }
        // WheelFrictionCurve is a struct, so the edited copy must be written back.
        this.wheelCollider.forwardFriction = forwardFriction;



        // Vehicles not under player control, and all vehicles while paused, get ten times the
        // brake torque.
        if ((this.parentVehicle != null && this.parentVehicle != PlayerController.currentControllableVehicle) || GameStatesController.isPaused)
        {
            this.wheelCollider.brakeTorque = this.m_BrakeTorque * 10;
        }


        if (this.handBrakeAxis1)
        {
            WheelHit wheelHit;
            wheelCollider.GetGroundHit(out wheelHit);
            // A zero hit normal means the wheel is in the air.
            if (wheelHit.normal == Vector3.zero)
            {
                this.driftSound.isSourceEnabled = false;
                this.driftParticle.emissionRate = 0f;


            }
            // Steering with the handbrake wheel raises slip to 0.6, doubles the brake and sets
            // forward stiffness to 2. Emission is speed × 10 above speed 5, and volume is
            // clamp((speed−5)/60); speed 35 gives 0.5, and 65 or more gives 1.
            if (this.inputX != 0f)
            {
                WheelFrictionCurve sidewaysFriction = this.wheelCollider.sidewaysFriction;
                sidewaysFriction.extremumSlip = 0.6f;
                this.wheelCollider.sidewaysFriction = sidewaysFriction;
                this.wheelCollider.brakeTorque = this.m_BrakeTorque * 2;
                forwardFriction.stiffness = 2;
                this.wheelCollider.forwardFriction = forwardFriction;

                if (this.parentVehicle.speed > 5)
                {
                    this.driftParticle.emissionRate = parentVehicle.speed * 10;
                    if (wheelHit.normal == Vector3.zero)
                    {
                        driftSound.isSourceEnabled = false;

                    }
                    else
                    {
                        driftSound.isSourceEnabled = true;
                        skidTimeForAttention = Time.time + 1;

                        this.driftSound.baseVolume = Mathf.Clamp((parentVehicle.speed - 5f) / 60f, 0f, 1f);
                    }
                    if (!this.skidding)
                    {
                        base.StartCoroutine(this.StartSkidTrail());
                    }
                }
                else
                {
                    this.driftParticle.emissionRate = 0;
                    this.driftSound.isSourceEnabled = false;


                }

            }
            else
            {
                // With no steering input, the trail is detached and the original slip is restored.
                this.EndSkidTrail();
                WheelFrictionCurve sidewaysFriction = this.wheelCollider.sidewaysFriction;
                sidewaysFriction.extremumSlip = this.handBreakStart;
                this.wheelCollider.sidewaysFriction = sidewaysFriction;
                this.driftParticle.emissionRate = 0;
                driftSound.isSourceEnabled = false;

            }
        }

        // Both pedals cause a burnout. Motor torque becomes acceleration² × motorTorque (0.5 and
        // 100 give 25), forward stiffness drops to 0, and normal steering replaces the braking
        // inversion.
        if (footbrake > 0.1f && acceleration > 0.1f)
        {


            this.wheelCollider.brakeTorque = 0f;
            if (driveTorque > 1)
            {
                if (this.driftParticle != null)
                    this.driftParticle.emissionRate = 140f;
                this.wheelCollider.motorTorque = driveTorque * acceleration;
                skidTimeForAttention = Time.time + 1;

                WheelFrictionCurve sidewaysFriction = this.wheelCollider.sidewaysFriction;
                sidewaysFriction.extremumSlip = 0.6f;
                this.wheelCollider.sidewaysFriction = sidewaysFriction;

                WheelFrictionCurve forwardFriction2 = this.wheelCollider.forwardFriction;
                forwardFriction2.stiffness = 0;
                this.wheelCollider.forwardFriction = forwardFriction2;

                this.wheelCollider.steerAngle = smoothSteer * rotationAngle;

            }
        }
        else if (inputX == 0f)
        {

            // Without a burnout and with no steering, sideways slip is restored and smoke stops.
            WheelFrictionCurve sidewaysFriction = this.wheelCollider.sidewaysFriction;
            sidewaysFriction.extremumSlip = this.handBreakStart;
            this.wheelCollider.sidewaysFriction = sidewaysFriction;


            if (this.driftParticle != null)
                this.driftParticle.emissionRate = 0f;

        }


        // Order matters: CapSpeed clamps the velocity SteerHelper has just rotated, before
        // downforce is added.
        this.SteerHelper();
        this.TractionControl();
        this.CapSpeed();

        this.AddDownForce();
    }

    /// <summary>
    /// Airborne wheels, or wheels with no main vehicle, end their trail and skip the helper.
    /// Otherwise velocity is rotated by the main vehicle's yaw change times m_SteerHelper; for
    /// example, 40° to 42° with helper 0.5 gives 1°.
    /// </summary>
    private void SteerHelper()
    {
        WheelHit wheelHit;
        this.wheelCollider.GetGroundHit(out wheelHit);
        if (wheelHit.normal == Vector3.zero || parentVehicle == null || parentVehicle.mainVehicle == null)
        {
            EndSkidTrail();
            return;
        }
        // Changes of 10° or more, such as the 359 to 0 wrap, are ignored.
        if (Mathf.Abs(this.m_OldRotation - base.transform.eulerAngles.y) < 10f)
        {
            Vector3 eulerAngles = parentVehicle.mainVehicle.transform.eulerAngles;
            float turnAngle = (eulerAngles.y - this.m_OldRotation) * this.m_SteerHelper * steerHelperRemover;
            Quaternion rotation = Quaternion.AngleAxis(turnAngle, Vector3.up);
            this.m_Rigidbody.velocity = rotation * this.m_Rigidbody.velocity;
        }
        this.m_OldRotation = base.transform.eulerAngles.y;
    }

    /// <summary>
    /// An airborne wheel's motor torque drops to a hundredth of motorTorque, for example from 100
    /// to 1.
    /// </summary>
    private void TractionControl()
    {
        WheelHit wheelHit;
        this.wheelCollider.GetGroundHit(out wheelHit);
        if (wheelHit.normal == Vector3.zero)
        {
            this.wheelCollider.motorTorque = (motorTorque / 100);

        }
    }

    /// <summary>
    /// Pushes along the wheel's down axis in proportion to speed; a negative m_Downforce pushes up.
    /// </summary>
    private void AddDownForce()
    {
        this.m_Rigidbody.AddForce(-base.transform.up * this.m_Downforce * this.m_Rigidbody.velocity.magnitude);
    }

    /// <summary>
    /// When the scaled speed is above m_Topspeed, the direction is kept and the magnitude is set to
    /// m_Topspeed / 2.23693634; for example, 50 gives about 22.35.
    /// </summary>
    private void CapSpeed()
    {
        float speed;
        Vector3 velocity = this.m_Rigidbody.velocity;
        speed = velocity.magnitude;
        speed *= 2.23693634f;
        if (speed > this.m_Topspeed)
        {

            this.m_Rigidbody.velocity = (this.m_Topspeed / 2.23693634f) * this.m_Rigidbody.velocity.normalized;
        }
    }
}
