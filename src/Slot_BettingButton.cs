/*
 * Fills one betting button with its stake and reward text and disables it when gold is below the
 * stake. Clicks go to the parent panel's SelectBetting with the stored index and entry.
 */
using Shared;
using System;
using UnityEngine;

public class Slot_BettingButton : MonoBehaviour
{
    public Panel_ChallengeBetting m_parent;
    public UIButton Button;
    public UILabel Text_BettingItem;
    public UILabel Text_BettingReward;
    public UISprite Sprite_Arrow;
    private ChallengeBettingInfo m_betting_info;
    private int m_slot_index;

    #region public
    public void SetBettingButton(int slot_index, ChallengeBettingInfo betting_info) {
        m_slot_index = slot_index;
        m_betting_info = betting_info;

        // With no stake the button shows the stage's default reward from its first mission; if the
        // step or its missions are missing the method returns early and the enable check below is
        // skipped.
        if (betting_info.bettingItemQty > 0) {
            string item_name = Localization.Get(Global_ItemTable.GetItemInfo(betting_info.bettingItemIndex).item_name);
            Text_BettingItem.text = string.Format("{0:N0} {1}", betting_info.bettingItemQty, item_name);
            Text_BettingReward.text = string.Format("[FFF000]X {0}", betting_info.bonusMultiple);
        } else {
            var step_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
            if (step_info == null) { return; }
            if (step_info.mission.Count <= 0) { return; }
            var item_info = Global_ItemTable.GetItemInfo(step_info.mission[0].itemIndex);
            Text_BettingItem.text = Localization.Get("CHALLENGE_BETTING_DEFAULT_REWARD");
            Text_BettingReward.text = string.Format("{0} [FFF000]X {1}", Localization.Get(item_info.item_name), step_info.mission[0].itemQty);
        }

        // Gold is compared with the stake quantity; a disabled button keeps the sprites set here,
        // because SelectButton and DeselectButton only change enabled buttons.
        if (CommonDataCenter.GetGOLD() < betting_info.bettingItemQty) {
            Button.normalSprite = "bt_04";
            Sprite_Arrow.spriteName = "cm_22";
            Button.enabled = false;
        } else {
            Button.enabled = true;
        }
    }

    public void SelectButton() {
        if (Button.enabled) {
            Button.normalSprite = "bt_15";
            Sprite_Arrow.spriteName = "cm_21";
        }
    }

    public void DeselectButton() {
        if (Button.enabled) {
            Button.normalSprite = "bt_02";
            Sprite_Arrow.spriteName = "cm_22";
        }
    }

    public void OnBtn_Betting()
    {
        // The index sent back also picks the reward slot the panel scrolls to.
        if (m_parent != null) { m_parent.SelectBetting(m_slot_index, m_betting_info); }
    }
    #endregion
}
