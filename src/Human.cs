/*
 * Runs one networked character (player or AI) over Photon: health, damage, healing, poison,
 * gas-zone damage, death, car seats, item pickup and firing. The owning client computes every
 * health change, shows the floating number, then sends a mirror RPC that other clients apply
 * without recomputing. Only the owner decides death, in the big-world state only, and sends Die to
 * all clients. Car seat changes and item pickups are settled by the car or the master client and
 * then relayed as RPCs. humanUIs is assigned only in Initialized, so Initialized must run before
 * any method that updates the HP bar or name.
 */
using UnityEngine;
using System;

public class Human : Photon.PunBehaviour {
    public HumanFireControlSystem humanFireControlSystem;

    HumanUIs humanUIs;
    HumanControl humanControl;
    Backpack backpack;

    [HideInInspector]
    public HumanProperty humanProperty;
    [HideInInspector]
    public HumanStatus humanStatus;

    public bool isMine;
    public bool isAI;
    public string id;
    public string teamID = string.Empty;
    public string playerName;
    bool waittingIDCallBack = true;

    bool canControl;
    bool isFreezeRig;

    public Transform coreTrigger;

    public bool dead;

    HumanAudio humanAudio;
    GameManager gameManager;
    [SerializeField]
    Rigidbody myRig;
    [SerializeField]
    CapsuleCollider myFootCollider;
    [SerializeField]
    BoxCollider myBodyCollider;
    CharacterController characterController;
    [SerializeField]
    BoxCollider myBodyTrigger;
    public GameObject bodys;
    [SerializeField]
    HumanActionTrigger humanActionTrigger;

    int seatIndex = 0;
    /// <summary>
    /// Seat data for the current car. An index of 0 is handled as the driver seat throughout.
    /// </summary>
    CarSeatAndTurret nowCarSeatAndTurret;

    PhotonPlayer oldPhotonPlayer;
    int oldPhotonViewID;

    /// <summary>
    /// Null while on foot. When set, it stops footsteps and renderer toggling, and it turns lethal
    /// poison into a get-off request.
    /// </summary>
    Car nowGetOnCar;

    /// <summary>
    /// Starts true. After getting off a car it is set true again, and one second later
    /// CheckIsEnterPoisonGas restarts gas damage unless ExitPoisonGas has cleared it in between.
    /// </summary>
    bool isEnterPoisonGas = true;

    [HideInInspector]
    public CreateManager createManager;
    [HideInInspector]
    public GameCamera gameCamera;
    Transform miniMap_Sign_Player;

    GameTeamMatchSystem gameTeamMatchSystem;

    NetworkHuman networkHuman;

    [SerializeField]
    HumanPhotonVoice humanPhotonVoice;

    void Awake() {
        // Each FindWithTag lookup needs a tagged object in the scene; if none exists, the chained
        // GetComponent call throws a NullReferenceException.
        createManager = GameObject.FindWithTag("CreateManager").GetComponent<CreateManager>();

        // Looked up only in the waiting room. In any other state it stays null, so the team-match
        // branches in Initialized and OnPhotonPlayerDisconnected are skipped.
        if (GameManager.gameState == GameState.OnWaittingRoom) {
            gameTeamMatchSystem = GameObject.FindWithTag("GameTeamMatchSystem").GetComponent<GameTeamMatchSystem>();
        }
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        humanProperty = GetComponent<HumanProperty>();
        humanStatus = GetComponent<HumanStatus>();
        humanControl = GetComponent<HumanControl>();
        backpack = GetComponent<Backpack>();
        humanAudio = GetComponent<HumanAudio>();
        characterController = GetComponent<CharacterController>();

        networkHuman = GetComponent<NetworkHuman>();

        // Copies owned by other clients are set up at once as remote, non-AI characters. Copies
        // owned here are not initialized by Awake.
        if(!photonView.isMine) {
            Initialized(false, false);
        }

        // Records the owner as it is at spawn time.
        oldPhotonPlayer = photonView.owner;
        oldPhotonViewID = photonView.ownerId;

        gameManager.LoginHuman(this);
    }

