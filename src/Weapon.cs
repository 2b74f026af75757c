/*
 * Fires a hand-held weapon for a Human: Fire runs the owner's shot with cooldown, magazine and
 * reload bookkeeping, while RPCFire replays the projectiles and effects without those checks. Both
 * branch on gameItemName: shotguns spawn five pellets, the AK47 fires a three-round burst of
 * self-rescheduled shots, RPG and TankGun spawn pooled rockets, grenades are instantiated after
 * 0.5 s, and anything else spawns one pooled bullet. Spread and damage are scaled from the owner's
 * humanProperty percentages on every shot. Initialize sets the human and audio component that
 * every shot path reads.
 */
using UnityEngine;

public class Weapon : Photon.PunBehaviour
{   
    [SerializeField]
    private GameItemName gameItemName;
    public int range;
    [SerializeField]
    private float accuracy;
    /// <summary>
    /// Magazine size; a refill loads at most this many rounds.
    /// </summary>
    public int ammunitionQuantityPerBandolier;
    [SerializeField]
    private float shotInterval;
    [SerializeField]
    private float reloadingTime;
    [SerializeField]
    private int damage;
    public float bulletSpeed = 150.0f;
    public Transform firePoint;
    public MeshRenderer[] myMeshRenderers;

    private int ammunitionQuantity;
    public bool reloading;//재장전 중임
    private bool beDestroy;
    private bool beLock;
    private Human human;
    private WeaponAudio weaponAudio;
    private GameManager gameManager;
    /// <summary>
    /// Shot fires only while this is true; only Update sets it back to true, and only for a locally
    /// owned human.
    /// </summary>
    public bool isReady = false;
    [SerializeField]
    private GameObject grenadePrefab;
    [SerializeField]
    private FireEffect fireEffect;
    /// <summary>
    /// Each shot decrements this and the magazine count together, so it includes the rounds
    /// currently loaded.
    /// </summary>
    public int ownAmmunitionQuantity;//무기의 전체 탄알 수
    private int bandolierAmmunitionQuantity;//현재 탄창의 탄알 수
    private float lastShotTime;//마지막으로 타격한 시간
    private Car targetCar;
    /// <summary>
    /// Button index from the latest Fire call, handed to the UI when a reload starts.
    /// </summary>
    private int buttonNum;
    /// <summary>
    /// Rounds left in the current AK47 burst.
    /// </summary>
    private int ak47ShotCount;

