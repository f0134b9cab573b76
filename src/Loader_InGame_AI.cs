/*
 * Builds the in-game UI when the loader wakes. After the base loader's Awake, it creates each
 * assigned panel prefab through PanelManager under a fixed name and hides nearly all of them at
 * once. Only then does it give the global UI component to the game manager and start the game in
 * the INIT state. The names passed to CreatePanel are the keys later used with PanelManager, as
 * GetPanel("InGame_Popup_Wind") in the wind gauge shows, so renaming one here breaks those
 * lookups.
 */
using UnityEngine;
using Shared;


public class Loader_InGame_AI : Loader
{
	/// <summary>
	/// Receives the global UI component and the INIT call at the end of Awake.
	/// </summary>
	public GameManager_AI		GameManager_AI;
	/// <summary>
	/// Each prefab field is passed to PanelManager.CreatePanel in Awake, and each result except the
	/// global panel's is null-checked before use.
	/// </summary>
	public GameObject		pfInGameUIPanel;
	public GameObject		pfItemAlarmPanel;
	public GameObject		pfItemPopupPanel;
	public GameObject		pfScoreMidPanel;
	public GameObject		pfStageScoreMidPanel;
	public GameObject		pfStageScoreTotalPanel;
	public GameObject		pfLevelUpPanel;
	public GameObject		pfGiftBoxPopupPanel;
	public GameObject		pfGiftConfirmPopupPanel;
	public GameObject		pfBlackPanel;

	public GameObject		pfPVPScoreboardPanel;
	public GameObject		pfScoreBoard3Panel;
	public GameObject		pfScoreBoard9Panel;
	
	public GameObject		pfStageResult;
	public GameObject		pfPVPResult;
	
	public GameObject		pfPVPRewardPanel;
	
	public GameObject		pfPVPOrderDraw;
	
	public GameObject		pfPVPChatPanel;
	
	public GameObject		pfPopupHoleInfo;
	
	public GameObject		pfPopupExitGame;
	
	public GameObject		pfPopupEmoticonChat;
	public GameObject		pfPopupStoryLine;
	public GameObject		pfInGameUIGlobalPanel;
	
	public GameObject		pfPopup_Item;
	public GameObject		pfPopup_MissionInfo;

	public GameObject		pfPopup_Loading;
	
	public GameObject		pfPopup_Equip;
	
	public GameObject		pfPopupViewMission;
	
	public GameObject		pfPopupExitGameGlobal;

	public GameObject		pfPopupAdvice;

	public GameObject		pfPopupWind;

	public GameObject		pfPopup_PVPProgress;

	public GameObject		pfPopup_Feedback;

	public GameObject		pfPopup_Cheat;
	
