/*
 * Fills in a compact inventory card for a base club or a ball, after the InClubBagItemCard base
 * setup. SetItemInfo shows the in-use marker when an in-bag seq is given. It then draws a small
 * club image or a small bag image, chosen by item type, through SetCDNImage. Finally it reads the
 * item from the player's inventory by seq to fill the type badge. Unlike the big card there is no
 * table fallback, so a seq that is not in the inventory leaves the badge unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;
using NetLib;

public class InClubBagItemCard_Small : InClubBagItemCard
{

	/// <summary>
	/// The ball badge is a fixed sprite and letter. The item is not read.
	/// </summary>
	protected void SetBallItemDescription(InventoryItem<Global_BallItemInfo, Global_BallItemInstance> item)
	{
		// ball info ---------
		Sprite_ItemTypeBackground.spriteName = "club_card_b";
		Label_ItemType.text = "B";
	}


	/// <summary>
	/// Uses the same club-kind-to-sprite mapping as the big card. Kinds outside the four cases keep
	/// the previous sprite, and the label gets the Korean detail-type name.
	/// </summary>
	protected void SetBaseClubItemDescription(InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item)
	{
		// club info ---------
		eClubModelType club_kind = (eClubModelType)(item.info.club_kind_cd);
		switch (club_kind)
		{
		case eClubModelType.WOOD:
			Sprite_ItemTypeBackground.spriteName = "club_card_w";
			break;
		case eClubModelType.IRON:
			Sprite_ItemTypeBackground.spriteName = "club_card_i";
			break;
		case eClubModelType.WEDGE:
			Sprite_ItemTypeBackground.spriteName = "club_card_we";
			break;
		case eClubModelType.PUTTER:
			Sprite_ItemTypeBackground.spriteName = "club_card_p";
			break;
		}

		string ClubDetailTypeText_Eng = string.Empty;
		string ClubDetailTypeText_Kor = string.Empty;
		NSUtils.ToStringClubDetailType((eClubDetailType)(item.info.club_detail_kind_cd),
										ref ClubDetailTypeText_Eng,
										ref ClubDetailTypeText_Kor);
		Label_ItemType.text = ClubDetailTypeText_Kor;
	}


	public override void SetItemInfo(int index, long seq, int imageDepth = 1, long inClubBagSeq = -1)
	{
		base.SetItemInfo(index, seq, imageDepth, inClubBagSeq);

		// in club '착용 중' Sprite 
		if (inClubBagSeq == -1)
		{
			// An inClubBagSeq of -1 is the default and means the item is not in a bag, so the
			// in-use marker is hidden.
			Sprite_InUseBackground.gameObject.SetActive(false);
		}
		else
		{
			Sprite_InUseBackground.gameObject.SetActive(true);
		}

		// type에 맞는 image를 그림
		CDNImageDrawer.eItemImageDrawerType image_type = CDNImageDrawer.eItemImageDrawerType.CLUB;
		eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
		if (item_type == eGlobal_ItemType.BASE_CLUB)
		{
			image_type = CDNImageDrawer.eItemImageDrawerType.CLUB_SMALL;
		}
		else
		{
			image_type = CDNImageDrawer.eItemImageDrawerType.CLUB_BAG_SMALL;
		}
		// Depth is always 1 here, whatever imageDepth the caller passed in.
		SetCDNImage(image_type, 1);
		// club info ---------
		if (item_type == eGlobal_ItemType.BASE_CLUB)
		{
			InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(seq);
			if (item == null)
			{
				return;
			}
			
			SetBaseClubItemDescription(item);

		}
		else
		{
			InventoryItem<Global_BallItemInfo, Global_BallItemInstance> item = CommonDataCenter.m_Inventory.GetBall(seq);
			if (item == null)
			{
				return;
			}
			SetBallItemDescription(item);
		}
	}
}
