/*
 * Flies a helicopter that trails the object tagged "GameCamera". Each physics step it turns toward
 * the camera, moves forward at a speed set by the flat distance, tilts its model to the speed and
 * turn, and bobs around flyHeight.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour {
	public Transform target;
	public Transform followPointRoot;
	public Transform followPoint;
	private Transform myTransform;
	public float currentSpeed;
	public float targetSpeed;
	private Vector3 direction;
	private float distance;
	public float flyHeight;
	public bool reverse;
	public Transform model;

	public float maxSpeed = 30;
	//停止移动时的最小距离
	public float stopMoveMinDistance = 10;
	public float rotateSpeed = 30f;
	public float heightScale = 1f;
	public float xScale = 1f;

	public void Active(){
        gameObject.SetActive(true);
		myTransform.position = target.position + MyRandom.SpheresSideRandomPoint2D(100);
	}

	public void Unactive(){
		gameObject.SetActive(false);
	}

	void Awake(){
		myTransform = transform;
		followPointRoot.parent = null;
		FindTarget();
	}
	//寻找camera作为基准target
	private void FindTarget(){
		target = GameObject.FindWithTag("GameCamera").transform;
	}

	private void UpDown(){
		float h = heightScale * Mathf.PerlinNoise(Time.time * xScale, 0);
		if(reverse){
			h = heightScale - h;
		}
		Vector3 p = transform.position;
		p.y = flyHeight + h;
		transform.position = p;
	}
	/*移动到 target 位置 速度随距离变化*/
	public void MoveToTarget(){
		if(target){
			Vector3 flatPosition = myTransform.position;
			flatPosition.y = 0;
			Vector3 flatTargetPosition = target.position;
			flatTargetPosition.y = 0;
			direction = (flatTargetPosition - flatPosition).normalized;
			distance = (flatTargetPosition - flatPosition).magnitude;
			// Speed grows linearly past stopMoveMinDistance. With maxSpeed 30 and stop distance
			// 10: 10 units or less gives 0, 15 gives 15, and 20 or more gives 30.
			targetSpeed = (maxSpeed / stopMoveMinDistance) * (distance - stopMoveMinDistance < 0 ? 0 : distance - stopMoveMinDistance);
			targetSpeed = targetSpeed > maxSpeed ? maxSpeed : (targetSpeed < 0 ? 0 : targetSpeed);
			
			if(currentSpeed < targetSpeed){
				// Accelerates at 50 units/s² toward that speed. Motion is along forward, not along
				// direction, so LookAtTarget does the steering.
				currentSpeed += Time.deltaTime * 50;
			}else{
				currentSpeed += -Time.deltaTime * 50;
			}
			currentSpeed = currentSpeed > maxSpeed ? maxSpeed : (currentSpeed < 0 ? 0 : currentSpeed);
			myTransform.position += myTransform.forward * currentSpeed *  Time.deltaTime;
		}
	}

	/*转动朝向*/
	public void LookAtTarget(){
		// The cross product's y sign tells whether the target is to the left or right. After
		// normalizing, the turn rate is at most rotateSpeed degrees per second.
		Vector3 direction = Vector3.Cross(myTransform.forward, target.position - myTransform.position).normalized;
		myTransform.Rotate(0f, direction.y * Time.deltaTime * rotateSpeed, 0f);
	}

	/*面板动画模拟*/
	public void SimulationAnimation(){
		Vector3 direction = Vector3.Cross(model.forward, target.position - model.position).normalized;
		// r restarts at zero each step, so the tilt is a fixed fraction of its target. With a 0.02
		// s step the factor is 0.5, so speed 30 gives 15 degrees of pitch.
		Vector3 r = Vector3.zero;
		r.x = Mathf.LerpAngle(r.x, Mathf.Clamp(currentSpeed, -30, 30), Time.deltaTime * 25);
		r.z = Mathf.LerpAngle(r.z, direction.y * Mathf.Clamp(-currentSpeed, -30, 30), Time.deltaTime * 25);
		model.localEulerAngles = r;
	}

	void FixedUpdate () {
		LookAtTarget();
		MoveToTarget();
		SimulationAnimation();
		UpDown();
	}
}
