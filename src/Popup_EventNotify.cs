/*
 * Shows a one-off notification popup for level-up, grade-up, achievement completion or theme
 * all-clear events. Activate stores the event type and index, builds the handler table on first
 * use, and calls the handler at the type's position. That handler fills in the caddie sprite, the
 * name and the description. Handlers read m_type and m_acheiev_idx, so both must be set before the
 * call. The Close and OK buttons hand the type back to Manager_EventNotify, and only OK hides the
 * popup itself.
 */
using UnityEngine;
using Shared;

// eEventNoti_Type: one copy, in eEventNoti_Type.cs. Its values index the handler table in
// SetFuncs directly (0 Levelup, 1 Gradeup, 2-5 achievements, 6 Stage_AllClear).

public class Popup_EventNotify : MonoBehaviour
{
    public UISprite sprite_Caddy;
    public UILabel label_name;
    public UILabel label_desc;

    delegate void SetFunc();
    SetFunc[] m_SetFunc = null;

    /// <summary>
    /// Its meaning depends on the type: a mission ID or sequence for achievements, and a stage game
    /// index for all-clear. The level-up and grade-up handlers ignore it.
    /// </summary>
    int m_acheiev_idx;

    /// <summary>
    /// Paired by position with caddy_img. Index 0 is used for achievements and all-clear, and index
    /// 1 for level-up and grade-up.
    /// </summary>
    readonly string[] caddy_name = { "STAGE_STORY_NAME_LYDIA", "STAGE_STORY_NAME_BRAD" };
    readonly string[] caddy_img = { "caddie_g01", "caddie_m03" };
    /// <summary>
    /// Stays MAX until the first Activate. OnBtn_Close and OnBtn_Ok pass it along unchanged.
    /// </summary>
    eEventNoti_Type m_type = eEventNoti_Type.MAX;

    public void Activate(eEventNoti_Type type, int achieve_idx)
    {
        if (m_SetFunc == null)
        {
            SetFuncs();
        }

        m_type = type;
        m_acheiev_idx = achieve_idx;
        // The type's integer value must lie in 0 to 6, the table's size. Any other value,
        // including MAX if it falls outside that range, throws IndexOutOfRangeException.
        m_SetFunc[(int)m_type]();

        gameObject.SetActive(true);
    }

    void SetFuncs()
    {
        // Built once and reused; later Activate calls skip this step.
        m_SetFunc = new SetFunc[7];
        m_SetFunc[0] = Set_Levelup;
        m_SetFunc[1] = Set_Gradeup;
        m_SetFunc[2] = Set_Achievement;
        m_SetFunc[3] = Set_Achievement;
        m_SetFunc[4] = Set_Achievement;
        m_SetFunc[5] = Set_Achievement;
        m_SetFunc[6] = Set_AllClear;
    }

    void Set_Achievement()
    {
        sprite_Caddy.spriteName = caddy_img[0];
        label_name.text = Localization.Get(caddy_name[0]);

        // Stays empty when the lookup returns null or the type is not one of the four achievement
        // kinds. In that case the description is formatted with an empty name.
        string mission_name = string.Empty;
        switch (m_type)
        {
            case eEventNoti_Type.Achieve_Daily:
                Global_GameMission daily_mission = Global_GameMissionTable.GetDMInfoFromMissionID(m_acheiev_idx);
                if (daily_mission != null)
                {
                    mission_name = Localization.Get(daily_mission.mission_name);
                }
                break;
            case eEventNoti_Type.Achieve_Weekly:
                Global_GameMission weekly_mission = Global_GameMissionTable.GetWMInfoFromMissionID(m_acheiev_idx);
                if (weekly_mission != null)
                {
                    mission_name = Localization.Get(weekly_mission.mission_name);
                }
                break;
            case eEventNoti_Type.Achieve_Progress:
                ProgressMissionBase progress_mission = ProgressMissionTable.GetPMInfoFromSeq(m_acheiev_idx);
                if (progress_mission != null)
                {
                    mission_name = Localization.Get(progress_mission.name);
                }
                break;
            case eEventNoti_Type.Achieve_PVP:
                Global_PVPMission pvp_mission = Global_PVPMissionTable.Get(m_acheiev_idx);
                if (pvp_mission != null)
                {
                    mission_name = Localization.Get(pvp_mission.content);
                }
                break;
        }

        label_desc.text = string.Format(Localization.Get("EVENTNOTIFY_ACHIEVE_DESC"), mission_name);
    }

    void Set_Levelup()
    {
        sprite_Caddy.spriteName = caddy_img[1];
        label_name.text = Localization.Get(caddy_name[1]);

        label_desc.text = string.Format(Localization.Get("EVENTNOTIFY_LEVEL_UP_DESC"), CommonDataCenter.GetLevel());
    }

    void Set_Gradeup()
    {
        sprite_Caddy.spriteName = caddy_img[1];
        label_name.text = Localization.Get(caddy_name[1]);

        // The nested braces only scope the locals. The grade is looked up in BattleGradeRange from
        // the current tournament prize money.
        UserInfo Myinfo = CommonDataCenter.m_userInfo;
        {
            GolfTournament TouramentInfo = Myinfo.golfTournament;
            {
                int prizeMoney = TouramentInfo.prizeMoney;
                GradeRangeItem grade = BattleGradeRange.GetGradeByPrizeMoney(prizeMoney);

                label_desc.text = string.Format(Localization.Get("EVENTNOTIFY_GRADE_UP_DESC"), Localization.Get(grade.gradeName), grade.gradeLevel);
            }
        }
    }

    void Set_AllClear()
    {
        sprite_Caddy.spriteName = caddy_img[0];
        label_name.text = Localization.Get(caddy_name[0]);

        // The theme comes from the THEME digit group of the stage game index, and the number shown
        // comes from its LICENSE group. If no theme matches, the method returns and label_desc
        // keeps its previous text.
        int theme_idx = GlobalStageModeData.transfer_gameidx(m_acheiev_idx, GlobalStageModeData.StageGameDigit.THEME);
        StageThemeInfo theme_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(theme_idx);
        if (theme_info == null)
            return;

        label_desc.text = string.Format(Localization.Get("EVENTNOTIFY_ALLCLEAR"), Localization.Get(theme_info.name_key), GlobalStageModeData.get_gameidx_number(m_acheiev_idx, GlobalStageModeData.StageGameDigit.LICENSE));
    }

    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Close leaves deactivation to Manager_EventNotify, unlike OK.
        Manager_EventNotify.Instance.OnMsg_Close(m_type);
    }

    public void OnBtn_Ok()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        Manager_EventNotify.Instance.OnMsg_OK(m_type);
        gameObject.SetActive(false);
    }


}
