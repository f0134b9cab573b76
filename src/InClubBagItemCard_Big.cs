/*
 * Fills in a large inventory card for a base club or a ball, on top of the setup done by the
 * InClubBagItemCard base class. SetItemInfo first lets the base class record the item, then picks
 * an image path by item type. A base club gets a newly built club-skin image under the image
 * parent, while any other type is drawn through SetCDNImage. The card then fills its type badge
 * and star area through the SetBaseClubItemDescription or SetBallItemDescription overloads, taking
 * the data from the static item tables when seq is -1 and from the player's inventory otherwise.
 * The item name is set last, so an early return on missing data leaves the name label as it was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared;
using NetLib;

public class InClubBagItemCard_Big : InClubBagItemCard
{
	public UILabel Label_ItemName;
	public UISprite Sprite_StarBackground;
	public UILabel Label_StarCount;
	/// <summary>
	/// Local position of the image parent when a base club is shown. Other item types put the
	/// parent back at the origin with POS_IMAGE_BALL.
	/// </summary>
	private readonly Vector3 POS_IMAGE_BASE_CLUB = new Vector3(20f, -35f, 0);
	private readonly Vector3 POS_IMAGE_BALL = new Vector3(0, 0, 0);

	/// <summary>
	/// Ball cards use a fixed badge sprite and letter and hide the star background, because only
	/// club cards show stars. The inventory item itself is not read.
	/// </summary>
	protected void SetBallItemDescription(InventoryItem<Global_BallItemInfo, Global_BallItemInstance> item)
	{
		// ball info ---------
		Sprite_ItemTypeBackground.spriteName = "club_card_b";
		Label_ItemType.text = "B";

		// 별
		Sprite_StarBackground.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets the same ball badge as the inventory overload. SetItemInfo uses this one when seq is -1
	/// and only table info is available.
	/// </summary>
	protected void SetBallItemDescription(Global_BallItemInfo ball_info)
	{
		// ball info ---------
		Sprite_ItemTypeBackground.spriteName = "club_card_b";
		Label_ItemType.text = "B";

		// 별
		Sprite_StarBackground.gameObject.SetActive(false);
	}

	/// <summary>
	/// Maps the club kind code to a badge sprite. A kind outside the four cases keeps whatever
	/// sprite the badge had before. The badge text comes from NSUtils.ToStringClubDetailType
	/// through its ref parameters, and only the Korean string goes to the label.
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


		// 별
		Sprite_StarBackground.gameObject.SetActive(true);
	}

	/// <summary>
	/// Table-only variant used when seq is -1. Unlike the inventory overload, it also resets the
	/// star count to "0".
	/// </summary>
	protected void SetBaseClubItemDescription(Global_BaseClubItemInfo club_info)
	{
		// club info ---------
		eClubModelType club_kind = (eClubModelType)(club_info.club_kind_cd);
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
		NSUtils.ToStringClubDetailType((eClubDetailType)(club_info.club_detail_kind_cd),
													   ref ClubDetailTypeText_Eng,
													   ref ClubDetailTypeText_Kor);
		Label_ItemType.text = ClubDetailTypeText_Kor;


		// 별
		Sprite_StarBackground.gameObject.SetActive(true);
		Label_StarCount.text = "0";
	}

	/// <summary>
	/// After the base reset, clears the name and returns the star area to its default: visible with
	/// a count of zero.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		Label_ItemName.text = string.Empty;
		Sprite_StarBackground.gameObject.SetActive(true);
		Label_StarCount.text = "0";
	}

	public override void SetItemInfo(int index, long seq, int imageDepth = 1, long inClubBagSeq = -1)
	{
		base.SetItemInfo(index, seq, imageDepth, inClubBagSeq);

		// in club '착용 중' Sprite 
		Sprite_InUseBackground.gameObject.SetActive(false);

		// type에 맞는 image를 그림
		CDNImageDrawer.eItemImageDrawerType image_type = CDNImageDrawer.eItemImageDrawerType.CLUB;
		// The item type is derived from the index alone. The seq only decides where the
		// description data comes from.
		eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
		if (item_type == eGlobal_ItemType.BASE_CLUB)
		{
			image_type = CDNImageDrawer.eItemImageDrawerType.CLUB;
			GameObject_ImageParent.transform.localPosition = POS_IMAGE_BASE_CLUB;

			Global_BaseClubItemInfo g_club_info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);

			// The club image is built from the character's equipped club skin index, not from this
			// card's index. The card's own club kind only picks the model variant.
			int skin_index = CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index;
			// The image from any earlier call is destroyed at once before the new one is built.
			// Without this, reusing the card would stack images under the same parent.
			if (GameObject_Image != null)
			{
				UnityEngine.Object.DestroyImmediate(GameObject_Image);
				GameObject_Image = null;
			}

			GameObject_Image = CDNImageDrawer.instance.Global_MakeClubSkinImageObject(skin_index,
																						image_type,
																						GameObject_ImageParent,
																						imageDepth,
																						(eClubModelType)g_club_info.club_kind_cd);
		}
		else
		{
			image_type = CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM;
			GameObject_ImageParent.transform.localPosition = POS_IMAGE_BALL;
			SetCDNImage(image_type, imageDepth);
		}
		// club info ---------
		if (item_type == eGlobal_ItemType.BASE_CLUB)
		{
			// A seq of -1 means there is no inventory instance, so the description is read from
			// the static table by index.
			if (seq == -1)
			{
				Global_BaseClubItemInfo club_info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
				if (club_info == null)
				{
					// Returning here skips the name update at the end, so the name label keeps its
					// previous text.
					return;
				}
				SetBaseClubItemDescription(club_info);
			}
			else
			{
				InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(seq);
				if (item == null)
				{
					return;
				}

				SetBaseClubItemDescription(item);
			}
		}
		else
		{
			if (seq == -1)
			{
				Global_BallItemInfo ball_info = Global_BallItemTable.GetItemInfo(index);
				if (ball_info == null)
				{
					return;
				}
				SetBallItemDescription(ball_info);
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

		// Reached only when description data was found. The name comes from the global item table
		// by index and is localized through its name key.
		ItemInfo info = Global_ItemTable.GetItemInfo(index);
		Label_ItemName.text = Localization.Get(info.item_name);
	}

	public long GetItemSeq()
	{
		return itemSeq;
	}

	public int GetItemIndex()
	{
		return itemIndex;
	}
}
