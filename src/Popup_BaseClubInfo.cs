/*
 * Shows a popup for one base club from the inventory, with its item card, its stats and an equip
 * button whose look depends on whether the club is equipped. ShowBaseClubInfo stores the club and
 * club bag sequence numbers in the inherited fields before refreshing, because RefreshBaseClubInfo
 * reads them. The upgrade, equip and close handlers each play the button sound. Only close and the
 * kind-4 branch of upgrade do anything more.
 */
using UnityEngine;
using Shared;

public class Popup_BaseClubInfo : EquipPopupBehavior
{
    public InClubBagItemCard_Big ItemCard_Left;
    public UIButton Button_Equip;

    public UILabel Label_EquipButton;

    public UILabel Label_StatName;
    public UILabel Label_StatValue;

    protected override void Init()
    {
        base.Init();
    }

    private void RefreshBaseClubInfo()
    {
        InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(m_itemSeq);
        if (item != null)
        {
            ItemCard_Left.SetItemInfo(item.info.item_index, item.instance.item_seq, 3, this.m_clubBagSeq);

            // All bonuses are zero, so the stat strings show the club's table values unchanged.
            float bonus_dd = 0f;
            float bonus_lmf = 0f;
            float bonus_rbp = 0f;
            float bonus_pgs = 0f;
            float bonus_nszai = 0f;

            string stat_name = string.Empty;
            string stat_value = string.Empty;

            NSUtils.GetBaseClubStatString(
                item.info.driving_distance + bonus_dd,
                item.info.landing_modify_factor + bonus_lmf,
                item.info.rough_bunker_penalty_decrease + bonus_rbp,
                item.info.power_gauge_speed + bonus_pgs,
                item.info.nice_shot_zone_area_init + bonus_nszai,
                ref stat_name, ref stat_value);

            Label_StatName.pivot = UIWidget.Pivot.TopLeft;
            Label_StatName.text = stat_name;
            Label_StatValue.text = stat_value;
        }
        else
        {
            // An unknown sequence returns before the equip button is set, so its sprite and label
            // keep what they showed before.
            return;
        }

        // isEquippedItem comes from EquipPopupBehavior. An equipped club gets the bt_01 sprite and
        // the unequip title.
        if (isEquippedItem)
        {
            Button_Equip.normalSprite = "bt_01";
            Label_EquipButton.text = Localization.Get("SHOP_EQUIP_BUTTON_TITLE_UNEQUIP");
        }
        else
        {
            Button_Equip.normalSprite = "bt_02";
            Label_EquipButton.text = Localization.Get("INGAME_TITLE_BUTTON_EQUIP");
        }
    }


    #region Active

    public void ShowBaseClubInfo(long baseClubSeq, long clubBagSeq)
    {
        Init();

        m_itemSeq = baseClubSeq;
        m_clubBagSeq = clubBagSeq;

        RefreshBaseClubInfo();

        this.gameObject.SetActive(true);
    }
    #endregion Active

    #region ButtonEventHandler

    public void OnButton_Upgrade()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(m_itemSeq);

        // For club kind code 4, shows the message under SHOP_DESC_POPUP_PUTTER_MAT_DISABLE and
        // returns. Other kinds reach the end of the method with nothing else done.
        if (item.info.club_kind_cd == 4)
        {
            PopupManager.ViewPopup1(Localization.Get("SHOP_DESC_POPUP_PUTTER_MAT_DISABLE"), null);
            return;
        }
    }

    public void OnButton_Equip()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    public void OnButton_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        this.gameObject.SetActive(false);
    }

    #endregion ButtonEventHandler
}
