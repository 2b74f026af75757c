/*
 * Spins this object each frame about its local X, Y or Z axis at rotateSpeed degrees per second.
 * The axis vector is chosen once in Start, so changing axis later has no effect.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour
{
	public float rotateSpeed = 360f;
	public Axis axis;

	// Our transform
	private Transform myTransform;
	private Vector3 axisV3;

	public enum Axis
	{
		X,
		Y,
		Z
	}

	void Start ()
	{
		myTransform = transform;
		switch (axis) {
		case Axis.X:
			axisV3 = new Vector3 (1, 0, 0);
			break;
		case Axis.Y:
			axisV3 = new Vector3 (0, 1, 0);
			break;
		case Axis.Z:
			axisV3 = new Vector3 (0, 0, 1);
			break;
		}
	}

	void Update ()
	{
		// Simple & Fast
		myTransform.Rotate (axisV3 * Time.deltaTime * rotateSpeed);
	}
}
