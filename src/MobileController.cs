/*
 * Collects player movement input for mobile play. Left, right, up and down are held flags set by
 * UI button callbacks or the W/A/S/D keys. While a flag is held, Update eases steerInput and
 * motorInput toward -1 or 1, and releasing a button zeroes the matching axis. A touch that starts
 * in the left half of the screen drives the Joystick, whose direction is written to moveDirection;
 * other code can read it together with isTouchingJoystick.
 */
using UnityEngine;

public class MobileController : MonoBehaviour
{
    [SerializeField] private int defaultControllerTypeIndex;

    [SerializeField] private GameObject mobileControllerUIsRoot;

    [SerializeField] private GameObject mobileControllerUIs_Type1;
    [SerializeField] private GameObject mobileControllerUIs_Type2;
    [SerializeField] private GameObject mobileControllerUIs_Type3;

    [SerializeField] private GameObject mobileControllerUIs_Type1_PauseMenu;
    [SerializeField] private GameObject mobileControllerUIs_Type2_PauseMenu;
    [SerializeField] private GameObject mobileControllerUIs_Type3_PauseMenu;



    public float steerInput;
    public float motorInput;

    bool isLeft;
    bool isRight;
    bool isUp;
    bool isDown;

    int nowControllerTypeIndex;
    
    [SerializeField] private Camera nguiCamera;
    public Vector3 moveDirection;
    [SerializeField] private Joystick joystick;
    public bool isTouchingJoystick;

    [SerializeField] private float steerInputSpeed = 2;
    [SerializeField] private float motorInputSpeed = 2;

    /// <summary>
    /// 99 marks that no finger holds the joystick; a new touch can claim it only while the value is
    /// 99.
    /// </summary>
    public int touchingJoystickID = 99;

    /// <summary>
    /// Copies the inspector's default scheme index into PlayerInformation.UsingControllerType at
    /// startup.
    /// </summary>
    private void Awake()
    {
        nowControllerTypeIndex = defaultControllerTypeIndex;
        PlayerInformation.UsingControllerType = nowControllerTypeIndex;
    }

    public void Reset()
    {
        isLeft = false;
        isRight = false;
        isUp = false;
        isDown = false;
        steerInput = 0;
        motorInput = 0;
    }


    public void ShowUI()
    {
        mobileControllerUIsRoot.SetActive(true);
    }

    /// <summary>
    /// Besides hiding the UI, clears the held flags and both axes, so a button held when the UI
    /// disappears does not keep easing the inputs.
    /// </summary>
    public void HideUI()
    {
        mobileControllerUIsRoot.SetActive(false);
        isLeft = false;
        isRight = false;
        isUp = false;
        isDown = false;
        steerInput = 0;
        motorInput = 0;
    }

    public void ButtonDown_Left()
    {
        isLeft = true;
    }

    /// <summary>
    /// Releasing zeroes the axis at once instead of easing it back, so steering again starts from
    /// 0.
    /// </summary>
    public void ButtonUp_Left()
    {
        isLeft = false;
        steerInput = 0;
    }

    public void ButtonDown_Right()
    {
        isRight = true;
    }

    public void ButtonUp_Right()
    {
        isRight = false;
        steerInput = 0;
    }

    public void ButtonDown_Up()
    {
        isUp = true;
    }

    public void ButtonUp_Up()
    {
        isUp = false;
        motorInput = 0;
    }

    public void ButtonDown_Down()
    {
        isDown = true;
    }

    public void ButtonUp_Down()
    {
        isDown = false;
        motorInput = 0;
    }


    private void Update()
    {
        #region PC测试

        // Keys set the same flags as the on-screen buttons, so both input routes share one state.
        if (Input.GetKeyDown(KeyCode.A))
        {
            isLeft = true;
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            isLeft = false;
            steerInput = 0;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            isRight = true;
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            isRight = false;
            steerInput = 0;
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            isUp = true;
        }

        if (Input.GetKeyUp(KeyCode.W))
        {
            isUp = false;
            motorInput = 0;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            isDown = true;
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            isDown = false;
            motorInput = 0;
        }
        #endregion

        Joystick();
        #region 输入控制器，及移动向量
        // Lerp closes a fraction Time.deltaTime * speed of the remaining gap each frame. At 0.02 s
        // and speed 2, steerInput goes from 0 to -0.04 to about -0.078, approaching -1 without
        // reaching it. If that fraction reaches 1, Lerp clamps it and jumps straight to the
        // target. When opposite flags are held together, both lerps run and the later one is
        // applied last.
        if (isLeft)
        {
            steerInput = Mathf.Lerp(steerInput, -1, Time.deltaTime * steerInputSpeed);
        }

        if (isRight)
        {
            steerInput = Mathf.Lerp(steerInput, 1, Time.deltaTime * steerInputSpeed);
        }

        if (isUp)
        {
            motorInput = Mathf.Lerp(motorInput, 1, Time.deltaTime * motorInputSpeed);
        }

        if (isDown)
        {
            motorInput = Mathf.Lerp(motorInput, -1, Time.deltaTime * motorInputSpeed);
        }
        #endregion
    }
    

    /// <summary>
    /// Scans every touch each frame; only the one finger recorded in touchingJoystickID controls
    /// the joystick at a time.
    /// </summary>
    private void Joystick()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                // A touch claims the joystick only if it begins in the left half of the screen
                // while no other finger holds it; any other new touch is ignored here.
                if (Input.touches[i].position.x < Screen.width * 0.5f && touchingJoystickID == 99)
                {
                    isTouchingJoystick = true;
                    touchingJoystickID = Input.touches[i].fingerId;
                    this.moveDirection = joystick.UpdateJoystick_Began(nguiCamera.ScreenToWorldPoint(Input.touches[i].position));
                }
            }
            else if (Input.touches[i].phase == TouchPhase.Moved)
            {
                // Stationary touches match none of the branches, so moveDirection keeps its last
                // value until the finger moves.
                if (Input.touches[i].fingerId == touchingJoystickID)
                {
                    this.moveDirection = joystick.UpdateJoystick_Moved(nguiCamera.ScreenToWorldPoint(Input.touches[i].position));
                }
            }
            else if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
            {
                // Release frees the claim and recentres the joystick art, but moveDirection keeps
                // its last value; isTouchingJoystick shows whether that value is current.
                if (Input.touches[i].fingerId == touchingJoystickID)
                {
                    isTouchingJoystick = false;
                    touchingJoystickID = 99;
                    joystick.ResetPosition();
                }
            }
        }
    }

    /// <summary>
    /// Mouse version of the touch logic without finger tracking. A press in the left half begins a
    /// drag, and because GetMouseButton is also true on the press frame, the moved update runs
    /// right after it. A release anywhere on screen resets the joystick.
    /// </summary>
    private void Joystick_PCTest()
    {
        if (Input.mousePosition.x < Screen.width * 0.5f)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isTouchingJoystick = true;
                this.moveDirection = joystick.UpdateJoystick_Began(nguiCamera.ScreenToWorldPoint(Input.mousePosition));
            }
            if (Input.GetMouseButton(0))
            {
                this.moveDirection = joystick.UpdateJoystick_Moved(nguiCamera.ScreenToWorldPoint(Input.mousePosition));
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isTouchingJoystick = false;
            joystick.ResetPosition();
        }
    }

}
