/*
 * Finds, tracks and aims at an enemy for one car's turret-mounted weapon. A trigger sphere sized
 * to the weapon's range collects colliders that enter it into an ordered list. Each Update prunes
 * far or destroyed entries from the front of that list, makes the list head the target and runs a
 * random reaction delay. Initialize or Initialize_BYOWeapon must run first, since they set
 * myTransform and size the sphere from weapon.range. Aiming keeps the turret level and, for non-AI
 * cars, may lead a moving target through TrajectoryComputation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarFireControlSystem : MonoBehaviour
{
	public Weapon weapon;
	private float range;
	private float outRange;
	public Transform target;
	public SimpleCarController targetSimpleCarController;
	public SphereCollider sphereCollider;
	/// <summary>
	/// Enemies in order of arrival; only index 0 is ever targeted, and entries leave only from the
	/// front, in CheckOutRangeEnemy.
	/// </summary>
	private List<Transform> enemyList=new List<Transform>();
	[SerializeField]
	private Transform turret;
	private Transform myTransform;
	/// <summary>
	/// Set by BeDestroy; while true, Update does nothing and OnTriggerEnter adds no enemies.
	/// </summary>
	private bool beDestroy;
	private int id;
	/// <summary>
	/// Reaction state: lastReactionTime marks when the current target was first seen, reactionTime
	/// is the random delay drawn then, and wasReaction turns true once that delay has passed.
	/// </summary>
	private float lastReactionTime;
	private bool discoverEnemy;
	private bool wasReaction;
	private float reactionTime;
	private bool isAI;
	private CarAudio carAudio;
	/// <summary>
	/// Percent chance, compared with a roll of 1 to 100 in AimTarget, that a shot leads the target.
	/// </summary>
	private int hitRate;
	private bool isWeaponReady;
	private bool isPreciseShot;
	[SerializeField]
	private GameItemName defaultWeapon;
	[SerializeField]
	private GameItemName disposableWeapon;
	private bool canFire;
	private void Start()
	{
		carAudio=transform.parent.GetComponent<CarAudio>();
	}
	private void Update()
	{
		if(!beDestroy)
		{
			CheckOutRangeEnemy();
			GetEnemy();
			ReactionTime();
		}
	}
	/// <summary>
	/// Same setup as Initialize, but keeps the serialized defaultWeapon and disposableWeapon;
	/// weapon must already be set because SetFireControlSystem reads its range.
	/// </summary>
	public void Initialize_BYOWeapon(int id,bool isAI,int hitRate)
	{
		this.isAI=isAI;
		this.id=id;
		this.hitRate=hitRate;
		beDestroy=false;
		myTransform=transform;
		SetFireControlSystem();
	}
	public void Initialize(int id,GameItemName _defaultWeapon,GameItemName _disposableWeapon,bool isAI,int hitRate)
	{
		this.isAI=isAI;
		this.id=id;
		this.hitRate=hitRate;
		beDestroy=false;
		myTransform=transform;
		defaultWeapon=_defaultWeapon;
		disposableWeapon=_disposableWeapon;
		SetFireControlSystem();
	}
	/// <summary>
	/// Clears the reaction state so a fresh delay is drawn for the current target, then re-sizes
	/// the detection sphere for the weapon.
	/// </summary>
	public void GetWeapon()
	{
		lastReactionTime=Time.time;
		discoverEnemy=false;
		wasReaction=false;
		SetFireControlSystem();
		carAudio.PlayGetWeapon();
	}
	public void GetWeapon(GameItemName GameItemName)
	{
		lastReactionTime=Time.time;
		discoverEnemy=false;
		wasReaction=false;
		SetFireControlSystem();
		carAudio.PlayGetWeapon();
	}
	/// <summary>
	/// Stores the new weapon before SetFireControlSystem, so the sphere takes the new weapon's
	/// range.
	/// </summary>
	public void ChangeWeapon(Weapon weapon)
	{
		lastReactionTime=Time.time;
		discoverEnemy=false;
		wasReaction=false;
		this.weapon=weapon;
		SetFireControlSystem();
		carAudio.PlayGetWeapon();
	}
	private void ReactionTime()
	{
		// With no target the timer stays pinned to now, so the delay counts from the moment a
		// target appears.
		if(target==null)
		{
			lastReactionTime=Time.time;
			discoverEnemy=false;
			wasReaction=false;
		}
		else
		{
			// The delay is drawn once per sighting: 0.25 to 1.1 s for a player car, 0.25 to 2.1 s
			// for an AI car.
			if(!discoverEnemy)
			{
				discoverEnemy=true;
				if(!isAI)
				{
					reactionTime=Random.Range(0.25f,1.1f);	
				}
				else
				{
					reactionTime=Random.Range(0.25f,2.1f);
				}
			}
			if(!wasReaction&&Time.time-lastReactionTime>reactionTime)
			{
				wasReaction=true;
			}
		}
	}
	private void InstantiateWeapon(int id,GameItemName gameBackpackItem)
	{
		GameObject weaponObj=GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetWeapon(gameBackpackItem,Vector3.zero,Quaternion.identity);
		weaponObj.transform.parent=turret;
		weaponObj.transform.localPosition=Vector3.zero;
		weaponObj.transform.localEulerAngles=Vector3.zero;	
		weapon=weaponObj.GetComponent<Weapon>();
	}
	private void SetFireControlSystem()
	{
		// Enemies are detected at range but dropped only beyond range + 10; with range 30 a car
		// enters at 30 m and is released past 40 m.
		range=weapon.range;
		outRange=range+10;
		sphereCollider.radius=range;
		sphereCollider.enabled=true;
		
		// Starting as ready makes the first drop of weapon.isReady to false count as a shot and
		// trigger a hit roll.
		isWeaponReady=true;
		isPreciseShot=false;
	}
	private void AimTarget()
	{
		if(target!=null)
		{
			turret.LookAt(target);
			// Keeps only the yaw, so the turret turns flat and never pitches.
			turret.localEulerAngles=new Vector3(0,turret.localEulerAngles.y,0);
			if(isAI)
			{
				weapon.LookAtCarCore(target);
			}
			else
			{
				// The roll happens only on the frame weapon.isReady flips to false, so each shot
				// gets one roll and the result holds until the next shot.
				if(isWeaponReady!=weapon.isReady)
				{
					isWeaponReady=weapon.isReady;
					if(isWeaponReady==false)
					{
						// Random.Range(1,101) gives 1 to 100, so hitRate 70 succeeds on rolls 1 to
						// 69, a 69% chance.
						if(hitRate>Random.Range(1,101))
						{
							isPreciseShot=true;
						}
						else
						{
							isPreciseShot=false;
						}
					}
				}
				if(isPreciseShot&&targetSimpleCarController.CurrentSpeed!=0)
				{
					// Leading the target needs targetSimpleCarController, which GetEnemy sets
					// whenever the target changes; a car standing still is aimed at directly.
					weapon.LookAtPosition(TrajectoryComputation(target,weapon.firePoint,targetSimpleCarController.CurrentSpeed,weapon.bulletSpeed));
				}
				else
				{
					weapon.LookAtCarCore(target);
				}
			}
		}
	}
	private void Fire(int buttonNum)
	{
		Debug.Log("Fire");
		if(target!=null)
		{
			Debug.Log("target != null");
			weapon.Fire(buttonNum);
		}
	}
	public void CanFire(bool canFire)
	{
		this.canFire=canFire;
	}
	/// <summary>
	/// Every collider entering the sphere is appended unless it is already listed.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if(!beDestroy&&!IsSameEnemy(other.transform))
		{
			enemyList.Add(other.transform);
		}
	}

	private bool IsSameEnemy(Transform newEnemy)
	{
		if (enemyList.Count > 0)
		{
			foreach (var enemy in enemyList)
			{
				if (newEnemy == enemy)
				{
					return true;
				}
			}
		}
		return false;
	}
	private void GetEnemy()
	{
		if (enemyList.Count > 0)
		{
			// The controller lookup runs only when the head changes, and expects the enemy
			// transform's parent to carry a SimpleCarController.
			if (target != enemyList[0])
			{
				target = enemyList[0];
				targetSimpleCarController = target.parent.GetComponent<SimpleCarController>();
			}
		}
		else
		{
			target = null;
		}
	}
	private void CheckOutRangeEnemy()
	{
		// Only the front is pruned: null or distant heads are removed, and the loop stops at the
		// first enemy still in range. Distances are compared squared, so outRange 40 means a limit
		// of 1600.
		for(int i=0;i<enemyList.Count;i++)
		{
			Transform enemy=enemyList[i];
			if (enemy==null||(myTransform.position - enemy.position).sqrMagnitude>outRange*outRange)
			{
				enemyList.RemoveAt(i);
				// Steps back so the element that shifted into slot i is checked next.
				i--;
			}
			else
			{
				break;
			}
		}
	}
	/// <summary>
	/// Stops targeting, closes the trigger and passes destruction on to the weapon.
	/// </summary>
	public void BeDestroy()
	{
		beDestroy=true;
		sphereCollider.enabled=false;
		weapon.BeDestroy();
	}

	/// <summary>
	/// Solves for the distance n the target covers along its forward axis while the bullet flies
	/// k·n, with k = bullet/target speed. Law of cosines gives (1−k²)n² − 2d·cosθ·n + d² = 0.
	/// Example: d = 10, θ = 90°, k = 2 gives a = −3, b = 0, c = 100, roots ±5.77, so the aim point
	/// is 5.77 units ahead of the target.
	/// </summary>
	Vector3 TrajectoryComputation(Transform target,Transform firePoint,float targetVelocity,float bulletVelocity)
	{
		Vector3 aimingPosition=Vector3.zero;
		Vector3 directionOfTargetAndFirePoint=firePoint.position-target.position;
		Vector3 forward=target.TransformDirection(Vector3.forward);
		float angleFromTarget=Vector3.Angle(directionOfTargetAndFirePoint,forward);
		float firePointDistance=directionOfTargetAndFirePoint.magnitude;
		float _a=1-(Mathf.Pow((bulletVelocity/targetVelocity),2));
		float _b=-(2*firePointDistance*Mathf.Cos(angleFromTarget*Mathf.Deg2Rad));
		float _c=(firePointDistance*firePointDistance);
		float delta=_b*_b-4*_a*_c;
		// A negative discriminant means no interception point, and the method returns
		// Vector3.zero.
		if(delta>=0)
		{
			float n1=(-_b+Mathf.Sqrt(_b*_b-4*_a*_c))/(2*_a);
			float n2=(-_b-Mathf.Sqrt(_b*_b-4*_a*_c))/(2*_a);
			// Keeps the larger root; when the bullet is faster the other root is negative, which
			// would be behind the target.
			if(n1<n2)
			{
				n1=n2;
			}
			aimingPosition=target.position+forward*n1;
		}
		return aimingPosition;
	}
}
