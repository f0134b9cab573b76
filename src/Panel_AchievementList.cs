/*
 * Shows a popup panel of missions in three tabs (daily, weekly and progress), fetches them from
 * the game server and hands the selected tab's list to a wrap-content list view.
 * refreshAllMissionInfo chains two requests: the game mission response, which fills daily and
 * weekly, triggers the progress request, and that response renders the list. Each request stores
 * its completion action in a field that the matching response handler runs once and then clears.
 * listType picks both the cached list that is shown and the refresh time behind the countdown
 * label, which is updated every second while the panel is enabled. Opening plays the scale and
 * alpha tweens forward. Closing plays them in reverse and sets isExit, and FinishTweenScale
 * deactivates the object only when that flag is set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GARVEDEX;
using Shared;

public class Panel_AchievementList : MonoBehaviour
{
    public UILabel             Label_Title;
    
    public UIWrapContent_Achievement WrapContent_Achievement;
    public RadioButton         RadioButton_Category;

    public UILabel             Label_RemainTime;

    /// <summary>
    /// The current tab, set by Start and by the three click handlers. Every switch in the panel
    /// branches on it, and PROGRESS has no reset time.
    /// </summary>
    public eMissionType        listType;

    public UISprite            Sprite_DailyNewIcon;
    public UISprite            Sprite_WeeklyNewIcon;
    public UISprite            Sprite_ProgressNewIcon;
    
    /// <summary>
    /// The response handlers replace these lists with newly sorted ones instead of editing them in
    /// place.
    /// </summary>
    List<AchievementInfo>      mDailyList    = new List<AchievementInfo>();
    List<AchievementInfo>      mWeeklyList   = new List<AchievementInfo>();
    List<AchievementInfo>      mProgressList = new List<AchievementInfo>();

    /// <summary>
    /// Both start at DateTime.MaxValue, so the countdown shows "-" until the first game mission
    /// response sets real refresh times.
    /// </summary>
    DateTime                   Time_RefreshDailyMission  = DateTime.MaxValue;
    DateTime                   Time_RefreshWeeklyMission = DateTime.MaxValue;

    /// <summary>
    /// Unity calls OnEnable before Start, so on the first enable this is still false. OnEnable then
    /// skips its refresh and Start performs the only one.
    /// </summary>
    bool isInit = false;
    /// <summary>
    /// Pending completion callbacks. Calling a refresh method again before its response arrives
    /// replaces the earlier callback.
    /// </summary>
    System.Action Action_OnLoadedGameMission = null;
    System.Action Action_OnLoadedProgressMission = null;

    void Start()
    {
        if (isInit == false)
        {
            mDailyList.Clear();
            mWeeklyList.Clear();
            mProgressList.Clear();

            listType = eMissionType.DAILY;
            // Index 0 is the daily button, matching OnClick_DailyMButton, so the tab highlight and
            // listType agree.
            RadioButton_Category.SetButton(0);

            refreshAllMissionInfo();

            isInit = true;
        }
    }

    void OnEnable()
    {
        // Drops any pending close, so a later FinishTweenScale call does not deactivate the panel
        // that was just reopened.
        isExit = false;

        gameObject.GetComponent<TweenScale>().PlayForward();
        gameObject.GetComponent<TweenAlpha>().PlayForward();
        
        gameObject.GetComponent<TweenScale>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().enabled = true;
        // Rewinding both tweens makes the opening animation replay from its start values on every
        // enable.
        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();

        // Only later enables refetch here, because the first enable relies on Start.
        if (isInit)
            refreshAllMissionInfo();

        SetResetTimeText();

        // The IsInvoking check keeps a second repeating timer from stacking. The first call is
        // immediate and later calls come every second.
        if (IsInvoking("SetResetTimeText") == false)
            InvokeRepeating("SetResetTimeText", 0, 1.0f);
    }
    void OnDisable()
    {
        isExit = false;

        // The countdown timer runs only while the panel is visible.
        if (IsInvoking("SetResetTimeText"))
            CancelInvoke("SetResetTimeText");
    }

    private DateTime GetNextWeekday(DateTime start, DayOfWeek day)
    {
        // Worked example: start is a Wednesday (3) and day is Monday (1), giving (1 - 3 + 7) % 7 =
        // 5, so the result is the Monday five days later. When start already falls on the target
        // day the result is 0 days, which returns start itself.
        int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;

        return start.AddDays(daysToAdd);
    }

    void SetResetTimeText()
    {
        // Server time is used, not the device clock. MGameInfoGetAction assigns it from each game
        // mission response.
        DateTime nowTime = Time_Handler.ServerTime;
        // The PROGRESS case leaves MinValue in place, so that tab shows the localized "none" text.
        // MaxValue means the times are not loaded yet.
        DateTime resetTime = DateTime.MinValue;

        switch (listType)
        {
            case eMissionType.DAILY:
                resetTime = Time_RefreshDailyMission;
                break;
            case eMissionType.WEEKLY:
                resetTime = Time_RefreshWeeklyMission;
                break;
            case eMissionType.PROGRESS:
                break;
        }

        if (resetTime == DateTime.MinValue)
            Label_RemainTime.text = Localization.Get("SHOP_ALL_TITLE_NONE");            
        else if (resetTime == DateTime.MaxValue)
            Label_RemainTime.text = "-";
        else
            Label_RemainTime.text = string.Format("{0} {1}", NSUtils.ToStringTimeSpan(resetTime - nowTime), Localization.Get("MAIN_FRIENDS_DESC_TIME_LEFT"));
    }

    /// <summary>
    /// A tab's badge is shown when at least one mission in its list is cleared but not yet
    /// rewarded. An empty list hides the badge, and each loop stops at the first match.
    /// </summary>
    void SetCategoryNewIcon()
    {
        bool dailyHave       = false;
        bool weeklyHave      = false;
        bool progressHave    = false;

        for (int i = 0; i < mDailyList.Count; i++)
        {
            AchievementInfo info = mDailyList[i];

            if (info.isCleared && info.isRewarded == false)
            {
                dailyHave = true;
                break;
            }
        }

        for (int i = 0; i < mWeeklyList.Count; i++)
        {
            AchievementInfo info = mWeeklyList[i];

            if (info.isCleared && info.isRewarded == false)
            {
                weeklyHave = true;
                break;
            }
        }

        for (int i = 0; i < mProgressList.Count; i++)
        {
            AchievementInfo info = mProgressList[i];

            if (info.isCleared && info.isRewarded == false)
            {
                progressHave = true;
                break;
            }
        }
        
        Sprite_DailyNewIcon.gameObject.SetActive(dailyHave);
        Sprite_WeeklyNewIcon.gameObject.SetActive(weeklyHave);
        Sprite_ProgressNewIcon.gameObject.SetActive(progressHave);
    }

    #region Request Progress Info (GAME MISSION)
    /// <summary>
    /// DAILY / WEEKLY, then PROGRESS
    /// </summary>
    public void refreshAllMissionInfo()
    {
        // Passing loadedGameMission_ALL as the callback puts the progress request after the game
        // mission request. If the first request fails, the second is never sent.
        refreshGameMissionInfo(loadedGameMission_ALL);
    }
    public void refreshGameMissionInfo(System.Action onLoadedAction)
    {
        Action_OnLoadedGameMission = onLoadedAction;

        CS_GameMissionInfoGet p = new CS_GameMissionInfoGet {};
        // The request packet is empty and is serialized with the PacketManager's own settings. The
        // reply goes to the MGameInfoGetFunc coroutine.
        string jsonText         = LitJson.JsonMapper.ToPacketJson(p, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/GameMissionInfoGet.aspx", jsonText, MGameInfoGetFunc);
    }

    private void loadedGameMission_ALL()
    {
        // Second link of the chain: progress missions are fetched only after daily and weekly have
        // loaded, and refreshAchievementList then draws the current tab.
        refreshProgressMissionInfo(refreshAchievementList);
    }
    #endregion

    #region Request Progress Info (PROGRESS)
    public void refreshProgressMissionInfo(System.Action onLoadedAction)
    {
        Action_OnLoadedProgressMission = onLoadedAction;

        CS_ProgressMissionInfoGet p = new CS_ProgressMissionInfoGet { };
        string jsonText             = LitJson.JsonMapper.ToPacketJson(p, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/ProgressMissionInfoGet.aspx", jsonText, MProgressInfoGetFunc);
    }
    #endregion

    public void clearGameMissionInfo()
    {
        // Daily and weekly come from one request, so they are always cleared and refetched
        // together.
        mDailyList.Clear();
        mWeeklyList.Clear();
    }
    public void clearProgressMissionInfo()
    {
        mProgressList.Clear();
    }

    /// <summary>
    /// Refetches only the request group that holds the current tab and redraws through
    /// refreshAchievementList when it completes.
    /// </summary>
    public void refreshInfoByCurrentListType()
    {
        switch (listType)
        {
            case eMissionType.DAILY  :
            case eMissionType.WEEKLY :
                clearGameMissionInfo();
                refreshGameMissionInfo(refreshAchievementList);
                break;
            case eMissionType.PROGRESS:
                clearProgressMissionInfo();
                refreshProgressMissionInfo(refreshAchievementList);
                break;
        }
    }

    // 리스트 새로고침
    public void refreshAchievementList()
    {
        // The countdown and all three badges are refreshed on every redraw, before the current
        // tab's list is pushed to the view.
        SetResetTimeText();
        SetCategoryNewIcon();

        switch (listType)
        {
            case eMissionType.DAILY :
                WrapContent_Achievement.UpdateInfosList(mDailyList);
                break;
            case eMissionType.WEEKLY:
                WrapContent_Achievement.UpdateInfosList(mWeeklyList);
                break;
            case eMissionType.PROGRESS:
                WrapContent_Achievement.UpdateInfosList(mProgressList);
                break;
        }
    }

    /// <summary>
    /// Redraws from cache when the current tab's list has entries and refetches from the server
    /// otherwise. A tab whose list came back empty therefore sends a new request each time it is
    /// selected. missionList stays null only if listType is none of the three cases.
    /// </summary>
    void CheckMissionInit()
    {
        List<AchievementInfo> missionList = null;

        switch (listType)
        {
            case eMissionType.DAILY:
                missionList = mDailyList;
                break;
            case eMissionType.WEEKLY:
                missionList = mWeeklyList;
                break;
            case eMissionType.PROGRESS:
                missionList = mProgressList;
                break;
        }

        bool bUpdateList = false;
        if (missionList == null)
        {
            bUpdateList = true;
        }
        else if (missionList.Count <= 0)
        {
            bUpdateList = true;
        }

        if (bUpdateList)
            refreshInfoByCurrentListType();
        else
            refreshAchievementList();
    }

    public void OnClick_DailyMButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Radio indexes 0, 1 and 2 map to daily, weekly and progress. listType must be set before
        // CheckMissionInit because that method reads it.
        RadioButton_Category.SetButton(0);
        listType = eMissionType.DAILY;

        CheckMissionInit();
    }
    public void OnClick_WeeklyMButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        RadioButton_Category.SetButton(1);
        listType = eMissionType.WEEKLY;

        CheckMissionInit();
    }
    public void OnClick_ProgressMButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        RadioButton_Category.SetButton(2);
        listType = eMissionType.PROGRESS;
    
        CheckMissionInit();
    }

    /// <summary>
    /// Set by HidePopup and consumed by FinishTweenScale, which resets it.
    /// </summary>
    bool isExit = false;

    public void HidePopup()
    {
        isExit = true;

        gameObject.GetComponent<TweenScale>().PlayReverse();
        gameObject.GetComponent<TweenAlpha>().PlayReverse();
    }
    public void OnClick_CloseButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        HidePopup();
    }

    public void FinishTweenScale()
    {
        // Does nothing unless HidePopup has been called since the last enable.
        if (isExit)
        {
            gameObject.SetActive(false);
            isExit = false;
        }
    }

    // 해결 할 수 없는 미션을 제일 하단으로 정렬
    List<AchievementInfo> sortGameMissionList(List<AchievementInfo> targetList)
    {
        // The first mission is always appended as it is. Each later mission that is cleared but
        // not rewarded is inserted at the front, and all others are appended. Example: [A done, B
        // claimable, C claimable] becomes [A], then [B, A], then [C, B, A], so claimable missions
        // end up in reverse input order.
        List<AchievementInfo> sortedList = new List<AchievementInfo>();

        for (int i = 0; i < targetList.Count; i++)
        {
            AchievementInfo mission = targetList[i];

            if (sortedList.Count == 0)
                sortedList.Add(mission);
            else if (mission.isCleared && mission.isRewarded == false)
                sortedList.Insert(0, mission);
            else
                sortedList.Add(mission);
        }

        return sortedList;
    }
    // 해결 할 수 없는 미션을 제일 하단으로 정렬
    List<AchievementInfo> sortProgressMissionList(List<AchievementInfo> targetList)
    {
        // As in the game mission sort, except that rewarded missions after the first one are
        // dropped and any cleared mission goes to the front. Example: [X rewarded, Y cleared, Z
        // open, W rewarded] becomes [X], then [Y, X], then [Y, X, Z], and W is skipped.
        List<AchievementInfo> sortedList = new List<AchievementInfo>();

        for (int i = 0; i < targetList.Count; i++)
        {
            AchievementInfo mission = targetList[i];

            if (sortedList.Count == 0)
            {
                sortedList.Add(mission);
                continue;
            }

            if (mission.isRewarded) continue;

            if (mission.isCleared)
                sortedList.Insert(0, mission);
            else
                sortedList.Add(mission);
        }

        return sortedList;
    }

    #region Progress Info PacketIO (PROGRESS)
    void MProgressInfoGetAction(WWW www)
    {
        // A null result is treated as a network failure: the popup is shown with HidePopup passed
        // to it.
        SC_ProgressMissionInfoGet resPacket = LitJson.JsonMapper.ToPacketObject<SC_ProgressMissionInfoGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        if (resPacket != null)
        {
            if (resPacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                // On a server error the stored callback is neither run nor cleared, and
                // mProgressList keeps its previous contents.
                PacketManager.Instance.SendErrorReport(resPacket.error_info);

                PopupManager.ViewPopup1(Localization.Get("ERR_PROGRESS_INFO_LOAD_FAIL"));
            }
            else
            {
                // Starts out holding all level-1 table entries. Entries the server reports are
                // removed, and whatever remains is added later as new, unstarted missions.
                List<ProgressMissionBase> firstStepList   = ProgressMissionTable.GetProgressMissionListByLevel(1);
                List<AchievementInfo> notClearedList  = new List<AchievementInfo>();
                List<AchievementInfo> clearedList     = new List<AchievementInfo>();

                for (int i = 0; i < resPacket.m_ProgressMissionList.Count; i++)
                {
                    MissionProgressUserData missionData = resPacket.m_ProgressMissionList[i];
                    ProgressMissionBase     missionBase = ProgressMissionTable.GetPMInfoFromSeq(missionData.seqMissionID);

                    // 있음
                    if (missionBase != null)
                    {
                        // UI용으로 데이터 바꾸고
                        AchievementInfo achievementInfo = AchievementInfo.MakeFromProgressMission(missionBase);
                        // 진행사항 덮어씌우고
                        if (achievementInfo != null)
                            achievementInfo.OverrideFromProgressData(missionData);

                        // Only step-1 entries are removed here, because firstStepList holds only
                        // level 1.
                        if (missionBase.step == 1)
                            firstStepList.Remove(missionBase);

                        // 미완료?
                        if (missionData.isCleared == 0)
                        {
                            notClearedList.Add(achievementInfo);
                        }
                        // 완료됨
                        else
                        {
                            // When a cleared mission reports missionStep equal to missionStepMax,
                            // the entry that GetNextStep returns for its group, type and step is
                            // also listed, as a new uncleared mission without user progress.
                            if (missionData.missionStep == missionData.missionStepMax)
                            {
                                ProgressMissionBase nextBase = ProgressMissionTable.GetNextStep(missionBase.mission_group, missionData.missionType, missionData.missionStep);

                                if (nextBase != null)
                                {
                                    AchievementInfo nextInfo = AchievementInfo.MakeFromProgressMission(nextBase);

                                    if (nextInfo != null)
                                        notClearedList.Add(nextInfo);
                                }
                            }

                            // 미수거?
                            if (missionData.isRewarded == 0)
                            {
                                // A mission that is cleared but not rewarded stays in
                                // notClearedList so it can still be claimed. Rewarded missions go
                                // to clearedList and so never reach mProgressList.
                                notClearedList.Add(achievementInfo);
                            }
                            // 수거..
                            else
                            {
                                clearedList.Add(achievementInfo);
                            }
                        }
                    }
                }

                // 서버에서 카운트 0짜리는 안내려줌
                for (int i = 0; i < firstStepList.Count; i++)
                {
                    ProgressMissionBase baseInfo = firstStepList[i];

                    AchievementInfo achievementInfo = AchievementInfo.MakeFromProgressMission(baseInfo);
                    
                    notClearedList.Add(achievementInfo);
                }

                // Higher dispPriority comes first, and equal priorities go by ascending id.
                // Example: priorities 3 (l) and 5 (r) give 5 - 3 = 2 > 0, so l sorts after r. For
                // a tie with ids 10 and 7, the 7 comes first.
                notClearedList.Sort((l, r) => {
                    if (r.dispPriority == l.dispPriority)
                        return l.id - r.id;

                    return r.dispPriority - l.dispPriority;
                });

                // The later sort moves cleared missions to the front, which reverses their
                // priority order among themselves.
                mProgressList = sortProgressMissionList(notClearedList);

                if (Action_OnLoadedProgressMission != null)
                {
                    Action_OnLoadedProgressMission.Invoke();
                    // Cleared after invoking, so one request runs its callback once.
                    Action_OnLoadedProgressMission = null;
                }
            }
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), HidePopup);
        }
    }
    IEnumerator MProgressInfoGetFunc(WWW www)
    {
        yield return www;

        // On a transport error nothing happens: no popup is shown and the stored callback stays
        // pending.
        if (www.error == null)
        {
            MProgressInfoGetAction(www);
        }
    }
    #endregion

    #region GameMission Info PacketIO (DAILY / WEEKLY)
    void MGameInfoGetAction(WWW www)
    {
        SC_GameMissionInfoGet resPacket = LitJson.JsonMapper.ToPacketObject<SC_GameMissionInfoGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        if (resPacket != null)
        {
            if (resPacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(resPacket.error_info);

                if (resPacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    // Shows the dedicated memcached popup and returns before the generic failure
                    // popup.
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    return;
                }

                PopupManager.ViewPopup1(Localization.Get("ERR_GAME_INFO_LOAD_FAIL"));
            }
            else
            {
                // The countdown reads this time, and the two refresh times replace their MaxValue
                // defaults here.
                Time_Handler.ServerTime           = resPacket.serverTime;
                Time_RefreshDailyMission   = resPacket.dailyRefresh;
                Time_RefreshWeeklyMission  = resPacket.weeklyRefresh;

                List<AchievementInfo> dailyList   = new List<AchievementInfo>();
                List<AchievementInfo> weeklyList  = new List<AchievementInfo>();

                for (int i = 0; i < resPacket.daily.Count; i++)
                {
                    MissionDailyUserData missionData = resPacket.daily[i];
                    Global_GameMission missionBase   = Global_GameMissionTable.GetDMInfoFromMissionID(missionData.seqMissionID);

                    if (missionBase != null)
                    {
                        // true marks the entry as DAILY. The weekly loop passes false.
                        AchievementInfo achievementInfo = AchievementInfo.MakeFromGameMission(missionBase, true);
                        
                        if (achievementInfo != null)
                            achievementInfo.OverrideFromDailyData(missionData);

                        dailyList.Add(achievementInfo);
                    }
                }

                for (int i = 0; i < resPacket.weekly.Count; i++)
                {
                    MissionDailyUserData missionData = resPacket.weekly[i];
                    Global_GameMission missionBase   = Global_GameMissionTable.GetWMInfoFromMissionID(missionData.seqMissionID);

                    if (missionBase != null)
                    {
                        AchievementInfo achievementInfo = AchievementInfo.MakeFromGameMission(missionBase, false);
                        
                        // Weekly entries also use OverrideFromDailyData, which accepts any
                        // non-PROGRESS type whose id matches.
                        if (achievementInfo != null)
                            achievementInfo.OverrideFromDailyData(missionData);

                        weeklyList.Add(achievementInfo);
                    }
                }

                // The callback runs only after both lists have been replaced, so
                // refreshAchievementList sees the new data.
                mDailyList  = sortGameMissionList(dailyList);
                mWeeklyList = sortGameMissionList(weeklyList);

                if (Action_OnLoadedGameMission != null)
                {
                    Action_OnLoadedGameMission.Invoke();
                    Action_OnLoadedGameMission = null;
                }
            }
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), HidePopup);
        }
    }
    IEnumerator MGameInfoGetFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            MGameInfoGetAction(www);
        }
    }
    #endregion
}
