/*
 * Turns the owning player's touch input into movement, facing and aiming for this human. Each
 * frame, Update passes the left joystick to HumanControl. SearchEnemy and StopSearchEnemy switch
 * three things together: the fire control system's direction search, HumanControl's turning and
 * the aim ray. The car and item buttons are passed on to Human as requests.
 */
using UnityEngine;

public class HumanPlayerControl : MonoBehaviour {

	Transform myTransform;
	Human human;
	HumanControl humanControl;
	public MobileController mobileController;
	public GameItemButtonCenter gameItemButtonCenter;
	public Backpack backpack;

	bool isSearchingEnemy = false;
	Vector3 moveDirection = Vector3.zero;
	Vector3 lookDirection = Vector3.zero;

	bool isMine = false;

	private void Awake() {
		myTransform = transform;
		human = GetComponent<Human>();
		humanControl = GetComponent<HumanControl>();
		backpack = GetComponent<Backpack>();
	}

	/// <summary>
	/// Only the owner looks up the joystick and button objects. Update reads mobileController, so
	/// it works only after this has run with true.
	/// </summary>
	public void Initialized(bool _isMine) {
		isMine = _isMine;
		if(isMine) {
			mobileController = GameObject.FindWithTag("MobileController").GetComponent<MobileController>();

			gameItemButtonCenter = GameObject.FindWithTag("GameButtonCenter").GetComponent<GameItemButtonCenter>();
			gameItemButtonCenter.Initialized(this);
		}
	}

	private void Update() {
		if(isMine) {
			if(mobileController.isTouchingJoystick) {
				// Movement and aim directions both go through the same −45° turn, so they share
				// one frame of reference.
				moveDirection = DirectionRotate(mobileController.moveDirection, -45);
				humanControl.Move(moveDirection, true);

				// While aiming, movement no longer turns the body. Instead, the stored aim
				// direction is snapped to every frame, whether the human is moving or not.
				if(!isSearchingEnemy) {
					lookDirection = moveDirection;
					humanControl.Look(lookDirection);
				}
				else {
					humanControl.LookAtOnce(lookDirection);
				}
			}
			else {
				humanControl.Move(Vector3.zero, false);

				if(isSearchingEnemy) {
					humanControl.LookAtOnce(lookDirection);
				}
			}
		}
	}

	public void SearchEnemy(Vector3 direction) {
		isSearchingEnemy = true;
		lookDirection = DirectionRotate(direction, -45);
		human.humanFireControlSystem.SearchEnemy(lookDirection);
		humanControl.IsSearchEnemy(true);
		// UpdateWeaponAimRay draws only while this ray object is active, so the ray appears only
		// during aiming.
		human.humanFireControlSystem.weaponAimRay.gameObject.SetActive(true);
	}

	public void StopSearchEnemy() {
		isSearchingEnemy = false;
		human.humanFireControlSystem.StopSearchEnemy();
		humanControl.IsSearchEnemy(false);
		human.humanFireControlSystem.weaponAimRay.gameObject.SetActive(false);
	}

	/// <summary>
	/// Standard 2D rotation on x and z; Mathf.Deg2Rad turns degrees to radians. Input (1,0,0) at −45
	/// gives about (0.707,0,−0.707).
	/// </summary>
	Vector3 DirectionRotate(Vector3 inputDirection, float rotateAngle) {
		Vector3 outputDirection = Vector3.zero;
		float radian = Mathf.Deg2Rad * rotateAngle;
		outputDirection.x = inputDirection.x * Mathf.Cos(radian) - inputDirection.z * Mathf.Sin(radian);
		outputDirection.z = inputDirection.x * Mathf.Sin(radian) + inputDirection.z * Mathf.Cos(radian);

		return outputDirection;
	}

	public void GetOnCar() {
		human.GetOnCar_Request();
	}

	public void GetOffCar() {
		human.GetOffCar_Request();
	}

	public void PickItem() {
		human.PickItem_Request();
	}
}
