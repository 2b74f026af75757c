/*
 * Networked vehicle state on Photon: hit points, damage from bullets and poison gas, explosion and
 * destruction, seats and the driver, and detail reduction by distance. Damage is applied owner
 * first. Only the client whose photonView is mine applies a hit and mirrors it to the others by
 * RPC, and only that owner evicts passengers and sends BeDestroy to all clients. Seat changes go
 * through the master client, which picks or checks a seat and hands it to the Human. HP changes
 * and visibility switches use carUIs, which Initialized sets.
 */
using UnityEngine;

public class Car : Photon.PunBehaviour
{
    // ============================================================================LocalData
    [SerializeField]
    private FlagType flagType;

    // ----------ID
    public int id;
    public int teamID;
    private CarUIs carUIs;

    // ----------Control
    private bool canControl;
    private bool isFreezeRig;

    public Transform carCore;

    // ----------HP
    [SerializeField]
    private GameObject ignitionPoint_Prefab;
    [SerializeField]
    private Transform ignitionPoint;
    [SerializeField]
    public int maxHp;
    [SerializeField]
    public int nowHp;
    [SerializeField]
    private int hitRate;

    // ----------FireControlSystem
    [SerializeField]
    private CarFireControlSystem fireControlSystem;
    
    // ----------Components
    private SimpleCarController simpleCarController;
    private EasySuspension easySuspension;
    
    // ----------AICarControl
    public Transform checkFrontPoint;

    // ----------Destroy
    public bool beDestroy;

    // ----------Audio
    private CarAudio carAudio;

    // ----------GameLogic
    private GameManager gameManager;

    // ----------Speak
    private PersonSpeak personSpeak;

    // ----------Camera
    private Transform gameCamera;

    // ----------Driver
    public bool hasDriver;
    [SerializeField]
    private CarSeatAndTurret[] carSeatAndTurrets;

    // ----------LOD
    private Vector3 lastPosition;

    // ============================================================================Control
    private CarPlayerControl carPlayerControl;

    // ============================================================================LOD
    private bool visible = true;
    private bool lastVisible = true;

    // ============================================================================LifeCycle
    void Awake()
    {
        carAudio = GetComponent<CarAudio>();
        gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>().transform;
        personSpeak = GameObject.FindWithTag("PersonSpeak").GetComponent<PersonSpeak>();
        simpleCarController = GetComponent<SimpleCarController>();
        easySuspension = GetComponent<EasySuspension>();

        // The first visibility check runs a second after creation, and CheckVisible then
        // reschedules itself.
        Invoke("CheckVisible", 1);
    }

    void CheckVisible()
    {
        // When visibility flips, driving, suspension, the HP UI and the wheels are switched
        // together, so hidden cars skip that work.
        visible = GameCommonlyMethod.CheckVisible(transform);
        if (lastVisible != visible)
        {
            lastVisible = visible;
            if (lastVisible)
            {
                simpleCarController.enabled = true;
                easySuspension.enabled = true;
                carUIs.Show();
                easySuspension.OpenWheel();
            }
            else
            {
                simpleCarController.enabled = false;
                easySuspension.enabled = false;
                carUIs.Hide();
                easySuspension.CloseWheel();
            }
        }
        // Farther cars are rechecked less often: the delay is the whole hundreds of units of
        // distance plus 0.1 s. A car 250 units away waits 2.1 s, and one under 100 units away
        // waits 0.1 s.
        Invoke("CheckVisible", Mathf.FloorToInt((gameCamera.position - transform.position).magnitude / 100) + 0.1f);
    }

    void LateUpdate()
    {
        lastPosition = transform.position;
    }

    // ============================================================================Getter
    public float GetVelocityValue()
    {
        // Speed from the distance moved since the last LateUpdate, divided by this frame's time.
        // For example, 0.5 units over 0.02 s gives 25 units per second.
        return (transform.position - lastPosition).magnitude * (1 / Time.deltaTime);
    }

    // ============================================================================Init
    public void Initialized(int _id)
    {
        id = _id;
        // The car starts kinematic; CarRigidbodyIsKinematicControl is called when a driver gets on
        // or off.
        GetComponent<Rigidbody>().isKinematic = true;
        carUIs = GetComponent<CarUIs>();
        // Fraction of full health: maxHp 500 with nowHp 250 gives 0.5.
        carUIs.InstantiateHpUI((float)1 / maxHp * nowHp);
        GameResetSystem.AddNewCar(this);
    }