    //初始化
    public void Initialized(bool isMine, bool isAI) {

        // isMine marks the character this client's player controls and drives camera, input and
        // UI. Network ownership (photonView.isMine) is checked separately and decides who computes
        // damage, so the two can differ.
        this.isMine = isMine;
        this.isAI = isAI;

        humanPhotonVoice.Initialized(this.isMine);
        
        humanFireControlSystem.Initialize(this, isMine, false, 30);

        humanUIs = GetComponent<HumanUIs>();
        // HP fraction as a float, e.g. maxHp 100 and nowHp 75 give 0.75. maxHp must be non-zero.
        humanUIs.InstantiateHpUI(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        if (isMine) {
            if (gameTeamMatchSystem) {
                gameTeamMatchSystem.myHuman = this;
            }
            // Goes through SetIDAndName, which also rebroadcasts the identity to other clients as
            // a buffered RPC.
            SetIDAndName(PlayerInformation.GetPlayerNetworkID(), PlayerInformation.MyTeamID, PlayerInformation.MyName);
            gameObject.AddComponent<HumanPlayerControl>().Initialized(isMine);

            gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
            gameCamera.SetTarget(transform);

            gameObject.AddComponent<RoofCheck>();

            humanFireControlSystem.gameObject.SetActive(true);
            humanActionTrigger.gameObject.SetActive(true);

            miniMap_Sign_Player = GameObject.FindWithTag("MiniMapSystem").GetComponent<MiniMapSystem>().GetPlayerSign().transform;
        }
        else {
            // Remote copies neither move through the CharacterController nor run their own
            // fire-control and action triggers.
            characterController.enabled = false;
            humanFireControlSystem.gameObject.SetActive(false);
            humanActionTrigger.gameObject.SetActive(false);
        }

        // Only the network owner builds the backpack. There are four weapon slots: slot 0 holds an
        // infinite pistol and the other three start empty.
        if (photonView.isMine) {
            //默认武器部分为空，只保留手枪
            GameBackpackItemInfo[] gameBackpackItemInfos_Weapon = new GameBackpackItemInfo[] {
                new GameBackpackItemInfo() {
                    gameItemName = GameItemName.Pistol,
                    isInfinite = true
                },
                new GameBackpackItemInfo() {
                    gameItemName = GameItemName.None
                },
                new GameBackpackItemInfo() {
                    gameItemName = GameItemName.None
                },
                new GameBackpackItemInfo() {
                    gameItemName = GameItemName.None
                }
            };

            GetComponent<Backpack>().Initialized(isMine, gameBackpackItemInfos_Weapon);
        }
    }

    //设置ID
    [PunRPC]
    void SetIDAndName(string _id, string _teamID, string _playerName) {
        // On the owner this stores the identity and rebroadcasts it as OthersBuffered, so players
        // who join later also receive it. On receivers isMine is false, so they do not send it
        // again and the RPC does not loop.
        id = _id;
        teamID = _teamID;
        playerName = _playerName;

        humanUIs.SetName(playerName);

        // An empty teamID means no team, and team colouring is skipped.
        if(teamID != string.Empty) {
            FindMyTeam(teamID);
        }

        if(isMine) {
            humanUIs.ShowName();
            photonView.RPC("SetIDAndName", PhotonTargets.OthersBuffered, new object[] { id, teamID, playerName });
        }
    }

    /// <summary>
    /// Returns the current car's id, or -1 when on foot.
    /// </summary>
    public int GetCarID() {
        if (nowGetOnCar) {
            return nowGetOnCar.id;
        }
        else {
            return -1;
        }
    }

    //寻找我的队伍
    [PunRPC]
    public void FindMyTeam(string _teamID) {
        // On the owner, teamID is rebroadcast only when it is empty or changes. When SetIDAndName
        // calls this with its own teamID, e.g. "A" == "A", nothing is sent; the team still reaches
        // other clients because their SetIDAndName calls FindMyTeam locally.
        if (isMine) {
            if (teamID == string.Empty || _teamID != teamID) {
                teamID = _teamID;
                photonView.RPC("FindMyTeam", PhotonTargets.OthersBuffered, new object[] { teamID });
            }
        }
        else {
            this.teamID = _teamID;
            // Compares against the local player's team. A teammate gets a visible name, a blue bar
            // and a teammate minimap sign. Anyone else gets a hidden name, a red bar and no sign.
            if (teamID == PlayerInformation.MyTeamID) {
                humanUIs.ShowName();
                humanUIs.hpUI.BlueColor();
                if (!miniMap_Sign_Player) {
                    miniMap_Sign_Player = GameObject.FindWithTag("MiniMapSystem").GetComponent<MiniMapSystem>().GetTeammateSign().transform;
                }
            }
            else {
                humanUIs.HideName();
                humanUIs.hpUI.RedColor();
                if (miniMap_Sign_Player) {
                    Destroy(miniMap_Sign_Player.gameObject);
                }
            }
        }
    }

    public void BeHit(int damage, string attackerID, bool isCrit, int poison, int slowDownPercent) {
        // Only the owning client computes damage. Other clients learn of it through RPCHit.
        if (dead || !photonView.isMine)
            return;

        //防御减伤
        damage -= (int)(damage * humanProperty.defensePercent * 0.01f);

        // Defense removes a truncated percentage before HP drops, e.g. 50 damage with 20 defense
        // loses 10 and leaves 40. With 7 damage and 10 defense the reduction truncates from 0.7 to
        // 0, so all 7 lands. HP is then clamped at 0.
        humanProperty.nowHp -= damage;
        humanProperty.nowHp = humanProperty.nowHp < 0 ? 0 : humanProperty.nowHp;

        humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        //头顶飘出数字
        Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
        GameObject damageText = GamePool.hpChangeValueText.Spawn();
        damageText.GetComponent<HpChangeValueText>().Damage(
            damage,
            new Vector3(
                transform.position.x + randomVector2.x,
                transform.position.y + 1.0f,
                transform.position.z + randomVector2.y
                )
            );

        if (poison != 0) {
            humanStatus.Poison(poison);
        }
        if (slowDownPercent != 0) {
            humanStatus.Ice(slowDownPercent);
        }

        // Sends the already reduced damage, so receivers subtract it directly without applying
        // defense again.
        photonView.RPC("RPCHit", PhotonTargets.Others, new object[] { damage, attackerID, isCrit, poison, slowDownPercent });

        // Death happens only in the big-world state. Elsewhere HP can rest at 0 without Die being
        // called. A final hit of exactly 1 selects the GunDown broadcast; any other value selects
        // Explosion.
        if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
            if (damage == 1) {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
            }
            else {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
            }
            // Sent to All, including this client. Die's dead guard makes repeat deliveries
            // harmless.
            photonView.RPC("Die", PhotonTargets.All, new object[] { attackerID });
        }
    }

