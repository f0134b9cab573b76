/*
 * Drives one licence button on the global stage map, placed and named from a theme entry and one
 * of its licences. Set_HoleInfo checks the licence's admission conditions to pick Open, Lock or
 * Invisible, chooses the difficulty or event badge, and Set_State shows the matching child
 * objects. Count_Star shows the share of cleared missions as a percentage. CheckOpenEffect decides
 * whether the unlock animation is still owed: Set_HoleInfo then shows the small image, and
 * ShowOpenEffect runs Set_OpenEffect to play the effects and swap to the licence image.
 * Set_HoleInfo must run first, since the other methods read the state, indices and licence info it
 * stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class StageGlobal_HoleItemNew : MonoBehaviour
{
    public enum Stage_State
    {
        None = 0,
        Open,
        Lock,
        /// <summary>
        /// Invisible hides the hole and leaves only the cloud, for locked licences whose show_type
        /// is 0.
        /// </summary>
        Invisible,
    };

    public GameObject ob_Open;
    public GameObject ob_Lock;
    public GameObject ob_Cloud;
    public UISprite sprite_HoleImg;
    public UILabel label_Name;
    public UILabel label_Progress;
    public UISprite sprite_stargauge;
    public UISprite sprite_New;
    public UISprite sprite_desc;
    public UISprite sprite_now;
    public TweenPosition tween_position;
    public GameObject start_EF;

    public GameObject Effect_Map_Open;
    public GameObject Effect_Map_Open2;

    StageGlobal_Main parent;

    //정보.
    //level int / star int acqired whole
    //name string
    //img string

    int theme_idx;
    int license_idx;
    /// <summary>
    /// Result of the admission check in Set_HoleInfo; CheckOpenEffect also reads it, so that check
    /// must run first.
    /// </summary>
    bool can_enter;

    //리소스
    bool have_map;
    int map_num;

    bool is_downloading = false;

    /// <summary>
    /// Kept so ShowOpenEffect can recheck the licence's conditions later; null until Set_HoleInfo
    /// runs, which ShowOpenEffect guards against.
    /// </summary>
    Shared.StageLicenceInfo m_license_info = null;

    int whole_star = -1;
    int aquired_star = -1;
    int min_license = -1;
    Stage_State state = Stage_State.Lock;

    readonly int tuto_index = 900000;
    /// <summary>
    /// Badge sprites chosen by the licence's difficulty, so difficulty must be 0 to 3.
    /// </summary>
    readonly string[] desc_name = {"level_01", "level_02", "level_03", "level_04"};
    readonly string map_addr = "resource/ground/{0}.hsd";

    Queue<int> map_down_list = new Queue<int>();

    /// <summary>
    /// The two sprites Set_OpenEffect swaps between: the theme's small image during the effect and
    /// the licence image after it.
    /// </summary>
    string spriteName_Mini = string.Empty;
    string spriteName_Hole = string.Empty;

    public void Set_HoleInfo(Shared.StageThemeInfo t_info, Shared.StageLicenceInfo l_info, StageGlobal_Main p)
    {
        parent = p;
        theme_idx = t_info.index;
        license_idx = l_info.index;
        m_license_info = l_info;
        spriteName_Hole = l_info.license_img;
        spriteName_Mini = t_info.img_mini;

        SetHoleSprite(l_info.license_img);

        // Label is the localized theme name followed by the licence-digit number taken from the
        // licence index.
        label_Name.text = String.Format("{0} {1}", Localization.Get(t_info.name_key), GlobalStageModeData.get_gameidx_number(l_info.index, GlobalStageModeData.StageGameDigit.LICENSE));
        
        this.gameObject.transform.localPosition = new Vector3(l_info.pos_x, l_info.pos_y);

        can_enter = check_condition(l_info.condition);

        if (can_enter)
        {
            state = Stage_State.Open;

            // Any stage-clear event tied to this licence replaces the difficulty badge with the
            // event icon and enables its tween.
            List<EventInfoStageClear> eventInfoStageClearList = CommonDataCenter.FindStageEventByLicenseIndex(l_info.index);

            bool isEvent = false;

            if (eventInfoStageClearList.Count > 0)
            {
                isEvent = true;
            }

            if (isEvent)
            {
                sprite_desc.spriteName = "event_icon";
                tween_position.enabled = true;
            }
            else
            {
                sprite_desc.spriteName = desc_name[l_info.difficulty];
                tween_position.enabled = false;
            }

            sprite_desc.MakePixelPerfect();
            // The badge is moved to the licence's own offset after MakePixelPerfect resizes it.
            sprite_desc.transform.localPosition = new Vector3(l_info.diff_x, l_info.diff_y);
        }
        else
        {
            // A locked licence with show_type 0 is hidden under the cloud; any other value shows
            // it as locked.
            state = l_info.show_type == 0 ? Stage_State.Invisible : Stage_State.Lock;
        }

        Set_State();
        bool checkOpenEffect = CheckOpenEffect(m_license_info.condition);

        // Locked licences, and open ones whose unlock effect is still owed, show the theme's small
        // image; Set_OpenEffect later switches to the licence image.
        if (state == Stage_State.Lock || (state == Stage_State.Open && checkOpenEffect))
        {
            SetHoleSprite(t_info.img_mini);
        }

        sprite_HoleImg.MakePixelPerfect();
    }

    private void SetHoleSprite(string spriteName)
    {
        sprite_HoleImg.spriteName = spriteName;
        sprite_HoleImg.GetComponent<UIButton>().normalSprite = spriteName;
        sprite_HoleImg.MakePixelPerfect();
    }

    void Set_State()
    {
        switch (state)
        {
            case Stage_State.Open:
                ob_Open.gameObject.SetActive(true);
                ob_Lock.gameObject.SetActive(false);
                ob_Cloud.gameObject.SetActive(false);
                Count_Star();
                sprite_HoleImg.gameObject.SetActive(true);
                sprite_HoleImg.GetComponent<UIButton>().defaultColor = Color.white;
                sprite_HoleImg.GetComponent<UIButton>().isEnabled = true;
                // Open state is the only one that turns the collider on, so only open licences
                // receive taps.
                sprite_HoleImg.GetComponent<BoxCollider>().enabled = true;
                break;
            case Stage_State.Lock:
                ob_Open.gameObject.SetActive(false);
                ob_Lock.gameObject.SetActive(true);
                ob_Cloud.gameObject.SetActive(true);
                sprite_HoleImg.gameObject.SetActive(true);
                // The button stays enabled in Lock, but with its collider off it gets no taps.
                sprite_HoleImg.GetComponent<UIButton>().isEnabled = true;
                sprite_HoleImg.GetComponent<BoxCollider>().enabled = false;
                break;
            case Stage_State.Invisible:
                ob_Open.gameObject.SetActive(false);
                ob_Lock.gameObject.SetActive(false);
                ob_Cloud.gameObject.SetActive(true);
                // Invisible state hides the whole hole sprite object, leaving the cloud in its
                // place.
                sprite_HoleImg.gameObject.SetActive(false);
                break;
        }
    }

    void Count_Star()
    {
        // Counted once; later Set_State calls reuse the first result.
        if (aquired_star >= 0 )
        {
            return;
        }

        whole_star = 0;
        aquired_star = 0;

        Global_StageLicence linfo = CommonDataCenter.m_GlobalStageModeData.get_license_info(license_idx);
        Shared.StageLicenceInfo sinfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetLicenceInfo(license_idx);

        if (linfo == null || sinfo == null)
        {
            // Without saved or table data for the licence the gauge shows 0% instead of counting.
            label_Progress.text = "0%";
            sprite_stargauge.fillAmount = 0;
            return;
        }

        foreach (Global_StageStep st in linfo.steps.Values)
        {
            int mission_num = st.missions.Count;

            for (int i = 0; i < mission_num; ++i)
            {
                if (st.missions[i].isClear)
                {
                    // Each cleared mission counts as one, whatever its star value.
                    ++aquired_star;
                }
            }
        }
        foreach (Shared.StageStepInfo st in sinfo.step.Values)
        {
            int mission_num = st.mission.Count;
            for (int i = 0; i < mission_num; ++i)
            {
                ++whole_star;
            }
        }

        // Percentage is truncated, e.g. 3 of 8 missions gives 37% and a fill of 0.375.
        label_Progress.text = string.Format("{0}%", (int)(aquired_star / (float)whole_star * 100));
        sprite_stargauge.fillAmount = aquired_star / (float)whole_star;

        if (sprite_stargauge.fillAmount == 1 && start_EF != null)
        {
            if (start_EF.activeSelf == false)
                start_EF.SetActive(true);
        }
    }

    bool check_condition(List<Shared.StageAdmissionCondition> cond)
    {
        // Same rule as entry checking elsewhere: every condition must pass, and an empty list
        // passes.
        bool can_go = true;

        for (int j = 0; j < cond.Count; ++j)
        {
            Shared.StageAdmissionCondition condition = cond[j];

            if (min_license < 0 || min_license > condition.conditionValue1)
            {
                min_license = condition.conditionValue1;
            }

            switch (condition.condition)
            {
                case eStageCondition.HAVE_LICENCE:
                    can_go &= (CommonDataCenter.m_GlobalStageModeData.aquired_license >= condition.conditionValue1);
                    break;
                case eStageCondition.STEP_CLEAR:
                    Global_StageStep required_step = CommonDataCenter.m_GlobalStageModeData.get_step_info(condition.conditionValue1);
                    // A required step with no player data counts as not cleared.
                    can_go &= (required_step != null && required_step.isClear);
                    break;
                case eStageCondition.UPDATE_EXPECTED:
                    can_go = false;
                    break;
            }
        }

        return can_go;
    }

    public void ShowOpenEffect()
    {
        if (m_license_info == null)
        {
            return;
        }

        bool checkOpenEffect = CheckOpenEffect(m_license_info.condition);

        if (checkOpenEffect)
        {
            StartCoroutine(Set_OpenEffect());
        }
    }

    //오픈 연출 조건 체크
    bool CheckOpenEffect(List<Shared.StageAdmissionCondition> cond)
    {
        // True only if every condition passes; an empty list means the effect is owed.
        bool can_go = true;

        for (int j = 0; j < cond.Count; ++j)
        {
            Shared.StageAdmissionCondition condition = cond[j];

            if (min_license < 0 || min_license > condition.conditionValue1)
            {
                min_license = condition.conditionValue1;
            }

            switch (condition.condition)
            {
                case eStageCondition.HAVE_LICENCE:      // 라이센스 보유

                    // Licences gated by a licence requirement never play the unlock effect.
                    can_go = false;
                    break;

                case eStageCondition.STEP_CLEAR:        // 스테이지 클리어

                    // 클리어 하기 전까지는 체크 하지 않는다.
                    if (can_enter == false)
                    {
                        can_go = false;
                        break;
                    }

                    Global_StageLicence licenseInfo = CommonDataCenter.m_GlobalStageModeData.get_license_info(license_idx);
                    bool isSelectOne = licenseInfo == null;  // 이 조건은 라이센스 선택을 하지 않았을때 연출이 나오게 하기 위한 것이다.

                    Global_StageStep stepinfo = CommonDataCenter.m_GlobalStageModeData.get_step_info(condition.conditionValue1);
                    bool isClearStage = stepinfo != null && stepinfo.isClear; // 이 조건은 1-1 스테이지를 최초로 클리어한 이후에만 연출이 나오게 하기 위한것이다.

                    // The effect is owed only while the player has no data for this licence yet
                    // and the required step is cleared.
                    can_go &= isClearStage && isSelectOne;
                    break;

                case eStageCondition.UPDATE_EXPECTED:

                    can_go = false;
                    break;
            }
        }

        return can_go;
    }

    public void OnBtn_Stage()
    {
        SoundManager.PlayEffectSound(eEffectSound.SHOW_THEME_POPUP, 0);

        // Any tap during a download only shows the downloading notice.
        if (is_downloading)
        {
            PopupManager.ViewPopup1(Localization.Get("STAGE_BUTTON_RESOURCE_DOWNLOADING"), null, PopupColorType.Blue, false);
            return;
        }

        switch (state)
        {
            case Stage_State.Open:
                // Opens the view by licence index rather than theme index, since each item stands
                // for one licence.
                parent.Show_Theme(license_idx);
                break;
            // Locked and invisible licences ignore taps.
            case Stage_State.Lock:
            case Stage_State.Invisible:
                break;
        }
    }

    public IEnumerator Set_OpenEffect()
    {
        // Starts from the small image so the effect reveals the licence image after two seconds.
        SetHoleSprite(spriteName_Mini);

        // Effects are deactivated before being activated, so a repeat call starts them again from
        // an inactive state.
        Effect_Map_Open.gameObject.SetActive(false);
        Effect_Map_Open2.gameObject.SetActive(false);
        Effect_Map_Open.gameObject.SetActive(true);
        Effect_Map_Open2.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        SetHoleSprite(spriteName_Hole);

        // Clears the shared flag once the reveal finishes.
        StageGlobal_Main.is_new_theme_open = false;
    }

    public void Set_NowLicense()
    {
        // Only turns the current-licence marker on; nothing here turns it off.
        sprite_now.gameObject.SetActive(true);
    }

    public int Theme_Idx()
    {
        return theme_idx;
    }

    public bool Can_Enter()
    {
        return can_enter;
    }

    public Stage_State Get_State()
    {
        return state;
    }
}
