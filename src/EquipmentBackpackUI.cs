/*
 * Fills an NGUI panel with one Equipment's icon, localized name and stat text, and hides it again
 * on Close. SetEquipmentBackpackUI switches root on and sets the sprite from the item enum. It
 * then builds the label from GetEquipmentBaseProperty followed by GetEquipmentSkill, so base stats
 * always come before the passive skill line. Every text helper picks English only when
 * Localization.language equals "English" and Chinese for any other value, and wraps its output in
 * NGUI markup such as [b], [i] and hex colors. The helpers keep no state, and each call rebuilds
 * all three widgets from the equipment passed in.
 */
using UnityEngine;  

/// <summary>
/// 物資介面.
/// </summary>
public class EquipmentBackpackUI : MonoBehaviour
{
    //===UI, prefab, ect.===
    public int equipmentbackpackIndex;                          //物資在列表中的索引值
    /// <summary>
    /// Object switched on by SetEquipmentBackpackUI and off by Close; the panel's visibility rests
    /// on this object, not on this component's own GameObject.
    /// </summary>
    [SerializeField]
    private GameObject root;                                    //root
    /// <summary>
    /// Its spriteName is set to the GameItemName member's name, so the atlas needs a sprite with
    /// exactly that name, e.g. GameItemName.Medkit looks up "Medkit".
    /// </summary>
    [SerializeField]
    private UISprite equipmentTexture_UISprite;                    //物資貼圖
    [SerializeField]
    private UILabel equipmentName_UILabel;                      //物資名稱
    /// <summary>
    /// Receives the base stats and then the passive skill as one markup string.
    /// </summary>
    [SerializeField]
    private UILabel equipmentProperty_UILabel;                  //物資屬性

    /// <summary>
    /// 設置物資介面.
    /// </summary>
    /// <param name="equipment">物資.</param>
    public void SetEquipmentBackpackUI(Equipment equipment)
    {
        Debug.Log("SetEquipmentBackpackUI");
        Debug.Log(equipment);
        // root is switched on before any widget is filled, so a panel hidden by Close shows again
        // on the next call.
        root.SetActive(true);
        equipmentTexture_UISprite.spriteName = equipment.gameItemName.ToString();  //物資貼圖
        // GetGameItemName returns the name already wrapped in bold markup.
        equipmentName_UILabel.text = GetGameItemName(equipment.gameItemName);         //物資名稱        

        // Each part begins with its own newline, so the label text starts with a line break even
        // before the first stat.
        string str = string.Empty;
        str += GetEquipmentBaseProperty(equipment);
        str += GetEquipmentSkill(equipment);
        equipmentProperty_UILabel.text = str;

    }

    /// <summary>
    /// Hides the panel by deactivating root; the widget contents stay as last set until the next
    /// SetEquipmentBackpackUI overwrites them.
    /// </summary>
    public void Close()
    {
        root.SetActive(false);
    }

    /// <summary>
    /// Builds the magenta passive-skill line, or returns an empty string when skillType is None so
    /// nothing follows the base stats.
    /// </summary>
    private string GetEquipmentSkill(Equipment equipment)
    {
        if (equipment.skillProprety.skillType == SkillType.None)
        {
            return string.Empty;
        }

        // [ff00ff] is NGUI color markup that tints the text after it magenta; the prefix that
        // follows uses a full-width colon in both languages.
        string str = "\n[ff00ff]";

        // Any language value other than exactly "English" falls through to Chinese text, and the
        // same test recurs in every branch below.
        if (Localization.language == "English")
        {
            str += "Passive：";
        }
        else
        {
            str += "被动技能：";
        }

        // Only Poison and Ice add a description, so any other non-None type leaves just the
        // prefix. The 15 and 3 second durations are fixed text, not read from the equipment.
        switch (equipment.skillProprety.skillType)
        {
            case SkillType.Poison:
                if (Localization.language == "English")
                {
                    // Poison shows skillProprety.damage as life lost per second, e.g. damage 5
                    // reads "loss 5 per seconds".
                    str += "Weapons with poison(loss " + equipment.skillProprety.damage + " per seconds,lasts 15 seconds)";
                }
                else
                {
                    str += "武器附带毒属性(每秒损失" + equipment.skillProprety.damage + "点生命值，持续15秒)";
                }
                break;

            case SkillType.Ice:
                if (Localization.language == "English")
                {
                    // Ice shows slowDonwPercent as the move-speed cut, e.g. 20 reads "loss 20 %
                    // move speed".
                    str += "Weapons with Ice(loss " + equipment.skillProprety.slowDonwPercent + " % move speed,lasts 3 seconds)";
                }
                else
                {
                    str += "武器附带冰属性(降低" + equipment.skillProprety.slowDonwPercent + "%移动速度，持续3秒)";
                }
                break;
        }

        return str;
    }

