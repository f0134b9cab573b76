/*
 * Builds the PVP lobby's UI panels when the loader wakes. After the base loader's setup, each
 * prefab field that has been assigned is turned into a panel through PanelManager under a fixed
 * string name, and any field left unassigned is skipped. Every panel except the main PVP panel is
 * hidden right after it is created, so it stays closed until other code shows it by the same name.
 * PVP_Friendly, for example, opens "Popup_ThemeChange" this way. The cash shop popup is loaded
 * last, after all the PVP panels exist.
 */
using UnityEngine;

public class Loader_PVPMainGlobal : Loader
{
	public GameObject pfPvpMain;
	public GameObject pfPvpFriendly;
	public GameObject pfPopupPVPReward;
	public GameObject pfPopupViewRanking;
	public GameObject pfpopupViewResult;
	public GameObject pfPopupViewMission;
    public GameObject pfScoreBoard3Panel;
    public GameObject pfScoreBoard9Panel;
    public GameObject pfScoreBoardHelpPanel;
	public GameObject pfPVPRanking;
	public GameObject pfPopupMatch;
	public GameObject pfPopupThemeChange;
	public GameObject pfPopupUpdateNotice;
	
	protected override void Awake ()
    {
        // The base loader runs before any panel is created here, so its setup is already in place
        // when the PVP panels are registered.
        base.Awake();
        if (pfPvpMain != null)
		{
			// The main panel is the only one with no ShowPanel(false) call after it, so its
			// visibility is whatever CreatePanel leaves it in.
			PanelManager.CreatePanel (pfPvpMain, "PVP_MainGlobal");
		}
		if(pfPvpFriendly != null)
		{
			// These names are the keys that later ShowPanel calls use, so renaming one here breaks
			// every lookup that uses the old string.
			PanelManager.CreatePanel (pfPvpFriendly, "PVP_Friendly");
			PanelManager.ShowPanel ("PVP_Friendly", false);
		}
		if(pfPopupViewRanking != null)
		{
			PanelManager.CreatePanel (pfPopupViewRanking, "Popup_ViewRanking");
			PanelManager.ShowPanel ("Popup_ViewRanking", false);
		}
		if(pfpopupViewResult != null)
		{
			PanelManager.CreatePanel (pfpopupViewResult, "Popup_ViewResult");
			PanelManager.ShowPanel ("Popup_ViewResult", false);
		}
		if(pfPopupViewMission != null)
		{
			PanelManager.CreatePanel(pfPopupViewMission, "Popup_ViewMission");
			PanelManager.ShowPanel("Popup_ViewMission", false);
		}
		if(pfPopupPVPReward != null)
		{
			PanelManager.CreatePanel (pfPopupPVPReward, "Popup_PvpReward");
			PanelManager.ShowPanel ("Popup_PvpReward", false);
		}
        if (pfScoreBoard3Panel != null)
        {
            PanelManager.CreatePanel(pfScoreBoard3Panel, "InGame_Scoreboard3");
            PanelManager.ShowPanel("InGame_Scoreboard3", false);
        }
        if (pfScoreBoard9Panel != null)
        {
            PanelManager.CreatePanel(pfScoreBoard9Panel, "InGame_Scoreboard9");
            PanelManager.ShowPanel("InGame_Scoreboard9", false);
        }
        if (pfScoreBoardHelpPanel != null)
        {
            PanelManager.CreatePanel(pfScoreBoardHelpPanel, "InGame_Scoreboard_Help");
            PanelManager.ShowPanel("InGame_Scoreboard_Help", false);
        }
		if(pfPVPRanking != null)
		{
			PanelManager.CreatePanel(pfPVPRanking, "Panel_PVPRanking");
			PanelManager.ShowPanel("Panel_PVPRanking", false);
		}
		if(pfPopupMatch != null)
		{
			PanelManager.CreatePanel(pfPopupMatch, "Popup_PVPMatch");
			PanelManager.ShowPanel("Popup_PVPMatch", false);
		}
		if(pfPopupThemeChange != null)
		{
			// PVP_Friendly.OnClick_ChangeTheme opens this popup by the exact string
			// "Popup_ThemeChange".
			PanelManager.CreatePanel(pfPopupThemeChange, "Popup_ThemeChange");
			PanelManager.ShowPanel("Popup_ThemeChange", false);
		}
		if(pfPopupUpdateNotice != null)
		{
			PanelManager.CreatePanel(pfPopupUpdateNotice, "Popup_UpdateNotice");
			PanelManager.ShowPanel("Popup_UpdateNotice", false);
		}
        // This runs only after every PVP panel above has been created and hidden.
        LoadCashShopPopup();
    }
}
