/*
 * Moves and turns the human. Input code stores a move direction and a look direction through Move,
 * Look and LookAtOnce. On the owning client only, FixedUpdate turns them into CharacterController
 * movement with simple gravity. Body turning runs on every client, but OpenFire and IsSearchEnemy
 * pause it. GetOnCar sends snap turns to the car's turret instead of the body.
 */
using UnityEngine;

public class HumanControl : MonoBehaviour {

	Human human;

	Rigidbody myRigidbody;
	Vector3 moveDirection = Vector3.zero;
	public Vector3 lookDirection = -Vector3.forward;
	float nowMoveSpeed = 0;
	bool isMove = false;
	bool isOpenFire = false;
	bool isSearchEnemy = false;

	[SerializeField]
	Transform body;

	bool isGetOnCar = false;
	Transform turret;

	PhotonView myPhotonView;
	CharacterController characterController;
	Vector3 realMoveDirection = Vector3.zero;

	[SerializeField]
	float moveSpeed = 8;

	private void Awake() {
		human = GetComponent<Human>();

		myRigidbody = gameObject.GetComponent<Rigidbody>();
		characterController = gameObject.GetComponent<CharacterController>();

		myPhotonView = GetComponent<PhotonView>();
	}

	private void FixedUpdate() {
		if(myPhotonView.isMine) {
			// A steady downward push, the same every physics step.
			myRigidbody.AddForce(Vector3.down * 10 * Time.fixedDeltaTime);

			if(isMove) {
				// Speed is a percentage of moveSpeed, e.g. 100% move speed with a 20% slowdown
				// gives 0.8 × 8 = 6.4. When the human is not moving, the direction is zeroed
				// instead, so the last speed has no effect.
				nowMoveSpeed = (human.humanProperty.moveSpeedPercent - human.humanStatus.slowDownPercent) / 100f * moveSpeed;
			}
			else {
				moveDirection = Vector3.zero;
			}
			realMoveDirection.x = moveDirection.x * nowMoveSpeed;
			realMoveDirection.z = moveDirection.z * nowMoveSpeed;

			if(characterController.isGrounded) {
				realMoveDirection.y = 0;
			}
			else {
				// Falling speed builds up over the steps spent airborne, e.g. 0.8 more per step at
				// a 0.02 s physics step, and it resets to 0 on landing.
				realMoveDirection.y -= 40 * Time.fixedDeltaTime;
			}

			characterController.Move(realMoveDirection * Time.fixedDeltaTime);
		}

		if(!isSearchEnemy && !isOpenFire) {
			// Each step eases a fraction of the way toward the look direction (0.2 at a 0.02 s
			// step), then keeps only the yaw so the body stays upright.
			body.rotation = Quaternion.Lerp(body.rotation, Quaternion.FromToRotation(Vector3.forward, lookDirection), Time.fixedDeltaTime * 10);
			body.localEulerAngles = new Vector3(0, body.localEulerAngles.y, 0);
		}
	}

	public void Move(Vector3 moveDirection, bool isMove) {
		this.isMove = isMove;
		this.moveDirection = moveDirection;
	}

	public void Look(Vector3 lookDirection) {
		this.lookDirection = lookDirection;
	}

	public void LookAtOnce(Vector3 lookDirection) {
		this.lookDirection = lookDirection;
		if(!isGetOnCar) {
			body.rotation = Quaternion.FromToRotation(Vector3.forward, lookDirection);
			body.localEulerAngles = new Vector3(0, body.localEulerAngles.y, 0);
		}
		else {
			turret.rotation = Quaternion.FromToRotation(Vector3.forward, lookDirection);
			turret.localEulerAngles = new Vector3(0, turret.localEulerAngles.y, 0);
		}
	}

	public void OpenFire() {
		isOpenFire = true;
		// Each shot restarts the 0.5 s window, so body turning stays paused until half a second
		// after the last shot.
		CancelInvoke("StopFire");
		Invoke("StopFire", 0.5f);
	}

	void StopFire() {
		isOpenFire = false;
	}

	public void IsSearchEnemy(bool _isSearchEnemy) {
		isSearchEnemy = _isSearchEnemy;
	}

	public void Dead() {
	}

	public void GetOnCar(Transform _turret) {
		isGetOnCar = true;
		turret = _turret;
	}

	public void GetOffCar() {
		isGetOnCar = false;
		turret = null;
	}
}
