/*
 * Moves a cloud in world space along moveDirection, at the speed set by Active, scaled by frame
 * time.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private Transform myTransform;


	public Vector3 moveDirection;

	private float speed;

	public void Active(float _speed)
    {
		myTransform = transform;
		speed = _speed;
	}
	

	private void Update()
	{
		// Active must run first, because myTransform stays null until then.
		myTransform.Translate(moveDirection * speed * Time.deltaTime, Space.World);
	}
}
