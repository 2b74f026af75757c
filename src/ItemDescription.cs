/*
 * Builds and manages a floating text label for a world object. Initialized spawns a copy of the
 * ItemDescriptionUI prefab two units above the object, parents it under the object tagged
 * ItemDescriptionRoot, fills it with rich-text markup and leaves it hidden. UpdatePosition, Show,
 * Hide and DestroyUI then act on that copy, so Initialized must run first. The text is a bold item
 * name, then, for equipment, a line of nonzero stat bonuses and a line for any passive skill. Each
 * part is in English when Localization.language is "English" and in Chinese for any other value.
 */
using UnityEngine;

public class ItemDescription : MonoBehaviour
{
    [SerializeField] private ItemDescriptionUI itemDescriptionUI;
    private ItemDescriptionUI nowItemDescriptionUI;

    /// <summary>
    /// Name-only variant; the spawn and layout steps are the same as in the equipment overload
    /// below.
    /// </summary>
    public void Initialized(GameItemName gameItemName)
    {
        // Each call instantiates a new label and overwrites nowItemDescriptionUI, so only the most
        // recent label is reached by the other methods.
        nowItemDescriptionUI = Instantiate(itemDescriptionUI, transform.position + Vector3.up * 2, transform.rotation);
        // Assigning parent keeps the world position, so the label still sits two units above the
        // object after it moves under the root.
        nowItemDescriptionUI.transform.parent = GameObject.FindWithTag("ItemDescriptionRoot").transform;
        // Scale and rotation are set after reparenting, so they are relative to the root; the
        // fixed 45/45 tilt does not follow the object's own rotation.
        nowItemDescriptionUI.transform.localScale = Vector3.one;
        nowItemDescriptionUI.transform.localEulerAngles = new Vector3(45, 45, 0);

        string str = string.Empty;
        str += GetGameItemName(gameItemName);
        nowItemDescriptionUI.SetText(str);
        // The label starts hidden until Show is called.
        Hide();
    }

    /// <summary>
    /// Output lines: the bold name, then a newline and the stat line, then a newline and the skill
    /// line if the equipment has a skill.
    /// </summary>
    public void Initialized(GameItemName gameItemName,Equipment equipment)
    {
        nowItemDescriptionUI = Instantiate(itemDescriptionUI, transform.position + Vector3.up * 2, transform.rotation);
        nowItemDescriptionUI.transform.parent = GameObject.FindWithTag("ItemDescriptionRoot").transform;
        nowItemDescriptionUI.transform.localScale = Vector3.one;
        nowItemDescriptionUI.transform.localEulerAngles = new Vector3(45, 45, 0);

        string str = string.Empty;
        str += GetGameItemName(gameItemName);
        str += GetEquipmentBaseProperty(equipment);
        str += GetEquipmentSkill(equipment);
        nowItemDescriptionUI.SetText(str);
        Hide();
    }

    /// <summary>
    /// Only moves the label and leaves its rotation at the tilt set in Initialized. It must be
    /// called whenever the object moves, because the label is parented to the root and not to the
    /// object.
    /// </summary>
    public void UpdatePosition()
    {
        nowItemDescriptionUI.transform.position = transform.position + Vector3.up * 2;
    }

    /// <summary>
    /// size scales the inner UILabel's transform through SetSize, not the spawned root object.
    /// </summary>
    public void Show(float size)
    {
        nowItemDescriptionUI.gameObject.SetActive(true);
        nowItemDescriptionUI.SetSize(size);
    }

