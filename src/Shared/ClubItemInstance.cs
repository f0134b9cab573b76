/*
 * Declares ItemInstance, the base fields every item carries, and a helper that turns an option
 * code into an ability bonus. It also declares a club item with sockets whose GetAbilities returns
 * null.
 */
using System;
using System.Collections.Generic;
using AbilityHelper;

namespace Shared
{
	public class ItemInstance
	{
		public long				item_seq;
		public int				item_index;
		public byte				limit_type; //무제한, 기간, 횟수
		public DateTime			expire_time;
		public int				remain_count;
		public DateTime			create_time;

		/// <summary>
		/// Returns a bonus only for club material, ball and base club types; any other type yields
		/// null. The byte code is cast straight to eEnchantBonusType, so it must be a valid member
		/// of that enum.
		/// </summary>
		public AbilityBonus GetAbilityBonusFromCD(byte optionCD, float value, eGlobal_ItemType type)
		{
			AbilityBonus tempbonus = null;
			if (type == eGlobal_ItemType.CLUB_MATERIAL || type == eGlobal_ItemType.BALL || type == eGlobal_ItemType.BASE_CLUB)
			{
				tempbonus = new AbilityBonus((eEnchantBonusType)optionCD, value);
			}

			return tempbonus;
		}
	}

	public class ClubItemInstance : ItemInstance, IAbilitySource
	{
		public byte		club_level;	
		public byte		enhance_count;
		public byte		jewel_socket_count;
		public List<ClubSocketInfo> socket = new List<ClubSocketInfo>();

		#region IAbilitySource
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			return null;
		}
		#endregion
	}

	/// <summary>
	/// One entry for each socket on a club, naming the jewel in that socket.
	/// </summary>
	public class ClubSocketInfo
	{
		public int club_index;
		public byte socket_num;
		public int jewel_index;
	};
}
