/*
 * Keeps one networked character's inventory of four weapon slots, three heal slots and six
 * equipment slots. It keeps the weapon objects, the character's stats and skills, the on-screen
 * item buttons and other clients' copies in step with that inventory. Items enter through
 * Initialized, GetItem and GetEquipment. Weapons are spawned in the hand and given to the fire
 * control system. Slot fills, weapon switches, discards, slot clears and equipment drops made
 * where photonView.isMine holds are sent to other clients as Photon RPCs, and receivers don't send
 * them on again. The isMine field gates UI work and photonView.isMine gates sends, while Update
 * follows ammo, discards empty weapons and cancels timed heals.
 */
using UnityEngine;
using System.Collections;

public class Backpack : Photon.PunBehaviour
{
    /// <summary>
    /// The character this backpack belongs to; firing, healing and item spawning all go through it.
    /// </summary>
    private Human human;
    /// <summary>
    /// Assigned only in Initialized when isMine is true, so most UI calls below sit behind an
    /// isMine check.
    /// </summary>
    private HumanPlayerControl humanPlayerControl;
    /// <summary>
    /// Set by Initialized and used to gate UI work; it is kept apart from photonView.isMine, which
    /// gates network sends.
    /// </summary>
    private bool isMine = false;

    public HumanFireControlSystem humanFireControlSystem;
    private HumanProperty humanProperty;

    private ProgressBarUI healing_ProgressBarUI;

    /// <summary>
    /// Weapon slots 0 to 3, shown on item buttons 0 to 3; a slot whose name is GameItemName.None
    /// counts as free.
    /// </summary>
    public GameBackpackItemInfo[] gameBackpackItemInfos_Weapon = new GameBackpackItemInfo[4];
    /// <summary>
    /// Heal slots at fixed positions: 0 medkit, 1 bandage, 2 energy drink, shown on buttons 4, 5
    /// and 6.
    /// </summary>
    public GameBackpackItemInfo[] gameBackpackItemInfos_Heal = new GameBackpackItemInfo[3];
    /// <summary>
    /// Six equipment slots; null means empty, and the stats of each filled slot have been added to
    /// humanProperty.
    /// </summary>
    public Equipment[] equipments = new Equipment[6];

    /// <summary>
    /// Button index from the last UseItem call; the delayed bandage and medkit handlers update this
    /// button's count.
    /// </summary>
    private int lastUseItemIndex;
    /// <summary>
    /// True while a bandage or medkit use is pending; Update cancels the pending heal when the
    /// player touches an item button or the joystick.
    /// </summary>
    private bool isHealing = false;

    /// <summary>
    /// Clients that don't own the photon view disable this component, so Update's ammo tracking and
    /// heal cancelling run only on the owning client.
    /// </summary>
    private void Awake()
    {
        humanProperty = GetComponent<HumanProperty>();
        human = GetComponent<Human>();
        if (photonView.isMine == false)
        {
            isMine = false;
            enabled = false;
        }
    }

    /// <summary>
    /// For the local player it caches the control and the healing progress bar, then passes each
    /// starting item to GetItem, so weapons fill slots in array order; otherwise it only records
    /// isMine.
    /// </summary>
    public void Initialized(bool isMine, GameBackpackItemInfo[] _gameBackpackItemInfos)
    {
        this.isMine = isMine;
        if (isMine)
        {
            humanPlayerControl = GetComponent<HumanPlayerControl>();
            healing_ProgressBarUI = GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().healing_ProgressBarUI;

            for (int i = 0; i < _gameBackpackItemInfos.Length; i++)
            {
                GetItem(_gameBackpackItemInfos[i]);
            }
        }
    }

