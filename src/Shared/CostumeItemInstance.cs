/*
 * Builds a costume's ability list. The item table supplies gold and experience gain bonuses. Each
 * chosen ability code then adds stat entries from its own value list and, separately, from its
 * enhanced value list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AbilityHelper;

namespace Shared
{
	public class CostumeItemInstance : ItemInstance, IAbilitySource
	{
		public List<byte> peeked_ability = new List<byte>();
		public List<byte> peeked_ability_value = new List<byte>();
		public List<byte> enhanced_ability_value = new List<byte>();
		public int enhance_count;

		#region IAbilitySource
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();
			
			// If the table has no entry for item_index, no gain bonuses are added, but the stat
			// entries below are still built.
			BaseEquipItemInfo baseEquipItemInfo = EquipItemTable.GetInfo(item_index);
			if (baseEquipItemInfo != null)
			{
				if (baseEquipItemInfo.gold_enhance > 0)
				{
					abilities.Add(new AbilityBonus(eEnchantBonusType.GB_GOLD_GAIN, baseEquipItemInfo.gold_enhance));
				}
				if (baseEquipItemInfo.exp_gauge_enhance > 0)
				{
					abilities.Add(new AbilityBonus(eEnchantBonusType.GB_EXP_GAIN, baseEquipItemInfo.exp_gauge_enhance));
				}
			}

			// peeked_ability and peeked_ability_value are read in step, so the whole block is
			// skipped unless both are non-empty and equal in length.
			if (peeked_ability.Count > 0 && peeked_ability.Count == peeked_ability_value.Count)
			{
				for (int i=0;i<peeked_ability.Count;++i)
				{
					AbilityValue ability = new AbilityStat((eAbility)peeked_ability[i],
						peeked_ability_value[i]);
					abilities.Add(ability);
				}
			}
			
			// The enhanced values are added as separate entries, not merged into the earlier ones.
			// For example, [POWER] with values [3] and enhanced [2] yields two POWER entries, 3
			// and 2.
			if (peeked_ability.Count > 0 && peeked_ability.Count == enhanced_ability_value.Count)
			{
				for (int i=0;i<peeked_ability.Count;++i)
				{
					AbilityValue ability = new AbilityStat((eAbility)peeked_ability[i],
						enhanced_ability_value[i]);
					abilities.Add(ability);
				}
			}
			
			return abilities;
		}
		#endregion
	};
}
