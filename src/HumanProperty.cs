/*
 * Holds a character's combat numbers and a list of stackable skill effects. AddProperty and
 * RemoveProperty shift the stats by the given amounts and rescale current HP in proportion to max
 * HP. AddSkill and RemoveSkill merge effects by SkillType, so the list holds at most one entry per
 * type, and an entry is dropped once its stacked value returns to exactly zero. GetSkillTypeValue
 * reads the stacked value back and gives 0 for a type with no entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class HumanProperty : MonoBehaviour {
	Human human;
	GameCamera gameCamera;

	public int weaponAccuracyPercent;
	public int critPercent;
	public int defensePercent;
	public int maxHp = 100;
	public int nowHp = 100;
	public int weaponAtkPercent = 100;
	public int weaponReloadSpeedPercent = 100;
	public int critDamagePercent = 120;

	public int moveSpeedPercent = 100;
	public int viewPercent = 100;

	public List<SkillProprety> skillPropreties = new List<SkillProprety>();

	void Awake () {
		human = GetComponent<Human>();
		gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
	}

	void Update () {
		// Each frame, only the passive entries are handed to CheckPassiveSkill.
		for(int i = 0; i < skillPropreties.Count; i++)
		{
			if(!skillPropreties[i].isActiveSkill)
			{
				CheckPassiveSkill(i);
			}
		}
	}

	public void AddProperty(int _maxHp, int _weaponAtkPercent, int _weaponReloadSpeedPercent, int _weaponAccuracyPercent, int _critPercent, int _critDamagePercent, int _defensePercent, int _moveSpeedPercent, int _viewPercent)
	{
		// Current HP is scaled by the same ratio as max HP, so the fill fraction stays the same:
		// maxHp 100, nowHp 50 and _maxHp 20 give a ratio of 1.2, so 120 and 60. Both results are
		// truncated to int.
		float hpRatio = (float)(maxHp + _maxHp) / (float)maxHp;
		maxHp = (int)(maxHp * hpRatio);
		nowHp = (int)(nowHp * hpRatio);
		weaponAtkPercent += _weaponAtkPercent;
		weaponReloadSpeedPercent += _weaponReloadSpeedPercent;
		weaponAccuracyPercent += _weaponAccuracyPercent;
		critPercent += _critPercent;
		critDamagePercent += _critDamagePercent;
		defensePercent += _defensePercent;
		moveSpeedPercent = 100 + _moveSpeedPercent;
		viewPercent += _viewPercent;
	}

	public void RemoveProperty(int _maxHp, int _weaponAtkPercent, int _weaponReloadSpeedPercent, int _weaponAccuracyPercent, int _critPercent, int _critDamagePercent, int _defensePercent, int _moveSpeedPercent, int _viewPercent)
	{
		// This is the inverse of the add path: maxHp 120, nowHp 60 and _maxHp 20 give a ratio of
		// 100/120, so 100 and 50. With other values, truncation can lose a point.
		float hpRatio = (float)(maxHp - _maxHp) / (float)maxHp;
		maxHp = (int)(maxHp * hpRatio);
		nowHp = (int)(nowHp * hpRatio);
		weaponAtkPercent -= _weaponAtkPercent;
		weaponReloadSpeedPercent -= _weaponReloadSpeedPercent;
		weaponAccuracyPercent -= _weaponAccuracyPercent;
		critPercent -= _critPercent;
		critDamagePercent -= _critDamagePercent;
		defensePercent -= _defensePercent;
		moveSpeedPercent = 100 + _moveSpeedPercent;
		viewPercent -= _viewPercent;
	}

	///<summary>
	///添加技能或则叠加技能
	///</summary>
	public void AddSkill(SkillProprety _skillProprety)
	{
		// Skills of type None are ignored.
		if(_skillProprety.skillType == SkillType.None)
			return;

		for(int i = 0; i < skillPropreties.Count; i++)
		{
			if(skillPropreties[i].skillType == _skillProprety.skillType)
			{
				// An existing entry of the same type absorbs the incoming value, so no second
				// entry is added.
				SuperpositionSkillProperty(i, _skillProprety, true);
				return;
			}
		}

		// A new entry of the type starts empty and takes the incoming value.
		skillPropreties.Add(new SkillProprety() { skillType = _skillProprety.skillType });
		SuperpositionSkillProperty(skillPropreties.Count - 1, _skillProprety, true);
	}

	public void RemoveSkill(SkillProprety _skillProprety)
	{
		for(int i = 0; i < skillPropreties.Count; i++)
		{
			// Removing a type that has no entry does nothing.
			if(_skillProprety.skillType != SkillType.None && skillPropreties[i].skillType == _skillProprety.skillType)
			{
				SuperpositionSkillProperty(i, _skillProprety, false);
				return;
			}
		}
	}

	void SuperpositionSkillProperty(int skillPropretyIndex, SkillProprety _skillProprety, bool isAdd)
	{
		// plus flips the sign, so one method serves both adding and removing.
		int plus;
		if(isAdd)
			plus = 1;
		else
			plus = -1;
		//叠加
		switch(_skillProprety.skillType)
		{
			case SkillType.Poison:
				// Poison stacks by damage, e.g. 5 then 3 gives 8. Removing 3 and then 5 brings it
				// to 0, which drops the entry; only an exact 0 drops it.
				skillPropreties[skillPropretyIndex].damage +=  _skillProprety.damage * plus;
				if(skillPropreties[skillPropretyIndex].damage == 0)
				{
					skillPropreties.RemoveAt(skillPropretyIndex);
				}
				break;
			case SkillType.Ice:
				// Ice stacks by slowDonwPercent in the same way. Any other type changes nothing.
				skillPropreties[skillPropretyIndex].slowDonwPercent +=  _skillProprety.slowDonwPercent * plus;
				if(skillPropreties[skillPropretyIndex].slowDonwPercent == 0)
				{
					skillPropreties.RemoveAt(skillPropretyIndex);
				}
				break;
		}
	}

	void CheckPassiveSkill(int skillIndex)
	{
	}

	public int GetSkillTypeValue(SkillType _skillType)
	{
		// Returns the value of the first matching entry. A type that has an entry but no case here
		// falls through and yields 0.
		for (int i = 0; i < skillPropreties.Count; i++)
		{
			if(_skillType == skillPropreties[i].skillType)
			{
				switch (_skillType)
				{
					case SkillType.Poison:
						return skillPropreties[i].damage;
					case SkillType.Ice:
						return skillPropreties[i].slowDonwPercent;
				}
			}
		}
		return 0;
	}
}
