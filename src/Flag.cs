/*
 * Drives an off-screen indicator for a world object. Each frame it measures the distance to the
 * transform tagged GameCamera and tests whether the object is on screen. It shows a pooled FlagUI
 * at the screen border, pointing toward the object, only while the object is within range yet off
 * screen. Initialize must run first, since it finds the cameras, gets the FlagUI from
 * FlagUIManager and sets active; until then Update does nothing. LookAtTarget computes a signed
 * angle in NGUI space, MoveAlongBorder turns that angle into a border point, and RecycleFlagUI
 * returns the widget and stops all updates.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    [SerializeField]
    FlagType flagType;      //指標類型
    [SerializeField]
    Transform target;       //指標目標

    //Private
    FlagUI flagUI;                  //指標介面
    Transform flagUITransform;         //指標介面的Tranform
    Transform myTransform;          //指標的Tranform
    float nowAngle;                 //目前的角度
    Camera nguiCamera;              //NGUI相機
    Camera mainCam;                 //主鏡頭
    /// <summary>
    /// When set, the icon is held upright each frame while the flag widget itself rotates.
    /// </summary>
    bool needFixTextureAngle;       //需要修正貼圖角度

    private bool visible;           //是否在畫面內
    private bool active;            //該指標是否有被使用
    private bool outRange;          //指標超出遊戲區域
    private bool oldOutRange;       //先前是否超出遊戲區域
    /// <summary>
    /// Becomes true the first time the object enters the screen, which swaps in the real icon
    /// exactly once.
    /// </summary>
    private bool discovered;       //該圖片是否被發現過
    /// <summary>
    /// Holds hide or show; it is compared with oldState so FlagUI.Show and Hide run only when the
    /// state changes.
    /// </summary>
    private int state;              //指標狀態
    private int oldState;           //指標舊狀態
    private const int hide = 0;     //隱藏
    private const int show = 1;     //顯示


    Camera gameCamera;              //遊戲相機

    //指標在螢幕上的可見區域
    Rect screenRect;

    //===================
    public void Initialize(FlagType flagType, bool needFixTextureAngle, bool isHideRealFlag)
    {
        this.flagType = flagType;
        this.needFixTextureAngle = needFixTextureAngle;
        this.active = true;

        //Get component
        nguiCamera = GameObject.FindWithTag("NGUICamera").GetComponent<Camera>();
        flagUI = GameObject.FindWithTag("FlagUIManager").GetComponent<FlagUIManager>().InstantiateFlagUI(flagType, isHideRealFlag);
        flagUITransform = flagUI.transform;

        //Reference
        mainCam = Camera.main;
        // The serialized target is replaced by the object tagged GameCamera, and distance is
        // measured from there.
        target = GameObject.FindWithTag("GameCamera").transform;
        myTransform = transform;

        //Set value
        flagUITransform.gameObject.SetActive(false);
        // Starting as out of range and hidden means the first frame that finds the object in range
        // and off screen counts as a fresh entry and plays ShowEffect.
        outRange = true;
        oldOutRange = true;
        state = hide;
        oldState = state;
        discovered = false;
        visible = false;
        gameCamera = Camera.main;
        // The visible area is the full screen as sized at this call; later resolution changes are
        // not picked up.
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    void Update()
    {
        #region Check
        // The checks run in this order because CheckState reads the outRange and visible values
        // set by the first two this frame.
        if (active)
        {
            CheckDistance();
            CheckVisible();
            CheckState();
            #endregion

            //State is show and is not visible
            #region Flag UI
            if (!visible && state == show)
            {
                // Placement runs only while the flag is shown and off screen; the angle
                // LookAtTarget stores in nowAngle feeds MoveAlongBorder.
                this.LookAtTarget();
                MoveAlongBorder(nowAngle);

                if (needFixTextureAngle)
                {
                    FixTextureAngle();
                }
            }
            #endregion
        }
    }

    #region Check
    //===Check指標是否在畫面中===
    void CheckVisible()
    {
        Vector3 temp;

        //Get pos
        temp = mainCam.WorldToScreenPoint(myTransform.position);

        //If flag pos is not in rect
        if (!screenRect.Contains(temp))
        {
            visible = false;
        }
        //Flag pos is in rect
        else
        {
            visible = true;

            if (!discovered)
            {
                discovered = true;

                flagUI.ShowRealFlag();
            }
        }
    }

    //===Check指標與遊戲中心的距離===
    void CheckDistance()
    {
        // Without a target, outRange keeps its previous value, which starts as true.
        if (target)
        {
            //300^2 = 90000
            if ((target.position - myTransform.position).sqrMagnitude > 90000)
            {
                // Objects farther than 300 units from target count as out of range; comparing
                // squared length avoids a square root.
                outRange = true;
            }
            else
            {
                outRange = false;
            }
        }
    }

    //===Check指標狀態===
    void CheckState()
    {
        // Once the game has ended, the flag is forced hidden and no effect plays.
        if (GameManager.gameState != GameState.End)
        {
            //Flag state hide ↴
            //Distance outrange --> flag state hide
            if (outRange)
            {
                state = hide;
            }
            //Is visible --> flag state hide
            else if (visible)
            {
                state = hide;
            }
            //Flag state show ↴
            else
            {
                state = show;

                //指標重新超出顯示範圍時才會呼叫
                if (oldOutRange)
                {
                    // oldOutRange true means the last check was out of range, so the pop effect
                    // plays on the frame the object comes back in range while off screen, not on
                    // every shown frame.
                    flagUI.ShowEffect();
                }
            }

            // Recorded after the state test so the next frame compares against this frame's
            // distance result.
            oldOutRange = outRange;

            //State changed --> show or hide flag
            if (oldState != state)
            {
                oldState = state;

                if (oldState == show)
                {
                    flagUI.Show();
                }
                else
                {
                    flagUI.Hide();
                }
            }
        }
        else
        {
            state = hide;

            if (oldState != state)
            {
                oldState = state;

                flagUI.Hide();

                return;
            }
        }
    }
    #endregion

    //===修正貼圖的角度===
    void FixTextureAngle()
    {
        flagUI.FixTextureAngle();
    }

    #region Flag UI
    //===貼圖看向指標===
    void LookAtTarget()
    {
        //右方為0度
        Vector3 uiPos, relative, dir, forward;

        //之指標轉換為NGUI座標
        uiPos = WorldToUI(myTransform.position);
        // The direction is measured from a fixed point 1000 units above the UI origin, not from
        // the screen center, and is then compared against up.
        relative = uiPos - new Vector3(0, 1000, 0);

        dir = relative;
        forward = Vector3.up;
        // Angles grow counterclockwise from up: a direction pointing left gives 90, down gives 180
        // and right gives 270.
        nowAngle = SignedAngleBetween(forward, dir, Vector3.forward);

        flagUITransform.eulerAngles = new Vector3(0, 0, nowAngle);
    }

    //===UI指標沿著螢幕邊緣移動===
    void MoveAlongBorder(float nowAngle)
    {
        float diagonalAngle, horizontalAngle;
        float halfDiagonalAngle, halfHorizontalAngle;
        float x = 0;
        Vector3 pos,uiPos;

        // diagonalAngle spans the two upper half-diagonals, so its half is the angle from up to a
        // top corner. For 1920x1080 that is about 60.6 degrees, and halfHorizontalAngle is about
        // 29.4.
        diagonalAngle = Vector2.Angle(new Vector2(Screen.width, Screen.height), new Vector2(-Screen.width, Screen.height));
        horizontalAngle = Vector2.Angle(new Vector2(Screen.width, Screen.height), new Vector2(Screen.width, -Screen.height));
        halfDiagonalAngle = diagonalAngle * 0.5f;
        halfHorizontalAngle = horizontalAngle * 0.5f;
        pos = Vector3.zero;

        //Top
        if (nowAngle >= 0 && nowAngle < halfDiagonalAngle)
        {
            //x = tan(x)*gameWindowHeight*0.5f
            x = Screen.height * 0.5f * Mathf.Tan(nowAngle * Mathf.Deg2Rad);

            // x is the horizontal offset from the center along the top edge; at 60.6 degrees on
            // 1920x1080 it is 960, which lands on the top-left corner (0,1080).
            pos = new Vector3(Screen.width * 0.5f - x, Screen.height, 0);
        }
        else if (nowAngle > halfDiagonalAngle && nowAngle < 90)
        {
            x = Screen.width * 0.5f * Mathf.Tan((90 - nowAngle) * Mathf.Deg2Rad);

            // On the left edge above center, the vertical offset is half the width times tan of
            // the angle remaining to 90, so 90 degrees gives the left midpoint (0,540).
            pos = new Vector3(0, Screen.height * 0.5f + x, 0);
        }
        //Left
        else if (nowAngle > 90 && nowAngle < 90 + halfHorizontalAngle)
        {
            x = Screen.height * 0.5f - Screen.width * 0.5f * Mathf.Tan((nowAngle - 90) * Mathf.Deg2Rad);

            pos = new Vector3(0, Screen.height * 0.5f - (Screen.height * 0.5f - x), 0);
        }
        else if (nowAngle > 90 + halfHorizontalAngle && nowAngle < 180)
        {
            x = Screen.height * 0.5f * Mathf.Tan((180 - nowAngle) * Mathf.Deg2Rad);

            pos = new Vector3(Screen.width * 0.5f - x, 0, 0);
        }
        //Bottom
        else if (nowAngle > 180 && nowAngle < 180 + halfDiagonalAngle)
        {
            x = Screen.height * 0.5f * Mathf.Tan((nowAngle - 180) * Mathf.Deg2Rad);

            pos = new Vector3(Screen.width * 0.5f + x, 0, 0);
        }
        else if (nowAngle > 180 + halfDiagonalAngle && nowAngle < 270)
        {
            x = Screen.width * 0.5f * Mathf.Tan((Mathf.Abs((nowAngle - 270))) * Mathf.Deg2Rad);

            pos = new Vector3(Screen.width, Screen.height * 0.5f - x, 0);
        }
        //Right
        else if (nowAngle > 270 && nowAngle < 270 + halfHorizontalAngle)
        {
            x = Screen.width * 0.5f * Mathf.Tan((Mathf.Abs((nowAngle - 270))) * Mathf.Deg2Rad);

            pos = new Vector3(Screen.width, Screen.height * 0.5f + x, 0);
        }
        else if (nowAngle > 270 + halfHorizontalAngle && nowAngle < 360)
        {
            x = Screen.height * 0.5f * Mathf.Tan((360 - nowAngle) * Mathf.Deg2Rad);

            pos = new Vector3(Screen.width * 0.5f + x, Screen.height, 0);
        }

        // pos is in screen pixels, and the NGUI camera converts it to the UI world position the
        // widget is placed at.
        uiPos = nguiCamera.ScreenToWorldPoint(pos);
        flagUITransform.position = uiPos;
    }
    #endregion

    public void RecycleFlagUI()
    {
        // active stops a second recycle and keeps Update from touching the widget after it is back
        // in the pool.
        if (active)
        {
            active = false;

            flagUITransform.GetComponent<FlagUI>().Recycle();
        }
    }


    //Tools

    //===世界座標轉UI座標===
    public Vector3 WorldToUI(Vector3 point)
    {
        Vector3 pos1, pos2;

        //世界座標轉螢幕座標
        pos1 = gameCamera.WorldToScreenPoint(point);

        //螢幕座標轉UI世界座標
        pos2 = nguiCamera.ScreenToWorldPoint(pos1);
        pos2.z = 0;
        return pos2;
    }

    //方向夾角(向量，向量，法線)
    public float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // angle in [0,180]
        float angle = Vector3.Angle(a, b);
        // The cross product's direction along n decides the sign. Parallel vectors give a zero
        // cross product and Mathf.Sign of zero is 1, so an angle of 0 comes back as 360.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        // angle in [-179,180]
        float signedAngle = angle * sign;

        // angle in [0,360]
        return signedAngle <= 0 ? 360 + signedAngle : signedAngle;
    }
}
