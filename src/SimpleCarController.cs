/*
 * Drives a Rigidbody car through WheelColliders grouped into AxleInfo entries. Drive turns player
 * input into motor torque, a steering target and a brake flag. FixedUpdate measures forward speed,
 * adds speed-scaled downforce, eases the steering angle toward its target, and writes steering,
 * motor and brake torque to the wheels. Update rights the car once it has stayed upside down for
 * more than three seconds, and passes brake, speed and steering to each Wheel for effects.
 * BeDestroy freezes control, and turbo changes the torque that Drive reads on its next call.
 */
using UnityEngine;
using System;

public class SimpleCarController : MonoBehaviour 
{
	private Transform myTransform;
	private Rigidbody myRigidbody;

	public float CurrentMotorTorque { get; set; }
	public float CurrentSpeed { get; set; }
	public float CurrentSteerAngle { get; private set; }
	public float SpeedFactor { get; private set; }

	[SerializeField] private int downForce = 45000;
	[SerializeField] private AxleInfo[] axleInfos;
	[SerializeField] private float maxMotorTorque;
	[SerializeField] private float maxBrakeTorque;

    private float currentSteerSpeed;
    private float minSteerAngleDifference;
    private float steerAngleRatio;
    private float currentMaxAngle;
    private float curvedSpeedFactor;
    private bool reversing;
    private float maxReversingSpeed;
    private bool beDestroy;

	#region normal
	[SerializeField] public float maxSteerAngle = 28;
	[SerializeField] private float steeringResponseSpeed = 200;
	[SerializeField, Range(0, 1)] private float maxSpeedSteerAngle = 0.23f;
	[SerializeField, Range(0, 0.5f)] private float maxSpeedSteerResponse = 0.5f;
	[SerializeField] public float maxSpeed = 60;
	[SerializeField] private float antiRoll = 5000;
	[SerializeField] private Vector3 centerOfMass = new Vector3(0, 0, 0.5f);
	#endregion

	#region turbo
	[SerializeField] private TurboEffect turboEffect;
    #endregion
	private float motorInput;
	private float steerInput;
	private bool isBraking;
	private float cantForwardTime;
    [SerializeField] private bool autoBackUp;
    
	#region rollover
	private float rolloverTime;
	[SerializeField] private float rolloverForce;
	private bool autoRollover;
	private float nowRolloverAngle;
	#endregion

	private void Start ()
	{
		// Drive multiplies input by CurrentMotorTorque rather than by maxMotorTorque, which is
		// what lets StartTurbo and StopTurbo change acceleration.
		CurrentMotorTorque = maxMotorTorque;
        beDestroy = false;
        myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		myRigidbody.centerOfMass = centerOfMass;
	}

	private void FixedUpdate()
	{
		CalculateSpeedValues();
		AddDownForce();
		CalculateCurrentSteer();
		UpdateWheels();
    }

	private void Update() 
    {
		if(!beDestroy)
		{
			AutoRollover();
			UpdateWheelsEffect();
		}
    }

    private void AddDownForce()
	{
		// Downforce grows with speed up to 30 and then stays flat. At speed 15 it is 45000 × 0.5 =
		// 22500 pushing down; at 30 or faster it is the full 45000.
		myRigidbody.AddForce(new Vector3(0, -downForce * (0.033333335f * Mathf.Clamp(Mathf.Abs(CurrentSpeed), -30, 30)), 0));
	}

	public void Drive(bool forward, float steerInput)
    {
    }

	public void Drive(float _motorInput, float _steerInput)
    {
        if(!beDestroy)
        {
            //Calculate accelerating/reversing
            if (_motorInput > 0)
            {
                // At or above maxSpeed, forward input applies half torque backwards, holding speed
                // near the limit. Reverse is capped the same way at -20.
                if (CurrentSpeed < maxSpeed)
                {
                    motorInput = _motorInput * CurrentMotorTorque;
                }
                else
                {
                    motorInput = -CurrentMotorTorque * 0.5f;
                }
            }
            else if (_motorInput < 0)
            {
                if (CurrentSpeed > -20)
                {
                    motorInput = _motorInput * CurrentMotorTorque;
                }
                else
                {
                    motorInput = CurrentMotorTorque * 0.5f;
                }
            }
            else
            {
                motorInput = 0;
            }

            //Calculate steering
            steerInput = _steerInput;

            //Calculate braking
            if (_motorInput > 0)
            {
                // Pressing forward while rolling backward faster than 1 brakes first. Pressing
                // back while moving forward faster than 1 does the same.
                if (CurrentSpeed < -1)
                {
                    isBraking = true;
                }
                else
                {
                    isBraking = false;
                }
            }
            else if (_motorInput < 0)
            {
                if (CurrentSpeed > 1)
                {
                    isBraking = true;
                }
                else
                {
                    isBraking = false;
                }
            }
            else
            {
                // With no motor input the car always brakes, so it stops once throttle is
                // released.
                isBraking = true;
            }
        }
	}