    /// <summary>
    /// Magazine starts at the smaller of the owned rounds and the magazine size: owning 45 with
    /// size 30 loads 30, owning 12 loads 12. Expects an object tagged GameManager in the scene.
    /// </summary>
    public void Initialize(Human human, int ownAmmunitionQuantity)
    {
        weaponAudio = GetComponent<WeaponAudio>();
        this.human = human;
        this.ownAmmunitionQuantity = ownAmmunitionQuantity;
        beDestroy = false;
        bandolierAmmunitionQuantity = ownAmmunitionQuantity > ammunitionQuantityPerBandolier ? ammunitionQuantityPerBandolier : ownAmmunitionQuantity;
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Owner-side firing path; the shot is dropped while reloading or before the cooldown has
    /// passed.
    /// </summary>
    public void Fire(int buttonNum)
    {
        Shot(buttonNum);
    }

    /// <summary>
    /// Spawns the same projectiles, sounds and effects as Shot but skips the readiness and reload
    /// checks; only its AK47 branch touches ammunition counts.
    /// </summary>
    public void RPCFire()
    {
        RPCShot();
    }

    public void LookAtCarCore(Transform carCore)
    {    
        firePoint.LookAt(carCore);
    }

    public void LookAtPosition(Vector3 position)
    {        
        firePoint.LookAt(position);
    }

    /// <summary>
    /// Keeps only the yaw from bodyDirection, zeroing the fire point's pitch and roll.
    /// </summary>
    public void LookAtFront(Vector3 bodyDirection)
    {          
        firePoint.eulerAngles = new Vector3(0, bodyDirection.y, 0);
    }

    /// <summary>
    /// With shotInterval 0.5 and a shot at t=10, isReady turns true again on the first frame after
    /// t=10.5. Without a locally owned human, isReady keeps its last value, false from the start.
    /// </summary>
    void Update()
    {
        if (human != null && human.isMine)
        {
            if (Time.time - lastShotTime > shotInterval)
            {
                isReady = true;
            }
            else
            {
                isReady = false;
            }
        }
        
    }

    private void Shot(int _buttonNum)
    {
        // Stored even when the shot is refused, so the next reload reports the button most
        // recently pressed.
        buttonNum = _buttonNum;

        if (!reloading && isReady)
        {
            // Stamping the time and clearing isReady together blocks a second shot in the same
            // frame, before Update recomputes readiness.
            lastShotTime = Time.time;
            isReady = false;
            switch (gameItemName)
            {
                case GameItemName.Shotgun:
                    ShotgunShot();
                    PlayFireSound();
                    PlayFireEffect();
                    bandolierAmmunitionQuantity--;
                    ownAmmunitionQuantity--;
                    CheckAmmunitionQuantity();
                    break;
                case GameItemName.AK47:
                    // The whole burst costs one cooldown; AK47Shot decrements ammunition per round
                    // rather than here.
                    ak47ShotCount = 3;
                    AK47Shot();
                    break;
                default:
                    Vector3 direction = firePoint.eulerAngles;

                    if (accuracy == 0)
                    {
                        direction.y = 0;
                    }
                    else
                    {
                        // E.g. accuracy 10 and weaponAccuracyPercent 30 give 10 × 0.7 = 7, so yaw
                        // shifts by a random value between -7 and 7.1; the percent is capped at
                        // 100, which leaves only the 0 to 0.1 range.
                        float newAccuracy = accuracy * ((100 - (human.humanProperty.weaponAccuracyPercent > 100 ? 100 : human.humanProperty.weaponAccuracyPercent)) * 0.01f);
                        direction.y += Random.Range(-newAccuracy, newAccuracy + 0.1f);
                    }
                    switch (gameItemName)
                    {
                        case GameItemName.RPG:
                        case GameItemName.TankGun:
                            // Damage is truncated to int: base 25 with weaponAtkPercent 130 gives
                            // 32.5, passed as 32. The Ice skill value is passed as the slow-down
                            // percent.
                            SpawnRPG(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent
                            , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                            PlayFireSound();
                            PlayFireEffect();
                            bandolierAmmunitionQuantity--;
                            ownAmmunitionQuantity--;
                            CheckAmmunitionQuantity();
                            break;
                        case GameItemName.Grenade:
                            // The grenade leaves 0.5 s later, but the round is counted at once, so
                            // a reload can start before the throw.
                            Invoke("ReadyThrowGrenade", 0.5f);
                            PlayThrowGrenadeSound();
                            bandolierAmmunitionQuantity--;
                            ownAmmunitionQuantity--;
                            CheckAmmunitionQuantity();
                            break;
                        default:
                            SpawnBullet(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent 
                            , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                            PlayFireSound();
                            PlayFireEffect();
                            bandolierAmmunitionQuantity--;
                            ownAmmunitionQuantity--;
                            CheckAmmunitionQuantity();
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Runs only for the local owner and only when the magazine is exactly empty. With no rounds
    /// left, reloading stays true and nothing schedules Reloaded.
    /// </summary>
    private void CheckAmmunitionQuantity()
    {
        if (human.isMine)
        {
            if (bandolierAmmunitionQuantity == 0)
            {
                reloading = true;
                if (ownAmmunitionQuantity > 0)
                {
                    // Speed percent 50 stretches a 2 s base to 2 × 1.5 = 3 s; 100 keeps 2 s and 0
                    // doubles it to 4 s.
                    float reloadTime = reloadingTime * ((200 - human.humanProperty.weaponReloadSpeedPercent) * 0.01f);
                    Invoke("Reloaded", reloadTime);
                    PlayReloadSound();
                    // Expects a HumanPlayerControl on the human's object to show the reload on
                    // that button.
                    human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.UpdateItemButtonReloading(buttonNum, reloadTime);
                }
            }
        }
    }

    /// <summary>
    /// Replay of Shot's branches without cooldown, magazine or reload checks; stats still come from
    /// this weapon's human.
    /// </summary>
    private void RPCShot()
    {
        switch (gameItemName)
        {
            case GameItemName.Shotgun:
                ShotgunShot();
                PlayFireSound();
                PlayFireEffect();
                break;
            case GameItemName.AK47:
                ak47ShotCount = 3;
                AK47Shot();
                break;
            default:
                Vector3 direction = firePoint.eulerAngles;

                if (accuracy == 0)
                {
                    direction.y = 0;
                }
                else
                {
                    float newAccuracy = accuracy * ((100 - (human.humanProperty.weaponAccuracyPercent > 100 ? 100 : human.humanProperty.weaponAccuracyPercent)) * 0.01f);
                    direction.y += Random.Range(-newAccuracy, newAccuracy + 0.1f);
                }
                switch (gameItemName)
                {
                    case GameItemName.RPG:
                    case GameItemName.TankGun:
                        SpawnRPG(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent
                        , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                        PlayFireSound();
                        PlayFireEffect();
                        break;
                    case GameItemName.Grenade:
                        Invoke("ReadyThrowGrenade", 0.5f);
                        PlayThrowGrenadeSound();
                        break;
                    default:
                        SpawnBullet(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent
                        , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                        PlayFireSound();
                        PlayFireEffect();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Five pellets with independent spread but one round of ammunition, which Shot charges.
    /// </summary>
    private void ShotgunShot()
    {
        Vector3 direction;
        int i = 0;
        while (i < 5)
        {
            direction = firePoint.eulerAngles;

            if (accuracy == 0)
            {
                direction.y = 0;
            }
            else
            {
                float newAccuracy = accuracy * ((100 - (human.humanProperty.weaponAccuracyPercent > 100 ? 100 : human.humanProperty.weaponAccuracyPercent)) * 0.01f);
                direction.y += Random.Range(-newAccuracy, newAccuracy + 0.1f);
            }

            SpawnBullet(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent
            , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
            i++;
        }
    }

    /// <summary>
    /// Fires one burst round, then reschedules itself 0.1 s later while burst rounds and magazine
    /// remain. It decrements ammunition on both the Shot and RPCShot paths and runs the reload
    /// check after every round.
    /// </summary>
    private void AK47Shot()
    {
        Vector3 direction = firePoint.eulerAngles;

        if (accuracy == 0)
        {
            direction.y = 0;
        }
        else
        {
            float newAccuracy = accuracy * ((100 - (human.humanProperty.weaponAccuracyPercent > 100 ? 100 : human.humanProperty.weaponAccuracyPercent)) * 0.01f);
            direction.y += Random.Range(-newAccuracy, newAccuracy + 0.1f);
        }
        SpawnBullet(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent
            , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
        PlayFireSound();
        PlayFireEffect();
        bandolierAmmunitionQuantity--;
        ownAmmunitionQuantity--;
        ak47ShotCount--;
        // With 2 rounds loaded the burst stops after the second shot, and the check below starts
        // the reload.
        if (ak47ShotCount > 0 && bandolierAmmunitionQuantity > 0)
        {
            Invoke("AK47Shot", 0.1f);
        }
        CheckAmmunitionQuantity();
    }

    /// <summary>
    /// Takes a pooled bullet and tags it with the shooter's id, team and car id along with the
    /// damage and effect values.
    /// </summary>
    [PunRPC]
    public void SpawnBullet(Vector3 position, Vector3 eulerAngles, int damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        Bullet bullet = GamePool.bulletPool.Spawn(position, eulerAngles).GetComponent<Bullet>();
        bullet.Active(human.id, human.teamID, human.GetCarID(), damage, crit, critDamage, poison, slowDownPercent);
    }

    [PunRPC]
    public void SpawnRPG(Vector3 position, Vector3 eulerAngles, int damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        // Like SpawnBullet but draws from the rocket pool.
        Rocket rocket = GamePool.rocketPool.Spawn(position, eulerAngles).GetComponent<Rocket>();
        rocket.Active(human.id, human.teamID, human.GetCarID(), damage, crit, critDamage, poison, slowDownPercent);
    }

    /// <summary>
    /// Stats are read at throw time, 0.5 s after the shot, and no spread is applied to the throw.
    /// </summary>
    private void ReadyThrowGrenade()
    {
        Vector3 direction = firePoint.eulerAngles;
        ThrowGrenade(firePoint.position, direction, (int)(damage * human.humanProperty.weaponAtkPercent * 0.01f), human.humanProperty.critPercent
        , human.humanProperty.critDamagePercent, human.humanProperty.GetSkillTypeValue(SkillType.Poison), human.humanProperty.GetSkillTypeValue(SkillType.Ice));
    }

    [PunRPC]
    public void ThrowGrenade(Vector3 position, Vector3 eulerAngles, int damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        // Each throw creates a new instance instead of using a pool.
        GameObject obj = Instantiate(grenadePrefab, position, Quaternion.Euler(eulerAngles));
        Grenade grenade = obj.GetComponent<Grenade>();
        grenade.Active(human.id, human.teamID, human.GetCarID(), damage, crit, critDamage, poison, slowDownPercent);
    }

    /// <summary>
    /// Refills without subtracting from ownAmmunitionQuantity, since that count already includes
    /// loaded rounds; owning 12 with size 30 loads 12.
    /// </summary>
    public void Reloaded()
    {
        bandolierAmmunitionQuantity = ownAmmunitionQuantity > ammunitionQuantityPerBandolier ? ammunitionQuantityPerBandolier : ownAmmunitionQuantity;
        reloading = false;
    }

    private void DelayAddCollider()
    {
        gameObject.AddComponent<BoxCollider>();
    }

    private void DestroyObj()
    {
        BeDestroy();
        Destroy(gameObject, 2);
    }

    public void BeDestroy()
    {
        beDestroy = true;
    }

    public void Lock()
    {
        beLock = true;
    }

    public void Unlock()
    {
        beLock = false;
    }

    private void PlayFireSound()
    {
        weaponAudio.PlayFire();
    }

    private void PlayFireEffect()
    {
        // The effect reference may be unassigned; then only the sound plays.
        if (fireEffect)
        {
            fireEffect.Play();
        }
    }

    private void PlayThrowGrenadeSound()
    {
        weaponAudio.PlayThrowGrenade();
    }

    private void PlayReloadSound()
    {
        // Item names without a case here, such as Grenade or TankGun, play no reload sound.
        switch (gameItemName)
        {
            case GameItemName.Pistol:
                weaponAudio.PlayPistolReload(1);
                break;
            case GameItemName.GatlingGun:
                weaponAudio.PlayMachineGunReload(1);
                break;
            case GameItemName.Shotgun:
                weaponAudio.PlayShotgunReload(0.5f);
                break;
            case GameItemName.RPG:
                weaponAudio.PlayRPGReload(0.5f);
                break;
            case GameItemName.AK47:
                weaponAudio.PlayPistolReload(1);
                break;
        }
    }

    private void StopReloadSound()
    {
        switch (gameItemName)
        {
            case GameItemName.Pistol:
                weaponAudio.StopPistolReload();
                break;
            case GameItemName.GatlingGun:
                weaponAudio.StopMachineGunReload();
                break;
            case GameItemName.Shotgun:
                weaponAudio.StopShotgunReload();
                break;
            case GameItemName.RPG:
                weaponAudio.StopRPGReload();
                break;
            case GameItemName.AK47:
                weaponAudio.StopPistolReload();
                break;
        }
    }
}
