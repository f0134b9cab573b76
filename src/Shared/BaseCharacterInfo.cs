/*
 * Supplies a character's base stats as ability values. Rows are filled in by CharacterTable's
 * parser, and GetAbilities turns the four base stats into ability entries by looking the character
 * back up in that table by index.
 */
using UnityEngine;
using System.Collections.Generic;
using AbilityHelper;

namespace Shared
{
	public class BaseCharacterInfo : IAbilitySource
	{
		public int index;
		public string name;
		public string list_image;
		public string image;
		public string model_name;
		
		public string stat_desc;
		public string character_desc;
		
		public byte gender;
		public byte level_need_to_purchase;
		public byte base_power;
		public byte base_mental;
		public byte base_sense;
		public byte base_lucky;
		public int default_equip_cloth_up;
		public int default_equip_cloth_down;
		public int default_equip_foot;
		public int default_equip_head;

        private IAbilityConfig config;

        public void SetConfig(IAbilityConfig settings)
        {
            this.config = settings;
        }

        public List<AbilityValue> GetAbilities(IAbilityConfig settings)
        {
            List<AbilityValue> list = new List<AbilityValue>();

            // Reads the stats from the live table entry for this index rather than from this
            // object's own fields, so a character missing from the loaded table yields an empty
            // list.
            BaseCharacterInfo c_info = CharacterTable.Get(index);
            if (c_info != null)
            {
                list.Add(new AbilityStat(eAbility.POWER, c_info.base_power));
                list.Add(new AbilityStat(eAbility.IMPACT, c_info.base_sense));
                list.Add(new AbilityStat(eAbility.MENTAL, c_info.base_mental));
                list.Add(new AbilityStat(eAbility.CONTROL, c_info.base_lucky));
            }

            return list;
        }
	}
}
