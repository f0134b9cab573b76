/*
 * Shows one reward slot of the betting column: its icon and scaled amount, its layer depths and
 * its highlight effect.
 */
using Shared;
using System;
using UnityEngine;

public class Slot_BettingReward : MonoBehaviour
{
    public UISprite Sprite_Box1;
    public UISprite Sprite_Box2;
    public UISprite Sprite_Box3;
    public UISprite Sprite_RewardIcon;
    public UILabel Text_RewardNum;
    public GameObject Box_EF;
    private int m_depth = 3;
    #region public
    public void SetReward(int bonusMultiple) {
        var step_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
        if (step_info == null) { return; }
        if (step_info.mission.Count <= 0) { return; }
        Sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(step_info.mission[0].itemIndex);
        Sprite_RewardIcon.MakePixelPerfect();
        Sprite_RewardIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        // The displayed amount is the first mission's reward quantity times the multiplier, so 50
        // × 3 gives X 150; the icon is sized to native pixels and then halved.
        Text_RewardNum.text = string.Format("X {0}", step_info.mission[0].itemQty * bonusMultiple);
    }

    public void SortDepth(int depth) {
        m_depth = depth;
        // Five consecutive depths keep the box layers, icon and text stacked in order; the panel
        // steps depths by 5 to match.
        Sprite_Box1.depth = depth;
        Sprite_Box2.depth = depth + 1;
        Sprite_Box3.depth = depth + 2;
        Sprite_RewardIcon.depth = depth + 3;
        Text_RewardNum.depth = depth + 4;
    }

    public void SetEffect(bool isActive) {
        Box_EF.SetActive(isActive);
    }
    #endregion
}
