/*
 * Fills its title and mission slots from the shared stage index, and shows or hides by toggling
 * its own GameObject; InitPopup and Show are separate calls.
 */
using Shared;
using UnityEngine;

/// <summary>
/// Shows the title and mission for the current stage. It does nothing outside challenge mode.
/// </summary>
public class Panel_ChallengeMissionInfo : MonoBehaviour
{
    public Slot_ChallengeTitle Slot_Title;
    public Slot_ChallengeMission Slot_Mission;

    #region public
    public void InitPopup() {
        // If either guard fails, the slots keep whatever they showed before.
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.STAGE) { return; }
        if (!CommonDataCenter.m_GlobalStageModeData.isChallengeMode) { return; }
        int stageIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;

        // Both slots get the same index, so title and mission describe one stage.
        Slot_Title.SetTitle(stageIndex);
        Slot_Mission.SetMission(stageIndex);
    }

    public void OnBtn_Close() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
        Hide();
    }

    public void Show() {
        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }
    #endregion
}
