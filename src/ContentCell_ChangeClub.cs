/*
 * List cell in the club-change popup that labels each item with its equipment state relative to
 * the popup's target club bag. On click it either refuses the change with a notice or asks for
 * confirmation.
 */
using UnityEngine;

public class ContentCell_ChangeClub : ContentCell_LockerEquip
{
	public UILabel Label_InUse;

	public UISprite Sprite_Use;

	private eItemStatement itemState;

	private void Start()
	{
	}

	public override void SetCellInfoFromSeq(long seq)
	{
		base.SetCellInfoFromSeq(seq);
		// Requires that parent carries a Popup_ChangeClub. The state is worked out against that
		// popup's targetClubBagSeq.
		Popup_ChangeClub component = parent.GetComponent<Popup_ChangeClub>();
		itemState = FindEquipmentStatement(itemSeq, component.targetClubBagSeq);
		// Any state not listed here keeps the previous sprite and label.
		switch (itemState)
		{
		case eItemStatement.NONE:
			Sprite_Use.spriteName = "bt_12";
			Label_InUse.text = string.Format("[FFFFFF]{0}[-]", Localization.Get("SHOP_ALL_TITLE_NONE"));
			break;
		case eItemStatement.POSSESSED:
			Sprite_Use.spriteName = "bt_02";
			Label_InUse.text = Localization.Get("SHOP_ALL_TITLE_POSSESSED");
			break;
		case eItemStatement.IMPOSSESSED:
			Sprite_Use.spriteName = "bt_12";
			Label_InUse.text = string.Format("[FF88FF]{0}[-]", Localization.Get("SHOP_ALL_TITLE_IMPOSSESSED"));
			break;
		case eItemStatement.IN_USE:
			Sprite_Use.spriteName = "bt_01";
			Label_InUse.text = Localization.Get("SHOP_ALL_TITLE_IN_USE");
			break;
		}
	}

	public override void OnClick_Cell()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// Unowned and in-use items only get a notice. The confirmation popup is opened with no
		// callbacks passed.
		if (itemState == eItemStatement.IMPOSSESSED)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CHANGE_IMPOSSESSED"), null);
		}
		else if (itemState == eItemStatement.IN_USE)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CHANGE_INUSE"), null);
		}
		else
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_CHANGE_ITEM"), null, null, PopupColorType.Yellow);
		}
	}
}
