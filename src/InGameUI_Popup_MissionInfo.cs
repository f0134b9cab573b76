/*
 * Stage-mode popup showing the current step's theme, difficulty and step number, its missions and
 * a star count. InitPopup reads the step from the stage table and stores its mission list. Show
 * then refreshes each mission slot from server clear flags and local progress before activating
 * the popup. Opening replays the scale and alpha tweens forward; closing plays them in reverse and
 * sets isExit, so FinishTweenScale deactivates the object only at the end of a closing run. If
 * InitPopup has not run, the mission list stays empty and every slot shows as empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameUI_Popup_MissionInfo : MonoBehaviour
{
    public UILabel Text_StepDesc;
    public UISprite Sprite_MapIcon;
    public UISprite[] Sprite_Star;
    public Slot_SimpleMission[] MissionSlot;

    /// <summary>
    /// Only OnBtn_Close sets this to true, so the tween finish after an opening run does not hide
    /// the popup.
    /// </summary>
    private bool isExit;

    private List<Shared.StageMissionInfo> mission = new List<Shared.StageMissionInfo>();

    private void OnEnable()
    {
        isExit = false;

        // Setting the forward direction, enabling and resetting together restart both tweens from
        // their start values each time the popup opens.
        gameObject.GetComponent<TweenScale>().PlayForward();
        gameObject.GetComponent<TweenAlpha>().PlayForward();

        gameObject.GetComponent<TweenScale>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().enabled = true;

        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    private void OnDisable()
    {
        isExit = false;
    }

    public void InitPopup()
    {
        // In any other mode the text, icon and mission list are left untouched.
        if(CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.STAGE)
            return;

        int stepIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;
        Shared.StageStepInfo stepInfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(stepIndex);

        if (stepInfo == null)
        {
            return;
        }

        // Step indexes encode theme, stage, level and step in decimal places: 12345 gives theme
        // 10000, stage 12000, level (12345 / 1000) % 10 = 2 and step (12345 / 10) % 100 = 34.
        int themeIndex = (stepIndex / 10000) * 10000;
        Shared.StageThemeInfo themeInfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetThemeInfo(themeIndex);

        int stageIndex = (stepIndex / 1000) * 1000;
        Shared.StageLicenceInfo stageInfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetLicenceInfo(stageIndex);

        mission = stepInfo.mission;

        // The theme is looked up again by the index stored in the returned record, and the icon is
        // skipped when none is found.
        Shared.StageThemeInfo themeInfoOfMap = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetThemeInfo(themeInfo.index);

        if(themeInfoOfMap != null)
        {
            Sprite_MapIcon.spriteName = themeInfoOfMap.themeIcon;
            Sprite_MapIcon.MakePixelPerfect();    
        }

        int level = (stepIndex / 1000) % 10;
        int step = (stepIndex / 10) % 100;
        // Index 0 is blank, so levels 1 to 3 map to Easy, Normal and Hard; level 2 in the example
        // above prints Normal.
        string[] levelName = new string[4] {string.Empty, "Easy", "Normal", "Hard"};

        // The bracketed hex tags are NGUI colour markup, setting the theme name in one colour and
        // the rest in another.
        Text_StepDesc.text = string.Format("[ffff00]{0}[ffffff] / {1} / STEP {2}",
            Localization.Get(themeInfo.name_key),
            levelName[level],
            step);
    }

    /// <summary>
    /// Progress is refreshed before activation, so the slots are current when OnEnable starts the
    /// tweens.
    /// </summary>
    public void Show()
    {
        SetMissionProgress();
        gameObject.SetActive(true);
    }

    public void SetMissionProgress()
    {
        int essentialClearCount = 0;
        // Slots past the end of the mission list are set to EMPTY.
        for (int i = 0; i < MissionSlot.Length; ++i)
        {
            if (i < mission.Count)
            {
                Shared.StageMissionInfo missionInfo = mission[i];
                Shared.StageMissionUnitProgress unitProgress = MissionDataCenter.GetMissionUnitProgress(missionInfo);
                MissionSlot[i].SetMissionSlot(
                    missionInfo.level,
                    missionInfo.desc,
                    missionInfo.itemIndex,
                    missionInfo.itemQty);

                // The server-side step record is fetched again for each mission and searched for
                // the entry whose id matches the table mission's index.
                Shared.Global_StageStep stepInfo = CommonDataCenter.m_GlobalStageModeData.get_step_info(CommonDataCenter.m_GlobalStageModeData.game_idx);
                if (stepInfo != null)
                {
                    for (int j = 0; j < stepInfo.missions.Count; ++j)
                    {
                        if (stepInfo.missions[j].id == missionInfo.index)
                        {
                            Shared.Global_StageMission stageMission = stepInfo.missions[j];
                            // A cleared server entry shows the completed state, and only cleared
                            // missions whose is_Essential is false add to the star count.
                            if (stageMission.isClear)
                            {
                                MissionSlot[i].SetMissionState(eMissionSlotState.COMPLETE_EF, true);

                                if (!missionInfo.is_Essential) ++essentialClearCount;
                            }
                            else
                            {
                                MissionSlot[i].SetMissionState(eMissionSlotState.CHALLENGE, false);
                            }

                            // The search stops at the first matching id.
                            break;
                        }
                    }
                }

                // The clear box and text colour come from local unit progress, separately from the
                // server flag above, and again only for missions whose is_Essential is false.
                if(missionInfo.is_Essential == false && unitProgress.isClear)
                {
                    MissionSlot[i].sprite_ClearBox.gameObject.SetActive(true);

                    MissionSlot[i].SetTextColor(eMissionSlotState.COMPLETE_EF);
                }
                else
                {
                    MissionSlot[i].sprite_ClearBox.gameObject.SetActive(false);

                    MissionSlot[i].SetTextColor(eMissionSlotState.CHALLENGE);
                }

                MissionSlot[i].SetProgress(missionInfo);
            }
            else
            {
                MissionSlot[i].SetMissionState(eMissionSlotState.EMPTY, false);
            }
        }

        // The first essentialClearCount stars use star_08 and the rest use star_07; with two
        // counted out of three stars, the first two get star_08.
        for (int i = 0; i < Sprite_Star.Length; ++i)
        {
            if (i < essentialClearCount)
            {
                Sprite_Star[i].spriteName = "star_08";
            }
            else
            {
                Sprite_Star[i].spriteName = "star_07";
            }
        }
    }

    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        // Set before reversing, so when FinishTweenScale runs at the end of the reverse it hides
        // the popup.
        isExit = true;

        gameObject.GetComponent<TweenScale>().PlayReverse();
        gameObject.GetComponent<TweenAlpha>().PlayReverse();
    }

    public void FinishTweenScale()
    {
        // After an opening run isExit is false and nothing happens; the flag is cleared so the
        // next opening is not hidden.
        if (isExit)
        {
            gameObject.SetActive(false);
            isExit = false;
        }
    }
}