	private void CalculateCurrentSteer()
	{
		// Steering slows as speed rises. At curvedSpeedFactor 1, the default 200 × 0.5 gives 100
		// degrees per second.
		currentSteerSpeed = Mathf.Lerp(steeringResponseSpeed, steeringResponseSpeed * maxSpeedSteerResponse, curvedSpeedFactor);
        // With a maxSteerAngle under 28, the limit shrinks with speed from 28 toward
        // maxSteerAngle. For example, with 20 the difference is 8 and the ratio is about 0.72, so
        // at speed 5 the limit is 28 − 3.6 = 24.4, and from speed 11.11 on it is 20. Negative
        // speed leaves the limit at 28.
        minSteerAngleDifference = 28 - maxSteerAngle;
        steerAngleRatio = minSteerAngleDifference / 11.11f;
        float currentSteerAngle = steerAngleRatio * CurrentSpeed;
        currentSteerAngle = currentSteerAngle > minSteerAngleDifference ? minSteerAngleDifference : (currentSteerAngle < 0 ? 0 : currentSteerAngle);
		currentSteerAngle = 28 - currentSteerAngle;
        // At full curved speed the limit is scaled further, down to 23% by default.
        currentMaxAngle = Mathf.Lerp(currentSteerAngle, currentSteerAngle * maxSpeedSteerAngle, curvedSpeedFactor);
        // The two multipliers stack. With zero input and a nonzero angle the signs differ, so the
        // wheels return to center 8 times faster.
        if (steerInput == 0)
        {
            currentSteerSpeed *= 2;
        }
        if (System.Math.Sign(steerInput) != System.Math.Sign(CurrentSteerAngle))
        {
            currentSteerSpeed *= 4;
        }
        // Each physics step moves the angle by at most fixedDeltaTime × speed. For example, 0.02 ×
        // 200 = 4 degrees.
        CurrentSteerAngle = Mathf.MoveTowards(CurrentSteerAngle, steerInput * currentMaxAngle, Time.fixedDeltaTime * currentSteerSpeed);
	}

	private void UpdateWheels()
	{
		for (int i = 0; i < axleInfos.Length; i++)
		{
			// Only steering axles turn. Motor torque and brakes are applied only on motor axles.
			if (axleInfos[i].steering)
			{
				axleInfos[i].leftWheel.wheelCollider.steerAngle = CurrentSteerAngle;
				axleInfos[i].rightWheel.wheelCollider.steerAngle = CurrentSteerAngle;
			}
			if (axleInfos[i].motor)
			{
				if(!beDestroy)
				{
					axleInfos[i].leftWheel.wheelCollider.motorTorque = motorInput;
					axleInfos[i].rightWheel.wheelCollider.motorTorque = motorInput;

					if (isBraking)
					{
						axleInfos[i].leftWheel.wheelCollider.brakeTorque = maxBrakeTorque;
						axleInfos[i].rightWheel.wheelCollider.brakeTorque = maxBrakeTorque;
					}
					else
					{
						axleInfos[i].leftWheel.wheelCollider.brakeTorque = 0;
						axleInfos[i].rightWheel.wheelCollider.brakeTorque = 0;
					}
				}
				else
				{
					// Once destroyed, the driven wheels get full brake torque every step.
					axleInfos[i].leftWheel.wheelCollider.brakeTorque = maxBrakeTorque;
					axleInfos[i].rightWheel.wheelCollider.brakeTorque = maxBrakeTorque;
				}
			}
        }
    }

    private void UpdateWheelsEffect()
    {
        for (int i = 0; i < axleInfos.Length; i++)
		{
            axleInfos[i].leftWheel.UpdateWheelEffect(isBraking, CurrentSpeed, CurrentSteerAngle);
            axleInfos[i].rightWheel.UpdateWheelEffect(isBraking, CurrentSpeed, CurrentSteerAngle);
		}
	}

