/*
 * Fills a loading popup with the details of the hole about to be played: theme icon and name, a
 * heading, hole number, par, a difficulty label, course distance, and course and green difficulty
 * labels. Activate shows the object and then runs Init, which reads shared state from
 * CommonDataCenter and the stage tables and takes one of two branches by the global game mode. In
 * stage mode the heading comes from the step index and the difficulty label from the licence
 * difficulty. In PVP mode the heading depends on the battle type and total hole count, and that
 * label shows a random-wind text. Any other mode leaves every label as it was.
 */
using UnityEngine;
using Shared;

public class InGame_Popup_Loading : MonoBehaviour {

    // UI
    public UISprite Sprite_Icon;
    public UILabel Label_ThemeName;

    public UILabel Label_Name;
    public UILabel Label_Hole;
    public UILabel Label_Par;
    public UILabel Label_Wind;

    public UILabel Label_Course_m;
    public UILabel Label_Course_diff;

    public UILabel Label_Green_diff;

    /// <summary>
    /// Shared palette for the difficulty switches in Init: blue for easy, green for normal, red for
    /// hard, so a given difficulty gets the same colour on every label that sets one.
    /// </summary>
    readonly Color blue = new Color(0.19921875f, 0.70703125f, 0.89453125f);
    readonly Color green = new Color(0.62890625f, 0.86328125f, 0.1328125f);
    readonly Color red = new Color(1f, 0.2578125f, 0.2578125f);


    /// <summary>
    /// The object is made active before Init runs, and the labels are rewritten on each call.
    /// </summary>
    public void Activate() {
        this.gameObject.SetActive(true);
        Init();
    }

    /// <summary>
    /// Hiding does not clear the labels; they keep their text until the next Activate.
    /// </summary>
    public void Deactivate() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// All data is read at call time, so the shared stage or PVP state and the provider's current
    /// map must already be set before Activate is called.
    /// </summary>
    private void Init() {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            // Theme, licence and step rows are looked up by the indices stored in the global stage
            // mode data.
            StageThemeInfo info = Global_StageTable.Instance.GetThemeInfo(CommonDataCenter.m_GlobalStageModeData.theme_idx);

            StageLicenceInfo licenceInfo = Global_StageTable.Instance.GetLicenceInfo(CommonDataCenter.m_GlobalStageModeData.license_idx);
            StageStepInfo stepInfo = Global_StageTable.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

            // A missing theme or step returns before anything has been written, so every label
            // keeps its text from the previous showing.
            if (info == null)
            {
                return;
            }
            if (stepInfo == null)
            {
                return;
            }

            // Icon Sprite
            if (info != null)
            {
                Sprite_Icon.spriteName = info.themeIcon;
                Sprite_Icon.MakePixelPerfect();
                // MakePixelPerfect sizes the sprite to its source, and the scale then draws it at
                // 56% of that size.
                Sprite_Icon.transform.localScale = Vector3.one * 0.56f;
            }
            

            Label_ThemeName.text = Localization.Get(info.name_key);

            // The heading is the step-name text followed by the number get_gameidx_number derives
            // from step_idx for the STEP digit.
            Label_Name.text = Localization.Get("INGAME_LOADING_POPUP_NAME_STEP")
                                + GlobalStageModeData.get_gameidx_number(CommonDataCenter.m_GlobalStageModeData.step_idx,GlobalStageModeData.StageGameDigit.STEP);

            // maplist_idx is zero-based, so index 0 is shown as hole 1.
            Label_Hole.text = Localization.Get("INGAME_LOADING_POPUP_HOLE") + (CommonDataCenter.m_GlobalStageModeData.maplist_idx + 1);

            Label_Par.text = Localization.Get("INGAME_LOADING_POPUP_PAR") + CommonDataCenter.Provider.CurrentMapInfo().par;


            // Licence difficulties 0 and 1 both show as easy. Any other value matches no case and
            // leaves the label's text and colour from the last time they were set.
            switch (licenceInfo.difficulty)
            {
                case 0:
                case 1:
                    Label_Wind.text = Localization.Get("INGAME_LOADING_POPUP_EASY");
                    Label_Wind.color = blue;
                    break;

                case 2:
                    Label_Wind.text = Localization.Get("INGAME_LOADING_POPUP_NORMAL");
                    Label_Wind.color = green;
                    break;

                case 3:
                    Label_Wind.text = Localization.Get("INGAME_LOADING_POPUP_HARD");
                    Label_Wind.color = red;
                    break;
            }

            GlobalMapInfo mapInfo = CommonDataCenter.Provider.CurrentMapInfo();
            PlayerPrefs.GetString("DistanceUnit", "m");

            // The distance is followed by the text of distanceU; a distance of 350 with a unit
            // that prints as m shows as 350m.
            Label_Course_m.text = mapInfo.distance + CommonDataCenter.distanceU.ToString();

            // Values outside EASY, NORMAL and HARD match no case and leave this label unchanged.
            switch (mapInfo.fieldLevel)
            {
                case eFieldLevel.EASY:
                    Label_Course_diff.text = Localization.Get("INGAME_LOADING_POPUP_EASY");
                    Label_Course_diff.color = blue;
                    break;

                case eFieldLevel.NORMAL:
                    Label_Course_diff.text = Localization.Get("INGAME_LOADING_POPUP_NORMAL");
                    Label_Course_diff.color = green;
                    break;

                case eFieldLevel.HARD:
                    Label_Course_diff.text = Localization.Get("INGAME_LOADING_POPUP_HARD");
                    Label_Course_diff.color = red;
                    break;
            }

            // The green label reads descPvpGreenLv in stage mode too, with the same keys and
            // colours as the course label.
            switch (mapInfo.descPvpGreenLv)
            {
                case eGreenLevel.EASY:
                    Label_Green_diff.text = Localization.Get("INGAME_LOADING_POPUP_EASY");
                    Label_Green_diff.color = blue;
                    break;

                case eGreenLevel.NORMAL:
                    Label_Green_diff.text = Localization.Get("INGAME_LOADING_POPUP_NORMAL");
                    Label_Green_diff.color = green;
                    break;

                case eGreenLevel.HARD:
                    Label_Green_diff.text = Localization.Get("INGAME_LOADING_POPUP_HARD");
                    Label_Green_diff.color = red;
                    break;
            }
        } //end of if mode stage
        