    public void ActivePlayerControl()
    {
        gameObject.tag = "Player";

        // Starts the self-talk loop, every 30 to 59 seconds, which Win cancels.
        Invoke("Soliloquize", Random.Range(30, 60));
    }

    // ============================================================================BeHit
    public void BeHit(int damage, string attackerID, bool isCrit)
    {
        // Only the owning client applies a hit. Other clients receive it through RPCBeHit, so a
        // hit reported on a non-owner does nothing here.
        if (!beDestroy && photonView.isMine)
        {
            nowHp -= damage;
            // HP never goes below zero, so the nowHp == 0 check below catches every lethal hit.
            nowHp = nowHp < 0 ? 0 : nowHp;
            carUIs.SetHpPercent((float)1 / maxHp * nowHp);
            // The floating number appears 1 unit above the car, at a random horizontal offset
            // within one unit.
            Vector3 insideUnitCircle = Random.insideUnitCircle;
            if (!isCrit)
            {
                GamePool.hpChangeValueText.Spawn().GetComponent<HpChangeValueText>().Damage(damage, new Vector3(transform.position.x + insideUnitCircle.x, transform.position.y + 1, transform.position.z + insideUnitCircle.y));
            }
            else
            {
                GamePool.hpChangeValueText.Spawn().GetComponent<HpChangeValueText>().CritDamage(damage, new Vector3(transform.position.x + insideUnitCircle.x, transform.position.y + 1, transform.position.z + insideUnitCircle.y));
            }
            photonView.RPC("RPCBeHit", PhotonTargets.Others, damage, attackerID, isCrit);
            // Only the owner makes passengers get off and then tells every client, itself
            // included, to run BeDestroy. The explosion effect plays locally on each client.
            if (nowHp == 0)
            {
                AllHumansGetOffCar();
                Explosion();
                photonView.RPC("BeDestroy", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    public void RPCBeHit(int damage, string attackerID, bool isCrit)
    {
        // Mirrors BeHit on the other clients with the same clamping and display, but only plays
        // the explosion. Seats and destruction come from the owner.
        if (!beDestroy)
        {
            nowHp -= damage;
            nowHp = nowHp < 0 ? 0 : nowHp;
            carUIs.SetHpPercent((float)1 / maxHp * nowHp);
            Vector3 insideUnitCircle = Random.insideUnitCircle;
            if (!isCrit)
            {
                GamePool.hpChangeValueText.Spawn().GetComponent<HpChangeValueText>().Damage(damage, new Vector3(transform.position.x + insideUnitCircle.x, transform.position.y + 1, transform.position.z + insideUnitCircle.y));
            }
            else
            {
                GamePool.hpChangeValueText.Spawn().GetComponent<HpChangeValueText>().CritDamage(damage, new Vector3(transform.position.x + insideUnitCircle.x, transform.position.y + 1, transform.position.z + insideUnitCircle.y));
            }
            if (nowHp == 0)
            {
                Explosion();
            }
        }
    }

    // ============================================================================Drown
    public void Drowned()
    {
        if (!beDestroy)
        {
            // Drowning skips the HP path and destroys the car only on this client, not through an
            // RPC.
            SendBroadcast(GameBroadcastEventType.SurvivorDrowned, string.Empty);
            GamePool.sprayOfWaterPool.Spawn(transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();
            carAudio.PlayFellIntoWater();
            carAudio.Invoke("PlayBubbling", 0.5f);
            gameObject.GetComponent<Rigidbody>().drag = 2;
            BeDestroy();
        }
    }

    // ============================================================================PoisonGas
    public void EnterPoisonGas()
    {
        // This guard keeps repeated entry calls from stacking several damage loops.
        if (!IsInvoking("PoisonGas"))
        {
            InvokeRepeating("PoisonGas", 1, 1);
        }
    }

    private void PoisonGas()
    {
        // 30 HP per second while inside the gas, applied only by the owner and mirrored by
        // RPCPoisonGas. Death follows the same path as in BeHit.
        if (!beDestroy && photonView.isMine)
        {
            int poisonValue = 30;
            nowHp -= poisonValue;
            nowHp = nowHp < 0 ? 0 : nowHp;
            carUIs.SetHpPercent((float)1 / maxHp * nowHp);
            Vector3 insideUnitCircle = Random.insideUnitCircle;
            GamePool.hpChangeValueText.Spawn().GetComponent<HpChangeValueText>().Poison(poisonValue, new Vector3(transform.position.x + insideUnitCircle.x, transform.position.y + 1, transform.position.z + insideUnitCircle.y));
            photonView.RPC("RPCPoisonGas", PhotonTargets.Others);
            if (nowHp == 0)
            {
                AllHumansGetOffCar();
                Explosion();
                photonView.RPC("BeDestroy", PhotonTargets.All);
            }
        }
        
    }

    [PunRPC]
    public void RPCPoisonGas()
    {
        if (!beDestroy)
        {
            int poisonValue = 30;
            nowHp -= poisonValue;
            nowHp = nowHp < 0 ? 0 : nowHp;
            carUIs.SetHpPercent((float)1 / maxHp * nowHp);
            Vector3 insideUnitCircle = Random.insideUnitCircle;
            GamePool.hpChangeValueText.Spawn().GetComponent<HpChangeValueText>().Poison(poisonValue, new Vector3(transform.position.x + insideUnitCircle.x, transform.position.y + 1, transform.position.z + insideUnitCircle.y));
            if (nowHp == 0)
            {
                Explosion();
            }
        }
    }

    public void ExitPoisonGas()
    {
        // Stops the poison loop. It does nothing if no loop is running.
        CancelInvoke("PoisonGas");
    }

    // ============================================================================Method
    public void AllHumansGetOffCar()
    {
        // Only the owner evicts. Each occupied seat passes its index and this car's view id.
        if (photonView.isMine)
        {
            for (int i = 0; i < carSeatAndTurrets.Length; i++)
            {
                if (carSeatAndTurrets[i].human != null)
                {
                    carSeatAndTurrets[i].human.ForceGetOffCar(i, photonView.viewID, true);
                }
            }
        }
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    private void Explosion()
    {
        // An impulse of 30 times the mass from the car's own position, with radius 1 and upward
        // modifier 1, so the push scales with the car's weight.
        GetComponent<Rigidbody>().AddExplosionForce(30 * GetComponent<Rigidbody>().mass, transform.position, 1, 1, ForceMode.Impulse);
        GamePool.explosionPool.Spawn(transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();
        // The burning effect is parented to ignitionPoint so it moves with the wreck.
        GameObject igniPoint = Instantiate(ignitionPoint_Prefab, ignitionPoint.position, Quaternion.identity);
        igniPoint.transform.parent = ignitionPoint;
        carAudio.PlayExplosion();
    }

    [PunRPC]
    public void BeDestroy()
    {
        // The flag makes this run once, even though BeDestroy is sent to all clients and Drowned
        // can also call it.
        if (!beDestroy)
        {
            beDestroy = true;
            simpleCarController.BeDestroy();
            if (fireControlSystem)
            {
                fireControlSystem.BeDestroy();
            }
            // Only the core child is destroyed at once. The rest of the wreck stays for ten
            // seconds before DestroyObj removes it.
            Destroy(carCore.gameObject);
            carUIs.RecycleHpUI();
            Invoke("DestroyObj", 10);
        }
    }

    public void Win()
    {
        if (!beDestroy)
        {
            // Win reuses the destroyed flag to stop damage and control, but it keeps the car. The
            // core is detached and moved to height 10000 instead of being destroyed.
            beDestroy = true;
            simpleCarController.BeDestroy();
            if (fireControlSystem)
            {
                fireControlSystem.BeDestroy();
            }
            carCore.parent = null;
            carCore.position = new Vector3(0, 10000, 0);
            personSpeak.StopSpeak();
            CancelInvoke("Soliloquize");
        }
    }

    private void DestroyObj()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 强制销毁
    /// </summary>
    public void ForceDestroyObj()
    {
        // Removes the car at once, skipping the ten-second wreck delay, and still returns the HP
        // UI.
        carUIs.RecycleHpUI();
        Destroy(gameObject);
    }

    // ============================================================================Method
    /// <summary>
    /// 发送广播信息
    /// </summary>
    private void SendBroadcast(GameBroadcastEventType gameBroadcastEventType, string who)
    {
        // Looked up by tag on each call; nothing is sent if no broadcast system exists.
        GameObject broadcastSystem = GameObject.FindWithTag("BroadcastSystem");
        if (broadcastSystem)
        {
            broadcastSystem.GetComponent<BroadcastSystem>().AddNewBroadcastMessage(gameBroadcastEventType, who);
        }
    }

    private void Soliloquize()
    {
        personSpeak.PlayNormal();
        Invoke("Soliloquize", Random.Range(30, 60));
    }

    // ============================================================================GetEmptySeat
    public int HasEmptySeat()
    {
        // Returns the lowest empty seat index, or -1 when every seat is taken. The master client
        // uses this to choose a seat.
        for (int i = 0; i < carSeatAndTurrets.Length; i++)
        {
            if (carSeatAndTurrets[i].isEmpty)
            {
                return i;
            }
        }
        return -1;
    }

    public CarSeatAndTurret GetCarSeatAndTurret(int seatIndex)
    {
        return carSeatAndTurrets[seatIndex];
    }

    // ============================================================================GetOnCar
    public void GetOnCar(int seatNum, Human human)
    {
        carSeatAndTurrets[seatNum].isEmpty = false;
        carSeatAndTurrets[seatNum].human = human;
        
        // For the driver's seat, the rigidbody control call depends on whether the human is
        // locally controlled, and the engine sound starts.
        if (seatNum == 0)
        {
            hasDriver = true;
            if (human.isMine)
            {
                GetComponent<CarRigidbodyIsKinematicControl>().DriverGetOn();
            }
            else
            {
                GetComponent<CarRigidbodyIsKinematicControl>().DriverGetOn_NoMine();
            }
            carAudio.PlayEngineStart();
            carAudio.PlayEngineSound();
        }
    }

    public void GetOffCar(int seatNum)
    {
        carSeatAndTurrets[seatNum].isEmpty = true;
        carSeatAndTurrets[seatNum].human = null;

        if (seatNum == 0)
        {
            hasDriver = false;
            GetComponent<CarRigidbodyIsKinematicControl>().DriverGetOff();
            carAudio.StopEngineSound();
        }
    }

    public void DriverOnLine(bool isMine)
    {
        // Adds a new CarPlayerControl on each call, and DriverOffLine removes it. Only the local
        // driver's car gets the Player tag and self-talk.
        carPlayerControl = gameObject.AddComponent<CarPlayerControl>();
        carPlayerControl.Initialized(isMine);
        if (isMine) ActivePlayerControl();
    }

    public void DriverOffLine()
    {
        if (carPlayerControl)
        {
            Destroy(carPlayerControl);
        }
        gameObject.tag = "Untagged";
        // Zero inputs stop throttle and steering once the input component is gone.
        simpleCarController.Drive(0, 0);
    }

    /// <summary>
    /// 上车申请
    /// </summary>
    public void GetOnCar_Request(int myHumanViewID)
    {
        // Non-master clients forward the request to the master client, and the master handles it
        // directly, so only one client assigns seats.
        if (!PhotonNetwork.isMasterClient)
        {
            photonView.RPC("GetOnCar_RequestToMasterClient", PhotonTargets.MasterClient, myHumanViewID);
        }
        else
        {
            GetOnCar_RequestToMasterClient(myHumanViewID);
        }
    }

    /// <summary>
    /// 上车申请
    /// 在主机客户端上运行
    /// </summary>
    [PunRPC]
    public void GetOnCar_RequestToMasterClient(int senderHumanViewID)
    {
        // The sender gets the first empty seat. If the car is full or the sender's view no longer
        // exists, the request is dropped.
        int hasEmptySeat = HasEmptySeat();
        if (hasEmptySeat != -1)
        {
            Human senderHuman = FindHuman(senderHumanViewID);
            if (senderHuman != null)
            {
                senderHuman.GetOnCar(hasEmptySeat, photonView.viewID);
            }
        }
    }

    /// <summary>
    /// 下车申请
    /// </summary>
    public void GetOffCar_Request(int seatNum, int myHumanViewID)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            photonView.RPC("GetOffCar_RequestToMasterClient", PhotonTargets.MasterClient, seatNum, myHumanViewID);
        }
        else
        {
            GetOffCar_RequestToMasterClient(seatNum, myHumanViewID);
        }
    }

    /// <summary>
    /// 下车申请
    /// 在主机客户端上运行
    /// </summary>
    [PunRPC]
    public void GetOffCar_RequestToMasterClient(int seatNum, int senderHumanViewID)
    {
        // Seat indices arriving over the network are rejected when out of range, before they reach
        // the Human.
        if (seatNum < 0 || seatNum >= carSeatAndTurrets.Length)
        {
            return;
        }
        Human senderHuman = FindHuman(senderHumanViewID);
        if (senderHuman != null)
        {
            senderHuman.GetOffCar(seatNum, photonView.viewID);
        }
    }

    private Human FindHuman(int humanViewID)
    {
        PhotonView humanView = PhotonView.Find(humanViewID);
        // Returns null when no PhotonView with that id exists.
        return humanView != null ? humanView.GetComponent<Human>() : null;
    }
}
