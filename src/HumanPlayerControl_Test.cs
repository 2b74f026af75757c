/*
 * Turns WASD presses into a movement vector and drives a HumanControl with it every frame, after
 * rotating it -45 degrees in the ground plane. Key down sets an axis to plus or minus 1 and key up
 * clears it to 0, so the vector is kept in a field between frames rather than rebuilt from held
 * keys.
 */
using UnityEngine;

public class HumanPlayerControl_Test : MonoBehaviour {
    [SerializeField]
    private HumanControl humanControl;
    private Vector3 moveDirection = Vector3.zero;
    
    private void Start ()
    {
        
	}
	
	private void Update ()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log("W!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            moveDirection.z = 1;
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            moveDirection.z = 0;
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            moveDirection.z = -1;
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            moveDirection.z = 0;
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            moveDirection.x = -1;
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            moveDirection.x = 0;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            moveDirection.x = 1;
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            moveDirection.x = 0;
        }
        // Normalizing gives diagonals unit length, e.g. (1,0,1) becomes about (0.707,0,0.707); the
        // zero vector stays zero.
        moveDirection = moveDirection.normalized;
        Debug.Log(moveDirection);
        // Move is called every frame, so with no key held it receives the zero vector.
        humanControl.Move(DirectionRotate(moveDirection, -45), true);
    }

    private Vector3 DirectionRotate(Vector3 inputDirection, float rotateAngle)
    {
        Vector3 direction = Vector3.zero;
        float radian = Mathf.Deg2Rad * rotateAngle;
        // Rotation in the x-z plane with y dropped; at -45 degrees, input (0,0,1) becomes about
        // (0.707,0,0.707).
        direction.x = inputDirection.x * Mathf.Cos(radian) - inputDirection.z * Mathf.Sin(radian);
        direction.z = inputDirection.x * Mathf.Sin(radian) + inputDirection.z * Mathf.Cos(radian);
        return direction;
    }
}