    /// <summary>
    /// Lists every nonzero base stat on one line, each entry followed by two spaces, and leaves
    /// zero stats out entirely. For base_hp 50 and base_crit 5 in English the result is
    /// "\n[i][ffffff]HP+50  Crit+5%  ". With every stat zero it still returns the newline and
    /// markup prefix.
    /// </summary>
    private string GetEquipmentBaseProperty(Equipment equipment)
    {
        // Opens italic and white markup; no closing tags are added in this method.
        string str = "\n[i][ffffff]";

        //HP+
        if (equipment.base_hp != 0)
        {
            if (Localization.language == "English")
            {
                // HP is the only stat printed without a percent sign.
                str += "HP+" + equipment.base_hp;
                str += "  ";
            }
            else
            {
                str += "生命值+" + equipment.base_hp;
                str += "  ";
            }
        }

        //武器攻擊力+
        if (equipment.base_weaponAtkPercent != 0)
        {
            // Each block from here on follows the same pattern: test for nonzero, append the
            // label, value and "%", then the two-space separator.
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

        //武器装填速度+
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

        //武器精准度+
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

        //暴击+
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

        //暴击伤害+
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

        //受到伤害减少
        if (equipment.base_defensePercent != 0)
        {
            if (Localization.language == "English")
            {
                // Defense is printed with a minus after the label, so 10 reads "Damage
                // Reduction-10%", unlike the plus signs on the other stats.
                str += "Damage Reduction-" + equipment.base_defensePercent + "%";
                str += "  ";
            }
            else
            {
                str += "受到伤害减少-" + equipment.base_defensePercent + "%";
                str += "  ";
            }
        }

        //移动速度+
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

        //视距+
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
    /// Maps an item enum value to its localized display name wrapped in [b]...[/b]; a value with no
    /// case here yields just "[b][/b]".
    /// </summary>
    private string GetGameItemName(GameItemName gameItemName)
    {
        string str = "[b]";

        //道具
        switch (gameItemName)
        {
            // Consumables come first, then weapons. The grouping is only visual, because every
            // case follows the same English/Chinese branch.
            case GameItemName.EnergyDrink:                     //能量飮料
                if (Localization.language == "English")
                {
                    str += "Energy Drink";
                }
                else
                {
                    str += "能量饮料";
                }
                break;

            case GameItemName.Bandage:                     //绷带
                if (Localization.language == "English")
                {
                    str += "Bandage";
                }
                else
                {
                    str += "绷带";
                }
                break;

            case GameItemName.Medkit:                     //医药包
                if (Localization.language == "English")
                {
                    str += "Medkit";
                }
                else
                {
                    str += "医药包";
                }
                break;

            case GameItemName.Shotgun:                     //霰彈槍
                if (Localization.language == "English")
                {
                    str += "Shotgun";
                }
                else
                {
                    str += "霰弹枪";
                }
                break;

            // AK47 uses the same text in both languages.
            case GameItemName.AK47:                     //AK47
                if (Localization.language == "English")
                {
                    str += "AK47";
                }
                else
                {
                    str += "AK47";
                }
                break;

            // GatlingGun is shown as "MachineGun" in English, so the displayed name differs from
            // the enum and sprite name.
            case GameItemName.GatlingGun:                     //機槍
                if (Localization.language == "English")
                {
                    str += "MachineGun";
                }
                else
                {
                    str += "重机枪";
                }
                break;

            case GameItemName.RPG:                     //火箭炮
                if (Localization.language == "English")
                {
                    str += "RPG";
                }
                else
                {
                    str += "火箭发射器";
                }
                break;

            case GameItemName.Grenade:                     //手榴彈
                if (Localization.language == "English")
                {
                    str += "Grenade";
                }
                else
                {
                    str += "手榴弹";
                }
                break;

            case GameItemName.SniperRifle:                     //狙擊槍
                if (Localization.language == "English")
                {
                    str += "SniperRifle";
                }
                else
                {
                    str += "狙击枪";
                }
                break;

            //=====裝備=====
            case GameItemName.Lv1_Cap:                     //Lv1帽子
                // Equipment names carry their level number in both languages, e.g. Lv2_Shoes reads
                // "Lv2 Shoes" in English.
                if (Localization.language == "English")
                {
                    str += "Lv1 Cap";
                }
                else
                {
                    str += "Lv1 帽子";
                }
                break;

            case GameItemName.Lv2_Cap:                     //Lv2帽子
                if (Localization.language == "English")
                {
                    str += "Lv2 Cap";
                }
                else
                {
                    str += "Lv2 帽子";
                }
                break;

            case GameItemName.Lv3_Cap:                     //Lv3帽子
                if (Localization.language == "English")
                {
                    str += "Lv3 Cap";
                }
                else
                {
                    str += "Lv3 帽子";
                }
                break;

            case GameItemName.Lv1_Clothing:                     //Lv1衣服
                if (Localization.language == "English")
                {
                    str += "Lv1 Clothing";
                }
                else
                {
                    str += "Lv1 衣服";
                }
                break;

            case GameItemName.Lv2_Clothing:                     //Lv2衣服
                if (Localization.language == "English")
                {
                    str += "Lv2 Clothing";
                }
                else
                {
                    str += "Lv2 衣服";
                }
                break;

            case GameItemName.Lv3_Clothing:                     //Lv3衣服
                if (Localization.language == "English")
                {
                    str += "Lv3 Clothing";
                }
                else
                {
                    str += "Lv3 衣服";
                }
                break;

            case GameItemName.Lv1_Shoes:                     //Lv1鞋子
                if (Localization.language == "English")
                {
                    str += "Lv1 Shoes";
                }
                else
                {
                    str += "Lv1 鞋子";
                }
                break;

            case GameItemName.Lv2_Shoes:                     //Lv2鞋子
                if (Localization.language == "English")
                {
                    str += "Lv2 Shoes";
                }
                else
                {
                    str += "Lv2 鞋子";
                }
                break;

            case GameItemName.Lv3_Shoes:                     //Lv3鞋子
                if (Localization.language == "English")
                {
                    str += "Lv3 Shoes";
                }
                else
                {
                    str += "Lv3 鞋子";
                }
                break;

            //=====配件=====
            case GameItemName.ArmourPiercingBullets:                     //穿甲彈
                if (Localization.language == "English")
                {
                    // Attachments close the list; their English names add spaces or hyphens that
                    // the enum names lack.
                    str += "Armour-Piercing Bullets";
                }
                else
                {
                    str += "穿甲子弹";
                }
                break;

            case GameItemName.ElectricShockBullets:                     //電擊彈
                if (Localization.language == "English")
                {
                    str += "Electric Shock Bullets";
                }
                else
                {
                    str += "电击子弹";
                }
                break;

            case GameItemName.GunGrip:                     //垂直前握把
                if (Localization.language == "English")
                {
                    str += "Gun Grip";
                }
                else
                {
                    str += "垂直前握把";
                }
                break;

            case GameItemName.GunSight:                     //瞄準鏡
                if (Localization.language == "English")
                {
                    str += "Gun Sight";
                }
                else
                {
                    str += "瞄准镜";
                }
                break;

            case GameItemName.GunStock:                     //戰術槍托
                if (Localization.language == "English")
                {
                    str += "Gun Stock";
                }
                else
                {
                    str += "战术枪托";
                }
                break;

            case GameItemName.MercuryBullets:                     //水銀彈
                if (Localization.language == "English")
                {
                    str += "Mercury Bullets";
                }
                else
                {
                    str += "水银子弹";
                }
                break;

            case GameItemName.TacticalGloves:                     //戰術手套
                if (Localization.language == "English")
                {
                    str += "Tactical Gloves";
                }
                else
                {
                    str += "战术手套";
                }
                break;

            case GameItemName.Telescope:                     //望遠鏡
                if (Localization.language == "English")
                {
                    str += "Telescope";
                }
                else
                {
                    str += "望远镜";
                }
                break;
        }

        // The closing tag is appended after the switch, so it is present for every input,
        // including unmatched ones.
        str += "[/b]";

        return str;
    }
}
