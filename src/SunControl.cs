using UnityEngine;

public class SunControl : MonoBehaviour
{
	[Range(-10, 10)]
	public float sunRotationSpeed_x;   // the speed of rotation

	[Range(-10, 10)]
	public float sunRotationSpeed_y;   // the speed of rotation

	void Update()
	{
		// Turns in degrees per second about local x and y; z never turns.
		gameObject.transform.Rotate(new Vector3(sunRotationSpeed_x,sunRotationSpeed_y, 0) * Time.deltaTime);
	}
}
