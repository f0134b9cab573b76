/*
 * Shows four daily PVP mission slots from CommonDataCenter.m_dailyMission with progress, reward
 * amount, claim button state and a countdown to the next refresh. The fourth slot is claimed by
 * OnClick_Reward_All, and its reward can show the sum of the other three. A claim click stores the
 * slot in selectedIndex and posts a reward request. The response coroutine uses that index to mark
 * the slot rewarded, add gold locally, log and refresh the top menu. OnEnable redraws everything
 * and Update ticks the countdown once a second.
 */
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class PVP_Popup_ViewMission : PopupAnimation
{
    public UISprite[] sprite_MissionItems;
    public UIButton[] btn_Rwards;
    public UILabel[] label_RewardGolds;
    public UILabel[] label_ReceivedTexts;
    public UILabel[] label_Progress;
    public UILabel label_RemainTime;
    public GameObject[] missionClearObj;
    public UILabel[] labelTexts;

    private System.TimeSpan remainTime;
    /// <summary>
    /// Indexes used below: 0 is the enabled claim button, 1 the disabled claim button, 2 the
    /// mission icon before reward, and 3 the mission icon after reward.
    /// </summary>
    readonly string[] btnTextureNames = new string[] { "bt_01", "bt_04", "bt_02", "bt_12" };
    /// <summary>
    /// Equal grey channels (about 178 of 255) tint the captions of rewarded slots.
    /// </summary>
    readonly Color recivedColor = new Color(0.69803923f, 0.69803923f, 0.69803923f);

    private float deltaTime;
    /// <summary>
    /// Set false in Awake, so the very first OnEnable only flips it and skips the redraw. Every
    /// later enable redraws.
    /// </summary>
    private bool isCreate;

    string currentLanguage = string.Empty;

    /// <summary>
    /// The slot whose claim is in flight: 0 to 2 for single missions, 3 for the combined claim, -1
    /// for none. The response handler indexes m_dailyMission with it, so it must be set before
    /// GetReward.
    /// </summary>
    private int selectedIndex = -1;

    void Awake()
    {
        isCreate = false;
    }

    void OnEnable()
    {
        if (!isCreate)
        {
            isCreate = true;
            return;
        }

        string pTag = Localization.Get("PVP_VIEWMISSION_REWARD");

        // Restarting the accumulator makes the first countdown tick land a full second after the
        // label is written below.
        deltaTime = 0;
        // The title and OK caption are reloaded only when the language has changed.
        if ( Localization.language.CompareTo( currentLanguage ) != 0 )
        {
            currentLanguage = Localization.language;

            labelTexts[0].text = Localization.Get("PVP_MISSION_TITLE");
            labelTexts[4].text = Localization.Get("ALL_TITLE_BUTTON_OK");
        }

        // For each slot, the mission text goes to labelTexts[i+1], the reward caption to
        // labelTexts[5+i], and progress shows the current count over the table's goal. Slots with
        // no data or no table entry keep their old text.
        for (int i = 0; i < 4; i++)
        {
            MissionDailyUserData data = CommonDataCenter.m_dailyMission[i];

            if (data != null)
            {
                Global_PVPMission p = Global_PVPMissionTable.Get(data.seqMissionID);
                if (p != null)
                {
                    labelTexts[i + 1].text = Localization.Get(p.content);
                    labelTexts[5 + i].text = pTag;
                    labelTexts[5 + i].color = Color.white;

                    label_Progress[i].text = string.Format("{0} / {1}", data.progressCount, p.goal_count);
                }
            }
        }

        labelTexts[labelTexts.Length - 1].text = pTag;
        labelTexts[labelTexts.Length - 1].color = Color.white;

        // The fourth slot's progress is then rewritten against a fixed 3, whatever its table goal
        // is.
        if (CommonDataCenter.m_dailyMission[3] != null)
        {
            label_Progress[3].text = string.Format("{0} / 3", CommonDataCenter.m_dailyMission[3].progressCount);
        }

        // All icons are reset to the unrewarded look. InitMissionItem then switches rewarded slots
        // to index 3.
        for (int i = 0; i < 4; i++)
        {
            sprite_MissionItems[i].spriteName = btnTextureNames[2];
        }

        InitMissionItem();

        remainTime = CommonDataCenter.m_refresh_datetime - Time_Handler.ServerTime;
        // Hours come from TotalHours, so a wait over a day still prints in full: 1 day, 2 h, 5
        // min, 9 s prints 26:05:09.
        label_RemainTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remainTime.TotalHours, remainTime.Minutes, remainTime.Seconds);
    }

    void Update()
    {
        deltaTime += Time.deltaTime;
        // Accumulates frame time and redraws at most once a second. Any time beyond one second is
        // dropped.
        if (deltaTime >= 1.0f)
        {
            deltaTime = 0;
            remainTime = CommonDataCenter.m_refresh_datetime - Time_Handler.ServerTime;
            label_RemainTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remainTime.TotalHours, remainTime.Minutes, remainTime.Seconds);
        }
    }

    void InitMissionItem()
    {
        // Drops any pending selection each time the slots are redrawn.
        selectedIndex = -1;
        string pTag = Localization.Get("PVP_VIEWMISSION_REWARD");
        string pTag1 = Localization.Get("PVP_VIEWMISSION_RECEIVED");

        int iReward = 0;

        for (int i = 0; i < 4; i++)
        {
            // Every button starts disabled with the disabled sprite. Only a cleared, unrewarded
            // slot outside Scene_InGameGlobal is re-enabled below.
            btn_Rwards[i].isEnabled = false;
            btn_Rwards[i].gameObject.GetComponent<UISprite>().spriteName = btnTextureNames[1];

            MissionDailyUserData data = CommonDataCenter.m_dailyMission[i];
            if (data != null)
            {
                if (data.isCleared > 0)
                {
                    missionClearObj[i].SetActive(true);
                    // Inside Scene_InGameGlobal the clear mark is shown, but claiming is not
                    // offered and the caption stays as OnEnable set it.
                    if (Application.loadedLevelName != "Scene_InGameGlobal")
                    {
                        if (data.isRewarded > 0)
                        {
                            labelTexts[5 + i].text = pTag1;
                            labelTexts[5 + i].color = recivedColor;
                        }
                        else
                        {
                            labelTexts[5 + i].text = pTag;
                            labelTexts[5 + i].color = Color.white;
                            btn_Rwards[i].isEnabled = true;
                            btn_Rwards[i].gameObject.GetComponent<UISprite>().spriteName = btnTextureNames[0];
                        }
                    }
                }
                else
                {
                    missionClearObj[i].SetActive(false);
                }

                Global_PVPMission mission = Global_PVPMissionTable.Get(data.seqMissionID);
                // Only slots 0 to 2 add to iReward and show their own table quantity. For example,
                // 100, 200 and 300 total 600.
                if (mission != null && i < 3)
                {
                    iReward += mission.item_qty;
                    label_RewardGolds[i].text = string.Format("{0:G}", mission.item_qty);
                }

                // A fourth slot with mission ID 0 shows the running total of the first three
                // rewards. This relies on it being visited last in the loop.
                if (data.seqMissionID == 0 && i == 3)
                {
                    label_RewardGolds[3].text = string.Format("{0:G}", iReward);
                }

                // Rewarded slots swap the gold amount for the received label and use the rewarded
                // icon.
                if (data.isRewarded > 0)
                {
                    label_ReceivedTexts[i].gameObject.SetActive(true);
                    label_RewardGolds[i].gameObject.SetActive(false);
                    sprite_MissionItems[i].spriteName = btnTextureNames[3];
                }
                else
                {
                    label_ReceivedTexts[i].gameObject.SetActive(false);
                    label_RewardGolds[i].gameObject.SetActive(true);
                    sprite_MissionItems[i].spriteName = btnTextureNames[2];
                }
            }
        }
    }

    public void GetReward(int id)
    {
        GARVEDEX.CS_PVPMissionRewardGet packet = new GARVEDEX.CS_PVPMissionRewardGet();
        // Mission ID 0 is sent for the combined claim from OnClick_Reward_All.
        packet.seqMissionID = id;

        var sendData = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        // DailyMissionRewardGetFunc handles the response. It identifies the slot by selectedIndex,
        // not by the ID sent.
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/PVPMissionRewardGet.aspx", sendData, DailyMissionRewardGetFunc, true, false);
    }

    System.Collections.IEnumerator DailyMissionRewardGetFunc(UnityEngine.WWW www)
    {
        yield return www;

        // A transport error ends the coroutine without any change to the slots.
        if (www.error == null)
        {
            GARVEDEX.SC_PVPMissionRewardGet packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_PVPMissionRewardGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(packet.error_info);

                // Three codes get a localized popup. Any other failure is only reported.
                switch (packet.error_info.error_code)
                {
                    case Shared.eErrorCode.ERR_TROPHY_ITEM_COUNT_HAS_EXCEEDED:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_101"));
                        break;
                    case Shared.eErrorCode.ERR_GOLD_AMOUNT_HAS_EXCEEDED:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_100"));
                        break;
                    case Shared.eErrorCode.ERR_PLAY_TOKEN_COUNT_OVERFLOW:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_99"));
                        break;
                }
            }
            else
            {
                MissionDailyUserData md = CommonDataCenter.m_dailyMission[selectedIndex];

                // The isRewarded check stops a repeated success from adding gold twice. Only the
                // slot at selectedIndex is updated here.
                if (md.isRewarded == 0)
                {
                    CommonDataCenter.m_dailyMission[selectedIndex].isRewarded = 1;

                    btn_Rwards[selectedIndex].isEnabled = false;
                    btn_Rwards[selectedIndex].gameObject.GetComponent<UISprite>().spriteName = btnTextureNames[1];

                    labelTexts[5 + selectedIndex].text = Localization.Get("PVP_VIEWMISSION_RECEIVED");
                    labelTexts[5 + selectedIndex].color = recivedColor;

                    int missionID = md.seqMissionID;
                    Global_PVPMission mission = Global_PVPMissionTable.Get(missionID);
                    if (mission != null)
                    {
                        // Gold is added on the client from the table quantity of that slot's
                        // mission. No amount is read from the response.
                        CommonDataCenter.SetGOLD(CommonDataCenter.GetGOLD() + mission.item_qty);
                    }

                    BelmeLia.LOG_MISSION_MISSION lb = new BelmeLia.LOG_MISSION_MISSION();

                    lb.Level = CommonDataCenter.GetLevel();
                    lb.Grade = CommonDataCenter.m_userInfo.GetGrade();

                    lb.ClearTime = packet.clearTime;
                    lb.MissionType = (int)Shared.eMissionType.DAILY;
                    lb.MissionIDX = missionID;

                    BelmeLiaManager.Instance.SendLog_MISSION_MISSION(lb);

                    CommonTopMenuGlobal.UpdateTopMenu();
                }

                // Achievements are reported on every successful response, even when the slot was
                // already marked rewarded.
                AppManager.Instance.ReportClearedAchievements(packet.cleared_missions);
            }

            // Cleared after any parsed response, whether it succeeded or failed.
            selectedIndex = -1;
        }
    }

    public void OnClick_Reward_1()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        selectedIndex = 0;
        GetReward(CommonDataCenter.m_dailyMission[0].seqMissionID);
    }

    public void OnClick_Reward_2()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        selectedIndex = 1;
        GetReward(CommonDataCenter.m_dailyMission[1].seqMissionID);
    }

    public void OnClick_Reward_3()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        selectedIndex = 2;
        GetReward(CommonDataCenter.m_dailyMission[2].seqMissionID);
    }

    public void OnClick_Reward_All()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        selectedIndex = 3;
        GetReward(0);
    }

    public void OnClick_OK()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (PVP_MainGlobal.instance != null)
        {
            // Lets the PVP main screen recheck pending rewards before the popup hides.
            PVP_MainGlobal.instance.CheckRemainReward();
        }

        gameObject.SetActive(false);
    }
}
