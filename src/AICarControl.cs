/*
 * Drives a car without player input by steering it toward a target and around obstacles, passing
 * the result to SimpleCarController every frame. Three timed loops set shared fields.
 * CalculateAngle sets turnLeft or turnRight from the target's bearing. CalculateDistance sets the
 * speed cap from the target's distance. CheckFront sets the avoid flags and a low speed cap from a
 * forward sphere cast. Update turns whichever flags are active into one steering value, and
 * avoidance takes priority over chasing the target.
 */
using UnityEngine;

public class AICarControl : MonoBehaviour
{
    // ============================================================================LocalData
    // ----------Car
    private SimpleCarController simpleCarController;
    private float steerInput;
    private bool turnLeft;
    private bool turnRight;
    /// <summary>
    /// 为了减少访问系统内置的transform而设
    /// </summary>
    private Transform myTransform;

    // ----------Calculate
    public Transform target;
    /// <summary>
    /// Delay before the next CalculateAngle run. It is zero while the car is turning toward the
    /// target and maxReactionTime while the car is already lined up.
    /// </summary>
    private float reactionTime;
    private float maxReactionTime;
    private bool forward;

    // ----------FrontObstacles
    private Transform checkFrontPoint;
    [SerializeField]
    private LayerMask layer = 2049;
    private bool isAvoidObstacles;
    private bool avoidTurnLeft;
    private bool avoidTurnRight;
    private RaycastHit hit;

    // ============================================================================Start
    void Start()
    {
        myTransform = transform;
        simpleCarController = GetComponent<SimpleCarController>();
        // The target is always replaced here by the object tagged GameCamera, so any value
        // assigned in the Inspector is overwritten.
        target = GameObject.FindWithTag("GameCamera").transform;
        checkFrontPoint = GetComponent<Car>().checkFrontPoint;
        // Chosen once per car, so each AI car keeps its own fixed delay, between 0 and 0.5
        // seconds, between checks while it is aimed at the target.
        maxReactionTime = Random.Range(0f, 0.5f);
        reactionTime = 0;
        // With reactionTime at zero, the first angle check is scheduled at once. CalculateAngle
        // then keeps rescheduling itself.
        Invoke("CalculateAngle", reactionTime);
        // The speed cap is refreshed once a second, and obstacles are checked ten times a second.
        InvokeRepeating("CalculateDistance", 1, 1);
        InvokeRepeating("CheckFront", 0.1f, 0.1f);
    }

    // ============================================================================Update
    void Update()
    {
        Steer();
        simpleCarController.Drive(forward, steerInput);
    }

    // ============================================================================Steer
    /// <summary>
    /// 汽车移动，左右转向
    /// </summary>
    private void Steer()
    {
        // The AI never reverses; only the steering value changes.
        forward = true;
        // Avoidance overrides target seeking. If no branch matches, steerInput keeps its last
        // value, but CheckFront and CalculateAngle each set at most one of their two direction
        // flags.
        if (isAvoidObstacles)
        {
            if (!avoidTurnLeft && !avoidTurnRight)
            {
                steerInput = 0;
            }
            else if (avoidTurnLeft && !avoidTurnRight)
            {
                // A negative steerInput goes with the left flags and a positive one with the right
                // flags.
                steerInput = -1;
            }
            else if (!avoidTurnLeft && avoidTurnRight)
            {
                steerInput = 1;
            }
        }
        else
        {
            if (!turnLeft && !turnRight)
            {
                steerInput = 0;
            }
            else if (turnLeft && !turnRight)
            {
                steerInput = -1;
            }
            else if (!turnLeft && turnRight)
            {
                steerInput = 1;
            }
        }
    }

    // ============================================================================Calculate
    /// <summary>
    /// 检测自身与目标的状况 
    /// </summary>
    private void CalculateAngle()
    {
        turnLeft = false;
        turnRight = false;
        if (target)
        {
            bool leftSide = false;
            // Angle in degrees, from 0 to 180, between the car's heading and the direction to the
            // target. It has no sign, so the side comes from the local x below.
            float targetAngle = Vector3.Angle(myTransform.forward, target.position - myTransform.position);
            
            // In local space a negative x means the target lies left of the car. For example, a
            // target 30° to the left gives an angle of 30, which is over 20, and leftSide true, so
            // turnLeft is set and the check repeats without delay.
            if (myTransform.InverseTransformPoint(target.position).x < 0)
            {
                leftSide = true;
            }
            else
            {
                leftSide = false;
            }
            // Within 20 degrees the car drives straight, and the next check waits maxReactionTime.
            if (targetAngle > 20)
            {
                reactionTime = 0;
                if (leftSide)
                {
                    turnLeft = true;
                }
                else
                {
                    turnRight = true;
                }
            }
            else
            {
                reactionTime = maxReactionTime;
                turnLeft = false;
                turnRight = false;
            }
        }
        // Rescheduling happens even when there is no target, so the loop never stops.
        Invoke("CalculateAngle", reactionTime);
    }

    private void CalculateDistance()
    {
        // Skipped while avoiding, so the lower cap set by CheckFront stays in force. Once
        // CheckFront clears the flag, the next run here restores 60 or 90.
        if (!isAvoidObstacles)
        {
            if (target)
            {
                // Squared distance avoids a square root: 2500 is 50 squared, so beyond 50 units
                // the cap is 90 and otherwise 60.
                if ((target.position - myTransform.position).sqrMagnitude > 2500)
                {
                    simpleCarController.maxSpeed = 90;
                }
                else
                {
                    simpleCarController.maxSpeed = 60;
                }
            }
        }
    }

    // ============================================================================Avoid
    private void CheckFront()
    {
        avoidTurnLeft = false;
        avoidTurnRight = false;
        isAvoidObstacles = false;
        // Sweeps a sphere of radius 2 up to 30 units ahead of checkFrontPoint. All avoid flags
        // were cleared just before, so a clear path ends avoidance.
        if (Physics.SphereCast(checkFrontPoint.position, 2, checkFrontPoint.forward, out hit, 30, layer))
        {
            switch (hit.collider.tag)
            {
                // Surfaces with these tags are not treated as obstacles.
                case "Lawn":
                case "Desert":
                case "Mountain":
                case "Road":
                case "QiPaoTrigger":
                    break;
                default:
                    bool avoidTurn = false;
                    // Mirrors the approach direction about the hit surface's normal and flattens
                    // it to the horizontal plane, giving the direction the car would deflect
                    // toward.
                    Vector3 outVec = Vector3.Reflect(hit.point - checkFrontPoint.position, hit.normal);
                    outVec.y = 0;         
                    // With Unity's left-handed axes, a positive y in this cross product means the
                    // deflected direction lies to the right of the approach, so the car steers
                    // right; otherwise it steers left.
                    avoidTurn = Vector3.Cross(hit.point - checkFrontPoint.position, outVec).y >= 0 ? true : false;
                    if (avoidTurn)
                    {
                        avoidTurnRight = true;
                    }
                    else
                    {
                        avoidTurnLeft = true;
                    }
                    isAvoidObstacles = true;
                    simpleCarController.maxSpeed = 30;
                    break;
            }
        }
    }
}