	/// <summary>
	/// Unlike the prefabs, this is an existing panel; when assigned, it is registered under a name
	/// with SetPanel rather than created.
	/// </summary>
	public UIPanel			pfPanel_LoadingBackground = null;




	
	void	Awake()
	{
		// The base Loader's Awake runs before any panel is created.
		base.Awake( );
		
		 // The global panel is not hidden, and its result is used at the end of Awake without a
		 // null check, so this creation must succeed.
		 UIPanel globalPanel = PanelManager.CreatePanel(pfInGameUIGlobalPanel, "InGame_InGameUIGlobal_AI", false,eCameraType.UI);
        
		// Each panel is created and switched off at once, so it starts hidden until shown by name.
		UIPanel itemAlarm =	PanelManager.CreatePanel(pfItemAlarmPanel,"InGame_ItemAlarm",false, eCameraType.UI );										
        if (itemAlarm != null)
        {
            itemAlarm.gameObject.SetActive(false);
        }
        
        
        // INGAME POPUP
        UIPanel levelUpPanel 		= PanelManager.CreatePanel(pfLevelUpPanel,"InGame_LevelUp",false,eCameraType.UI);
        if (levelUpPanel != null)
        {
            levelUpPanel.gameObject.SetActive(false);
        }

        UIPanel giftBoxPopupPanel 	= PanelManager.CreatePanel(pfGiftBoxPopupPanel,"InGame_GiftBoxPopup",false,eCameraType.UI);
        if (giftBoxPopupPanel != null)
        {
            giftBoxPopupPanel.gameObject.SetActive(false);
        }

        UIPanel giftConfirmPopupPanel = PanelManager.CreatePanel(pfGiftConfirmPopupPanel,"InGame_GiftConfirmPopup",false,eCameraType.UI);
        if (giftConfirmPopupPanel != null)
        {
            giftConfirmPopupPanel.gameObject.SetActive(false);
        }

        UIPanel blackPanel 			= PanelManager.CreatePanel(pfBlackPanel,"InGame_Black",false,eCameraType.UI);
        if (blackPanel != null)
        {
            blackPanel.gameObject.SetActive(false);
        }
        
        
        UIPanel pvpScoreboardPanel	= PanelManager.CreatePanel(pfPVPScoreboardPanel, "PVPScoreboard", false, eCameraType.UI);
        if (pvpScoreboardPanel != null)
        {
            pvpScoreboardPanel.gameObject.SetActive(false);
        }
        
        UIPanel scoreBoard3Panel	= PanelManager.CreatePanel(pfScoreBoard3Panel,"InGame_Scoreboard3",false,eCameraType.UI);
        
        if (scoreBoard3Panel != null)
        {
            scoreBoard3Panel.gameObject.SetActive(false);
        }
        
        UIPanel scoreBoard9Panel	= PanelManager.CreatePanel(pfScoreBoard9Panel,"InGame_Scoreboard9",false,eCameraType.UI);
        if (scoreBoard9Panel != null)
        {
            scoreBoard9Panel.gameObject.SetActive(false);
        }
        
		UIPanel pvpResult = PanelManager.CreatePanel(pfPVPResult,"InGameUI_PVPResult",false,eCameraType.UI);
		
		if (pvpResult != null)
		{
			pvpResult.gameObject.SetActive(false);
		}

		UIPanel stageResult  = PanelManager.CreatePanel(pfStageResult,"InGameUI_StageResult",false,eCameraType.UI);
		if (stageResult != null)
			stageResult.gameObject.SetActive(false);
			
		
		UIPanel pvpRewardPanel = PanelManager.CreatePanel(pfPVPRewardPanel, "Popup_PvpReward", false, eCameraType.UI);
		if (pvpRewardPanel != null)
		{
			pvpRewardPanel.gameObject.SetActive(false);
		}
		
		
		UIPanel pvpOrderDraw = PanelManager.CreatePanel(pfPVPOrderDraw, "InGameUI_PVPOrderDraw", false, eCameraType.UI);
		if (pvpOrderDraw != null)
		{
			pvpOrderDraw.gameObject.SetActive(false);
		}

		UIPanel pvpChat = PanelManager.CreatePanel(pfPVPChatPanel, "InGame_PVPChat", false, eCameraType.UI);
		if (pvpChat != null)
		{
			pvpChat.gameObject.SetActive(false);
		}

		UIPanel popupHoleInfo = PanelManager.CreatePanel(pfPopupHoleInfo, "InGame_HoleInfo", false, eCameraType.UI);
		if(popupHoleInfo != null)
		{
			popupHoleInfo.gameObject.SetActive(false);
		}
		else
		{}
		
		UIPanel popupExitGame = PanelManager.CreatePanel(pfPopupExitGame, "PopupExitGame", false, eCameraType.UI);
		if (popupExitGame != null)
		{
			popupExitGame.gameObject.SetActive(false);
		}
		else
		{}

		
		UIPanel popupEmoticonChat = PanelManager.CreatePanel(pfPopupEmoticonChat, "InGame_EmoticonChat", false, eCameraType.UI);
		if(popupEmoticonChat != null)
		{
			popupEmoticonChat.gameObject.SetActive(false);
		}

		UIPanel popupStoryLine = PanelManager.CreatePanel(pfPopupStoryLine, "Popup_StoryLine", false, eCameraType.UI);
		if(popupStoryLine != null)
		{
			popupStoryLine.gameObject.SetActive(false);
		}

		/* INGAME GLOBAL UI */
		UIPanel popupItem 		= PanelManager.CreatePanel(pfPopup_Item, "Popup_Item", false, eCameraType.UI );
        if (popupItem != null)
        {
            popupItem.gameObject.SetActive(false);
        }

        UIPanel popupMissionInfo 		= PanelManager.CreatePanel(pfPopup_MissionInfo, "Popup_MissionInfo", false, eCameraType.UI );
        if (popupMissionInfo != null)
        {
        	// InitPopup runs while the panel is still active, before SetActive(false); the
        	// component itself is not null-checked.
        	InGameUI_Popup_MissionInfo popup_mission = popupMissionInfo.GetComponent<InGameUI_Popup_MissionInfo>();
            popup_mission.InitPopup( );
            popupMissionInfo.gameObject.SetActive(false);
        }
        
        
		
		UIPanel popupLoading 		= PanelManager.CreatePanel( pfPopup_Loading, "Popup_Loading", false, eCameraType.UI );
        if (popupLoading != null)
        {
            // The loading popup is hidden only when it carries InGame_Popup_Loading; otherwise it
            // is left as CreatePanel returned it.
            InGame_Popup_Loading popup_PopupLoading = popupLoading.GetComponent<InGame_Popup_Loading>( );
            if ( popup_PopupLoading != null )
                popupLoading.gameObject.SetActive(false);
                
        }
        
		// The same rule applies here: the equip popup is hidden only if it carries
		// InGame_Popup_Equip.
		UIPanel popupEquip 			= PanelManager.CreatePanel( pfPopup_Equip, "Popup_Equip", false, eCameraType.UI );
        if (popupEquip != null)
            {
            InGame_Popup_Equip popup_PopupEquip = popupEquip.GetComponent<InGame_Popup_Equip>( );
            if ( popup_PopupEquip != null )
                popupEquip.gameObject.SetActive(false);
            }
        
        UIPanel popupViewMission 	= PanelManager.CreatePanel( pfPopupViewMission, "Popup_ViewMission", false, eCameraType.UI );
        // This panel is hidden through PanelManager.ShowPanel by its registered name rather than
        // SetActive on the returned object.
        if (popupViewMission != null)
	        PanelManager.ShowPanel("Popup_ViewMission",false);
	    else
	    {}
        
		UIPanel popupExitGameGlobal = PanelManager.CreatePanel( pfPopupExitGameGlobal, "InGame_Popup_ExitGame", false, eCameraType.UI );
		if (popupExitGameGlobal != null)
		{
			popupExitGameGlobal.gameObject.SetActive(false);
		}
		else
		{}

		UIPanel advice = PanelManager.CreatePanel(pfPopupAdvice, "InGame_Popup_Advice", false, eCameraType.UI);
		if (advice != null)
			advice.gameObject.SetActive (false);
	
		// Registered as InGame_Popup_Wind, the name the wind gauge's OnBtn_Wind looks up to open
		// this popup.
		UIPanel wind = PanelManager.CreatePanel(pfPopupWind, "InGame_Popup_Wind", false, eCameraType.UI);
		if (wind != null)
			wind.gameObject.SetActive (false);

		UIPanel popup_progress = PanelManager.CreatePanel(pfPopup_PVPProgress, "InGame_PVPProgress", false, eCameraType.UI);
		if (popup_progress != null)
			popup_progress.gameObject.SetActive (false);
		
		
		UIPanel popupFeedback = PanelManager.CreatePanel(pfPopup_Feedback, "InGame_Feedback", false, eCameraType.UI);
		if (popupFeedback != null)
			popupFeedback.gameObject.SetActive (false);

		UIPanel popup_cheat = PanelManager.CreatePanel(pfPopup_Cheat, "CheatWorld", false, eCameraType.UI);
		if (popup_cheat != null)
			popup_cheat.gameObject.SetActive (false);


		// The loading background is optional; when unassigned, nothing is registered under
		// Panel_LoadingBackground.
		if ( pfPanel_LoadingBackground != null )
			PanelManager.SetPanel( pfPanel_LoadingBackground, "Panel_LoadingBackground");
			
		// Shown once all panels exist and before the game manager starts.
		LoadingPanelManager.ShowLoadingTip( );
		
		// InGameUI is assigned before Initialize, so it is already set when the INIT state begins.
		GameManager_AI.InGameUI = globalPanel.GetComponent<InGameUIGlobal_AI>();
		GameManager_AI.Initialize(InGameState.INIT, false);
	}
}
