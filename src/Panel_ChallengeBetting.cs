/*
 * Shows the challenge betting choices as a row of buttons and a matching column of reward slots,
 * then scrolls the column so the chosen slot lands on the centre. InitPopup loads the level's
 * betting list and fills button i and reward slot i from the same entry. It then selects entry 0.
 * SelectBetting stores the entry, highlights its button and sets isMoving. Update then shifts
 * every reward slot a fixed step per frame, rescaling and re-layering each, until the target
 * reaches center_y. OnBtn_Play closes directly for entry 0 and otherwise opens the confirm popup.
 */
using Shared;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_ChallengeBetting : MonoBehaviour
{
    public Slot_BettingButton[] Slot_Betting;
    public Slot_BettingReward[] Slot_Reward;
    public UILabel Text_CurrentGold;
    public Popup_BettingConfirm popup_confirm;

    private Shared.ChallengeLevelInfo m_challenge_level_info;
    private Shared.ChallengeBettingInfo cur_betting_info;
    /// <summary>
    /// Set by SetTargetSlot and cleared once the target slot reaches or passes center_y; Update
    /// only animates while it is true.
    /// </summary>
    public bool isMoving;
    /// <summary>
    /// Index of the chosen betting entry, shared by the button row and the reward column;
    /// SetRewardSpriteBox and OnBtn_Play read it too.
    /// </summary>
    public int target_index;
    private float center_x;
    private float center_y;
    /// <summary>
    /// Distance every slot moves per frame, so the scroll speed follows the frame rate rather than
    /// elapsed time.
    /// </summary>
    private float move_y = 2;
    /// <summary>
    /// Band height used for both scaling and layering: slots more than three bands from y = 0
    /// shrink to 0.4, and each whole band of distance lowers depth by offsetSlotDepth.
    /// </summary>
    private float offset_y = 76;
    private int maxSlotDepth = 25;
    private int offsetSlotDepth = 5;

    void Update() {
        if (isMoving) {
            MoveTargetSlot();
        }
    }

    private void SetTargetSlot(int slot_index) {
        isMoving = true;
        target_index = slot_index;
        ResetRewardEffect();
        SetRewardSpriteBox();
    }

    private void MoveTargetSlot() {
        if (target_index >= Slot_Reward.Length) { return; }

        // The target is below centre, so the whole column moves up; the equal case only happens
        // when a step lands exactly on center_y.
        if (Slot_Reward[target_index].transform.localPosition.y < center_y) {
            MoveUpReward();
        } else if (Slot_Reward[target_index].transform.localPosition.y > center_y) {
            MoveDownReward();
        } else {
            Slot_Reward[target_index].SetEffect(true);
            isMoving = false;
        }
    }

    private void MoveUpReward() {
        if (target_index >= Slot_Reward.Length) { return; }
        // Every slot shifts, hidden ones included, so the spacing between slots is kept, and x is
        // snapped to center_x on each step. The move can overshoot by less than move_y: a target 5
        // below centre goes to -3, then -1, then +1, and stops there.
        for (int i = 0; i < Slot_Reward.Length; i++) {
            var slot_pos = Slot_Reward[i].transform.localPosition;
            slot_pos.x = center_x;
            slot_pos.y += move_y;
            Slot_Reward[i].transform.localPosition = slot_pos;
            SetSlotScale(Slot_Reward[i].gameObject);
            SetSlotDepth(Slot_Reward[i]);
        }

        if (Slot_Reward[target_index].transform.localPosition.y > center_y) {
            Slot_Reward[target_index].SetEffect(true);
            isMoving = false;
        }
    }

    private void MoveDownReward() {
        if (target_index >= Slot_Reward.Length) { return; }
        for (int i = 0; i < Slot_Reward.Length; i++) {
            var slot_pos = Slot_Reward[i].transform.localPosition;
            slot_pos.x = center_x;
            slot_pos.y -= move_y;
            Slot_Reward[i].transform.localPosition = slot_pos;
            SetSlotScale(Slot_Reward[i].gameObject);
            SetSlotDepth(Slot_Reward[i]);
        }

        if (Slot_Reward[target_index].transform.localPosition.y < center_y) {
            Slot_Reward[target_index].SetEffect(true);
            isMoving = false;
        }
    }

    private void SetSlotScale(GameObject Slot) {
        var pos = Slot.transform.localPosition;

        float scale = 1;
        // Scale falls linearly by 1/380 per unit of distance from y = 0 and is clamped beyond
        // three bands: y = 76 gives 0.8, y = 152 gives 0.6, and y = 228 gives exactly 0.4, meeting
        // the clamp.
        if (pos.y > offset_y * 3f) { scale = 0.4f; }
        else if (pos.y < -offset_y * 3f) { scale = 0.4f; }
        else if (pos.y > 0) { scale = 1 - (pos.y * (1/380f)); }
        else if (pos.y < 0) { scale = 1 + (pos.y * (1/380f)); }

        Slot.transform.localScale = new Vector3(scale, scale, 1);
    }

    private void SetSlotDepth(Slot_BettingReward Slot) {
        float dist = Mathf.Abs(Slot.transform.localPosition.y);
        // Integer division picks the band: y = 0 gives 25, y = 100 gives 25 - 1*5 = 20, and y =
        // 160 gives 15, so slots nearer the centre draw on top.
        int depth = maxSlotDepth - (int)(dist / offset_y) * offsetSlotDepth;
        Slot.SortDepth(depth);
    }
    #region public
    public void InitPopup() {
        var challenge_info = ThreadSafeSingleton<Global_ChallengeTable>.Instance.GetChallengeLevelInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
        if (challenge_info == null) { return; }

        this.gameObject.SetActive(true);
        m_challenge_level_info = challenge_info;
        InitBettingButton(challenge_info.bettings);
        InitBettingSlot(challenge_info.bettings);
        // InitBettingSlot has already run ResetRewardEffect and SetRewardSpriteBox with the
        // previous target_index; selecting entry 0 here redoes both for the new list. With an
        // empty list no entry is selected.
        if(challenge_info.bettings.Count > 0) { SelectBetting(0, challenge_info.bettings[0]); }
        Text_CurrentGold.text = string.Format("{0:N0}", CommonDataCenter.GetGOLD());
        popup_confirm.gameObject.SetActive(false);
    }

    private void InitBettingButton(List<ChallengeBettingInfo> betting_infos) {
        for (int i = 0; i < Slot_Betting.Length; i++) {
            if (i < betting_infos.Count) {
                Slot_Betting[i].gameObject.SetActive(true);
                Slot_Betting[i].SetBettingButton(i, betting_infos[i]);
            } else {
                Slot_Betting[i].gameObject.SetActive(false);
            }
        }
    }

    private void InitBettingSlot(List<ChallengeBettingInfo> betting_infos) {
        for (int i = 0; i < Slot_Reward.Length; i++) {
            if (i < betting_infos.Count) {
                Slot_Reward[i].gameObject.SetActive(true);
                Slot_Reward[i].SetReward(betting_infos[i].bonusMultiple);
            } else {
                Slot_Reward[i].gameObject.SetActive(false);
            }
            SetSlotScale(Slot_Reward[i].gameObject);
            SetSlotDepth(Slot_Reward[i]);
        }
        ResetRewardEffect();
        SetRewardSpriteBox();
    }

    private void ResetRewardEffect() {
        for (int i = 0; i < Slot_Reward.Length; i++) {
            Slot_Reward[i].SetEffect(false);
        }
    }

    private void SetRewardSpriteBox() {
        for (int i = 0; i < Slot_Reward.Length; i++) {
            if (i < target_index) {
                Slot_Reward[i].Sprite_Box1.spriteName = "fm_06";
            } else if (i > target_index) {
                Slot_Reward[i].Sprite_Box1.spriteName = "popup_box_04";
            } else {
                Slot_Reward[i].Sprite_Box1.spriteName = "fm_05";
            }
        }
    }

    public void SelectBetting(int slot_index, ChallengeBettingInfo betting_info) {
        cur_betting_info = betting_info;

        for (int i = 0; i < Slot_Betting.Length; i++) {
            if (i == slot_index) { Slot_Betting[i].SelectButton(); } else { Slot_Betting[i].DeselectButton(); }
        }
        SetTargetSlot(slot_index);
    }

    public void OnBtn_Play() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
        // Index 0 is the first betting entry, which skips the confirm popup; otherwise Hide is
        // handed to the popup as its callback.
        if (target_index == 0 || cur_betting_info == null) {
            Hide();
        } else {
            popup_confirm.Initialize(cur_betting_info, Hide);
            popup_confirm.gameObject.SetActive(true);
        }
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }
    #endregion
}