    #region 装备赋值
    /// <summary>
    /// 放入装备，并使数值改变，如果背包满就返回
    /// </summary>
    public bool GetEquipment(Equipment equipment)
    {
        // Takes the first empty slot, adds the stats and returns true there, so a full backpack
        // falls through to false.
        for (int i = 0; i < equipments.Length; i++)
        {
            if (equipments[i] == null)
            {
                equipments[i] = equipment;
                int _base_hp = equipment.base_hp;
                int _base_weaponAtkPercent = equipment.base_weaponAtkPercent;
                int _base_weaponReloadSpeedPercent = equipment.base_weaponReloadSpeedPercent;
                int _base_weaponAccuracyPercent = equipment.base_weaponAccuracyPercent;
                int _base_crit = equipment.base_crit;
                int _base_critDamage = equipment.base_critDamage;
                int _base_defensePercent = equipment.base_defensePercent;
                int _base_viewPercent = equipment.base_viewPercent;
                // The new piece is already in its slot, so the maximum includes it. Example: slots
                // holding speeds 10 and 20 plus a new 15 pass 20, not 45.
                int _base_moveSpeedPercent = 0;

                //选择背包里最大的移动速度加成，给角色加上
                for (int j = 0; j < equipments.Length; j++)
                {
                    if (equipments[j] != null)
                        if (equipments[j].base_moveSpeedPercent > _base_moveSpeedPercent)
                            _base_moveSpeedPercent = equipments[j].base_moveSpeedPercent;
                }

                humanProperty.AddProperty(_base_hp, _base_weaponAtkPercent, _base_weaponReloadSpeedPercent, _base_weaponAccuracyPercent,
                    _base_crit, _base_critDamage, _base_defensePercent, _base_moveSpeedPercent, _base_viewPercent);

                // Equipment whose skill type is not 0 has its slot index stored on the skill
                // before AddSkill, so removal can match it to the slot.
                if (equipments[i].skillProprety.skillType != 0)
                {
                    equipments[i].skillProprety.index = i;
                    humanProperty.AddSkill(equipments[i].skillProprety);
                }

                if (isMine)
                {
                    // The equipment menu shows the piece in the same slot index it took here.
                    humanPlayerControl.gameItemButtonCenter.equipmentBackpackMenu.SetEquipmentBackpackUI(i, equipments[i]);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 装备背包是否已满，给AI判断用
    /// </summary>
    public bool EquipmentBackpackIsFull()
    {
        // The backpack counts as full only when none of the six slots is null.
        for (int i = 0; i < equipments.Length; i++)
        {
            if (equipments[i] == null)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Receiving side for equipment: it builds an Equipment component on this character from plain
    /// values and overwrites the given slot. It then runs the same stat, move-speed maximum and
    /// skill steps as GetEquipment, but with no UI update.
    /// </summary>
    [PunRPC]
    public void RPCGetEquipment(int index, int _gameItemName, int _base_hp, int _base_weaponAtkPercent, int _base_weaponReloadSpeedPercent, int _base_weaponAccuracyPercent,
        int _base_crit, int _base_critDamage, int _base_defensePercent, int _base_moveSpeedPercent, int _base_viewPercent, int _skillType, bool _isActiveSkill, int _damage, int _slowDownPercent)
    {
        // Indexes outside the six slots are dropped without effect.
        if (index < 0 || index >= equipments.Length)
            return;

        Equipment equipment = gameObject.AddComponent<Equipment>();
        equipment.SetEquipmentProperty(_gameItemName, _base_hp, _base_weaponAtkPercent, _base_weaponReloadSpeedPercent,
        _base_weaponAccuracyPercent, _base_crit, _base_critDamage, _base_defensePercent, _base_moveSpeedPercent, _base_viewPercent, _skillType, _isActiveSkill, _damage, _slowDownPercent);
        equipments[index] = equipment;
        int _base_hp_1 = equipment.base_hp;
        int _base_weaponAtkPercent_1 = equipment.base_weaponAtkPercent;
        int _base_weaponReloadSpeedPercent_1 = equipment.base_weaponReloadSpeedPercent;
        int _base_weaponAccuracyPercent_1 = equipment.base_weaponAccuracyPercent;
        int _base_crit_1 = equipment.base_crit;
        int _base_critDamage_1 = equipment.base_critDamage;
        int _base_defensePercent_1 = equipment.base_defensePercent;
        int _base_viewPercent_1 = equipment.base_viewPercent;
        int _base_moveSpeedPercent_1 = 0;

        //选择背包里最大的移动速度加成，给角色加上
        for (int j = 0; j < equipments.Length; j++)
        {
            if (equipments[j] != null)
                if (equipments[j].base_moveSpeedPercent > _base_moveSpeedPercent_1)
                    _base_moveSpeedPercent_1 = equipments[j].base_moveSpeedPercent;
        }

        humanProperty.AddProperty(_base_hp_1, _base_weaponAtkPercent_1, _base_weaponReloadSpeedPercent_1, _base_weaponAccuracyPercent_1,
            _base_crit_1, _base_critDamage_1, _base_defensePercent_1, _base_moveSpeedPercent_1, _base_viewPercent_1);

        if (equipments[index].skillProprety.skillType != 0)
        {
            equipments[index].skillProprety.index = index;
            humanProperty.AddSkill(equipments[index].skillProprety);
        }
    }
    #endregion
    //_itemCountOrAmmo为数量或者子弹

    #region 武器赋值
    public bool GetItem(GameBackpackItemInfo getGameBackpackItemInfo)
    {
        // Routes by item name: weapons report whether a slot took them, heal items are always
        // accepted, and any other name returns false.
        switch(getGameBackpackItemInfo.gameItemName)
        {
            case GameItemName.Pistol:
            case GameItemName.Shotgun:
            case GameItemName.AK47:
            case GameItemName.GatlingGun:
            case GameItemName.Grenade:
            case GameItemName.RPG:
                return GetItem_Weapon(getGameBackpackItemInfo);
            case GameItemName.Medkit:
            case GameItemName.Bandage:
            case GameItemName.EnergyDrink:
                GetItem_Heal(getGameBackpackItemInfo);
                return true;
        }
        return false;
    }

    private bool GetItem_Weapon(GameBackpackItemInfo getGameBackpackItemInfo)
    {
        // The first pass stacks onto a slot that holds the same weapon. The ammo goes into the
        // weapon object, and Update copies it back into itemCountOrAmmo. Example: an AK47 with 20
        // rounds picking up 30 ends at 50.
        for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++)
        {
            if (gameBackpackItemInfos_Weapon[i].gameItemName == getGameBackpackItemInfo.gameItemName)
            {
                gameBackpackItemInfos_Weapon[i].weapon.ownAmmunitionQuantity += getGameBackpackItemInfo.itemCountOrAmmo;
                if (isMine)
                {
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonSprite(i, gameBackpackItemInfos_Weapon[i].gameItemName);
                }
                return true;
            }
        }

        // The second pass places a new weapon in the first free slot; when all four slots hold
        // other weapons it returns false.
        for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++)
        {
            if (gameBackpackItemInfos_Weapon[i].gameItemName == GameItemName.None)
            {
                SetGameBackpackItemInfos(i, getGameBackpackItemInfo);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs the same two checks as GetItem_Weapon without changing anything, so a pickup can be
    /// tested first; a matching weapon counts as room because it only stacks.
    /// </summary>
    public bool WeaponBackpackIsFull(GameBackpackItemInfo getGameBackpackItemInfo)
    {
        for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++)
        {
            if (gameBackpackItemInfos_Weapon[i].gameItemName == getGameBackpackItemInfo.gameItemName)
            {
                return false;
            }
        }

        for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++)
        {
            if (gameBackpackItemInfos_Weapon[i].gameItemName == GameItemName.None)
            {
                return false ;
            }
        }

        return true;
    }

    /// <summary>
    /// Adds the count to the fixed heal slot for that item and leaves the slot's name as it is;
    /// button numbers 4 to 6 follow the slot order.
    /// </summary>
    private void GetItem_Heal(GameBackpackItemInfo getGameBackpackItemInfo)
    {
        switch (getGameBackpackItemInfo.gameItemName)
        {
            case GameItemName.EnergyDrink:
                gameBackpackItemInfos_Heal[2].itemCountOrAmmo += getGameBackpackItemInfo.itemCountOrAmmo;
                if (human.isMine)
                {
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(6, gameBackpackItemInfos_Heal[2].itemCountOrAmmo);
                }
                break;
            case GameItemName.Bandage:
                gameBackpackItemInfos_Heal[1].itemCountOrAmmo += getGameBackpackItemInfo.itemCountOrAmmo;
                if (human.isMine)
                {
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(5, gameBackpackItemInfos_Heal[1].itemCountOrAmmo);
                }
                break;
            case GameItemName.Medkit:
                gameBackpackItemInfos_Heal[0].itemCountOrAmmo += getGameBackpackItemInfo.itemCountOrAmmo;
                if (human.isMine)
                {
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(4, gameBackpackItemInfos_Heal[0].itemCountOrAmmo);
                }
                break; 
        }
    }

    /// <summary>
    /// Fills weapon slot i locally: it stores the info, spawns the weapon in the hand, makes it the
    /// active weapon and refreshes the button. On the photon owner it then sends a buffered RPC, so
    /// other clients and players who join later build the same slot.
    /// </summary>
    public void SetGameBackpackItemInfos(int i , GameBackpackItemInfo getGameBackpackItemInfo)
    {
        gameBackpackItemInfos_Weapon[i] = getGameBackpackItemInfo;
        switch (gameBackpackItemInfos_Weapon[i].gameItemName)
        {
            // The pistol ignores the item's count and gets a fixed count. Other weapons start with
            // the picked-up count, and their button shows it.
            case GameItemName.Pistol:
                gameBackpackItemInfos_Weapon[i].weapon = InstantiateWeapon(gameBackpackItemInfos_Weapon[i].gameItemName);
                gameBackpackItemInfos_Weapon[i].weapon.Initialize(human, 99999);
                this.humanFireControlSystem.ChangeWeapon(gameBackpackItemInfos_Weapon[i].weapon);
                if (isMine)
                {
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonSprite(i,gameBackpackItemInfos_Weapon[i].gameItemName);
                }
                break;
            case GameItemName.Shotgun:
            case GameItemName.AK47:
            case GameItemName.GatlingGun:
            case GameItemName.Grenade:
            case GameItemName.RPG:
                gameBackpackItemInfos_Weapon[i].weapon = InstantiateWeapon(gameBackpackItemInfos_Weapon[i].gameItemName);
                gameBackpackItemInfos_Weapon[i].weapon.Initialize(human, gameBackpackItemInfos_Weapon[i].itemCountOrAmmo);
                this.humanFireControlSystem.ChangeWeapon(gameBackpackItemInfos_Weapon[i].weapon);
                if (isMine)
                {
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(i, gameBackpackItemInfos_Weapon[i].weapon.ownAmmunitionQuantity);
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonSprite(i, gameBackpackItemInfos_Weapon[i].gameItemName);
                }
                break;
        }


        if (photonView.isMine)
        {
            photonView.RPC("SetGameBackpackItemInfos", PhotonTargets.OthersBuffered, i, getGameBackpackItemInfo.gameItemName, getGameBackpackItemInfo.itemCountOrAmmo, getGameBackpackItemInfo.isInfinite);
        }
    }

    /// <summary>
    /// Receiving side of the buffered RPC: it rebuilds slot i from plain values and spawns and
    /// equips the same weapon, with no UI calls.
    /// </summary>
    [PunRPC]
    public void SetGameBackpackItemInfos(int i, int _gameBackpackItemEnumIndex, int _itemCountOrAmmo, bool _isInfinite)
    {
        if (i < 0 || i >= gameBackpackItemInfos_Weapon.Length)
            return;
        gameBackpackItemInfos_Weapon[i] = new GameBackpackItemInfo() {
                    gameItemName = (GameItemName)_gameBackpackItemEnumIndex,
                    itemCountOrAmmo = _itemCountOrAmmo,
                    isInfinite = _isInfinite };

        switch (gameBackpackItemInfos_Weapon[i].gameItemName)
        {
            case GameItemName.Pistol:
                gameBackpackItemInfos_Weapon[i].weapon = InstantiateWeapon(gameBackpackItemInfos_Weapon[i].gameItemName);
                gameBackpackItemInfos_Weapon[i].weapon.Initialize(human, 99999);
                this.humanFireControlSystem.ChangeWeapon(gameBackpackItemInfos_Weapon[i].weapon);
                break;
            case GameItemName.Shotgun:
            case GameItemName.AK47:
            case GameItemName.GatlingGun:
            case GameItemName.Grenade:
            case GameItemName.RPG:
                gameBackpackItemInfos_Weapon[i].weapon = InstantiateWeapon(gameBackpackItemInfos_Weapon[i].gameItemName);
                gameBackpackItemInfos_Weapon[i].weapon.Initialize(human, gameBackpackItemInfos_Weapon[i].itemCountOrAmmo);
                this.humanFireControlSystem.ChangeWeapon(gameBackpackItemInfos_Weapon[i].weapon);
                break;
            case GameItemName.Medkit:
                break;
        }
    }

    /// <summary>
    /// Switches the active weapon to slot i. The owner's call is repeated on other clients, and
    /// they don't send it on because they aren't owners.
    /// </summary>
    [PunRPC]
    public void ChangeWeapon(int i)
    {
        if (i < 0 || i >= gameBackpackItemInfos_Weapon.Length)
            return;

        this.humanFireControlSystem.ChangeWeapon(gameBackpackItemInfos_Weapon[i].weapon);

        if (photonView.isMine)
        {
            photonView.RPC("ChangeWeapon", PhotonTargets.Others, i);
        }
    }

    
    /// <summary>
    /// Takes a weapon object from the depot, parents it to the hand and zeroes its local position
    /// and rotation, so it sits exactly in the hand.
    /// </summary>
    private Weapon InstantiateWeapon(GameItemName gameBackpackItem)
    {
        Transform weapon = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetWeapon(gameBackpackItem, Vector3.zero, Quaternion.identity).transform;
        weapon.parent = humanFireControlSystem.hand;
        weapon.localPosition = Vector3.zero;
        weapon.localEulerAngles = Vector3.zero;
        return weapon.GetComponent<Weapon>();
    }
    #endregion

    #region 使用道具
    /// <summary>
    /// 使用道具
    /// </summary>
    public void UseItem(int buttonIndex)
    {
        Debug.Log("UseItem");
        lastUseItemIndex = buttonIndex;

        // Buttons 0 to 3 fire the weapon in that slot if it is infinite or still has ammo; buttons
        // 4 to 6 use heal slot buttonIndex − 4.
        if (lastUseItemIndex <= 3)  //使用武器
        {
            switch (gameBackpackItemInfos_Weapon[buttonIndex].gameItemName)
            {
                case GameItemName.Pistol:
                case GameItemName.Shotgun:
                case GameItemName.AK47:
                case GameItemName.GatlingGun:
                case GameItemName.Grenade:
                case GameItemName.RPG:
                    if (gameBackpackItemInfos_Weapon[buttonIndex].isInfinite || gameBackpackItemInfos_Weapon[buttonIndex].itemCountOrAmmo > 0)
                        human.OpenFire(buttonIndex);
                    break;
            }
        }
        else
        {
            switch (gameBackpackItemInfos_Heal[lastUseItemIndex- 4].gameItemName)
            {
                case GameItemName.EnergyDrink:
                    {
                        Debug.Log("使用能量饮料");
                        if (isMine)
                        {
                            // The drink takes effect at once: the count drops and RepeatHeal
                            // starts immediately, with no cancel window.
                            gameBackpackItemInfos_Heal[2].itemCountOrAmmo -= 1;
                            human.RepeatHeal(10, 3);
                            humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(lastUseItemIndex, gameBackpackItemInfos_Heal[2].itemCountOrAmmo);
                        }
                    }
                    break;
                case GameItemName.Bandage:
                    {
                        Debug.Log("使用绷带");
                        if (isMine)
                        {
                            // A bandage or medkit heals only when its Invoke fires, after 7 or 9
                            // seconds, and the progress bar runs for the same time. Both pending
                            // heals are cancelled first so that only one can complete. The count
                            // drops only on completion, so a cancelled heal uses nothing.
                            StartCoroutine(Healing());
                            CancelInvoke("UseBandage");
                            CancelInvoke("UseMedkit");
                            Invoke("UseBandage", 7);
                            healing_ProgressBarUI.SetPercent_Auto(7);
                        }
                    }
                    break;
                case GameItemName.Medkit:
                    {
                        Debug.Log("使用医药包");
                        if (isMine)
                        {
                            StartCoroutine(Healing());
                            CancelInvoke("UseBandage");
                            CancelInvoke("UseMedkit");
                            Invoke("UseMedkit", 9);
                            healing_ProgressBarUI.SetPercent_Auto(9);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets isHealing one frame later, so Update doesn't check for a cancelling touch in the same
    /// frame that UseItem ran.
    /// </summary>
    IEnumerator Healing()
    {
        yield return null;
        isHealing = true;
    }

    /// <summary>
    /// Fires 7 seconds after a bandage use: it clears the flag, uses one bandage, updates the
    /// button that was used and heals 35.
    /// </summary>
    private void UseBandage()
    {
        if (isMine)
        {
            isHealing = false;
            gameBackpackItemInfos_Heal[1].itemCountOrAmmo -= 1;
            humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(lastUseItemIndex, gameBackpackItemInfos_Heal[1].itemCountOrAmmo);
            human.Heal(35);
        }
    }

    /// <summary>
    /// Fires 9 seconds after a medkit use: it clears the flag, uses one medkit, updates the button
    /// that was used and heals 75.
    /// </summary>
    private void UseMedkit()
    {
        if (isMine)
        {
            isHealing = false;
            gameBackpackItemInfos_Heal[0].itemCountOrAmmo -= 1;
            humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(lastUseItemIndex, gameBackpackItemInfos_Heal[0].itemCountOrAmmo);
            human.Heal(75);
        }
    }

    #endregion

    #region 卸载装备 道具
    /// <summary>
    /// 卸载装备
    /// </summary>
    public void UnloadEquipment(int equipmentBackpackIndex)
    {
        // Dropping an empty slot does nothing. Otherwise the stats are read before the slot is
        // emptied, because RemoveProperty needs them after the reference is gone.
        if (equipments[equipmentBackpackIndex] != null)
        {
            // Drop spot: a random point on a flat disc around the character, scaled by 3 twice,
            // one unit up. Example: insideUnitCircle (0.5, −0.2) gives the offset (4.5, 1, −1.8).
            Vector3 randomPosition = Random.insideUnitCircle;
            randomPosition.z = randomPosition.y;
            randomPosition.y = 0;
            randomPosition.x *= 3;
            randomPosition.z *= 3;
            int _base_hp = equipments[equipmentBackpackIndex].base_hp;
            int _base_weaponAtkPercent = equipments[equipmentBackpackIndex].base_weaponAtkPercent;
            int _base_weaponReloadSpeedPercent = equipments[equipmentBackpackIndex].base_weaponReloadSpeedPercent;
            int _base_weaponAccuracyPercent = equipments[equipmentBackpackIndex].base_weaponAccuracyPercent;
            int _base_crit = equipments[equipmentBackpackIndex].base_crit;
            int _base_critDamage = equipments[equipmentBackpackIndex].base_critDamage;
            int _base_defensePercent = equipments[equipmentBackpackIndex].base_defensePercent;
            int _base_viewPercent = equipments[equipmentBackpackIndex].base_viewPercent;

            if (equipments[equipmentBackpackIndex].skillProprety.skillType != 0)
            {
                humanProperty.RemoveSkill(equipments[equipmentBackpackIndex].skillProprety);
            }
            equipments[equipmentBackpackIndex].GetComponent<GameItem>().SetPositionAndActive(transform.position + Vector3.up + randomPosition * 3);
            equipments[equipmentBackpackIndex] = null;

            // The dropped piece is already null, so the maximum covers only what remains. Example:
            // dropping the 20 from a bag holding 10 and 20 passes 10.
            int _base_moveSpeedPercent = 0;
            //选择剩余背包里最大的移动速度加成，给角色加上
            for (int j = 0; j < equipments.Length; j++)
            {
                if (equipments[j] != null)
                    if (equipments[j].base_moveSpeedPercent > _base_moveSpeedPercent)
                        _base_moveSpeedPercent = equipments[j].base_moveSpeedPercent;
            }
            humanProperty.RemoveProperty(_base_hp, _base_weaponAtkPercent, _base_weaponReloadSpeedPercent, _base_weaponAccuracyPercent,
                _base_crit, _base_critDamage, _base_defensePercent, _base_moveSpeedPercent, _base_viewPercent);

            if (photonView.isMine)
            {
                // The position is worked out once here and sent, so each receiving client places
                // the item at the same spot.
                photonView.RPC("RPCUnloadEquipment", PhotonTargets.Others, transform.position + Vector3.up + randomPosition * 3, equipmentBackpackIndex);
            }
        }
    }

    [PunRPC]
    public void RPCUnloadEquipment(Vector3 position, int equipmentBackpackIndex)
    {
        // Skips out-of-range indexes and slots that are already empty on this client.
        if (equipmentBackpackIndex < 0 || equipmentBackpackIndex >= equipments.Length || equipments[equipmentBackpackIndex] == null)
            return;
        int _base_hp = equipments[equipmentBackpackIndex].base_hp;
        int _base_weaponAtkPercent = equipments[equipmentBackpackIndex].base_weaponAtkPercent;
        int _base_weaponReloadSpeedPercent = equipments[equipmentBackpackIndex].base_weaponReloadSpeedPercent;
        int _base_weaponAccuracyPercent = equipments[equipmentBackpackIndex].base_weaponAccuracyPercent;
        int _base_crit = equipments[equipmentBackpackIndex].base_crit;
        int _base_critDamage = equipments[equipmentBackpackIndex].base_critDamage;
        int _base_defensePercent = equipments[equipmentBackpackIndex].base_defensePercent;
        int _base_viewPercent = equipments[equipmentBackpackIndex].base_viewPercent;

        if (equipments[equipmentBackpackIndex].skillProprety.skillType != 0)
        {
            humanProperty.RemoveSkill(equipments[equipmentBackpackIndex].skillProprety);
        }
        // Equipment that came by RPCGetEquipment is a component on this character, with no item to lay down.
        if (equipments[equipmentBackpackIndex].GetComponent<GameItem>())
            equipments[equipmentBackpackIndex].GetComponent<GameItem>().SetPositionAndActive(position);
        equipments[equipmentBackpackIndex] = null;

        int _base_moveSpeedPercent = 0;
        //选择剩余背包里最大的移动速度加成，给角色加上
        for (int j = 0; j < equipments.Length; j++)
        {
            if (equipments[j] != null)
                if (equipments[j].base_moveSpeedPercent > _base_moveSpeedPercent)
                    _base_moveSpeedPercent = equipments[j].base_moveSpeedPercent;
        }
        humanProperty.RemoveProperty(_base_hp, _base_weaponAtkPercent, _base_weaponReloadSpeedPercent, _base_weaponAccuracyPercent,
            _base_crit, _base_critDamage, _base_defensePercent, _base_moveSpeedPercent, _base_viewPercent);
    }
    

    /// <summary>
    /// 卸载武器或道具
    /// </summary>
    public void UnloadItem(int buttonIndex, bool unloadAll)
    {
        // Buttons 0 to 3 are the weapon slots, 4 to 6 the heal slots.
        GameBackpackItemInfo[] infos = buttonIndex <= 3 ? gameBackpackItemInfos_Weapon : gameBackpackItemInfos_Heal;
        int index = buttonIndex <= 3 ? buttonIndex : buttonIndex - 4;
        // An empty slot drops nothing.
        if (infos[index].gameItemName != GameItemName.None)
        {
            GameBackpackItemInfo gameBackpackItemInfo = new GameBackpackItemInfo();
            gameBackpackItemInfo.gameItemName = infos[index].gameItemName;
            // The amount dropped by a single unload is a fixed chunk per weapon type and one unit
            // for heal items; the pistol falls to the default of 0.
            int itemCountOrAmmo = 0;
            switch (gameBackpackItemInfo.gameItemName)
            {
                case GameItemName.Shotgun:
                    itemCountOrAmmo = 7;
                    break;
                case GameItemName.AK47:
                    itemCountOrAmmo = 30;
                    break;
                case GameItemName.GatlingGun:
                    itemCountOrAmmo = 30;
                    break;
                case GameItemName.RPG:
                    itemCountOrAmmo = 1;
                    break;
                case GameItemName.Grenade:
                    itemCountOrAmmo = 1;
                    break;
                case GameItemName.Medkit:
                case GameItemName.Bandage:
                case GameItemName.EnergyDrink:
                    itemCountOrAmmo = 1;
                    break;
            }

            // Example: an AK47 holding 50 drops 30 on a single unload and keeps 20. Holding 20, it
            // drops all 20, since 20 − 30 is negative.
            if (unloadAll)
            {
                gameBackpackItemInfo.itemCountOrAmmo = infos[index].itemCountOrAmmo;
            }
            else
            {
                gameBackpackItemInfo.itemCountOrAmmo = (infos[index].itemCountOrAmmo - itemCountOrAmmo < 0 ?
                    infos[index].itemCountOrAmmo : itemCountOrAmmo);
            }

            switch (infos[index].gameItemName)
            {
                case GameItemName.Shotgun:
                case GameItemName.AK47:
                case GameItemName.GatlingGun:
                case GameItemName.Grenade:
                case GameItemName.RPG:
                    // Weapon ammo lives on the weapon object, so the drop is taken from it and the
                    // slot count is copied back. buttonIndex works as the slot index here because
                    // weapons sit only on buttons 0 to 3.
                    gameBackpackItemInfos_Weapon[buttonIndex].weapon.ownAmmunitionQuantity -= gameBackpackItemInfo.itemCountOrAmmo;
                    gameBackpackItemInfos_Weapon[buttonIndex].itemCountOrAmmo = gameBackpackItemInfos_Weapon[buttonIndex].weapon.ownAmmunitionQuantity;
                    break;
                case GameItemName.Medkit:
                case GameItemName.Bandage:
                case GameItemName.EnergyDrink:
                    infos[index].itemCountOrAmmo -= gameBackpackItemInfo.itemCountOrAmmo;
                    humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(buttonIndex, infos[index].itemCountOrAmmo);
                    break;
            }
             
            // A weapon slot left at 0 is cleared, which destroys its weapon object and tells other
            // clients.
            if (infos[index].itemCountOrAmmo == 0)
            {
                ClearItemInfo(buttonIndex);
            }

            // The drop spot is a random point on a flat disc of radius 6, one unit up. Example:
            // insideUnitCircle (0.5, −0.2) gives (1, 0, −0.4) after ×2 and the offset (3, 1, −1.2)
            // after ×3 and the lift.
            Vector3 randomPosition = Random.insideUnitCircle;
            randomPosition.z = randomPosition.y;
            randomPosition.y = 0;
            randomPosition.x *= 2;
            randomPosition.z *= 2;
            Vector3 instantiatePosition = transform.position + Vector3.up + randomPosition * 3;
            InstantiateItem_Request((int)gameBackpackItemInfo.gameItemName, gameBackpackItemInfo.itemCountOrAmmo, instantiatePosition);
        }
    }

    public void InstantiateItem_Request(int gameItemName, int itemCountOrAmmo, Vector3 instantiatePosition)
    {
        // Items are spawned by the master client: other clients ask it by RPC, and the master
        // calls its handler directly.
        if (!PhotonNetwork.isMasterClient)
        {
            photonView.RPC("InstantiateItem_MasterClient", PhotonTargets.MasterClient,gameItemName, itemCountOrAmmo,instantiatePosition);
        }
        else
        {
            InstantiateItem_MasterClient(gameItemName, itemCountOrAmmo, instantiatePosition);
        }
    }

    [PunRPC]
    public void InstantiateItem_MasterClient(int gameItemName, int itemCountOrAmmo, Vector3 instantiatePosition)
    {
        // The master creates the item and then sends its id to every other client, so all copies
        // share one id; a requesting client receives its item through that same call.
        GameItem gameItem = human.createManager.InstantiateItem((GameItemName)gameItemName, instantiatePosition);
        gameItem.Initialized(itemCountOrAmmo, GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>());
        photonView.RPC("InstantiateItem_Clinet", PhotonTargets.Others,gameItem.id, (int)gameItem.gameItemName, itemCountOrAmmo, instantiatePosition);
    }

    [PunRPC]
    public void InstantiateItem_Clinet(int gameItemId, int gameItemName, int itemCountOrAmmo, Vector3 instantiatePosition)
    {
        // Creates the local copy with the id the master chose.
        GameItem gameItem = human.createManager.InstantiateItem(gameItemId, (GameItemName)gameItemName, instantiatePosition);
        gameItem.Initialized(itemCountOrAmmo, GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>());
    }
    #endregion

    #region 扔出武器

    [PunRPC]
    public void ThrowDownItemEffect(int index)
    {
        // Starts the discard effect on the weapon in slot index and drops the reference, so a
        // later ClearItemInfo won't destroy the object the effect is using; the owner passes the
        // call on to others.
        if (index < 0 || index >= gameBackpackItemInfos_Weapon.Length)
            return;
        gameBackpackItemInfos_Weapon[index].weapon.gameObject.AddComponent<ThrowDownItemEffect>().ThrowDown(gameBackpackItemInfos_Weapon[index].weapon.myMeshRenderers);
        gameBackpackItemInfos_Weapon[index].weapon = null;
        if (photonView.isMine)
        {
            photonView.RPC("ThrowDownItemEffect", PhotonTargets.Others, index);
        }
    }

    [PunRPC]
    public void ClearItemInfo(int itemIndex)
    {
        // Only weapon slots 0 to 3 are handled; any other index returns at once.
        if (itemIndex < 0 || itemIndex >= gameBackpackItemInfos_Weapon.Length)
            return;
        // A weapon still referenced is destroyed; one handed to the discard effect has already
        // been set to null.
        if (gameBackpackItemInfos_Weapon[itemIndex].weapon != null)
            Destroy(gameBackpackItemInfos_Weapon[itemIndex].weapon.gameObject);

        // Resets the slot to a new empty info, and the UI then shows that info's name with a count
        // of 0.
        gameBackpackItemInfos_Weapon[itemIndex] = new GameBackpackItemInfo();
        if (isMine)
        {
            humanPlayerControl.gameItemButtonCenter.UpdateItemButtonSprite(itemIndex, gameBackpackItemInfos_Weapon[itemIndex].gameItemName);
            humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(itemIndex, 0);
        }
        if (photonView.isMine)
        {
            photonView.RPC("ClearItemInfo", PhotonTargets.Others, itemIndex);
        }
    }
    #endregion

    #region 自己死了
    /// <summary>
    /// On the photon owner it drops every equipment slot, where empty ones do nothing, and the full
    /// contents of weapon slots 1 to 3. It uses the normal unload paths, so the RPCs and
    /// master-client spawning happen as they would for a single drop.
    /// </summary>
    public void UnloadAll()
    {
        if (photonView.isMine)
        {
            for (int i = 0; i < equipments.Length; i++)
            {
                UnloadEquipment(i);
            }

            //i>0说明它有武器，哪怕是空武器
            for (int i = 1; i < gameBackpackItemInfos_Weapon.Length; i++)
            {
                UnloadItem(i, true);
            }
        }
    }

    #endregion

    private void Update()
    {
        //随时间更新武器数据
        for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++)
        {
            switch (gameBackpackItemInfos_Weapon[i].gameItemName)
            {
                case GameItemName.Pistol:
                case GameItemName.Shotgun:
                case GameItemName.AK47:
                case GameItemName.GatlingGun:
                case GameItemName.Grenade:
                case GameItemName.RPG:
                    // Infinite weapons are skipped. For the others the count is copied from the
                    // weapon object every frame, which is how stacked pickups and spent shots
                    // reach itemCountOrAmmo.
                    if (gameBackpackItemInfos_Weapon[i].isInfinite == false)
                    {
                        gameBackpackItemInfos_Weapon[i].itemCountOrAmmo = gameBackpackItemInfos_Weapon[i].weapon.ownAmmunitionQuantity;
                        // At 0 the order matters: ThrowDownItemEffect sets the weapon to null
                        // before ClearItemInfo runs, so the thrown object is left to the effect
                        // rather than destroyed, and firing is stopped in between.
                        if (gameBackpackItemInfos_Weapon[i].itemCountOrAmmo == 0)
                        {
                            Debug.Log("子弹耗尽，扔出武器");
                            this.ThrowDownItemEffect(i);
                            humanFireControlSystem.FireControl(false);
                            ClearItemInfo(i);
                        }
                        if (isMine)
                        {
                            humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(i, gameBackpackItemInfos_Weapon[i].itemCountOrAmmo);
                        }
                    }
                    break;
            }
        }

        // isHealing is only set on the isMine path, so humanPlayerControl has been assigned
        // whenever this runs. Any touch cancels both pending heals and closes the bar without
        // using an item.
        if (isHealing)
        {
            if (humanPlayerControl.gameItemButtonCenter.isTouching || humanPlayerControl.mobileController.isTouchingJoystick)
            {
                Debug.Log("取消治疗");
                isHealing = false;
                CancelInvoke("UseBandage");
                CancelInvoke("UseMedkit");
                healing_ProgressBarUI.Close();
            }
        }
    }
}
