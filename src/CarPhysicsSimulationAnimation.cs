/*
 * Tilts a car's body model to suggest weight transfer. Each physics step sets the pitch from the
 * change in speed and the roll from the steering angle; both are clamped and eased toward their
 * target. A once-per-second visibility check turns the component off while the car's position is
 * off screen. Invoke calls keep running on a disabled MonoBehaviour, so that check can turn it
 * back on.
 */
using UnityEngine;

public class CarPhysicsSimulationAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform carBodyModel;
    [SerializeField]
    private float maxX = 5;
    [SerializeField]
    private float minX=-5;
    [SerializeField]
    private float maxZ = 10;
    [SerializeField]
    private float minZ = -10;
    private Vector3 carBodyModelLocalEulerAngles;
    private SimpleCarController simpleCarController;
    private float lastSpeed;
    private float speedFluctuationDifference;

    private Transform myTransform;
    private Camera mainCam;
    private bool visible = true;
    private bool reset = true;
    void Start()
    {
        simpleCarController=GetComponent<SimpleCarController>();
        myTransform=transform;
        mainCam=Camera.main;
        InvokeRepeating("CheckVisible",1,1);
    }

    void FixedUpdate()
    {
        SimulationX();
        SimulationZ();
    }

    private void SimulationX()
    {
        // Change in speed over one physics step; lastSpeed starts at 0, so the first step sees the
        // whole current speed as change.
        speedFluctuationDifference=simpleCarController.CurrentSpeed-lastSpeed;
        lastSpeed=simpleCarController.CurrentSpeed;

        // Example with maxX 5: a speed change of 0.5 gives 5, and a change of 1 gives 10, clamped
        // to 5; the pitch eases toward the negated value.
        float pursueValue=2*speedFluctuationDifference*maxX;
        pursueValue=pursueValue>maxX?maxX:pursueValue<minX?minX:pursueValue;
        // Inside FixedUpdate Time.deltaTime is the fixed step, so the easing rate is the same each
        // physics tick.
        carBodyModelLocalEulerAngles.x=Mathf.LerpAngle(carBodyModelLocalEulerAngles.x,-pursueValue,Time.deltaTime*5);
        carBodyModel.localEulerAngles=carBodyModelLocalEulerAngles;

    }
    private void SimulationZ()
    {
        // Example with maxZ 10: a steer angle of 0.3 gives a roll target of 6 degrees; anything
        // over 0.5 hits the clamp.
        float pursueValue=2*simpleCarController.CurrentSteerAngle*maxZ;
        pursueValue=pursueValue>maxZ?maxZ:pursueValue<minZ?minZ:pursueValue;
        carBodyModelLocalEulerAngles.z=Mathf.LerpAngle(carBodyModelLocalEulerAngles.z,pursueValue,Time.deltaTime*5);
        carBodyModel.localEulerAngles=carBodyModelLocalEulerAngles;
    }
    private void CheckVisible()
    {
        Rect frameRect=new Rect(0,0,Screen.width,Screen.height);
        Vector3 screenPoint=mainCam.WorldToScreenPoint(myTransform.position);
        // Rect.Contains on a Vector3 checks only x and y against the screen rectangle.
        if(!frameRect.Contains(screenPoint))
        {
            visible=false;
            enabled = false;
        }
        else
        {
            visible=true;
            enabled = true;
        }
    }
}
