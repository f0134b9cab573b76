/*
 * Shows, for a chosen club, either a comparison with an owned club of the same kind and detail
 * kind, or that club alone. SetBaseClubInfo reads the club's table info, sets the title from its
 * detail type and scans the player's owned clubs; the first match selects the comparison view,
 * otherwise the single view is used. Show and Hide only toggle the popup object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_ClubDiff : MonoBehaviour {

	public UILabel Text_Title;
	public UILabel Text_Desc;

	public GameObject Obj_Diff;
	public ContentCell_Club Club_Diff;
	public ContentCell_Club Club_Select;

	public GameObject Obj_NotDiff;
	public ContentCell_Club Club_NotDiff;

	/// <summary>
	/// 다른 종류가 있을 때 기존 종류와 어떤 차이가 있는지
	/// 같은 종류만 있을 때 처음 똑같은 종류를 얻었다고 보여주는 내용
	/// </summary>
	private int itemIndex;
	private Panel_ShopEquipment_Club m_parent;
	private List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> club_item_list = new List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>>();
	/// <summary>
	/// Description texts are localized once, when the component instance is created.
	/// </summary>
	private string strDiffDesc    = Localization.Get("SHOP_EQUIP_CLUBDIFF_HAVE");
	private string strNotDiffDesc = Localization.Get("SHOP_EQUIP_CLUBDIFF_NOTHAVE");

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void SetCallbackPanel(Panel_ShopEquipment_Club parent)
	{
		m_parent = parent;
	}

	public void SetBaseClubInfo(int index)
	{
		Shared.Global_BaseClubItemInfo info = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
		// An unknown index returns before anything changes, leaving the previous contents.
		if ( info == null ) {
			return;
		}
		itemIndex = index;
		SetTitle((Shared.eClubDetailType)info.club_detail_kind_cd);
		// club_item_list holds the player's owned clubs, so with none of the same kind the
		// single-club view is shown.
		club_item_list.Clear();
		List<long> clubSeqs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
		for ( int i = 0; i < clubSeqs.Count; ++i ) {
			club_item_list.Add(CommonDataCenter.m_Inventory.GetBaseClub(clubSeqs[i]));
		}
		for ( int i = 0; i < club_item_list.Count; ++i ) {
			var club_item = club_item_list[i];
			// Kind and detail kind must both match; the first owned club that does fills
			// Club_Diff, with the viewed club in Club_Select.
			if ( info.club_kind_cd == club_item.info.club_kind_cd && info.club_detail_kind_cd == club_item.info.club_detail_kind_cd ) {
				SetClubDiff(club_item.info.item_index, info.item_index);
				return;
			}
		}
		SetClubSelect(info.item_index);
	}
	private void SetTitle(Shared.eClubDetailType clubType)
	{
		string strClubType = string.Empty;
		string strSubType  = string.Empty;
		NSUtils.ToStringClubDetailType(clubType, ref strClubType, ref strSubType);
		// The title format string takes the club type name as its one argument.
		Text_Title.text = string.Format(Localization.Get("SHOP_EQUIP_CLUBDIFF_TITLE"), strClubType);
	}
	private void SetClubDiff(int diffClubIndex, int selectClubIndex)
	{
		// Each view turns the other off, so only one shows even when the popup is reused.
		Obj_Diff.SetActive(true);
		Obj_NotDiff.SetActive(false);

		Club_Diff.SetCellInfoFromIndex(diffClubIndex);
		Club_Select.SetCellInfoFromIndex(selectClubIndex);

		Text_Desc.text = strDiffDesc;
	}

	private void SetClubSelect(int selectClubIndex)
	{
		Obj_Diff.SetActive(false);
		Obj_NotDiff.SetActive(true);
		
		Club_NotDiff.SetCellInfoFromIndex(selectClubIndex);

		Text_Desc.text = strNotDiffDesc;
	}

	public void OnBtn_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	}
	
	public void OnBtn_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Hide();
	}
}