    #region AntiRollBar
	/// <summary>
	/// Travel runs from 0 at full compression to 1 at full extension, and an airborne wheel counts
	/// as 1. With travelL 0.8 and travelR 0.3 the force is 0.5 × 5000 = 2500, pushing the left
	/// wheel down and the right one up.
	/// </summary>
	private void AntiRollBar(AxleInfo axleInfo)
	{
		WheelHit hit;
		float travelL = 1.0f;
		float travelR = 1.0f;

		bool groundedL = axleInfo.leftWheel.wheelCollider.GetGroundHit(out hit);
		if (groundedL)
			travelL = (-axleInfo.leftWheel.transform.InverseTransformPoint(hit.point).y - axleInfo.leftWheel.wheelCollider.radius) / axleInfo.leftWheel.wheelCollider.suspensionDistance;

		bool groundedR = axleInfo.rightWheel.wheelCollider.GetGroundHit(out hit);
		if (groundedR)
			travelR = (-axleInfo.rightWheel.transform.InverseTransformPoint(hit.point).y - axleInfo.rightWheel.wheelCollider.radius) / axleInfo.rightWheel.wheelCollider.suspensionDistance;

		float antiRollForce = (travelL - travelR) * antiRoll;

		if (groundedL)
			myRigidbody.AddForceAtPosition(axleInfo.leftWheel.transform.up * -antiRollForce, axleInfo.leftWheel.transform.position);
		if (groundedR)
			myRigidbody.AddForceAtPosition(axleInfo.rightWheel.transform.up * antiRollForce, axleInfo.rightWheel.transform.position);
	}
    #endregion
    
	/// <summary>
	/// This eases out: 0 gives 0, 0.5 gives 0.75, and 1 gives 1.
	/// </summary>
	private float CurveFactor(float factor)
	{
		return 1 - (1 - factor) * (1 - factor);
	}

	private void CalculateSpeedValues()
	{
		// Speed is measured along the car's own forward axis, so it is negative when backing up.
		CurrentSpeed = myTransform.InverseTransformDirection(myRigidbody.velocity).z;
		// InverseLerp clamps the result to 0..1. While reversing, the curved factor is 0, so
		// steering keeps its full angle and response.
		SpeedFactor = Mathf.InverseLerp(0, reversing ? maxReversingSpeed : maxSpeed, CurrentSpeed < 0 ? -CurrentSpeed : CurrentSpeed);
		curvedSpeedFactor = reversing ? 0 : CurveFactor(SpeedFactor);
	}

	/// <summary>
	/// Counts time spent with |speed| under 1. Once that time passes 1 second, it sets autoBackUp
	/// and schedules StopAutoBackUp to clear it 2 seconds later.
	/// </summary>
	private void AutoBackUp()
	{
		if(!autoBackUp)
		{
			if(CurrentSpeed < 1 && CurrentSpeed > -1)
			{
				cantForwardTime += Time.deltaTime;
			}
			else
			{
				cantForwardTime = 0;
			}

			if(cantForwardTime > 1)
			{
				cantForwardTime = 0;
				autoBackUp = true;
				if(!IsInvoking("StopAutoBackUp"))
					Invoke("StopAutoBackUp", 2);
			}
		}
	}

	private void AutoRollover()
	{
		// The angle is 0 when upright and passes 90 once the car tips beyond its side.
		nowRolloverAngle = Vector3.Angle(Vector3.down, -myTransform.up);

		if(!autoRollover)
		{
			if(nowRolloverAngle > 90)
			{
				rolloverTime += Time.deltaTime;
			}
			else
			{
				rolloverTime = 0;
			}

			// Counts only continuous time upside down, and the counter resets whenever the car
			// comes back under 90. After 3 seconds it switches to righting, starting from zero
			// torque.
			if(rolloverTime > 3)	
			{
				autoRollover = true;
				rolloverForce = 0;
			}
		}
		else
		{
			Vector3 relative = myTransform.InverseTransformDirection(Vector3.down);

			// Torque ramps up each frame. With the default downForce it gains 45000 × 4 = 180000
			// per second.
			rolloverForce += Time.deltaTime * downForce * 4;

			// The side that world-down falls on, in local x, picks the roll direction about the
			// car's z axis.
			if (relative.x >= 0)
			{
				myRigidbody.AddRelativeTorque(0, 0, rolloverForce);
			}
			else if (relative.x < 0)
			{
				myRigidbody.AddRelativeTorque(0, 0, -rolloverForce);
			}

			if(nowRolloverAngle < 90)
			{
				autoRollover = false;
			}
		}
	}

    private void StopAutoBackUp()
    {
        autoBackUp = false;
    }

    /// <summary>
    /// Nothing in this class clears the flag, so Drive, Update effects and wheel torque stay locked
    /// after this call.
    /// </summary>
    public void BeDestroy()
    {
        beDestroy = true;
        foreach(AxleInfo axleInfo in axleInfos)
        {
            axleInfo.leftWheel.BeDestroy();
            axleInfo.rightWheel.BeDestroy();
        }
    }

    public void StartTurbo()
    {
        // This works out to 3 × maxMotorTorque, for example 500 becomes 1500. It takes effect on
        // the next Drive call.
        CurrentMotorTorque = maxMotorTorque / 500 * 1000 + maxMotorTorque;
        turboEffect.Play();
    }
    public void StopTurbo()
    {
        CurrentMotorTorque = maxMotorTorque;
        turboEffect.Stop();
    }
}