    [PunRPC]
    public void RPCHit(int damage, string attackerID, bool isCrit, int poison, int slowDownPercent) {
        if (dead)
            return;

        humanProperty.nowHp -= damage;
        humanProperty.nowHp = humanProperty.nowHp < 0 ? 0 : humanProperty.nowHp;

        humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
        GameObject damageText = GamePool.hpChangeValueText.Spawn();
        damageText.GetComponent<HpChangeValueText>().Damage(
            damage,
            new Vector3(
                transform.position.x + randomVector2.x,
                transform.position.y + 1.0f,
                transform.position.z + randomVector2.y
                )
            );

        if (poison != 0) {
            humanStatus.Poison(poison);
        }
        if (slowDownPercent != 0) {
            humanStatus.Ice(slowDownPercent);
        }

        if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
            if (damage == 1) {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
            }
            else {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
            }
        }
    }

    int leftRepeatCount;
    int repeatHealValue;

    /// <summary>
    /// Heals healValue percent of maxHp every 3 seconds, starting at once, for repeatCount ticks.
    /// For example, (3, 10) heals 10% at 0s, 3s and 6s. Cancelling first means a new call replaces
    /// any heal-over-time already running.
    /// </summary>
    public void RepeatHeal(int repeatCount, int healValue) {
        leftRepeatCount = repeatCount;
        repeatHealValue = healValue;
        CancelInvoke("RepeatHeal2");
        InvokeRepeating("RepeatHeal2", 0, 3f);
    }

    void RepeatHeal2() {
        leftRepeatCount--;
        Heal(repeatHealValue);
        if (leftRepeatCount == 0) {
            CancelInvoke("RepeatHeal2");
        }
    }

    /// <summary>
    /// The argument is a percentage of maxHp, e.g. maxHp 150 with 20 gives 30 HP. Only the owner
    /// heals, and only below full HP.
    /// </summary>
    public void Heal(int healValuePercent) {
        if (dead) {
            return;
        }

        int healValue = (int)(humanProperty.maxHp * healValuePercent * 0.01f);
        Debug.Log("治疗量： " + healValue);

        if (photonView.isMine && humanProperty.nowHp < humanProperty.maxHp) {
            humanProperty.nowHp += healValue;
            humanProperty.nowHp = humanProperty.nowHp > humanProperty.maxHp ? humanProperty.maxHp : humanProperty.nowHp;

            humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

            //飘字
            Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
            GameObject healText = GamePool.hpChangeValueText.Spawn();
            healText.GetComponent<HpChangeValueText>().Heal(
                healValue,
                new Vector3(
                    transform.position.x + randomVector2.x,
                    transform.position.y + 1.0f,
                    transform.position.z + randomVector2.y
                    )
                );

            // Sends the absolute amount, not the percentage. Receivers clamp to maxHp themselves,
            // and the number shown is the unclamped amount.
            photonView.RPC("RPCHeal", PhotonTargets.Others, new object[] { healValue });
        }
    }

    [PunRPC]
    public void RPCHeal(int healValue) {
        if (dead) {
            return;
        }

        humanProperty.nowHp += healValue;
        humanProperty.nowHp = humanProperty.nowHp > humanProperty.maxHp ? humanProperty.maxHp : humanProperty.nowHp;

        humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
        GameObject healText = GamePool.hpChangeValueText.Spawn();
        healText.GetComponent<HpChangeValueText>().Heal(
            healValue,
            new Vector3(
                transform.position.x + randomVector2.x,
                transform.position.y + 1.0f,
                transform.position.z + randomVector2.y
                )
            );
    }

    /// <summary>
    /// Owner-side poison tick, applied without any defense reduction.
    /// </summary>
    public void Poison(int poisonDamage) {
        if (dead || !photonView.isMine)
            return;

        humanProperty.nowHp -= poisonDamage;
        humanProperty.nowHp = humanProperty.nowHp < 0 ? 0 : humanProperty.nowHp;

        humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        //偏移
        Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
        GameObject damageText = GamePool.hpChangeValueText.Spawn();
        damageText.GetComponent<HpChangeValueText>().Poison(
            poisonDamage,
            new Vector3(
                transform.position.x + randomVector2.x,
                transform.position.y + 1.0f,
                transform.position.z + randomVector2.y
                )
            );

        photonView.RPC("RPCPoison", PhotonTargets.Others, new object[] { poisonDamage });

        if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
            if (poisonDamage == 1) {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
            }
            else {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
            }
            // A lethal tick while seated does not kill right away. It requests getting off, and
            // GetOffCar then sends Die because HP is 0 in the big world. "-1" as attacker means no
            // player gets kill credit.
            if (nowGetOnCar != null) {
                GetOffCar_Request();
            }
            else {
                photonView.RPC("Die", PhotonTargets.All, new object[] { "-1" });
            }
        }
    }

    [PunRPC]
    public void RPCPoison(int poisonDamage) {
        if (dead)
            return;

        humanProperty.nowHp -= poisonDamage;
        humanProperty.nowHp = humanProperty.nowHp < 0 ? 0 : humanProperty.nowHp;

        humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        //偏移
        Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
        GameObject damageText = GamePool.hpChangeValueText.Spawn();
        damageText.GetComponent<HpChangeValueText>().Poison(poisonDamage,
            new Vector3(
                transform.position.x + randomVector2.x,
                transform.position.y + 1.0f,
                transform.position.z + randomVector2.y
                )
            );

        if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
            if (poisonDamage == 1) {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
            }
            else {
                SendBroadcast(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
            }
        }
    }

    /// <summary>
    /// Not limited to the owner, and it calls Die locally rather than through an RPC. The higher
    /// drag slows the body while the splash and the delayed bubbling sound play.
    /// </summary>
    public void Drowned() {
        if (dead)
            return;

        SendBroadcast(GameBroadcastEventType.SurvivorDrowned, string.Empty);

        GamePool.sprayOfWaterPool.Spawn(transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();
        humanAudio.PlayFellIntoWater();
        humanAudio.Invoke("PlayBubbling", 0.5f);

        gameObject.GetComponent<Rigidbody>().drag = 2;

        Die("-1");
    }

    public void EnterPoisonGas() {
        Debug.Log("进入毒雾");

        // Gas damage exists only in the big world.
        if (GameManager.gameState != GameState.OnBigWorld)
            return;

        // The IsInvoking check stops repeated entry events from stacking several damage timers.
        // The first tick comes after 1 second, then one every second. Only the local player sees
        // the warning.
        if (photonView.isMine && !IsInvoking("PoisonGas")) {
            isEnterPoisonGas = true;
            if (isMine) {
                gameManager.ShowWarning_LeaveThePoisonGas();
            }
            InvokeRepeating("PoisonGas", 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Owner-only gas tick of 3 HP per second. For example, 100 HP reaches 0 on the 34th tick (33 ×
    /// 3 = 99, then clamped at 0), and then Die is sent to all clients.
    /// </summary>
    void PoisonGas() {
        if (dead)
            return;

        if (photonView.isMine) {
            int poisonDamage = 3;

            humanProperty.nowHp -= poisonDamage;
            humanProperty.nowHp = humanProperty.nowHp < 0 ? 0 : humanProperty.nowHp;

            humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

            //偏移
            Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
            GameObject damageText = GamePool.hpChangeValueText.Spawn();
            damageText.GetComponent<HpChangeValueText>().Poison(
                poisonDamage,
                new Vector3(
                    transform.position.x + randomVector2.x,
                    transform.position.y + 1.0f,
                    transform.position.z + randomVector2.y
                    )
                );

            // Sent with no arguments; receivers apply the same fixed 3 damage.
            photonView.RPC("RPCPoisonGas", PhotonTargets.Others, new object[] { });

            if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
                photonView.RPC("Die", PhotonTargets.All, new object[] { "-1" });
            }
        }
    }

    [PunRPC]
    public void RPCPoisonGas() {
        if (dead)
            return;

        int poisonDamage = 3;

        humanProperty.nowHp -= poisonDamage;
        humanProperty.nowHp = humanProperty.nowHp < 0 ? 0 : humanProperty.nowHp;

        humanUIs.SetHpPercent(1.0f / humanProperty.maxHp * humanProperty.nowHp);

        //偏移
        Vector3 randomVector2 = new Vector3(UnityEngine.Random.insideUnitCircle.x, UnityEngine.Random.insideUnitCircle.y);
        GameObject damageText = GamePool.hpChangeValueText.Spawn();
        damageText.GetComponent<HpChangeValueText>().Poison(
            poisonDamage,
            new Vector3(
                transform.position.x + randomVector2.x,
                transform.position.y + 1.0f,
                transform.position.z + randomVector2.y
                )
            );
    }

    /// <summary>
    /// Stops the gas timer and clears the flag read by CheckIsEnterPoisonGas. GetOnCar calls it so
    /// that seated characters take no gas damage.
    /// </summary>
    public void ExitPoisonGas() {
        Debug.Log("离开毒雾");

        if (photonView.isMine) {
            isEnterPoisonGas = false;
            CancelInvoke("PoisonGas");
            if (isMine) {
                gameManager.HideWarning_LeaveThePoisonGas();
            }
        }
    }

    /// <summary>
    /// Runs one second after getting off a car. It restarts or stops gas damage based on the last
    /// flag value.
    /// </summary>
    void CheckIsEnterPoisonGas() {
        if (photonView.isMine) {
            if (isEnterPoisonGas) {
                EnterPoisonGas();
            }
            else {
                ExitPoisonGas();
            }
        }
    }

    [PunRPC]
    void Die(string attackerID) {
        if (dead)
            return;

        dead = true;

        humanControl.Dead();
        humanFireControlSystem.Dead();
        Destroy(coreTrigger.gameObject);
        if (miniMap_Sign_Player) {
            Destroy(miniMap_Sign_Player.gameObject);
        }

        humanUIs.RecycleHpUI();

        // Kill credit goes to this client only when its network ID matches the attacker and the
        // victim is not its own character.
        if (!isMine && attackerID == PlayerInformation.GetPlayerNetworkID()) {
            gameManager.PlayerKill();
        }
        gameManager.SurvivorDie(isMine, this);

        backpack.UnloadAll();

        // Despawns the object across the network after the backpack has unloaded.
        PhotonNetwork.Destroy(gameObject);
    }

    void DestroyObj() {
        Destroy(gameObject);
    }

    //客户端网络退出
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        if (PhotonNetwork.isMasterClient && photonView.ownerId == otherPlayer.ID) {
            Debug.Log("发送到所有客户端，玩家已死亡");
            photonView.RPC("Die", PhotonTargets.All, new object[] { "-1" });
        }

        if (gameTeamMatchSystem && photonView.ownerId == otherPlayer.ID) {
            gameTeamMatchSystem.LeaveParty(id, teamID);
        }
    }

    //强制移除玩家物体
    public void ForceDestroyObj() {
        humanUIs.RecycleHpUI();
        Destroy(gameObject);
    }

    /// <summary>
    /// Looks up the broadcast system on every call and does nothing if it is absent.
    /// </summary>
    void SendBroadcast(GameBroadcastEventType gameBroadcastEventType, string who) {
        GameObject broadcastManager = GameObject.FindWithTag("BroadcastSystem");
        if (broadcastManager) {
            broadcastManager.GetComponent<BroadcastSystem>().AddNewBroadcastMessage(gameBroadcastEventType, who);
        }
    }

    /// <summary>
    /// Falling to y &lt;= -20 counts as drowning.
    /// </summary>
    void CheckHeight() {
        if (transform.position.y <= -20f) {
            Drowned();
        }
    }

    /// <summary>
    /// Passes this character's view ID to the nearest car, which decides whether a seat is granted.
    /// nearestCar must be set.
    /// </summary>
    public void GetOnCar_Request() {
        humanActionTrigger.nearestCar.GetComponent<Car>().GetOnCar_Request(photonView.viewID);
    }

    [PunRPC]
    public void GetOnCar(int _seatIndex, int carViewID) {
        if (_seatIndex != -1) {
            Debug.Log("允许上车");
            seatIndex = _seatIndex;
            // Finds the car by its Photon view ID. Firing and control are then switched to that
            // seat's turret.
            nowGetOnCar = PhotonView.Find(carViewID).GetComponent<Car>();

            nowCarSeatAndTurret = nowGetOnCar.GetCarSeatAndTurret(seatIndex);

            humanFireControlSystem.GetOnCar(nowCarSeatAndTurret.turret, nowGetOnCar.carCore);
            humanControl.GetOnCar(nowCarSeatAndTurret.turret);

            if (isMine) {
                characterController.enabled = false;
            }

            bodys.SetActive(false);
            myBodyTrigger.enabled = false;
            humanControl.enabled = false;
            // While seated, the body, body trigger, walking control and core trigger are all
            // turned off.
            coreTrigger.gameObject.SetActive(false);

            // In the driver seat (index 0) the seat's turret is hidden and the car is told a
            // driver is aboard. If this client owns the human, it also takes ownership of the
            // car's PhotonView so it can drive it.
            if (nowCarSeatAndTurret.index == 0) {
                nowCarSeatAndTurret.turret.gameObject.SetActive(false);
                nowGetOnCar.DriverOnLine(isMine);
                if (photonView.isMine && nowGetOnCar.photonView.owner != PhotonNetwork.player) {
                    nowGetOnCar.photonView.TransferOwnership(PhotonNetwork.player);
                }
            }
            else {
                nowCarSeatAndTurret.turret.gameObject.SetActive(true);
            }

            nowGetOnCar.GetOnCar(seatIndex, this);

            humanActionTrigger.CloseTrigger();

            // Parenting to the seat makes the human follow the car, so its own position sync is
            // switched off a few lines below.
            transform.position = nowCarSeatAndTurret.seat.position;
            transform.parent = nowCarSeatAndTurret.seat;
            transform.localEulerAngles = nowCarSeatAndTurret.seat.localEulerAngles;
            bodys.transform.localEulerAngles = Vector3.zero;

            humanUIs.Hide();

            if (isMine) {
                HumanPlayerControl humanPlayerControl = GetComponent<HumanPlayerControl>();
                humanPlayerControl.gameItemButtonCenter.ShowGetOffCarButton();
                GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>().getOnCar = true;
                if (nowCarSeatAndTurret.index == 0) {
                    humanPlayerControl.gameItemButtonCenter.DriverMode();
                }
                else {
                    humanPlayerControl.gameItemButtonCenter.PassengerMode();
                }
            }

            ExitPoisonGas();

            photonView.synchronization = ViewSynchronization.Off;
            networkHuman.enabled = false;

            networkHuman.SetPosition(nowCarSeatAndTurret.seat.position);

            // The master client relays the result as OthersBuffered, so clients that join later
            // also see the seat taken.
            if (PhotonNetwork.isMasterClient) {
                photonView.RPC("GetOnCar", PhotonTargets.OthersBuffered, new object[] { _seatIndex, carViewID });
            }
        }
        else {
            Debug.Log("不允许上车");
        }
    }

    public void GetOffCar_Request() {
        nowGetOnCar.GetOffCar_Request(seatIndex, photonView.viewID);
    }

    [PunRPC]
    public void GetOffCar(int _seatIndex, int carViewID) {
        seatIndex = _seatIndex;
        nowGetOnCar = PhotonView.Find(carViewID).GetComponent<Car>();

        nowCarSeatAndTurret = nowGetOnCar.GetCarSeatAndTurret(seatIndex);

        humanFireControlSystem.GetOffCar();
        humanControl.GetOffCar();

        if (nowCarSeatAndTurret.index == 0) {
            nowGetOnCar.DriverOffLine();
        }
        else {

        }

        humanActionTrigger.OpenTrigger();

        transform.position = nowCarSeatAndTurret.getOffPoint.position; ;
        transform.parent = null;
        transform.eulerAngles = Vector3.zero;

        if (isMine) {
            characterController.enabled = true;
        }

        bodys.SetActive(true);
        myBodyTrigger.enabled = true;
        humanControl.enabled = true;
        coreTrigger.gameObject.SetActive(true);

        humanUIs.Show();

        if (isMine) {
            HumanPlayerControl humanPlayerControl = GetComponent<HumanPlayerControl>();
            humanPlayerControl.gameItemButtonCenter.HideGetOffCarButton();
            humanPlayerControl.gameItemButtonCenter.HumanMode();
            GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>().getOnCar = false;
        }
        nowCarSeatAndTurret.turret.gameObject.SetActive(true);

        nowGetOnCar.GetOffCar(seatIndex);

        // Cleared only after the car has been told, because the lines below still read
        // nowCarSeatAndTurret.
        nowGetOnCar = null;

        isEnterPoisonGas = true;

        Invoke("CheckIsEnterPoisonGas", 1f);

        photonView.synchronization = ViewSynchronization.UnreliableOnChange;
        networkHuman.enabled = true;

        networkHuman.SetPosition(nowCarSeatAndTurret.getOffPoint.position);

        if (PhotonNetwork.isMasterClient) {
            photonView.RPC("GetOffCar", PhotonTargets.OthersBuffered, new object[] { _seatIndex, carViewID });
        }

        //被动下车，导致死亡
        if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
            photonView.RPC("Die", PhotonTargets.All, new object[] { "-1" });
        }
    }

    [PunRPC]
    public void ForceGetOffCar(int _seatIndex, int carViewID, bool sendRPC) {
        seatIndex = _seatIndex;
        nowGetOnCar = PhotonView.Find(carViewID).GetComponent<Car>();

        nowCarSeatAndTurret = nowGetOnCar.GetCarSeatAndTurret(seatIndex);

        humanFireControlSystem.GetOffCar();
        humanControl.GetOffCar();

        if (nowCarSeatAndTurret.index == 0) {
            nowGetOnCar.DriverOffLine();
        }
        else {

        }

        humanActionTrigger.OpenTrigger();

        transform.position = nowCarSeatAndTurret.getOffPoint.position; ;
        transform.parent = null;
        transform.eulerAngles = Vector3.zero;

        if (isMine) {
            characterController.enabled = true;
        }

        bodys.SetActive(true);
        myBodyTrigger.enabled = true;
        humanControl.enabled = true;
        coreTrigger.gameObject.SetActive(true);

        humanUIs.Show();

        if (isMine) {
            HumanPlayerControl humanPlayerControl = GetComponent<HumanPlayerControl>();
            humanPlayerControl.gameItemButtonCenter.HideGetOffCarButton();
            humanPlayerControl.gameItemButtonCenter.HumanMode();
            GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>().getOnCar = false;
        }
        nowCarSeatAndTurret.turret.gameObject.SetActive(true);

        nowGetOnCar.GetOffCar(seatIndex);

        nowGetOnCar = null;

        isEnterPoisonGas = true;

        Invoke("CheckIsEnterPoisonGas", 1f);

        photonView.synchronization = ViewSynchronization.UnreliableOnChange;
        networkHuman.enabled = true;

        networkHuman.SetPosition(nowCarSeatAndTurret.getOffPoint.position);

        if (sendRPC) {
            photonView.RPC("ForceGetOffCar", PhotonTargets.Others, new object[] { _seatIndex, carViewID, false });
        }
    }

    //拾取物品
    public void PickItem_Request() {
        if (humanActionTrigger.nearestItem) {
            GameItem gameItem = humanActionTrigger.nearestItem.GetComponent<GameItem>();
            if (gameItem.equipment != null) {
                //拾取装备
                if (!backpack.EquipmentBackpackIsFull()) {
                    PickItem_Request(gameItem.id);
                } else {
                    GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().ShowTipsBackpackWasFull();
                }
            }
            else {
                //拾取武器和药品
                switch (gameItem.gameItemName) {
                    case GameItemName.Pistol:
                    case GameItemName.Shotgun:
                    case GameItemName.AK47:
                    case GameItemName.GatlingGun:
                    case GameItemName.Grenade:
                    case GameItemName.RPG:
                        if (!backpack.WeaponBackpackIsFull(gameItem.gameBackpackItemInfo)) {
                            PickItem_Request(gameItem.id);
                        } else {
                            GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().ShowTipsWeaponWasFull();
                        }
                        break;
                    case GameItemName.Medkit:
                    case GameItemName.Bandage:
                    case GameItemName.EnergyDrink:
                        PickItem_Request(gameItem.id);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Applies a pickup that the master client has granted, on the master and then on every other
    /// client. Success hides or removes the item; a full backpack shows a tip only to the local
    /// player. Only the weapon and consumable branch removes the item from createManager.
    /// </summary>
    public void GetItem(int gameItemID) {
        GameItem gameItem = createManager.FindGameItem(gameItemID);
        gameItem.bePick = true;

        if (gameItem.equipment != null) {
            //拾取装备
            if (backpack.GetEquipment(gameItem.equipment)) {
                gameItem.CloseGameObject();
            } else if(isMine) {
                GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().ShowTipsBackpackWasFull();
            }
        } else {
            //拾取武器和药品
            if (backpack.GetItem(gameItem.gameBackpackItemInfo)) {
                gameItem.BePick();
            } else if (isMine) {
                GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().ShowTipsWeaponWasFull();
            }

            createManager.RemoveGameItem(gameItemID);
        }
    }

    /// <summary>
    /// All pickups go through the master client so that only one claimant can win an item.
    /// </summary>
    public void PickItem_Request(int gameItemID) {
        if (!PhotonNetwork.isMasterClient) {
            photonView.RPC("PickItem_RequestToMasterClient", PhotonTargets.MasterClient, new object[] { gameItemID });
        }
        else {
            PickItem_RequestToMasterClient(gameItemID);
        }
    }

    [PunRPC]
    public void PickItem_RequestToMasterClient(int gameItemID) {
        GameItem gameItem = createManager.FindGameItem(gameItemID);

        if (gameItem != null && gameItem.bePick == false) {
            GetItem(gameItemID);
            photonView.RPC("PickItem_RequestCallBack", PhotonTargets.Others, new object[] { gameItemID });
        }
    }

    [PunRPC]
    public void PickItem_RequestCallBack(int gameItemID) {
        GetItem(gameItemID);
    }

    /// <summary>
    /// If there is no target, the nearest enemy is picked first. The weapon in the given backpack
    /// slot is then equipped, and a shot fires only when that weapon is ready and not reloading.
    /// </summary>
    public void OpenFire(int index) {
        if (humanFireControlSystem.targetInfo.coreTrigger == null) {
            humanFireControlSystem.GetNearestEnemy();
        }

        humanFireControlSystem.ChangeWeapon(backpack.gameBackpackItemInfos_Weapon[index].weapon);

        if (humanFireControlSystem.weapon.isReady && !humanFireControlSystem.weapon.reloading) {
            humanFireControlSystem.OpenFire(index);

            // Only the owner relays the shot. With a target it sends the target's view ID and
            // type, and Photon matches the four-argument overload. Without one it sends only the
            // aim direction, matching the two-argument overload.
            if (photonView.isMine) {
                if (humanFireControlSystem.targetInfo.coreTrigger) {
                    photonView.RPC("RPCOpenFire", PhotonTargets.Others, new object[] { index, humanFireControlSystem.targetInfo.targetRootPhotonView.viewID, humanFireControlSystem.targetInfo.targetType, humanControl.lookDirection });
                }
                else {
                    photonView.RPC("RPCOpenFire", PhotonTargets.Others, new object[] { index, humanControl.lookDirection });
                }
            }
        }
    }

    [PunRPC]
    public void RPCOpenFire(int _index, Vector3 _lookDirection) {

        humanFireControlSystem.ChangeWeapon(backpack.gameBackpackItemInfos_Weapon[_index].weapon);
        humanControl.LookAtOnce(_lookDirection);
        humanFireControlSystem.OpenFire(_lookDirection);
    }

    [PunRPC]
    public void RPCOpenFire(int _index, int _targetViewID, string _targetType, Vector3 _lookDirection) {
        humanFireControlSystem.ChangeWeapon(backpack.gameBackpackItemInfos_Weapon[_index].weapon);

        Transform target = null;
        switch (_targetType) {
            case "Car":
                target = PhotonView.Find(_targetViewID).GetComponent<Car>().carCore;
                break;
            case "Human":
                target = PhotonView.Find(_targetViewID).GetComponent<Human>().coreTrigger;
                break;
        }

        humanControl.LookAtOnce(_lookDirection);
        humanFireControlSystem.OpenFire(target);
    }

    /// <summary>
    /// Does nothing while seated. Otherwise it hides every child renderer and the overhead UI.
    /// </summary>
    public void CloseAllRenderer() {
        if (!nowGetOnCar) {
            Renderer[] allRenderer = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < allRenderer.Length; i++) {
                allRenderer[i].enabled = false;
            }
            humanUIs.Hide();
        }
    }

    /// <summary>
    /// The reverse of CloseAllRenderer, also skipped while seated.
    /// </summary>
    public void OpenAllRenderer() {
        if (!nowGetOnCar) {
            Renderer[] allRenderer = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < allRenderer.Length; i++) {
                allRenderer[i].enabled = true;
            }
            humanUIs.Show();
        }
    }

    Vector3 lastPosition;

    void LateUpdate() {
        //脚步声
        if (!nowGetOnCar && (transform.position - lastPosition).sqrMagnitude >= 0.01f) //没有上车时播放
        {
            humanAudio.PlayFootsteps();
        }
        else {
            humanAudio.StopFootsteps();
        }
        // Must run after the distance check, because that check and GetVelocityValue both measure
        // from last frame's position.
        lastPosition = transform.position;

        // Keeps the minimap sign on this character, facing the way the body faces.
        if (miniMap_Sign_Player) {
            miniMap_Sign_Player.SetPositionAndRotation(transform.position, bodys.transform.rotation);
        }
    }

    /// <summary>
    /// Speed in units per second from movement since the last LateUpdate, e.g. 0.05 units in a 0.02
    /// s frame gives 2.5. Called after LateUpdate in the same frame, it returns 0.
    /// </summary>
    public float GetVelocityValue() {
        return (transform.position - lastPosition).magnitude * (1 / Time.deltaTime);
    }

    public void DestroyMiniMapSign() {
        // Removes only the sign of a character that is not the local player's.
        if (!isMine && miniMap_Sign_Player) {
            Destroy(miniMap_Sign_Player.gameObject);
        }
    }
}
