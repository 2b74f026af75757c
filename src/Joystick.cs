/*
 * Places a two-part on-screen joystick in the UI camera's world space: joystick_Texture1 is the
 * base and joystick_Texture2 the knob. Start records the base's rest position. When a touch
 * begins, the base moves toward the touch, at most 0.2 units from rest, and the knob moves onto
 * the touch. Later moves drag only the knob, clamped to within 0.2 of the base, and ResetPosition
 * returns both parts to rest. Each update returns the knob's offset with screen x and y mapped
 * onto world x and z.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
    [SerializeField] private Camera nguiCamera;
    public Transform joystick_Texture1;
    public Transform joystick_Texture2;
    public Vector3 originPosition;

    private Vector3 direction;
    private bool lockDirection = false;

    public void Start()
    {
        // The base's scene position becomes the rest point used for clamping and resetting.
        originPosition = joystick_Texture1.position;
        ResetPosition();
    }

    public void Show()
    {
        this.joystick_Texture1.gameObject.SetActive(true);
        this.joystick_Texture2.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.joystick_Texture1.gameObject.SetActive(false);
        this.joystick_Texture2.gameObject.SetActive(false); 
    }

    /// <summary>
    /// 传入之后，开始遥感位置会取决于当前触碰的位置
    /// </summary>
    /// <param name="screenToWorldPoint">当前触碰的位置</param>
    public Vector3 UpdateJoystick_Began(Vector3 screenToWorldPoint)
    {
        Vector3 nowPointPosition = screenToWorldPoint;
        Vector3 startPointPosition = nowPointPosition;

        // Clamp example: with rest at (0,0,0), a touch at (0.5,0,0) puts the base at (0.2,0,0).
        // The knob, placed on the touch, is then clamped to (0.4,0,0), and the method returns
        // (1,0,0).
        if ((startPointPosition - originPosition).magnitude > 0.2f)
            startPointPosition = originPosition + (startPointPosition - originPosition).normalized * 0.2f;
        SetPosition(startPointPosition, nowPointPosition);

        if ((joystick_Texture2.position - joystick_Texture1.position).magnitude > 0.2f)
            joystick_Texture2.position = joystick_Texture1.position + (joystick_Texture2.position - joystick_Texture1.position).normalized * 0.2f;
        Vector3 dir = joystick_Texture2.position - joystick_Texture1.position;
        direction.x = dir.x;
        // Screen-plane y becomes world z, while direction.y is never written and stays 0. A knob
        // sitting exactly on the base gives a zero vector.
        direction.z = dir.y;
        return direction.normalized;
    }
    /// <summary>
    /// 传入之后，遥感位置仍然是运行之前的位置
    /// </summary>
    /// <param name="screenToWorldPoint">当前触碰的位置</param>
    public Vector3 UpdateJoystick_Moved(Vector3 screenToWorldPoint)
    {
        SetPosition(screenToWorldPoint);
        if ((joystick_Texture2.position - joystick_Texture1.position).magnitude > 0.05f)
        {
            lockDirection = false;
        }

        if ((joystick_Texture2.position - joystick_Texture1.position).magnitude > 0.2f)
            joystick_Texture2.position = joystick_Texture1.position + (joystick_Texture2.position - joystick_Texture1.position).normalized * 0.2f;
        if (!lockDirection)
        {
            Vector3 dir = joystick_Texture2.position - joystick_Texture1.position;
            direction.x = dir.x;
            direction.z = dir.y;
            return direction.normalized;
        }
        return direction;
    }

    /// <summary>
    /// The Vector3 arguments convert to Vector2, which drops z, so both parts are placed at z = 0.
    /// </summary>
    private void SetPosition(Vector2 startPointPosition, Vector2 nowPointPosition)
    {
        this.joystick_Texture1.position = startPointPosition;
        this.joystick_Texture2.position = nowPointPosition;
    }

    private void SetPosition(Vector2 nowPointPosition)
    {
        this.joystick_Texture2.position = nowPointPosition;
    }

    public void ResetPosition()
    {
        this.joystick_Texture1.position = originPosition;
        this.joystick_Texture2.position = originPosition;
        lockDirection = false;
    }
}