        else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
        {

            // PVP reads the map through m_GameDataProvider. A missing map or theme returns before
            // any label is written.
            GlobalMapInfo mapInfo = CommonDataCenter.m_GameDataProvider.CurrentMapInfo();
            if (mapInfo == null)
            {
                return;
            }

            StageThemeInfo info = Global_StageTable.Instance.GetThemeInfo(mapInfo.themeCode);

            // Icon Sprite
            if (info != null)
            {
                Sprite_Icon.spriteName = info.themeIcon;
                Sprite_Icon.MakePixelPerfect();
                Sprite_Icon.transform.localScale = Vector3.one * 0.56f;
            }
            else
            {
                return;
            }

            Label_ThemeName.text = Localization.Get(info.name_key);

            // Social battles get one fixed heading. Otherwise the heading follows the total hole
            // count, and a count other than 3 or 9 keeps the previous heading text.
            if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
            {

                Label_Name.text = Localization.Get("INGAME_LOADING_POPUP_NAME_PVP_F");
            }
            else
            {
                
                switch ((int)CommonDataCenter.m_TotalHoleCount)
                {
                    case 3:
                        Label_Name.text = Localization.Get("INGAME_LOADING_POPUP_NAME_PVP_3");
                        break;
                    case 9:
                        Label_Name.text = Localization.Get("INGAME_LOADING_POPUP_NAME_PVP_9");
                        break;
                    default:
                        break;
                }
                
            }

            // CurrentHoleOrder is shown as it stands, while stage mode adds one to a zero-based
            // index.
            Label_Hole.text = Localization.Get("INGAME_LOADING_POPUP_HOLE")
                + CommonDataCenter.Provider.CurrentHoleOrder;

            Label_Par.text = Localization.Get("INGAME_LOADING_POPUP_PAR") + mapInfo.par;



            // In PVP this label shows the random text instead of a difficulty. Its colour is not
            // set here, so it stays as last assigned.
            Label_Wind.text = Localization.Get("INGAME_LOADING_POPUP_RANDOM");

            PlayerPrefs.GetString("DistanceUnit", "m");

            Label_Course_m.text = mapInfo.distance + CommonDataCenter.distanceU.ToString();

            // Same mapping as in the stage branch.
            switch (mapInfo.fieldLevel)
            {
                case eFieldLevel.EASY:
                    Label_Course_diff.text = Localization.Get("INGAME_LOADING_POPUP_EASY");
                    Label_Course_diff.color = blue;
                    break;

                case eFieldLevel.NORMAL:
                    Label_Course_diff.text = Localization.Get("INGAME_LOADING_POPUP_NORMAL");
                    Label_Course_diff.color = green;
                    break;

                case eFieldLevel.HARD:
                    Label_Course_diff.text = Localization.Get("INGAME_LOADING_POPUP_HARD");
                    Label_Course_diff.color = red;
                    break;
            }

            switch (mapInfo.descPvpGreenLv)
            {
                case eGreenLevel.EASY:
                    Label_Green_diff.text = Localization.Get("INGAME_LOADING_POPUP_EASY");
                    Label_Green_diff.color = blue;
                    break;

                case eGreenLevel.NORMAL:
                    Label_Green_diff.text = Localization.Get("INGAME_LOADING_POPUP_NORMAL");
                    Label_Green_diff.color = green;
                    break;

                case eGreenLevel.HARD:
                    Label_Green_diff.text = Localization.Get("INGAME_LOADING_POPUP_HARD");
                    Label_Green_diff.color = red;
                    break;
            }

        }//end of if mode Battle

    }//end of function
}
