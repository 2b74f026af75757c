using UnityEngine;

public class CloudsControl : MonoBehaviour
{
	[Range(-10, 10)]
	public float cloudsMoveSpeed_x;   // the speed of movement

	[Range(-10, 10)]
	public float cloudsMoveSpeed_z;   // the speed of movement

	void Update()
	{
		// Drifts in units per second along local x and z; height never changes.
		gameObject.transform.Translate(cloudsMoveSpeed_x * Time.deltaTime,0, cloudsMoveSpeed_z * Time.deltaTime);
	}

}
