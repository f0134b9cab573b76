/*
 * Fills and shows a popup for one ball: item card, durability, option name and value, and an equip
 * button whose sprite and label depend on the inherited isEquippedItem flag. ShowBallInfo clears
 * the labels through Init, stores the ball and club bag seqs in the inherited fields, and returns
 * early without activating the popup if the ball cannot be found.
 */
using UnityEngine;
using Shared;

public class Popup_BallInfo : EquipPopupBehavior 
{
	public InClubBagItemCard_Big CBCard_ItemInfo;
	public UILabel Label_DurableValue;
	public UILabel Label_StatName;
	public UILabel Label_StatValue;

	public UIButton Button_Equip;
	public UILabel Label_EquipButton;

	void Start()
	{
		
	}

	protected override void Init()
	{
		base.Init();
		// The labels are cleared so a ball with no option does not keep the previous ball's value
		// text.
		Label_DurableValue.text = string.Empty;
		Label_StatName.text = string.Empty;
		Label_StatValue.text = string.Empty;
	}

	public void ShowBallInfo(long ballSeq, long clubBagSeq)
	{
		Init();

		m_itemSeq = ballSeq;
		m_clubBagSeq = clubBagSeq;

		InventoryItem<Global_BallItemInfo, Global_BallItemInstance> targetBall = CommonDataCenter.m_Inventory.GetBall(m_itemSeq);
		if(targetBall == null)
		{
			return;
		}

		// The card is given the ball's item index and seq along with a 10.
		CBCard_ItemInfo.SetItemInfo(targetBall.info.item_index, targetBall.instance.item_seq, 10);
		Label_DurableValue.text = targetBall.instance.current_durability.ToString();

        // The option code decides the label text. NONE shows the "no option" text and leaves the
        // value label empty from Init; any other code gets a name and a value built from that
        // type's format string.
        eEnchantBonusType enchant_type = (eEnchantBonusType)targetBall.info.ball_option_cd;
        switch (enchant_type)
        {
        case eEnchantBonusType.NONE:
            {
				Label_StatName.text = Localization.Get("ALL_DESC_NO_OPTION");
				break;
            }
        default:
            {
                Label_StatName.text = NSUtils.eEnchantBonusTypeToString((eEnchantBonusType)targetBall.info.ball_option_cd);
                string format_string = NSUtils.eEnchantBonusTypeToValueFormat((eEnchantBonusType)targetBall.info.ball_option_cd);
                Label_StatValue.text = string.Format(format_string, targetBall.info.ball_option_value.ToString());
                break;
            }
        }

		// Equipped balls get "bt_01" and the unequip text; others get "bt_02" and the equip text.
		if(isEquippedItem)
		{
			Button_Equip.normalSprite = "bt_01";
			Label_EquipButton.text = Localization.Get("SHOP_EQUIP_BUTTON_TITLE_UNEQUIP");
		}
		else
		{
			Button_Equip.normalSprite = "bt_02";
			Label_EquipButton.text = Localization.Get("INGAME_TITLE_BUTTON_EQUIP");
		}
		// The popup is activated only after every label has been filled.
		gameObject.SetActive(true);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		gameObject.SetActive(false);
	}

	public void OnButton_Equip()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	}
}
