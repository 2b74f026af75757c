/*
 * Handles one wheel's visual and audio effects, driven each frame by the car controller through
 * UpdateWheelEffect. A downward raycast sets grounding, the hit distance and a surface category
 * taken from the collider tag. When the category changes, the surface trail is swapped: the old
 * one is detached and destroyed after a second. Skid state comes from speed and steering, and it
 * shows a skid trail and a looping brake sound. Awake expects a SimpleCarController on the root
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(WheelCollider))]
public class Wheel : MonoBehaviour 
{
	public WheelCollider wheelCollider;
	public Transform wheelModel;
	public AudioClip brakeSound;
	public bool isGrounded;
	[SerializeField] private GameObject wheelTrail_Prefab;
	[SerializeField] private GameObject desertTrail_Prefab;
	[SerializeField] private GameObject lawnTrail_Prefab;
	[SerializeField] private GameObject nowTrail;
    private GameObject wheelTrail;
    private bool isSkid;
	private Transform myTransform;
	private Camera mainCam;
	private AudioSource brake_AudioSource;
	private SimpleCarController simpleCarController;
	private Rigidbody myRigidbody;

    private const int OnSky = -1;
    private const int OnRoad = 0;
    private const int OnLawn = 1;
    private const int OnDesert = 2;
	/// <summary>
	/// OnWhat_Old also starts as OnSky, so the first lawn or desert contact counts as a change and
	/// creates a trail.
	/// </summary>
	private int OnWhat = OnSky;
	private int OnWhat_Old = OnSky;
	bool isBrake;
    float rayLength;
	RaycastHit hit;
	float suspensionDistance;
	WheelHit wHit;
	float skidActiveTime;
    private bool visible = true;

    private void Awake()
    {
        myTransform = transform;
        simpleCarController = myTransform.root.GetComponent<SimpleCarController>();
        myRigidbody = simpleCarController.GetComponent<Rigidbody>();
        // The ray reaches the bottom of the fully extended wheel. For example, radius 0.4,
        // suspension 0.3 and center.y 0 give 0.7.
        rayLength = (wheelCollider.radius + wheelCollider.suspensionDistance) - wheelCollider.center.y;
    }

    public void UpdateWheelEffect(bool isBrake, float currentVelocity, float currentSteerAngle)
	{
		// WheelSkid runs before SuspensionDistance, so it sees isGrounded from the previous frame.
		WheelSkid(currentVelocity, currentSteerAngle);	
		this.isBrake = isBrake;
		SuspensionDistance();
		WheelEffect(isBrake);
        Trail();
    }
    
    #region WheelPosition
	private void UpdateWheelModel()
	{
		if(isGrounded)
		{
			// The wheel center sits one radius above the hit point. A hit distance of 0.6 with
			// radius 0.4 places the model 0.2 below this transform, in world Y.
			wheelModel.position = myTransform.position - new Vector3(0, suspensionDistance - wheelCollider.radius, 0);
		}
		else
		{
			wheelModel.position = myTransform.position - new Vector3(0, (wheelCollider.radius - wheelCollider.suspensionDistance) - wheelCollider.center.y, 0);
		}
	}

	private void SuspensionDistance()
	{
		if(Physics.Raycast(myTransform.position, -myTransform.up, out hit, rayLength))
		{
            isGrounded = true;
			suspensionDistance = hit.distance;
			// A grounded hit on a collider with none of these tags leaves OnWhat at its previous
			// value.
			if (hit.collider.CompareTag("Road"))
			{
				OnWhat = OnRoad;
			}
			else if (hit.collider.CompareTag("Lawn") || hit.collider.CompareTag("Mountain"))
			{
				OnWhat = OnLawn;
			}
			else if (hit.collider.CompareTag("Desert") || hit.collider.CompareTag("Sandbeach"))
			{
				OnWhat = OnDesert;
			}
		}
		else
		{
            isGrounded = false;
		    OnWhat = OnSky;
		}
    }
    #endregion

    private void Trail()
    {
		if(visible)
		{
            // Trails change only when the surface category changes. Road and sky spawn no trail
            // but still release the old one.
            if (OnWhat_Old != OnWhat)
            {
                OnWhat_Old = OnWhat;
                if (nowTrail)
                {
                    // Detached first so the trail stays in the world for its last second instead
                    // of following the wheel.
                    nowTrail.transform.parent = null;
                    Destroy(nowTrail, 1);
                }
                switch (OnWhat)
                {
                    case OnSky:
						break;
                    case OnRoad:
                        break;
					case OnLawn:
						if(lawnTrail_Prefab)
						{
							nowTrail = Instantiate(lawnTrail_Prefab, myTransform.position, Quaternion.Euler(lawnTrail_Prefab.transform.eulerAngles));
							nowTrail.transform.parent = myTransform;
						}
						break;
					case OnDesert:
						if(desertTrail_Prefab)
						{
							nowTrail = Instantiate(desertTrail_Prefab, myTransform.position, Quaternion.Euler(desertTrail_Prefab.transform.eulerAngles));
							nowTrail.transform.parent = myTransform;
						}
						break;
                }
            }
		}
		else if(nowTrail)
		{
			nowTrail.transform.parent = null;
			Destroy(nowTrail, 1);
		}
    }

	/// <summary>
	/// Reads the WheelCollider's own grounded flag, whereas SuspensionDistance sets isGrounded from
	/// its raycast instead.
	/// </summary>
	private void IsGrounded()
	{
		if(wheelCollider.isGrounded)
		{
			isGrounded = true;
		}
		else
		{
			isGrounded = false;
		}
	}

	#region Skid
	/// <summary>
	/// A skid starts only above speed 50, with nonzero steering, while grounded, and more than 0.25
	/// s after the last fast straight frame. For example, fast and straight at t = 10, then
	/// steering at t = 10.1, skids only after t = 10.25. It continues while steering and above 30.
	/// </summary>
	private void WheelSkid(float currentVelocity, float currentSteerAngle)
	{
		var steer = currentSteerAngle != 0 ? true : false;
		var isFast = Mathf.Abs(currentVelocity) > 50 ? true : false;
		if (isFast)
			if (steer)
			{
				if (isGrounded && !isSkid && Time.time - skidActiveTime > 0.25f)
					isSkid = true;
			}
			else
			{
				skidActiveTime = Time.time;
				isSkid = false;
			}

		if (isSkid)
		{
			if (Mathf.Abs(currentVelocity) < 30)
				isSkid = false;

			if(!steer)
			{
                isSkid = false;
			}
		}

        if(!isGrounded)
            isSkid = false;
	}

	private void WheelEffect(bool isBrake)
	{
		if(isSkid && isGrounded)
		{
            ShowWheelTrail();
			PlayBrakeSound();
		}
		else
		{
            BreakWheelTrail();
			StopBrakeSound();
		}
    }

	private void ShowWheelTrail()
	{
		// Only one skid trail exists at a time.
		if(wheelTrail_Prefab != null && wheelTrail == null)
		{
			wheelTrail = Instantiate(wheelTrail_Prefab, transform.position, transform.rotation);
			wheelTrail.transform.parent = transform;
		}
	}

	private void BreakWheelTrail()
	{
		if(wheelTrail != null)
		{
			wheelTrail.transform.parent = null;
			// Detached and kept for 10 seconds so the skid mark remains on the ground.
			Destroy(wheelTrail, 10);
			wheelTrail = null;
		}
    }

	private void PlayBrakeSound()
	{
		// A destroyed source reads as false, so after StopBrakeSound the next skid creates a new
		// one.
		if(brakeSound && !brake_AudioSource)
		{
            brake_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(brakeSound, transform, 1, 100, 0.5f, 1);
		}
	}

	private void StopBrakeSound()
	{
		if(brake_AudioSource)
		{
			Destroy(brake_AudioSource.gameObject);
		}
	}
	#endregion
    
	public void BeDestroy()
	{
		BreakWheelTrail();
		StopBrakeSound();
	}
}
