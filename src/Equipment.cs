/*
 * Holds the base stats and skill data of one equipment item, all set in one call from ints and a
 * bool, with the enum values passed as ints and cast back.
 */
using UnityEngine;

[System.Serializable]
public class SkillProprety
{
    public bool isActiveSkill; //主动技能
    public SkillType skillType; //技能种类
    public int damage; //伤害值
    public int slowDonwPercent; //减速百分比
    public float lastTime; //冷却时间
    public int index; //索引

}

public class Equipment : MonoBehaviour
{
    public GameItemName gameItemName;
    public int base_hp;
	public int base_weaponAtkPercent;
	public int base_weaponReloadSpeedPercent;
	public int base_weaponAccuracyPercent;
	public int base_crit;
	public int base_critDamage;
	public int base_defensePercent;
	public int base_moveSpeedPercent;
	public int base_viewPercent;

	public SkillProprety skillProprety = new SkillProprety();


	public void Initialized()
    {

    }

	/// <summary>
	/// Every stat is an int, in the same order as the fields, so swapped arguments still compile.
	/// </summary>
	public void SetEquipmentProperty(int _gameItemName,
		int _base_hp,
		int _base_weaponAtkPercent,
		int _base_weaponReloadSpeedPercent,
		int _base_weaponAccuracyPercent,
		int _base_crit,
		int _base_critDamage,
		int _base_defensePercent,
		int _base_moveSpeedPercent,
		int _base_viewPercent,
		
		int _skillType,
		bool _isActiveSkill,
		int _damage,
		int _slowDownPercent)
    {
		// The casts do not validate: an int outside the enum's defined values is stored as it is.
		this.gameItemName = (GameItemName)_gameItemName;
		this.base_hp = _base_hp;
		this.base_weaponAtkPercent = _base_weaponAtkPercent;
		this.base_weaponReloadSpeedPercent = _base_weaponReloadSpeedPercent;
        this.base_weaponAccuracyPercent = _base_weaponAccuracyPercent;
		this.base_crit = _base_crit;
		this.base_critDamage = _base_critDamage;
		this.base_defensePercent = _base_defensePercent;
		this.base_moveSpeedPercent = _base_moveSpeedPercent;
		this.base_viewPercent = _base_viewPercent;


		// A new SkillProprety is made on each call, so lastTime and index go back to zero and any
		// reference to the old object keeps its old values.
		skillProprety = new SkillProprety();
		this.skillProprety.skillType = (SkillType)_skillType;
		this.skillProprety.isActiveSkill = _isActiveSkill;
		this.skillProprety.damage = _damage;
		this.skillProprety.slowDonwPercent = _slowDownPercent;
	}
}
