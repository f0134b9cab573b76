/*
 * Drives one theme button on the global stage map. Set_HoleInfo decides from the stage table and
 * the player's stage data whether the theme is open or locked. Set_State turns that Stage_State
 * into which child objects, sprites and button settings are shown, and OnBtn_Stage reacts to taps
 * by the same state. For an open theme, check_map queues in map_down_list each ground map file
 * that is missing or has the wrong version, measured against map_num. Map_Download and
 * Map_Download_End move the item into the update view and back, and Update animates the gauge
 * while is_downloading is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class StageGlobal_HoleItem : MonoBehaviour
{
    /// <summary>
    /// Update and Update_Lock are only entered through Map_Download; Update_Lock marks a theme that
    /// stays unusable while the update view is up.
    /// </summary>
    private enum Stage_State
    {
        None = 0,
        Open,
        Lock,
        Update,
        Update_Lock,
    };

    public GameObject ob_Open;
    public GameObject ob_Lock;
    public GameObject ob_Update;
    public GameObject ob_VSMode;
    public UISprite sprite_HoleImg;
    public UILabel label_Name;
    public UILabel label_Progress;
    public UISprite sprite_star;
    public UISprite sprite_star2;
    public UISprite sprite_New;
    public UISprite sprite_Tuto;
    public GameObject start_EF;
    public UISprite sprite_mini;

    public GameObject Btn_Update;
    public UILabel label_Complete;
    public UILabel label_Percent;
    public UISprite sprite_Fill;
    public UISlider sprite_Gauge;

    public GameObject Effect_Map_Open;
    public GameObject Effect_Map_Open2;

    /// <summary>
    /// Set in Set_HoleInfo and used by OnBtn_Stage to open the theme, so taps are only valid after
    /// Set_HoleInfo has run.
    /// </summary>
    StageGlobal_Main parent;

    //정보.
    //level int / star int acqired whole
    //name string
    //img string

    int theme_idx;

    //리소스
    bool have_map;
    /// <summary>
    /// Count of distinct map indices over every step of the theme, written by get_theme_map_list;
    /// it is the denominator of the download percentage.
    /// </summary>
    int map_num;

    /// <summary>
    /// Both star counts start at -1 so Count_Star knows it has not run yet; after the first count
    /// they stay fixed for the life of the item.
    /// </summary>
    int whole_star = -1;
    int aquired_star = -1;
    /// <summary>
    /// Smallest conditionValue1 of any condition seen by check_condition, across all licences of
    /// the theme, whatever the condition type.
    /// </summary>
    int min_license = -1;

    bool is_downloading = false;
    Stage_State state = Stage_State.Lock;

    /// <summary>
    /// Theme index that is always shown as open and sends taps to the PVP scene instead of a theme
    /// popup.
    /// </summary>
    readonly int vs_index = 910000;
    readonly int tuto_index = 900000;
    /// <summary>
    /// Format string filled with a map's modelName to build the file path checked by check_map.
    /// </summary>
    readonly string map_addr = "resource/ground/{0}.hsd";

    /// <summary>
    /// Indices of maps still to fetch; its Count against map_num gives the progress, e.g. 4 maps
    /// with 1 left gives 1 - 1/4 = 0.75, shown as "75%".
    /// </summary>
    Queue<int> map_down_list = new Queue<int>();

    void Update()
    {
        if (is_downloading)
        {
            // Spins the fill sprite at half a turn per second, so it fills in two seconds and then
            // wraps back to empty.
            sprite_Fill.fillAmount += Time.deltaTime * 0.5f;

            if (sprite_Fill.fillAmount >= 1)
            {
                sprite_Fill.fillAmount = 0;
            }

            int count = map_down_list.Count;
            float percent = 1 - count / (float)map_num;

            label_Percent.text = (int)(percent * 100) + "%";
            sprite_Gauge.value = percent;
        }
    }

    /// <summary>
    /// info supplies the name key, position and licence conditions, while the images come from the
    /// global table's entry for the same index.
    /// </summary>
    public void Set_HoleInfo(Shared.StageThemeInfo info,StageGlobal_Main p)
    {
        parent = p;

        theme_idx = info.index;

        Shared.StageThemeInfo table_info = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetThemeInfo(theme_idx);

        // With no table entry the item returns before any state is applied, so the prefab's
        // default child objects stay as they are.
        if (table_info == null)
            return;
        sprite_HoleImg.spriteName = table_info.img;
        sprite_HoleImg.GetComponent<UIButton>().normalSprite = table_info.img;

        label_Name.text = Localization.Get(info.name_key);

        this.gameObject.transform.localPosition = new Vector3(info.posX, info.posY);

        bool status_open = false;

        // The theme opens if at least one licence has all of its conditions met; a licence with an
        // empty condition list counts as met.
        foreach (Shared.StageLicenceInfo li in info.licence.Values)
        {
            status_open |= check_condition(li.condition);
        }
        if (status_open)
        {
            // The map check only runs for open themes, so map_num and map_down_list stay empty for
            // locked or versus themes.
            have_map = check_map(table_info);

            state = Stage_State.Open;

            // The opening effect plays only while the shared new-theme flag is set and this
            // theme's lowest required licence equals the player's acquired licence, i.e. the theme
            // opened with the latest licence.
            if (StageGlobal_Main.is_new_theme_open && (min_license == CommonDataCenter.m_GlobalStageModeData.aquired_license))
            {
                StartCoroutine(Set_OpenEffect());
            }
        }
        else if (theme_idx == vs_index)
        {
            state = Stage_State.Open;
        }
        else
        {
            state = Stage_State.Lock;
        }

        // Set_State must run before the sprite swap below, since it reads state to pick visible
        // objects.
        Set_State();

        // Locked themes show the small image instead of the full one.
        if (state == Stage_State.Lock)
        {
            sprite_HoleImg.spriteName = table_info.img_mini;
            sprite_HoleImg.GetComponent<UIButton>().normalSprite = table_info.img_mini;
        }

        sprite_HoleImg.MakePixelPerfect();

        if (theme_idx == vs_index)
            return;

        // Builds the key of the theme's first step from the step-digit form of the theme index; a
        // theme without that step in the table is forced back to Lock even if its conditions
        // passed.
        int first_step_key = GlobalStageModeData.transfer_gameidx(theme_idx, GlobalStageModeData.StageGameDigit.STEP) + 1010;

        Shared.StageStepInfo ssi = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(first_step_key);

        if (ssi == null)
        {
            state = Stage_State.Lock;
            Set_State();
            return;
        }
    }

    void Set_State()
    {
        switch (state)
        {
            case Stage_State.Open:
                ob_Open.gameObject.SetActive(true);
                ob_Lock.gameObject.SetActive(false);
                ob_Update.gameObject.SetActive(false);
                // The versus badge is only shown on the versus theme.
                ob_VSMode.gameObject.SetActive(theme_idx == vs_index);
                // Star totals are computed lazily the first time the item is shown open.
                Count_Star();
                sprite_Tuto.gameObject.SetActive(theme_idx == tuto_index);
                sprite_HoleImg.GetComponent<UIButton>().defaultColor = Color.white;
                sprite_HoleImg.GetComponent<UIButton>().isEnabled = true;
                break;
            case Stage_State.Update:
                ob_Open.gameObject.SetActive(false);
                ob_Lock.gameObject.SetActive(false);
                ob_Update.gameObject.SetActive(true);
                // The download button is only offered when maps are still missing; otherwise the
                // finished label is shown.
                Btn_Update.gameObject.SetActive(!have_map);
                label_Complete.text = Localization.Get("STAGE_BUTTON_RESOURCE_DOWN_FINISH");
                label_Complete.gameObject.SetActive(have_map);

                if (have_map)
                {
                    sprite_Gauge.value = 100;
                    label_Percent.text = "100%";
                }
                else
                {
                    int count = map_down_list.Count;
                    float percent = 1 - count / (float)map_num;

                    sprite_Gauge.value = percent;
                    label_Percent.text = (int)(percent * 100) + "%";
                }

                ob_VSMode.gameObject.SetActive(false);
                sprite_HoleImg.GetComponent<UIButton>().defaultColor = Color.gray;
                break;
            case Stage_State.Lock:
            case Stage_State.Update_Lock:
                ob_Open.gameObject.SetActive(false);
                ob_Lock.gameObject.SetActive(state == Stage_State.Lock);
                ob_Update.gameObject.SetActive(false);
                ob_VSMode.gameObject.SetActive(false);
                // Update_Lock disables the button and hides the lock icon, while plain Lock keeps
                // the button tappable so the theme popup can still be shown.
                sprite_HoleImg.GetComponent<UIButton>().isEnabled = (state == Stage_State.Lock);
                break;
        }
    }

    void Count_Star()
    {
        // Early return once counted, so repeated Set_State calls don't redo the table walk.
        if (aquired_star >= 0)
        {
            return;
        }

        whole_star = 0;
        aquired_star = 0;

        // Acquired stars come from the player's saved progress and total stars from the static
        // table, so both sources must have the theme.
        Global_StageTheme tinfo = CommonDataCenter.m_GlobalStageModeData.get_theme_info(theme_idx);
        Shared.StageThemeInfo sinfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetThemeInfo(theme_idx);

        if (tinfo == null || sinfo == null)
        {
            return;
        }

        //획득한 별 갯수 계산
        foreach (Global_StageLicence li in tinfo.licences.Values)
        {
            foreach (Global_StageStep st in li.steps.Values)
            {
                int mission_num = st.missions.Count;

                for (int i = 0; i < mission_num; ++i)
                {
                    if (st.missions[i].isClear)
                    {
                        // Each cleared mission adds its own star value, not just one.
                        aquired_star += st.missions[i].star;
                    }
                }
            }
        }

        //전체 별 갯수 계산
        foreach (Shared.StageLicenceInfo li in sinfo.licence.Values)
        {
            foreach (Shared.StageStepInfo st in li.step.Values)
            {
                int mission_num = st.mission.Count;

                for (int i = 0; i < mission_num; ++i)
                {
                    // A mission's level is what is summed as its maximum stars.
                    whole_star += st.mission[i].level;
                }
            }
        }

        // Star sprites and progress label are hidden until at least one star is earned.
        sprite_star.gameObject.SetActive(aquired_star > 0);
        sprite_star2.gameObject.SetActive(aquired_star > 0);
        label_Progress.gameObject.SetActive(aquired_star > 0);

        // The bracketed hex codes colour the acquired count yellow and the rest white, e.g.
        // "[ffff00]12[ffffff] / 30".
        label_Progress.text = "[ffff00]" + aquired_star + "[ffffff] / " + whole_star;

        sprite_star2.fillAmount = aquired_star / (float)whole_star;

        // A full gauge turns on the completion effect once; a missing effect object is tolerated.
        if (sprite_star2.fillAmount == 1 && start_EF != null)
        {
            if (start_EF.activeSelf == false)
                start_EF.SetActive(true);
        }
    }

    //상위 라이센스로 조건에 도달하면 참.
    bool check_condition(List<Shared.StageAdmissionCondition> cond)
    {
        // Starts true so an empty list allows entry; each condition can only clear it, never set
        // it back.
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
                    // Passes when the player's acquired licence is at least the required value.
                    can_go &= (CommonDataCenter.m_GlobalStageModeData.aquired_license >= condition.conditionValue1);
                    break;
                case eStageCondition.STEP_CLEAR:
                    Global_StageStep required_step = CommonDataCenter.m_GlobalStageModeData.get_step_info(condition.conditionValue1);
                    // A step the player has no data for counts as not cleared.
                    can_go &= (required_step != null && required_step.isClear);
                    break;
                case eStageCondition.UPDATE_EXPECTED:
                    // This condition always blocks the theme.
                    can_go = false;
                    break;
            }
        }

        return can_go;
    }

    //리소스 체크
    bool check_map(Shared.StageThemeInfo theme_info)
    {
        //맵 구성
        List<int> map_list = get_theme_map_list(theme_info.licence);

        //맵 리스트 돌면서 맵 체크.
        for (int i = 0; i < map_list.Count; ++i)
        {
            int index = map_list[i];
            Shared.GlobalMapInfo map_info = Shared.Global_MapTable.GetGlobalMapInfo(index);

            // Map indices missing from the map table are skipped and never counted as missing.
            if (map_info == null)
            {
                continue;
            }

            //맵 체크.
            byte[] data = null;
            // A map is queued if its file can't be loaded or its bytes fail the Ground resource
            // version check.
            if (!DataManager.LoadFile(string.Format(map_addr, map_info.modelName), out data, false))
            {
                map_down_list.Enqueue(index);
            }
            else if (!ResourceManager.IsVersionMatched(data, map_info.modelName, eResourceGroup.Ground, false))
            {
                map_down_list.Enqueue(index);
            }
        }

        // True only when nothing was queued; the queue is not cleared here, so it accumulates over
        // calls.
        return map_down_list.Count == 0;
    }

    //맵 리스트 가져오기
    List<int> get_theme_map_list(Dictionary<int, Shared.StageLicenceInfo> licences)
    {
        // Collects each map index once, in first-seen order, even when several steps share a map.
        List<int> res = new List<int>();

        foreach (Shared.StageLicenceInfo li in licences.Values)
        {
            foreach (Shared.StageStepInfo st in li.step.Values)
            {
                for (int map_idx = 0; map_idx < st.map.Count; ++map_idx)
                {
                    int idx = st.map[map_idx];

                    if (!res.Contains(idx))
                    {
                        res.Add(idx);
                    }
                }
            }
        }

        map_num = res.Count;
        return res;
    }

    //시작하기전! 필요한 맵 설정.
    //다운로드가 끝난 이후 열기.
    public void Map_Download()
    {
        //vs 모드일때는 락
        if (theme_idx == vs_index || state == Stage_State.Lock)
        {
            state = Stage_State.Update_Lock;
        }
        else
        {
            state = Stage_State.Update;
        }

        Set_State();
    }

    public void Map_Download_End()
    {
        // Anything except a non-versus Update_Lock ends in Open, so a theme entered as Update
        // returns to Open and a locked one returns to Lock.
        if (state != Stage_State.Update_Lock || theme_idx == vs_index)
        {
            state = Stage_State.Open;
        }
        else if (state == Stage_State.Update_Lock)
        {
            state = Stage_State.Lock;
        }

        Set_State();
    }

    public void OnBtn_Stage()
    {
        SoundManager.PlayEffectSound(eEffectSound.SHOW_THEME_POPUP, 0);

        // The versus theme changes scene before the download check, so it is reachable even during
        // a download.
        if (theme_idx == vs_index)
        {
            SceneChanger.instance.LoadLevelAndPushStack("Scene_PVPMainGlobal");
            return;
        }

        // Any tap during a download only shows the downloading notice.
        if (is_downloading)
        {
            PopupManager.ViewPopup1(Localization.Get("STAGE_BUTTON_RESOURCE_DOWNLOADING"),null, PopupColorType.Blue,false);
            return;
        }

        switch (state)
        {
            case Stage_State.Open:
                parent.Show_Theme(theme_idx);
                break;
            case Stage_State.Update:
                if (have_map)
                {
                    PopupManager.ViewPopup1(Localization.Get("STAGE_BUTTON_RESOURCE_ALREADY_DOWN"), null, PopupColorType.Blue, false);
                    return;
                }
                // The popup text is formatted with 2.3 times the number of queued maps; confirming
                // calls Process_Map_Download.
                PopupManager.ViewPopup2(string.Format(Localization.Get("STAGE_BUTTON_RESOURCE_DOWN_INFO"), 2.3f * map_down_list.Count),
                    Process_Map_Download, null, PopupColorType.Yellow);
                break;
            // Locked themes still open the theme view, just like open ones; Update_Lock taps do
            // nothing.
            case Stage_State.Lock:
                parent.Show_Theme(theme_idx);
                break;
        }
    }

    public void Process_Map_Download()
    {
    }

    /// <summary>
    /// Run as a coroutine from Set_HoleInfo; it turns on both effects, waits two seconds, then
    /// clears the shared flag so no other item replays the effect.
    /// </summary>
    public IEnumerator Set_OpenEffect()
    {
        Effect_Map_Open.gameObject.SetActive(true);
        Effect_Map_Open2.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        StageGlobal_Main.is_new_theme_open = false;
    }

    public int Theme_Idx()
    {
        return theme_idx;
    }
}
