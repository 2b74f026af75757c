/*
 * A short-lived damage zone. Active stores the attacker's stats, and for the next 0.1 seconds each
 * car or human entering the trigger takes a hit that may be critical. Cars are recorded so each is
 * hit once, and the attacker's own car is skipped. Humans on the attacker's team are skipped, and
 * only humans receive poison and slowdown. When the time is up, a pooled explosion effect is
 * spawned and the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class AreaDamage : MonoBehaviour {

	string attacker_ID;
	string attacker_TeamID;
	int attacker_CarID;
	int damage;
	int crit;
	int critDamage;
	int poison;
	int slowDownPercent;
	bool beDestroy;

	/// <summary>
	/// Cars already damaged, compared by reference.
	/// </summary>
	ArrayList markHitCars = new ArrayList ();//表记被伤害到车

	//激活
	public void Active(string id,string teamID,int carID,int damage,int crit,int critDamage,int poison,int slowDownPercent){
		this.attacker_ID = id;
		this.attacker_TeamID = teamID;
		this.attacker_CarID = carID;
		this.damage = damage;
		this.crit = crit;
		this.critDamage = critDamage;
		this.poison = poison;
		this.slowDownPercent = slowDownPercent;
		beDestroy = false;
		// The zone lives only 0.1 seconds, so only trigger entries in that window deal damage.
		Invoke ("DestroyObj", 0.1f);
	}

	//销毁
	void DestroyObj(){
		//生成爆炸特效
		GamePool.explosionPool.Spawn (transform.position, new Vector3 (270, 0, 0)).GetComponent<ParticleControl> ().Active ();
		Destroy (gameObject);
	}

	//查询车辆是否标记，如果标记为真 返回为真，为表记为假，返回为假，并存储
	bool WasMarkCar(Car car){
		if (markHitCars.Count > 0) {
			for (int i = 0; i < markHitCars.Count; i++) {
				Car carTemp = markHitCars[i] as Car;
				if (carTemp == car) {
					return true;
				}
			}
		}
		markHitCars.Add (car);
		return false;
	}


	void OnTriggerEnter(Collider other){
		switch (other.tag) {
		case "CarBody":
			Car car = other.attachedRigidbody.GetComponent<Car> ();//车辆
			// WasMarkCar runs only for cars other than the attacker's own, so that car is never
			// recorded.
			if (attacker_CarID != car.id&&!WasMarkCar(car)) {
				bool isCrit = false;//默认为非暴击
				int hitDamage = damage;
				// crit is a percent chance. Random.Range(1,101) yields 1 to 100, so crit 25
				// succeeds on 25 values, 0 never and 100 always.
				if (Random.Range (1, 101) <= crit) {
					isCrit = true;
					// critDamage is a percent multiplier: damage 40 with critDamage 150 gives
					// (int)(40*1.5)=60, truncated toward zero.
					hitDamage = (int)(damage * (critDamage*0.01f));
				}
				car.BeHit (hitDamage, attacker_ID,isCrit);
			}
			break;
		case "HumanBody":
			Human human = other.attachedRigidbody.GetComponent<Human> ();//人物
			// Humans are not recorded, so the same human can be hit on each separate trigger
			// entry.
			if (attacker_TeamID != human.teamID) {
				bool isCrit = false;//默认为非暴击
				int hitDamage = damage;
				if (Random.Range (1, 101) <= crit) {
					isCrit = true;
					hitDamage = (int)(damage * (critDamage*0.01f));
				}
				human.BeHit (hitDamage, attacker_ID,isCrit,poison,slowDownPercent);
			}
			break;
		}
	}
}
