/*
 * A pooled projectile. Active loads the shooter's identity and damage stats, attaches a pooled
 * smoke trail and launches the bullet along its forward axis. On a trigger hit it damages an enemy
 * car or human once, with a chance of a critical hit. BulletDestroy then spawns sparks, releases
 * the trail and returns the bullet to its pool. A timer does the same after duration seconds if
 * nothing is hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    // ============================================================================LocalData
    private string attacker_ID;
    private string attacker_TeamID;
    private int attacker_CarID;
    private bool move;

    [SerializeField]
    private int moveSpeed = 90;
    private int damage;
    private int crit;
    private int critDamage;
    private int poison;
    private int slowDownPercent;
    [SerializeField]
    private int duration = 3;
    /// <summary>
    /// Keeps the bullet from being recycled twice when a hit and the lifetime timer both fire.
    /// </summary>
    private bool beDestroy = false;
    private ParticleControl particleControl;

    // ============================================================================AudioClip
    [SerializeField]
    private AudioClip hitCarSound;
    [SerializeField]
    private AudioClip hitHumanSound;

    // ============================================================================LifeCycle
    public void Active(string id, string teamID, int carID, int damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        // ----------PublicData
        attacker_ID = id;
        attacker_TeamID = teamID;
        attacker_CarID = carID;
        this.damage = damage;
        this.crit = crit;
        this.critDamage = critDamage;
        this.poison = poison;
        this.slowDownPercent = slowDownPercent;

        // ----------PrivateData
        beDestroy = false;
        move = true;

        // ----------ParticleControl
        particleControl = GamePool.bulletSmokePool.Spawn(transform.position, transform.rotation).GetComponent<ParticleControl>();
        particleControl.Active(transform);

        // ----------Move
        GetComponent<Rigidbody>().velocity = transform.forward * moveSpeed;

        // ----------InvokeDestroy
        CancelInvoke("BulletDestroy");
        Invoke("BulletDestroy", duration);
    }

    // ============================================================================Method
    private void BulletDestroy()
    {
        if (!beDestroy)
        {
            CancelInvoke("BulletDestroy");
            beDestroy = true;
            GamePool.sparkParticlePool.Spawn(transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();
            // Unparents the trail so it can finish and recycle on its own delay after the bullet
            // is pooled.
            particleControl.transform.parent = null;
            particleControl.DelayRecycle();
            GamePool.bulletPool.Recycle(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            switch (other.tag)
            {
                case "CarBody":
                    Car otherCar = other.attachedRigidbody.GetComponent<Car>();
                    // The shooter's own car is skipped by its id, and the bullet keeps flying
                    // through it.
                    if (attacker_CarID != otherCar.id)
                    {
                        bool isCrit = false;
                        // Random.Range with ints excludes the upper bound, so this rolls 1 to 100
                        // and crit works as a percent chance. critDamage is a percent multiplier:
                        // damage 40 with critDamage 150 becomes 60. The damage field itself is
                        // replaced, and the next Active call sets it again.
                        if (Random.Range(1, 101) <= crit)
                        {
                            isCrit = true;
                            damage = (int)(damage * (critDamage * 0.01f));
                        }
                        otherCar.BeHit(damage, attacker_ID, isCrit);
                        AudioManager.PlayAudioClip_OneShot(hitCarSound, transform.position, 1, 100, 1, 1);
                        BulletDestroy();
                    }
                    break;
                case "HumanBody":
                    Human otherHuman = other.attachedRigidbody.GetComponent<Human>();
                    // The shooter's teammates are passed through. Only humans also receive poison
                    // and slowdown.
                    if (attacker_TeamID != otherHuman.teamID)
                    {
                        bool isCrit = false;
                        if (Random.Range(1, 101) <= crit)
                        {
                            isCrit = true;
                            damage = (int)(damage * (critDamage * 0.01f));
                        }
                        otherHuman.BeHit(damage, attacker_ID, isCrit, poison, slowDownPercent);
                        AudioManager.PlayAudioClip_OneShot(hitHumanSound, transform.position, 1, 100, Random.Range(0.8f, 1), Random.Range(0.8f, 1));
                        BulletDestroy();
                    }
                    break;
                // Bullets pass through these tags. Any other tag ends the bullet.
                case "Bullet":
                case "Rocket":
                case "SoundTrigger":
                case "River":
                case "Item":
                case "Grenade":
                case "QiPaoTrigger":
                    break;
                default:
                    BulletDestroy();
                    break;
            }
        }
    }
}
