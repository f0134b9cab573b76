/*
 * Declares two data holders: the full loaded equipment of one character (club skin, ball, base
 * club, costume and beauty lists, caddie), and a character's equip codes beside the sequence
 * numbers of the equipped items.
 */
using Shared;
using System.Collections.Generic;
using AbilityHelper;

namespace Shared
{
	public class CharacterInstanceDetail
	{
		public int							character_index;
		public Global_ClubSkinItemInstance	club_skin_instance;
		public Global_BallItemInstance		ball_instance;
		public Global_BaseClubItemInstance	base_club_instance;
		public List<Global_ClothesItemInstance> costume_item_list = new List<Global_ClothesItemInstance>();
		public List<ItemInstance>			beauty_item_list = new List<ItemInstance>();
		/// <summary>
		/// The lists and the caddie start non-null, so they can be filled without a null check.
		/// </summary>
		public CaddieInstance				caddie_instance = new CaddieInstance();
	};

	public class Global_CharEquipInstance
	{
		public long							seq_char_id;
		public List<byte>					equip_cd = new List<byte>();
		public List<long>					seq_item_id = new List<long>();
	};
}
