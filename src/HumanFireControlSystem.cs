/*
 * Chooses and aims at targets for one human's weapon. A sphere trigger adds every collider that
 * enters it to a list, and Update removes entries that are gone or beyond the outer range. The
 * current target is picked from that list, either by the player's aim direction or as the nearest
 * enemy human, and is stored in targetInfo. For the owner, an aim sprite and an aim ray point at
 * that target. The OpenFire overloads pause body turning in HumanControl, aim, and fire. Boarding
 * or leaving a car moves the weapon between the turret and the hand.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public struct TargetInfo {
	public Transform coreTrigger;
	public string targetType;
	public PhotonView targetRootPhotonView;
	public TargetInfo(Transform _coreTrigger, string _targetType, PhotonView _targetRootPhotonView) {
		coreTrigger = _coreTrigger;
		targetType = _targetType;
		targetRootPhotonView = _targetRootPhotonView;
	}
	public void SetTarget(Transform _coreTrigger, string _targetType) {
		coreTrigger = _coreTrigger;
		targetType = _targetType;
		// Only the tags "Car" and "Human" set the root view, both from the trigger's parent. Any
		// other tag leaves the previous view in place.
		switch(targetType) {
			case "Car":
				targetRootPhotonView = coreTrigger.parent.GetComponent<PhotonView>();
				break;
			case "Human":
				targetRootPhotonView = coreTrigger.parent.GetComponent<PhotonView>();
				break;
		}
	}
}

public class HumanFireControlSystem : Photon.PunBehaviour {

	public Weapon weapon;
	float range;
	float outRange;
	List<Transform> enemyList = new List<Transform>();
	public SphereCollider sphereCollider;
	public Transform body;
	public Transform hand;
	public Transform turret;
	bool isGetOnCar = false;
	public TargetInfo targetInfo= new TargetInfo(null, string.Empty, null);

	Transform myTransform;
	Human human;

	bool beDestroy = false;
	float lastReactionTime = 0;
	bool discoverEnemy = false;
	bool wasReaction = false;
	float reactionTime = 0;

	bool isAI = false;
	int hitRate = 0;
	bool isWeaponReady = true;
	bool isPreciseShot = false;
	float targetMovingSpeed = 0;

	Vector3 lastTargetPosition = Vector3.zero;
	float lastDeltaTime = 0;
	Transform lastTarget;
	bool canFire = false;
	bool isMine = false;
	float targetMoveSpeed = 0;
	[SerializeField]
	HumanControl humanControl;
	[SerializeField]
	Transform aimUISprite;

	PhotonView myPhotonView;

	public WeaponAimRay weaponAimRay;
	Vector3 weaponAimRayScale = new Vector3(0.04f, 0.04f, 0);

	RaycastHit rayHit;

	private void Awake() {
		myTransform = transform;

		myPhotonView = myTransform.parent.GetComponent<PhotonView>();
		// Copies not owned by this client disable themselves, so Update and the visibility polling
		// run only on the owning client.
		if(!myPhotonView.isMine) {
			isMine = false;
			isAI = false;
			enabled = false;
		}
		else {
			// Visibility is polled ten times a second rather than every frame, and a target that
			// becomes hidden is dropped.
			InvokeRepeating("CheckEnemyVisible", 0.1f, 0.1f);
		}
	}

	void CheckEnemyVisible() {
		if(targetInfo.coreTrigger != null) {
			if(!GameCommonlyMethod.CheckVisible(targetInfo.coreTrigger)) {
				targetInfo.coreTrigger = null;
			}
		}
	}

	private void Update() {
		if(!beDestroy) {
			// Pruning runs before selection, so the direction search never picks an entry that has
			// already left range.
			CheckOutRangeEnemy();
			if(isSearchEnemy) {
				GetEnemyByDirection();
			}
			if(isMine) {
				SetAimUISprite();
				UpdateWeaponAimRay();
			}
			MarkTargetPosition();
		}
	}

	void UpdateWeaponAimRay() {
		if(weaponAimRay.gameObject.activeSelf && weapon != null) {
			// With no target, the ray follows the fire point's heading with pitch removed and
			// shows orange. With a target, it points at the target and shows red.
			if(targetInfo.coreTrigger == null) {
				weaponAimRay.SetColor_Orange();
				Vector3 firePointEulerAngles = weapon.firePoint.eulerAngles;
				firePointEulerAngles.x = 0;
				weaponAimRay.transform.SetPositionAndRotation(weapon.firePoint.position, Quaternion.Euler(firePointEulerAngles));
				if(Physics.Raycast(weaponAimRay.transform.position, weaponAimRay.transform.forward, out rayHit, 200, layerMask : 8390657)) {
					// The ray is stretched to the hit distance, up to 200. When nothing is hit,
					// its length stays as last set.
					weaponAimRayScale.z = rayHit.distance;
					weaponAimRay.transform.localScale = weaponAimRayScale;
				}
			}
			else {
				weaponAimRay.SetColor_Red();
				weaponAimRay.transform.SetPositionAndRotation(weapon.firePoint.position,
																Quaternion.FromToRotation(Vector3.forward, targetInfo.coreTrigger.position - weapon.firePoint.position));
				if(Physics.Raycast(weaponAimRay.transform.position, targetInfo.coreTrigger.position - weaponAimRay.transform.position, out rayHit, 200, layerMask : 8390657)) {
					weaponAimRayScale.z = rayHit.distance;
					weaponAimRay.transform.localScale = weaponAimRayScale;
				}
			}
		}
	}

	/// <summary>
	/// The isMine set here, not the view check in Awake, decides whether Update draws the aim
	/// sprite and ray.
	/// </summary>
	public void Initialize(Human human, bool isMine, bool isAI, int hitRate) {
		this.isAI = isAI;
		this.human = human;
		this.hitRate = hitRate;
		this.isMine = isMine;
		if(isMine) {
			aimUISprite.gameObject.SetActive(true);
		}
		beDestroy = false;
		SetFireControlSystem();
	}

	public void GetWeapon(GameItemName gameBackpackItem) {
		lastReactionTime = Time.time;
		discoverEnemy = false;
		wasReaction = false;

		InstantiateWeapon(gameBackpackItem);
		SetFireControlSystem();
	}

	public void ChangeWeapon(Weapon _weapon) {
		lastReactionTime = Time.time;
		discoverEnemy = false;
		wasReaction = false;

		if(weapon != _weapon) {
			if(weapon != null) {
				weapon.gameObject.SetActive(false);
			}
			weapon = _weapon;
			weapon.gameObject.SetActive(true);
		}
		// The parent depends on whether the human is in a car, and the local pose is zeroed so the
		// weapon sits exactly at the hand or turret.
		if(!isGetOnCar) {
			weapon.transform.parent = hand;
		}
		else {
			weapon.transform.parent = turret;
		}
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localEulerAngles = Vector3.zero;

		SetFireControlSystem();
	}

	/// <summary>
	/// Starts a random delay when a target is first seen and sets wasReaction once the delay has
	/// passed. AI humans draw from a wider range (0.25–2.1 s against 0.25–1.1 s). Losing the target
	/// resets all three values.
	/// </summary>
	void ReactionTime() {
		if(targetInfo.coreTrigger == null) {
			lastReactionTime = Time.time;
			discoverEnemy = false;
			wasReaction = false;
		}
		else {
			if(!discoverEnemy) {
				discoverEnemy = true;
				if(!isAI) {
					reactionTime = Random.Range(0.25f, 1.1f);
				}
				else {
					reactionTime = Random.Range(0.25f, 2.1f);
				}
			}
			if(!wasReaction && Time.time - lastReactionTime > reactionTime) {
				wasReaction = true;
			}
		}
	}

	void InstantiateWeapon(GameItemName gameBackpackItem) {
		GameObject newWeapon = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetWeapon(gameBackpackItem, Vector3.zero, Quaternion.identity);
		if(!isGetOnCar) {
			newWeapon.transform.parent = hand;
		}
		else {
			newWeapon.transform.parent = turret;
		}
		newWeapon.transform.localPosition = Vector3.zero;
		newWeapon.transform.localEulerAngles = Vector3.zero;
		weapon = newWeapon.GetComponent<Weapon>();
	}

	void SetFireControlSystem() {
		// Enemies are collected within 60 but dropped only beyond 70, so a target near the edge
		// does not keep entering and leaving the list.
		range = 60; 
		outRange = range + 10;
		sphereCollider.radius = range;
		sphereCollider.enabled = true;
		isWeaponReady = true;
		isPreciseShot = false;
	}

	public void AimTarget() {
		if(weapon != null) {
			if(targetInfo.coreTrigger != null) {
				if(!isGetOnCar) {
					body.LookAt(targetInfo.coreTrigger);
				}
				else {
					turret.LookAt(targetInfo.coreTrigger);
				}
				if(isAI) {
					weapon.LookAtCarCore(targetInfo.coreTrigger);
				}
				else {
					// The roll happens only when the weapon's ready state turns false, once per
					// shot. Random.Range(1, 101) returns 1 to 100, so a hitRate of 30 makes
					// isPreciseShot true for rolls 1–29, a 29% chance.
					if(isWeaponReady != weapon.isReady) {
						isWeaponReady = weapon.isReady;
						if(!isWeaponReady) {
							if(hitRate > Random.Range(1, 101)) {
								isPreciseShot = true;
							}
							else {
								isPreciseShot = false;
							}
						}
					}

					targetMoveSpeed = CalculateTargetSpeed();

					// Targets slower than 0.5 are aimed at directly, and faster ones get a lead
					// point. This also keeps a near-zero speed out of TrajectoryComputation, which
					// divides by it.
					if(targetMoveSpeed < 0.5f) {
						weapon.LookAtCarCore(targetInfo.coreTrigger);
					}
					else {
						weapon.LookAtPosition(TrajectoryComputation(targetInfo.coreTrigger, weapon.firePoint, targetMoveSpeed, weapon.bulletSpeed));
					}
				}
			}
			else {
				if(!isGetOnCar) {
					weapon.LookAtFront(body.eulerAngles);
				}
				else {
					weapon.LookAtFront(turret.eulerAngles);
				}
			}
		}
	}

	float CalculateTargetSpeed() {
		switch(targetInfo.coreTrigger.tag) {
			case "Car":
				return targetInfo.coreTrigger.parent.GetComponent<Car>().GetVelocityValue();
			case "Human":
				return targetInfo.coreTrigger.parent.GetComponent<Human>().GetVelocityValue();
		}
		// A target with any other tag counts as stationary and is aimed at directly.
		return 0;
	}

	void MarkTargetPosition() {
		if(targetInfo.coreTrigger) {
			lastTargetPosition = targetInfo.coreTrigger.position;
			lastDeltaTime = Time.deltaTime;
		}
	}

	//if we have the same target, return true, or false
	bool IsSameTarget() {
		Debug.Log("target   " + targetInfo.coreTrigger + "   lastTarget   " + lastTarget);
		if(targetInfo.coreTrigger == lastTarget) {
			Debug.Log("相同");
			return true;
		}
		Debug.Log("不同");
		return false;
	}

	/// <summary>
	/// This overload aims at whatever target is already selected and calls Fire. The other two call
	/// RPCFire. All three expect weapon to be set.
	/// </summary>
	public void OpenFire(int buttonNum) {
		humanControl.OpenFire();
		AimTarget();
		weapon.Fire(buttonNum);
	}

	//when press the right joystick to control the aim and fire
	public void OpenFire(Transform target) {
		targetInfo.coreTrigger = target;
		humanControl.OpenFire();
		AimTarget();
		weapon.RPCFire();
	}

	/// <summary>
	/// Sets the facing directly from the given angles and fires without calling AimTarget.
	/// </summary>
	public void OpenFire(Vector3 eulerAngles) {
		if(!isGetOnCar) {
			body.eulerAngles = eulerAngles;
		}
		else {
			turret.eulerAngles = eulerAngles;
		}
		humanControl.OpenFire();
		weapon.RPCFire();
	}

	public void FireControl(bool canFire) {
		if(this.canFire != canFire) {
			this.canFire = canFire;
		}
	}

	/// <summary>
	/// Every collider entering the sphere is listed, friendly or not. Team and tag filters apply
	/// only when a target is picked.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if(!beDestroy) {
			if(!IsSameEnemy(other.transform)) {
				enemyList.Add(other.transform);
			}
		}
	}

	private bool IsSameEnemy(Transform newEnemy) {
		if(enemyList.Count > 0) {
			for(int i = 0 ; i < enemyList.Count ; i ++) {
				if(enemyList[i] == newEnemy) {
					return true;
				}
			}
		}

		return false;
	}

	//when the player does not press the right joystick
	void GetEnemy() {
		// Takes the first listed entry, without regard to distance or team.
		if(enemyList.Count > 0) {
			if(targetInfo.coreTrigger != enemyList[0]) {
				targetInfo.SetTarget(enemyList[0], enemyList[0].tag);
			}
		}
		else {
			targetInfo.coreTrigger = null;
		}
	}

	bool isSearchEnemy = false;
	Vector3 searchDirection = Vector3.zero;
	Transform nowGetOn_CarCore = null;

	public void SearchEnemy(Vector3 _searchDirection) {
		isSearchEnemy = true;
		searchDirection = _searchDirection;
	}

	public void StopSearchEnemy() {
		isSearchEnemy = false;
	}

	void GetEnemyByDirection() {
		int nowEnemyIndex = -1;
		float nowDistance = -1;
		Vector3 targetPosition = myTransform.position;
		for(int i = 0 ; i < enemyList.Count ; i ++) {
			if(enemyList[i] != null) {
				targetPosition.y = enemyList[i].position.y;
				// The angle is measured on the horizontal plane, because the enemy's height is
				// used for both points. Only a heading within 15° of the search direction counts.
				if(Vector3.Angle(enemyList[i].position - new Vector3(myTransform.position.x, enemyList[i].position.y, myTransform.position.z), searchDirection) <= 15 && GameCommonlyMethod.CheckVisible(enemyList[i])) {
					// Humans must be on another team. Any car counts except the one this human is
					// riding. Among the qualifying entries, the smallest squared distance wins,
					// e.g. of two enemies 5 and 10 away, both within 15°, the one at 5 is chosen.
					if(!enemyList[i].CompareTag("Car")) {
						if(enemyList[i].GetComponentInParent<Human>().teamID != human.teamID) {
							float newDistance = (enemyList[i].position - myTransform.position).sqrMagnitude;
							if(nowDistance == -1 || newDistance < nowDistance) {
								nowDistance = newDistance;
								nowEnemyIndex = i;
							}
						}
					}
					else {
						if(enemyList[i] != nowGetOn_CarCore) {
							float newDistance = (enemyList[i].position - myTransform.position).sqrMagnitude;
							if(nowDistance == -1 || newDistance < nowDistance) {
								nowDistance = newDistance;
								nowEnemyIndex = i;
							}
						}
					}
				}
			}
		}
		// An index of -1 means nothing qualified, which clears the target.
		if(nowEnemyIndex != -1) {
			targetInfo.SetTarget(enemyList[nowEnemyIndex], enemyList[nowEnemyIndex].tag);
		}
		else {
			targetInfo.coreTrigger = null;
		}
	}

	public void GetNearestEnemy() {
		int nowEnemyIndex = -1;
		float nowDistance = -1;
		Vector3 targetPosition = myTransform.position;
		for(int i = 0 ; i < enemyList.Count ; i ++) {
			if(enemyList[i] != null) {
				targetPosition.y = enemyList[i].position.y;
				// Unlike the direction search, this never chooses cars. It takes only visible
				// humans of another team, nearest first.
				if(!enemyList[i].CompareTag("Car") && enemyList[i].GetComponentInParent<Human>().teamID != human.teamID && GameCommonlyMethod.CheckVisible(enemyList[i])) {
					float newDistance = (enemyList[i].position - myTransform.position).sqrMagnitude;
					if(nowDistance == -1 || newDistance < nowDistance) {
						nowDistance = newDistance;
						nowEnemyIndex = i;
					}
				}
			}
		}
		if(nowEnemyIndex != -1) {
			targetInfo.SetTarget(enemyList[nowEnemyIndex], enemyList[nowEnemyIndex].tag);
		}
		else {
			targetInfo.coreTrigger = null;
		}
	}

	void SetAimUISprite() {
		if(targetInfo.coreTrigger != null) {
			if(!aimUISprite.gameObject.activeSelf) {
				aimUISprite.gameObject.SetActive(true);
			}
			// The sprite floats 6 units above the target.
			aimUISprite.position = targetInfo.coreTrigger.position + Vector3.up * 6;
		}
		else {
			if(aimUISprite.gameObject.activeSelf) {
				aimUISprite.gameObject.SetActive(false);
			}
		}
	}

	//remove the target not in the range from the list
	void CheckOutRangeEnemy() {
		for(int i = 0 ; i < enemyList.Count ; i ++) {
			Transform _enemy = enemyList[i];
			if(_enemy == null || !_enemy.gameObject.activeSelf || (myTransform.position - _enemy.position).sqrMagnitude > outRange * outRange) {
				enemyList.RemoveAt(i);
				// Stepping back one index rechecks the entry that shifted into this slot after the
				// removal.
				i --;
			}
			else {
				// A valid entry stays; the rest of the list is still checked.
				continue;
			}
		}
	}

	public void Dead() {
		// Turning off the sphere stops new entries, and the beDestroy flag halts both Update and
		// OnTriggerEnter.
		beDestroy = true;
		sphereCollider.enabled = false;
	}

	/// <summary>
	/// Predicts where a target moving along its forward axis will meet a bullet. Take A as the fire
	/// point, B as the target and d as the distance the target travels. The bullet then covers
	/// d·vb/vt, and the law of cosines gives d²(1 − (vb/vt)²) − 2·c·cos B·d + c² = 0, whose
	/// coefficients are a, b and c. E.g. vb 20, vt 10, c 30 and B 90° give a = −3, b = 0, c = 900
	/// and roots ±17.32. The aim point is then 17.32 ahead of the target.
	/// </summary>
	Vector3 TrajectoryComputation(Transform target, Transform firePoint, float targetVelocity, float bulletVelocity) {
		Vector3 estimatedPosition = Vector3.zero;

		//assume there is a trigon between firepoint, target and the estimated position
		Vector3 sideAB = (firePoint.position - target.position);
		Vector3 directionBC = target.TransformDirection(Vector3.forward);
		//the angle between sideAB and sideBC
		float angleB = Vector3.Angle(sideAB, directionBC);
		//the line's length between firepoint to target
		float sideC = sideAB.magnitude;

		float a = 1 - Mathf.Pow(bulletVelocity / targetVelocity , 2);
		float b = -(2 * sideC * Mathf.Cos(angleB * 0.01745329f));
		float c = Mathf.Pow(sideC, 2);
		bool hasSolution = (Mathf.Pow(b, 2) - 4 * a * c) >= 0;
		if(hasSolution) {
			float answer1 = (-b + Mathf.Sqrt(Mathf.Pow(b, 2) - 4 * a * c)) / (2 * a);
			float answer2 = (-b - Mathf.Sqrt(Mathf.Pow(b, 2) - 4 * a * c)) / (2 * a);
			float estimatedDistance;
			// When the bullet is faster than the target, a is negative and the roots have opposite
			// signs, so the larger root is the point ahead of the target.
			if(answer1 < answer2) {
				estimatedDistance = answer2;
			}
			else {
				estimatedDistance = answer1;
			}

			estimatedPosition = target.position + directionBC * estimatedDistance;
		}

		return estimatedPosition;
	}

	public void GetOnCar(Transform _turret, Transform _carCore) {
		isGetOnCar = true;
		nowGetOn_CarCore = _carCore;
		turret = _turret;
		if(weapon) {
			weapon.transform.parent = turret;
			weapon.transform.localPosition = Vector3.zero;
			weapon.transform.localEulerAngles = Vector3.zero;
		}
		// The target is cleared on boarding, and from then on the ridden car's core is left out of
		// direction searches.
		targetInfo.coreTrigger = null;
	}

	/// <summary>
	/// Leaving a car keeps the current target. Only the weapon goes back to the hand.
	/// </summary>
	public void GetOffCar() {
		isGetOnCar = false;
		turret = null;
		nowGetOn_CarCore = null;
		if(weapon) {
			weapon.transform.parent = hand;
			weapon.transform.localPosition = Vector3.zero;
			weapon.transform.localEulerAngles = Vector3.zero;
		}
	}
}
