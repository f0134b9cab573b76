/*
 * Creates the profile scene's main panel and its popups on the UI camera, each only if its prefab
 * is assigned, then loads the cash shop popup.
 */
using UnityEngine;

public class Loader_ProfileInfo : Loader
{
	public GameObject pfInfoMain;

	public GameObject pfInfo_Popup_Stat;

	public GameObject pfInfo_Popup_Cloth;

	public GameObject pfInfo_Popup_Help;

	public GameObject pfPopupViewRanking;

	protected override void Awake()
	{
		base.Awake();
		if (pfInfoMain != null)
		{
			// The main panel stays visible after creation. Each popup below is created and then
			// hidden at once under the name later code shows it by, for example Popup_ViewRanking,
			// which Panel_ProfileInfo.OnBtn_RankView opens.
			PanelManager.CreatePanel(pfInfoMain, "Info_Main", false, eCameraType.UI);
		}
		if (pfInfo_Popup_Stat != null)
		{
			PanelManager.CreatePanel(pfInfo_Popup_Stat, "Panel_TotalHelp", false, eCameraType.UI);
			PanelManager.ShowPanel("Panel_TotalHelp", false);
		}
		if (pfInfo_Popup_Cloth != null)
		{
			PanelManager.CreatePanel(pfInfo_Popup_Cloth, "Popup_CostumeInfo", false, eCameraType.UI);
			PanelManager.ShowPanel("Popup_CostumeInfo", false);
		}
		if (pfInfo_Popup_Help != null)
		{
			PanelManager.CreatePanel(pfInfo_Popup_Help, "Popup_RecordHelp", false, eCameraType.UI);
			PanelManager.ShowPanel("Popup_RecordHelp", false);
		}
		if (pfPopupViewRanking != null)
		{
			PanelManager.CreatePanel(pfPopupViewRanking, "Popup_ViewRanking", false, eCameraType.UI);
			PanelManager.ShowPanel("Popup_ViewRanking", false);
		}
		LoadCashShopPopup();
	}
}
