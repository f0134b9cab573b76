/*
 * Builds the in-game user interface when the loader wakes. Each assigned prefab is turned into a
 * named panel on the UI camera through PanelManager. Nearly every panel is switched off right
 * after creation, so it waits hidden until something shows it by name. The mission info popup is
 * initialised before it is hidden, and the view mission popup is hidden through PanelManager
 * instead of by deactivating its object. Once all panels exist, a loading tip is shown and
 * GameManager gets the InGameUIGlobal component from the first panel created. GameManager is then
 * initialised into its INIT state, so that panel must be created before this last step.
 */
using UnityEngine;

public class
Loader_InGame : Loader
{
    /// <summary>
    /// Touched only at the end of Awake, where it receives the global UI component and is then
    /// initialised.
    /// </summary>
    public GameManager GameManager;

    // Popup Object
    public GameObject pfItemAlarmPanel;
    public GameObject pfItemPopupPanel;
    public GameObject pfGiftConfirmPopupPanel;
    public GameObject pfBlackPanel;

    public GameObject pfScoreBoard3Panel;
    public GameObject pfScoreBoard9Panel;
    public GameObject pfScoreBoardHelpPanel;
    public GameObject pfStageResult;
    public GameObject pfPVPResult;
    public GameObject pfPVPRewardPanel;
    public GameObject pfPVPOrderDraw;

    public GameObject pfPopupExitGame;
    public GameObject pfInGameUIGlobalPanel;
    public GameObject pfPopup_Item;
    public GameObject pfPopup_MissionInfo;
    public GameObject pfPopup_Loading;
    public GameObject pfPopup_Equip;
    public GameObject pfPopupViewMission;
    public GameObject pfPopupExitGameGlobal;
    public GameObject pfPopupAdvice;
    public GameObject pfPopupWind;
    public GameObject pfPopup_PVPProgress;
    public GameObject pfPopup_Feedback;
    public GameObject pfPopup_Cheat;
    public GameObject pfPopup_EventReward;

    /// <summary>
    /// Unlike the GameObject prefabs above, this is a UIPanel reference, and it is optional: Awake
    /// registers it only when it is assigned.
    /// </summary>
    public UIPanel pfPanel_LoadingBackground;
    public GameObject pfPanel_EditMiniMap;//에디트 미니맵

    /// <summary>
    /// Loader's Awake runs first, and then the panels are created one after another in this fixed
    /// order. The global panel is the only one left active, because GameManager takes its component
    /// at the end.
    /// </summary>
    private void Awake()
    {
        base.Awake();

        // UI는 게임 초기부터 생성.
        UIPanel globalPanel = PanelManager.CreatePanel(pfInGameUIGlobalPanel, "InGame_InGameUIGlobal", false, eCameraType.UI);

        // From here on, each panel is created with false as the third argument and the UI camera,
        // then deactivated at once if creation returned a panel. A null result is skipped with no
        // further action.
        UIPanel itemAlarmPanelScript = PanelManager.CreatePanel(pfItemAlarmPanel, "InGame_ItemAlarm", false, eCameraType.UI);
        if (itemAlarmPanelScript != null)
            itemAlarmPanelScript.gameObject.SetActive(false);

        UIPanel giftConfirmPopupPanel  = PanelManager.CreatePanel( pfGiftConfirmPopupPanel, "InGame_GiftConfirmPopup", false, eCameraType.UI );
        if( giftConfirmPopupPanel != null )
            giftConfirmPopupPanel.gameObject.SetActive( false );

        UIPanel blackScript = PanelManager.CreatePanel(pfBlackPanel, "InGame_Black", false, eCameraType.UI);
        if (blackScript != null)
            blackScript.gameObject.SetActive(false);

        UIPanel scoreBoardPanelScript = PanelManager.CreatePanel(pfScoreBoard3Panel, "InGame_Scoreboard3", false, eCameraType.UI);
        if (scoreBoardPanelScript != null)
            scoreBoardPanelScript.gameObject.SetActive(false);

        UIPanel scoreBoardPanel9Script = PanelManager.CreatePanel(pfScoreBoard9Panel, "InGame_Scoreboard9", false, eCameraType.UI);
        if (scoreBoardPanel9Script != null)
            scoreBoardPanel9Script.gameObject.SetActive(false);

        UIPanel scoreBoardHelpPanelScript = PanelManager.CreatePanel(pfScoreBoardHelpPanel, "InGame_Scoreboard_Help", false, eCameraType.UI);
        if (scoreBoardHelpPanelScript != null)
            scoreBoardHelpPanelScript.gameObject.SetActive(false);

        UIPanel resultPanelScript = PanelManager.CreatePanel(pfPVPResult, "InGameUI_PVPResult", false, eCameraType.UI);
        if (resultPanelScript != null)
            resultPanelScript.gameObject.SetActive(false);

        UIPanel stageResultPanelScript = PanelManager.CreatePanel(pfStageResult, "InGameUI_StageResult", false, eCameraType.UI);
        if (stageResultPanelScript != null)
            stageResultPanelScript.gameObject.SetActive(false);

        UIPanel PopupPVPRewardPanelScript = PanelManager.CreatePanel(pfPVPRewardPanel, "Popup_PvpReward", false, eCameraType.UI);
        if (PopupPVPRewardPanelScript != null)
            PopupPVPRewardPanelScript.gameObject.SetActive(false);

        UIPanel pvpOrderDrawScript = PanelManager.CreatePanel(pfPVPOrderDraw, "InGameUI_PVPOrderDraw", false, eCameraType.UI);
        if (pvpOrderDrawScript != null)
            pvpOrderDrawScript.gameObject.SetActive(false);

        UIPanel popupExitGamePanelScript = PanelManager.CreatePanel(pfPopupExitGame, "PopupExitGame", false, eCameraType.UI);
        if (popupExitGamePanelScript != null)
            popupExitGamePanelScript.gameObject.SetActive(false);
        else
        { }

        UIPanel item = PanelManager.CreatePanel(pfPopup_Item, "Popup_Item", false, eCameraType.UI);
        if (item != null)
            item.gameObject.SetActive(false);

        UIPanel panelPopup_MissionInfo = PanelManager.CreatePanel(pfPopup_MissionInfo, "Popup_MissionInfo", false, eCameraType.UI);
        if (panelPopup_MissionInfo != null)
        {
            // The component is taken and InitPopup is called while the object is still active, and
            // only afterwards is the panel hidden.
            InGameUI_Popup_MissionInfo pInGameUI_Popup_MissionInfo = panelPopup_MissionInfo.GetComponent<InGameUI_Popup_MissionInfo>();
            pInGameUI_Popup_MissionInfo.InitPopup();

            panelPopup_MissionInfo.gameObject.SetActive(false);
        }

        UIPanel popupLoadingPanel = PanelManager.CreatePanel(pfPopup_Loading, "Popup_Loading", false, eCameraType.UI);
        if (popupLoadingPanel != null)
        {
            // The loading popup is deactivated only when it carries InGame_Popup_Loading. A panel
            // without that component stays active.
            InGame_Popup_Loading ig_popup_loading = popupLoadingPanel.GetComponent<InGame_Popup_Loading>();
            if (ig_popup_loading != null)
            {
                popupLoadingPanel.gameObject.SetActive(false);
            }
        }

        UIPanel popupEquip = PanelManager.CreatePanel(pfPopup_Equip, "Popup_Equip", false, eCameraType.UI);
        if (popupEquip != null)
        {
            // The same rule as the loading popup applies here: without InGame_Popup_Equip, the
            // equip panel is left active.
            InGame_Popup_Equip ig_popup_equip = popupEquip.GetComponent<InGame_Popup_Equip>();
            if (ig_popup_equip != null)
            {
                popupEquip.gameObject.SetActive(false);
            }
        }

        UIPanel viewMissionPanelScript = PanelManager.CreatePanel(pfPopupViewMission, "Popup_ViewMission", false, eCameraType.UI);
        if (viewMissionPanelScript != null)
        {
            // This panel is hidden by name through ShowPanel with false instead of SetActive, so
            // any extra work ShowPanel does when hiding also happens here.
            PanelManager.ShowPanel("Popup_ViewMission", false);
        }

        // This is the only panel created with true as the third argument. Otherwise it is hidden
        // like the rest.
        UIPanel popupExitGlobal = PanelManager.CreatePanel(pfPopupExitGameGlobal, "InGame_Popup_ExitGame", true, eCameraType.UI);
        if (popupExitGlobal != null)
        {
            popupExitGlobal.gameObject.SetActive(false);
        }
        else
        { }

        UIPanel popupAdvice = PanelManager.CreatePanel(pfPopupAdvice, "InGame_Popup_Advice", false, eCameraType.UI);
        if (popupAdvice != null)
        {
            popupAdvice.gameObject.SetActive(false);
        }

        UIPanel popupWind = PanelManager.CreatePanel(pfPopupWind, "InGame_Popup_Wind", false, eCameraType.UI);
        if (popupWind != null)
        {
            popupWind.gameObject.SetActive(false);
        }

        UIPanel popupPVPPorgress = PanelManager.CreatePanel(pfPopup_PVPProgress, "InGame_PVPProgress", false, eCameraType.UI);
        if (popupPVPPorgress != null)
        {
            popupPVPPorgress.gameObject.SetActive(false);
        }

        UIPanel popupFeedback = PanelManager.CreatePanel(pfPopup_Feedback, "InGame_Feedback", false, eCameraType.UI);
        if (popupFeedback != null)
        {
            popupFeedback.gameObject.SetActive(false);
        }

        UIPanel popupCheat = PanelManager.CreatePanel(pfPopup_Cheat, "CheatWorld", false, eCameraType.UI);
        if (popupCheat != null)
        {
            popupCheat.gameObject.SetActive(false);
        }

        UIPanel eventRewardPopup = PanelManager.CreatePanel(pfPopup_EventReward, "Popup_EventReward", false, eCameraType.UI);
        if (eventRewardPopup != null)
        {
            eventRewardPopup.gameObject.SetActive(false);
        }

        // The background is handed to SetPanel under a fixed name instead of going through
        // CreatePanel, and only when a reference is assigned.
        if (pfPanel_LoadingBackground != null)
            PanelManager.SetPanel(pfPanel_LoadingBackground, "Panel_LoadingBackground");

        // The loading tip is requested only after every panel has been registered.
        LoadingPanelManager.ShowLoadingTip();

        // This uses the global panel from the start of Awake. Its InGameUIGlobal component is
        // assigned before Initialize runs.
        GameManager.InGameUI = globalPanel.GetComponent<InGameUIGlobal>();
        // This runs last, after every panel exists, and puts the game into its INIT state.
        GameManager.Initialize(InGameState.INIT, false);
    }
}
