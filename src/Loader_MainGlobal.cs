/*
 * Scene loader that, on Awake, instantiates each assigned panel prefab through PanelManager under
 * a fixed panel name and hides it at once, so other code can show panels by name later. Prefab
 * fields left unassigned are skipped. The main menu panel is created but not explicitly hidden,
 * and the cash shop popup is loaded between the friends info popup and the daily bonus panel.
 * Start then finishes the pending scene transition except in one case.
 */
using UnityEngine;

public class Loader_MainGlobal : Loader
{
	
	public GameObject				pfMainMenuPanel;
	public GameObject				pfPopupFileIntegrityPanel;

	public GameObject				pfPopupLobbyChat;

	public GameObject				pfPopupAchievement;
	public GameObject				pfMainSettingPanel;
	public GameObject				pfMailBox;
	public GameObject				pfPVPRanking;
	public GameObject				pfPopupFriendsInfo;

	public GameObject				pfDailyBonus;
	public GameObject				pfAttendanceReward;
	public GameObject				pfPanelEventList;
	public GameObject				pfPopupCostumeResult;

	public GameObject				pfPopupBuyItemInfo;
	public GameObject				pfPopup_CardPackResult;

	public GameObject				pfPopupRewardDetail;
	public GameObject				pfPopupInviteSocialFriends;
	public GameObject				pfPanelCredit;
	public GameObject				pfPopupCostumeInfo;
	public GameObject				pfPanelTotalHelp;

    public GameObject               pfPopupShopNew;

	protected override void Awake()
	{
		// Base setup runs first, before any panel is created.
		base.Awake();

		if( null != pfMainMenuPanel ) {
			// Created without a following ShowPanel call, unlike every other panel in this method.
			PanelManager.CreatePanel( pfMainMenuPanel, "Main_Main", false, eCameraType.UI );
		}

		if( null != pfPopupLobbyChat ) {
			PanelManager.CreatePanel( pfPopupLobbyChat, "Main_LobbyChat", false, eCameraType.UI );
			// The name passed to ShowPanel must match the name given to CreatePanel.
			PanelManager.ShowPanel( "Main_LobbyChat", false );
		}

		if (null != pfPopupAchievement) {
			PanelManager.CreatePanel(pfPopupAchievement, "Main_Achievement", false, eCameraType.UI);
			PanelManager.ShowPanel("Main_Achievement", false);
		}


		if (null != pfMainSettingPanel) {
			PanelManager.CreatePanel(pfMainSettingPanel, "Panel_MainSetting", false, eCameraType.UI);
			PanelManager.ShowPanel("Panel_MainSetting", false);
		}

		if (null != pfMailBox) {
			PanelManager.CreatePanel(pfMailBox, "Panel_MailBox", false, eCameraType.UI);
			PanelManager.ShowPanel("Panel_MailBox", false);
		}

		if (null != pfPVPRanking) {
			PanelManager.CreatePanel(pfPVPRanking, "Panel_PVPRanking", false, eCameraType.UI);
			PanelManager.ShowPanel("Panel_PVPRanking", false);
		}

		if (null != pfPopupFriendsInfo) {
			PanelManager.CreatePanel(pfPopupFriendsInfo, "Popup_FriendsInfo", false, eCameraType.UI);
			PanelManager.ShowPanel("Popup_FriendsInfo", false);
		}


		LoadCashShopPopup();

		// 출석체크 보상
		if (null != pfDailyBonus) {
			// From here on, the third CreatePanel argument is true instead of false; its effect is
			// defined by PanelManager.
			PanelManager.CreatePanel(pfDailyBonus, "Panel_DailyBonus", true, eCameraType.UI);
			PanelManager.ShowPanel("Panel_DailyBonus", false);
		}
		
		if (null != pfAttendanceReward) {
			PanelManager.CreatePanel(pfAttendanceReward, "Panel_AttendanceReward", true, eCameraType.UI);
			PanelManager.ShowPanel("Panel_AttendanceReward", false);
		}

		if (null != pfPanelEventList)
		{
			PanelManager.CreatePanel(pfPanelEventList, "Panel_EventList", true, eCameraType.UI);
			PanelManager.ShowPanel("Panel_EventList", false);
		}

		if (null != pfPopupCostumeResult)
		{
			// From here on, panels use the POPUP camera instead of UI.
			PanelManager.CreatePanel(pfPopupCostumeResult, "Popup_CostumeResult", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Popup_CostumeResult", false);

		}

		if (null != pfPopupBuyItemInfo)
		{
			PanelManager.CreatePanel(pfPopupBuyItemInfo, "Popup_BuyItemInfo", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Popup_BuyItemInfo", false);
		}

		if (null != pfPopup_CardPackResult)
		{
			PanelManager.CreatePanel(pfPopup_CardPackResult, "Popup_CardPackResult", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Popup_CardPackResult", false);
		}

		if (null != pfPopupRewardDetail)
		{
			PanelManager.CreatePanel(pfPopupRewardDetail, "Popup_RewardDetail", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Popup_RewardDetail", false);
		}

		if (null != pfPopupInviteSocialFriends)
		{
			PanelManager.CreatePanel(pfPopupInviteSocialFriends, "Popup_InviteSocialFriends", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Popup_InviteSocialFriends", false);
		}

		if (null != pfPanelCredit)
		{
			PanelManager.CreatePanel(pfPanelCredit, "Panel_Credit", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Panel_Credit", false);
		}

		if (null != pfPopupCostumeInfo)
		{
			PanelManager.CreatePanel(pfPopupCostumeInfo, "Popup_CostumeInfo", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Popup_CostumeInfo", false);
		}

		if (null != pfPanelTotalHelp)
		{
			PanelManager.CreatePanel(pfPanelTotalHelp, "Panel_TotalHelp", true, eCameraType.POPUP);
			PanelManager.ShowPanel("Panel_TotalHelp", false);
		}

        // Same create-then-hide pattern; the panel stays hidden until it is shown by name.
        if (null != pfPopupShopNew)
        {
            PanelManager.CreatePanel(pfPopupShopNew, "Popup_ShopNew", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_ShopNew", false);
        }
	}

	void Start()
	{
		// Set only when a transit scene is pending, its scene number is 3 or 4, and social
		// attendance data exists; in that case TransitScene is not called here.
		bool notClear = false;
		if (CommonDataCenter.m_TransitSceneData != null)
		{
			int nextScene = CommonDataCenter.m_TransitSceneData.scene_num;
			if (nextScene == 3 || nextScene == 4)
			{
				if (CommonDataCenter.m_SocialAttendance != null)
				{
					notClear = true;
				}
			}
		}

		// In every other case, including when no transit data is pending,
		// CommonDataCenter.TransitScene runs.
		if (!notClear)
		{
			CommonDataCenter.TransitScene();
		}
	}

}
