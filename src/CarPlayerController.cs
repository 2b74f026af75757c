/*
 * Compares a car's heading with the joystick direction from the MobileController found by tag.
 * Awake caches the transform and sibling components, and Update, while canControl is set, uses the
 * sign of Cross(forward, moveDirection).y: positive means the direction lies to the car's right,
 * negative to its left.
 */
using UnityEngine;

public class CarPlayerController : MonoBehaviour {

    public bool canControl;
    [SerializeField] private float motorInputSpeed = 10;

    private SimpleCarController simpleCarController;
    private MobileController mobileController;
    private Transform myTransform;
    private float motorInput;       //0~1

    private void Awake()
    {
        myTransform = transform;
        simpleCarController = GetComponent<SimpleCarController>();
        mobileController = GameObject.FindWithTag("MobileController").GetComponent<MobileController>();
    }

	void Update () {
		if(canControl)
        {
            //主控制逻辑
            if (Vector3.Cross(myTransform.forward, mobileController.moveDirection).y < 0)
            {
            }
            else if (Vector3.Cross(myTransform.forward, mobileController.moveDirection).y > 0)
            {
            }
        }
	}

    /// <summary>
    /// Rotates in the XZ plane by degrees and drops y; for example, (1,0,0) at 90 gives (0,0,1).
    /// </summary>
    private Vector3 DirectionRotate(Vector3 inputDirection, float rotateAngle)
    {
        Vector3 outputDirection = Vector3.zero;
        float k = Mathf.PI / 180.0f * rotateAngle;
        outputDirection.x = inputDirection.x * Mathf.Cos(k) - inputDirection.z * Mathf.Sin(k);
        outputDirection.z = inputDirection.x * Mathf.Sin(k) + inputDirection.z * Mathf.Cos(k);
        return outputDirection;
    }
}
