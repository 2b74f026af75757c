/*
 * Pooled rocket. Active stores the attacker and damage stats, attaches a pooled smoke effect,
 * launches the rocket along its forward axis and schedules RocketDestroy after duration seconds.
 * RocketDestroy runs once per activation, from the timer or a hit. It spawns an AreaDamage
 * carrying the stored stats, then returns the rocket and its smoke to their pools.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
	public string attacker_ID;
	public string attacker_TeamID;
	public int attacker_CarID;

	private bool move;
	[SerializeField]
	private int moveSpeed = 90;
	[SerializeField]
	private int duration = 3;

	//以下為區域傷害所需資料.
	private int damage;
	private int crit;
	private int critDamage;
	private int poison;
	private int slowDownPercent;
	[SerializeField]
	private GameObject areaDamage;

	private bool beDestroy;

	private ParticleControl particleControl;

	[SerializeField]
	private AudioClip explisionSound;

	//Active Projectile.
	public void Active (string id, string teamID, int carID, int damage, int crit, int critDamage, int poison, int slowDownPercent)
	{
		attacker_ID = id;
		attacker_TeamID = teamID;
		attacker_CarID = carID;

		this.damage = damage;
		this.crit = crit;
		this.critDamage = critDamage;
		this.poison = poison;
		this.slowDownPercent = slowDownPercent;

		beDestroy = false;
		move = true;

		particleControl = GamePool.rocketSmokePool.Spawn (transform.position, transform.rotation).GetComponent<ParticleControl> ();
		particleControl.Active (transform);

		//Give the Rocket some velocity......
		GetComponent<Rigidbody> ().velocity = transform.forward * moveSpeed;

		// Cancelling first drops any timer left from an earlier use of this pooled rocket.
		CancelInvoke ("RocketDestroy");
		Invoke ("RocketDestroy", duration);
	}

	private void RocketDestroy ()
	{
		// beDestroy makes a later timer or a second hit do nothing until the next Active.
		if (!beDestroy) {
			CancelInvoke ("RocketDestroy");

			beDestroy = true;

			//Area Damage.
			AudioManager.PlayAudioClip_OneShot (explisionSound, transform.position, 2, 500, 1, 1);
			GameObject areaDamageInstance = Instantiate (areaDamage, transform.position, areaDamage.transform.rotation);
			areaDamageInstance.GetComponent<AreaDamage> ().Active (attacker_ID, attacker_TeamID, attacker_CarID, damage, crit, critDamage, poison, slowDownPercent);


			particleControl.transform.parent = null;
			particleControl.DelayRecycle ();
			GamePool.rocketPool.Recycle (this.gameObject);
		}
	}

	//Local player sending the item.
	void OnTriggerEnter (Collider other)
	{
		if (!beDestroy) {
			switch (other.tag) {
			case "CarBody":
				Car playerCar = other.attachedRigidbody.GetComponent<Car> ();
				// The rocket passes through the attacker's own car and through humans on the
				// attacker's team.
				if (attacker_CarID != playerCar.id) {
					RocketDestroy ();
				}
				break;
			case "HumanBody":
				Human player = other.attachedRigidbody.GetComponent<Human> ();
				if (attacker_TeamID != player.teamID) {
					RocketDestroy ();
				}

				break;
			// These tags never detonate the rocket; any tag not listed does.
			case "SoundTrigger":
			case "River":
			case "Item":
			case "Grenade":
			case "QiPaoTrigger":
				break;
			default:
				RocketDestroy ();
				break;
			}
		}
	}
}