    public void Hide()
    {
        nowItemDescriptionUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// After this the field still refers to the destroyed object, so Show, Hide and UpdatePosition
    /// must not be called again without a new Initialized.
    /// </summary>
    public void DestroyUI()
    {
        Destroy(nowItemDescriptionUI.gameObject);
    }

    /// <summary>
    /// Returns an empty string for SkillType.None. Otherwise it starts a new colour-tagged line
    /// with a Passive label; Poison and Ice append their text, and any other skill type leaves only
    /// the label. Example: Poison with damage 5 in English adds "Weapons with poison(loss 5 per
    /// seconds)" after the label.
    /// </summary>
    private string GetEquipmentSkill(Equipment equipment)
    {
        if(equipment.skillProprety.skillType == SkillType.None) { return string.Empty; }
        else
        {
            string str = "\n[ff00ff]";

            if (Localization.language == "English")
                str += "Passive：";
            else
                str += "被动技能：";

            switch (equipment.skillProprety.skillType)
            {
                case SkillType.Poison:
                    if (Localization.language == "English")
                        str += "Weapons with poison(loss " + equipment.skillProprety.damage + " per seconds)";
                    else
                        str += "武器附带毒属性(每秒损失" + equipment.skillProprety.damage + "点生命值)";
                    break;
                case SkillType.Ice:
                    if (Localization.language == "English")
                        str += "Weapons with Ice(loss " + equipment.skillProprety.slowDonwPercent + " % move speed)";
                    else
                        str += "武器附带冰属性(降低" + equipment.skillProprety.slowDonwPercent + "%移动速度)";
                    break;
            }
            return str;
        }
    }

    /// <summary>
    /// Builds one italic, colour-tagged line of the equipment's nonzero stat bonuses in a fixed
    /// order: HP, weapon attack, reload, accuracy, crit, crit damage, damage reduction, move speed,
    /// view. Each entry is followed by two spaces. Zero stats are skipped, so equipment with none
    /// gives just the newline and tags. Example: base_hp 20 and base_crit 5 in English give "HP+20
    /// Crit+5%  " after the tags.
    /// </summary>
    private string GetEquipmentBaseProperty(Equipment equipment)
    {
        string str = "\n[i][ffffff]";
        if (equipment.base_hp != 0)
        {
            if (Localization.language == "English")
            {
                // HP is shown as a flat amount, so unlike the other stats it gets no percent sign.
                str += "HP+" + equipment.base_hp;
                str += "  ";
            }
            else
            {
                str += "生命值+" + equipment.base_hp;
                str += "  ";
            }
        }
        if (equipment.base_weaponAtkPercent != 0)
        {
            if (Localization.language == "English")
            {
                str += "Weapon ATK+" + equipment.base_weaponAtkPercent + "%";
                str += "  ";
            }
            else
            {
                str += "武器攻击力+" + equipment.base_weaponAtkPercent + "%";
                str += "  ";
            }
        }
        if (equipment.base_weaponReloadSpeedPercent != 0)
        {
            if (Localization.language == "English")
            {
                str += "Weapon Reload Speed+" + equipment.base_weaponReloadSpeedPercent + "%";
                str += "  ";
            }
            else
            {
                str += "武器装填速度+" + equipment.base_weaponReloadSpeedPercent + "%";
                str += "  ";
            }
        }
        if (equipment.base_weaponAccuracyPercent != 0)
        {
            if (Localization.language == "English")
            {
                str += "Weapon Accuracy+" + equipment.base_weaponAccuracyPercent + "%";
                str += "  ";
            }
            else
            {
                str += "武器精准度+" + equipment.base_weaponAccuracyPercent + "%";
                str += "  ";
            }
        }
        if (equipment.base_crit != 0)
        {
            if (Localization.language == "English")
            {
                str += "Crit+" + equipment.base_crit + "%";
                str += "  ";
            }
            else
            {
                str += "暴击率+" + equipment.base_crit + "%";
                str += "  ";
            }
        }
        if (equipment.base_critDamage != 0)
        {
            if (Localization.language == "English")
            {
                str += "Crit Damage+" + equipment.base_critDamage + "%";
                str += "  ";
            }
            else
            {
                str += "暴击伤害+" + equipment.base_critDamage + "%";
                str += "  ";
            }
        }
        if (equipment.base_defensePercent != 0)
        {
            if (Localization.language == "English")
            {
                // Reduction is shown with a minus sign, so base_defensePercent 10 reads Damage
                // Reduction-10%.
                str += "Damage Reduction-" + equipment.base_defensePercent + "%";
                str += "  ";
            }
            else
            {
                str += "受到伤害减少-" + equipment.base_defensePercent + "%";
                str += "  ";
            }
        }
        if (equipment.base_moveSpeedPercent != 0)
        {
            if (Localization.language == "English")
            {
                str += "Move Speed+" + equipment.base_moveSpeedPercent + "%";
                str += "  ";
            }
            else
            {
                str += "移动速度+" + equipment.base_moveSpeedPercent + "%";
                str += "  ";
            }
        }
        if (equipment.base_viewPercent != 0)
        {
            if (Localization.language == "English")
            {
                str += "View+" + equipment.base_viewPercent + "%";
                str += "  ";
            }
            else
            {
                str += "可视距离+" + equipment.base_viewPercent + "%";
                str += "  ";
            }
        }
        return str;
    }

    /// <summary>
    /// Wraps the localized display name in bold tags. An enum value with no case here gets no name,
    /// so the result is an empty bold pair.
    /// </summary>
    private string GetGameItemName(GameItemName gameItemName)
    {
        string str = "[b]";
        switch (gameItemName)
        {
            case GameItemName.EnergyDrink:
                if (Localization.language == "English")
                    str += "Energy Drink";
                else
                    str += "能量饮料";
                break;
            case GameItemName.Bandage:
                if (Localization.language == "English")
                    str += "Bandage";
                else
                    str += "绷带";
                break;

            case GameItemName.Medkit:
                if (Localization.language == "English")
                    str += "Medkit";
                else
                    str += "医药包";
                break;

            case GameItemName.Shotgun:
                if (Localization.language == "English")
                    str += "Shotgun";
                else
                    str += "霰弹枪";
                break;
            case GameItemName.AK47:
                if (Localization.language == "English")
                    str += "AK47";
                else
                    str += "AK47";
                break;
            case GameItemName.GatlingGun:
                if (Localization.language == "English")
                    str += "MachineGun";
                else
                    str += "重机枪";
                break;
            case GameItemName.RPG:
                if (Localization.language == "English")
                    str += "RPG";
                else
                    str += "火箭发射器";
                break;
            case GameItemName.Grenade:
                if (Localization.language == "English")
                    str += "Grenade";
                else
                    str += "手榴弹";
                break;
            case GameItemName.SniperRifle:
                if (Localization.language == "English")
                    str += "SniperRifle";
                else
                    str += "狙击枪";
                break;
            case GameItemName.Lv1_Cap:
                if (Localization.language == "English")
                    str += "Lv1 Cap";
                else
                    str += "Lv1 帽子";
                break;
            case GameItemName.Lv2_Cap:
                if (Localization.language == "English")
                    str += "Lv2 Cap";
                else
                    str += "Lv2 帽子";
                break;
            case GameItemName.Lv3_Cap:
                if (Localization.language == "English")
                    str += "Lv3 Cap";
                else
                    str += "Lv3 帽子";
                break;
            case GameItemName.Lv1_Clothing:
                if (Localization.language == "English")
                    str += "Lv1 Clothing";
                else
                    str += "Lv1 衣服";
                break;
            case GameItemName.Lv2_Clothing:
                if (Localization.language == "English")
                    str += "Lv2 Clothing";
                else
                    str += "Lv2 衣服";
                break;
            case GameItemName.Lv3_Clothing:
                if (Localization.language == "English")
                    str += "Lv3 Clothing";
                else
                    str += "Lv3 衣服";
                break;
            case GameItemName.Lv1_Shoes:
                if (Localization.language == "English")
                    str += "Lv1 Shoes";
                else
                    str += "Lv1 鞋子";
                break;
            case GameItemName.Lv2_Shoes:
                if (Localization.language == "English")
                    str += "Lv2 Shoes";
                else
                    str += "Lv2 鞋子";
                break;
            case GameItemName.Lv3_Shoes:
                if (Localization.language == "English")
                    str += "Lv3 Shoes";
                else
                    str += "Lv3 鞋子";
                break;
            case GameItemName.ArmourPiercingBullets:
                if (Localization.language == "English")
                    str += "Armour-Piercing Bullets";
                else
                    str += "穿甲子弹";
                break;
            case GameItemName.ElectricShockBullets:
                if (Localization.language == "English")
                    str += "Electric Shock Bullets";
                else
                    str += "电击子弹";
                break;
            case GameItemName.GunGrip:
                if (Localization.language == "English")
                    str += "Gun Grip";
                else
                    str += "垂直前握把";
                break;
            case GameItemName.GunSight:
                if (Localization.language == "English")
                    str += "Gun Sight";
                else
                    str += "瞄准镜";
                break;
            case GameItemName.GunStock:
                if (Localization.language == "English")
                    str += "Gun Stock";
                else
                    str += "战术枪托";
                break;
            case GameItemName.MercuryBullets:
                if (Localization.language == "English")
                    str += "Mercury Bullets";
                else
                    str += "水银子弹";
                break;
            case GameItemName.TacticalGloves:
                if (Localization.language == "English")
                    str += "Tactical Gloves";
                else
                    str += "战术手套";
                break;
            case GameItemName.Telescope:
                if (Localization.language == "English")
                    str += "Telescope";
                else
                    str += "望远镜";
                break;
        }
        str += "[/b]";
        return str;
    }
}
