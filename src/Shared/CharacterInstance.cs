/*
 * Declares item subclasses for club set materials, stage rewards, club materials and jewels, with
 * comparers that order the material and jewel items by item_index. It also declares
 * CharacterInstance, which holds one ItemIdentifier per equipment slot plus the character itself.
 * CharacterInstance can be copied from another instance and can report whether an item sequence
 * number sits in any equipment slot.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Shared
{
	public class ClubSetMaterial : ItemInstance
	{
		public eItemType item_type;
	}

	public class StageRewardInstance : ItemInstance
	{
		public eItemType item_type;
	}
	
	public class ClubMaterialItemInstance : ItemInstance
	{

	}

	/// <summary>
	/// Sorts ascending by item_index; equal indexes compare as 0, so their relative order is not
	/// fixed by this comparer. A null argument throws because item_index is read directly.
	/// </summary>
	public class ClubMaterialComparer : Comparer<ClubMaterialItemInstance>
	{
		public override int Compare(ClubMaterialItemInstance m1, ClubMaterialItemInstance m2)
		{
			return m1.item_index.CompareTo(m2.item_index);
		}
	}

	public class ClubJewelItemInstance : ItemInstance
	{

	}

	public class ClubJewelComparer : Comparer<ClubJewelItemInstance>
	{
		public override int Compare(ClubJewelItemInstance j1, ClubJewelItemInstance j2)
		{
			return j1.item_index.CompareTo(j2.item_index);
		}
	}

	/// <summary>
	/// Each field identifies the item in one slot. The copy constructor, CopyFrom and IsEquip each
	/// list the slots by hand, so a new slot has to be added to all three.
	/// </summary>
	public class CharacterInstance
	{
		//유저
		public ItemIdentifier	character;
		
		public ItemIdentifier	cloth_up;
		public ItemIdentifier	cloth_down;
		public ItemIdentifier	hand;
		public ItemIdentifier	foot;
		public ItemIdentifier	head;
		public ItemIdentifier	face;
		public ItemIdentifier	glasses;
		public ItemIdentifier	club_bag;

		public ItemIdentifier	ball;
		public ItemIdentifier	body;
		public ItemIdentifier	skin;
		public ItemIdentifier	club_skin;

		//생성자
		public	CharacterInstance()
		{
		}

		//복사 생성자
		public	CharacterInstance( CharacterInstance original )
		{
			character.CopyFrom( original.character );
			
			cloth_up.CopyFrom( original.cloth_up );
			cloth_down.CopyFrom( original.cloth_down );
			hand.CopyFrom( original.hand );
			foot.CopyFrom( original.foot );
			head.CopyFrom( original.head );
			face.CopyFrom( original.face );
			glasses.CopyFrom( original.glasses );
			club_bag.CopyFrom( original.club_bag );

			ball.CopyFrom( original.ball );
			body.CopyFrom( original.body );
			skin.CopyFrom( original.skin );
			club_skin.CopyFrom( original.club_skin );
		}

		/// <summary>
		/// Overwrites every slot of this instance, the character included, slot by slot through
		/// ItemIdentifier.CopyFrom, in the same order as the copy constructor.
		/// </summary>
		public void	CopyFrom( CharacterInstance _inst )
		{
			character.CopyFrom( _inst.character );
			
			cloth_up.CopyFrom( _inst.cloth_up );
			cloth_down.CopyFrom( _inst.cloth_down );
			hand.CopyFrom( _inst.hand );
			foot.CopyFrom( _inst.foot );
			head.CopyFrom( _inst.head );
			face.CopyFrom( _inst.face );
			glasses.CopyFrom( _inst.glasses );
			club_bag.CopyFrom( _inst.club_bag );

			ball.CopyFrom( _inst.ball );
			body.CopyFrom( _inst.body );
			skin.CopyFrom( _inst.skin );
			club_skin.CopyFrom( _inst.club_skin );
		}

		/// <summary>
		/// Compares seq against the twelve equipment slots in turn and returns on the first match.
		/// The character identifier is not compared, so a character's own seq does not count as
		/// equipped.
		/// </summary>
		public bool IsEquip(long seq)
		{
			if (cloth_up.seq == seq)
				return true;
			if (cloth_down.seq == seq)
				return true;
			if (hand.seq == seq)
				return true;
			if (foot.seq == seq)
				return true;
			if (head.seq == seq)
				return true;
			if (face.seq == seq)
				return true;
			if (glasses.seq == seq)
				return true;
			if (club_bag.seq == seq)
				return true;
			if (ball.seq == seq)
				return true;
			if (body.seq == seq)
				return true;
			if (skin.seq == seq)
				return true;
			if (club_skin.seq == seq)
				return true;

			return false;
		}
	};

}
