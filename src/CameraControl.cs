using UnityEngine;

public class CameraControl : MonoBehaviour
{
	[Range(-10, 10)]
	public float cameraMoveSpeed_x;   // the speed of movement

	[Range(-10, 10)]
	public float cameraMoveSpeed_y;

	[Range(-10, 10)]
	public float cameraMoveSpeed_z;   // the speed of movement

	void Update()
	{
		// Moves along the object's own axes, since Translate defaults to local space, in units per
		// second.
		gameObject.transform.Translate(cameraMoveSpeed_x * Time.deltaTime,cameraMoveSpeed_y * Time.deltaTime,cameraMoveSpeed_z * Time.deltaTime);
	}
}
