using System.Collections.Generic;
using Shared;

namespace AbilityHelper
{
	/// <summary>
	/// One granted ability: a stat (group 1, eAbility) or a bonus (group 2, eEnchantBonusType),
	/// its type kept as int and its value as float.
	/// </summary>
	public abstract class AbilityValue
	{
		public int abilityGroupType;	// 1: stat, 2: bonus
		public int abilityType;
		public float abilityValue;

		public int GetAbilType() { return abilityType; }
		public float GetAbilValue() { return abilityValue; }

		// 합산 키: 타입의 enum 이름 ("POWER", "GB_GOLD_GAIN", ...)
		public abstract string Key { get; }
	}

	public class AbilityStat : AbilityValue
	{
		public AbilityStat(eAbility type, float value)
		{
			abilityGroupType = 1;
			abilityType = (int)type;
			abilityValue = value;
		}

		public override string Key { get { return ((eAbility)abilityType).ToString(); } }
	}

	public class AbilityBonus : AbilityValue
	{
		public AbilityBonus(eEnchantBonusType type, float value)
		{
			abilityGroupType = 2;
			abilityType = (int)type;
			abilityValue = value;
		}

		public override string Key { get { return ((eEnchantBonusType)abilityType).ToString(); } }
	}

	/// <summary>
	/// The conditions an ability source reads (theme, field...), by eClothesProperties, as text.
	/// </summary>
	public class AbilityConfig : IAbilityConfig
	{
		private Dictionary<eClothesProperties, string> m_values = new Dictionary<eClothesProperties, string>();

		public string Get(eClothesProperties key)
		{
			string value;
			return m_values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public void Set(eClothesProperties key, string value)
		{
			m_values[key] = value;
		}
	}

	/// <summary>
	/// The summed abilities of a player: stats and bonuses by the name of their type.
	/// </summary>
	public class AbilityData
	{
		public Dictionary<string, AbilityStat> Stats = new Dictionary<string, AbilityStat>();
		public Dictionary<string, AbilityBonus> Bonus = new Dictionary<string, AbilityBonus>();

		public void Clear()
		{
			Stats.Clear();
			Bonus.Clear();
		}

		public void Add(AbilityValue ability)
		{
			Sum(ability, 1f);
		}

		public void Remove(AbilityValue ability)
		{
			Sum(ability, -1f);
		}

		public void AddRange(IEnumerable<AbilityValue> abilities)
		{
			if (abilities == null)
				return;
			foreach (AbilityValue ability in abilities)
				Add(ability);
		}

		public float GetStat(eAbility type)
		{
			AbilityStat stat;
			return Stats.TryGetValue(type.ToString(), out stat) ? stat.abilityValue : 0f;
		}

		public float GetBonus(eEnchantBonusType type)
		{
			AbilityBonus bonus;
			return Bonus.TryGetValue(type.ToString(), out bonus) ? bonus.abilityValue : 0f;
		}

		private void Sum(AbilityValue ability, float sign)
		{
			if (ability == null)
				return;
			AbilityStat stat = ability as AbilityStat;
			if (stat != null)
			{
				AbilityStat cur;
				if (!Stats.TryGetValue(stat.Key, out cur))
					Stats[stat.Key] = cur = new AbilityStat((eAbility)stat.abilityType, 0f);
				cur.abilityValue += sign * stat.abilityValue;
				return;
			}
			AbilityBonus bonus = ability as AbilityBonus;
			if (bonus != null)
			{
				AbilityBonus cur;
				if (!Bonus.TryGetValue(bonus.Key, out cur))
					Bonus[bonus.Key] = cur = new AbilityBonus((eEnchantBonusType)bonus.abilityType, 0f);
				cur.abilityValue += sign * bonus.abilityValue;
			}
		}
	}
}
