/*
 * Builds the shop scene's panels when the loader wakes. It reuses a LoadingPanelManager already in
 * the scene or creates one from its prefab. It then creates the main shop panel and, for each
 * optional prefab that is set, creates a panel under a fixed name and hides it at once. Other code
 * finds these panels by those names later, for example "Popup_ClubDiff" from the club shop cell.
 * The equipment and costume panels get the main panel as parent so that their locker and shop
 * buttons can call OpenStorePanel on it. The cash shop popup is loaded last.
 */
using UnityEngine;

public class Loader_ShopGlobal : Loader
{
    #region Fields
    
    public GameObject pfMainPanel;
    public GameObject pfShopEquipPanel;
    public GameObject pfShopCostumePanel;
    
    public GameObject pfPopupBuyItemInfo;
    public GameObject pfPopupCostumeList;
    public GameObject pfPopupCostumeResult;
    public GameObject pfPopupCostumeInfo;
    public GameObject pfPopupCostumeClassUp;
    
    public GameObject pfPopupMiniProfile;
    public GameObject pfMailBox;

    public UIPanel panel_Background;
    public GameObject pfLoadingPanelManager;

    public GameObject Prefab_Popup_BaseClubInfo;
    public GameObject Prefab_Popup_ChangeClub;
    public GameObject Prefab_Popup_ClubDiff;
    public GameObject pfPanelEventList;

    public GameObject pfPanel_ShopPackage;
    public GameObject pfPopup_CardPackResult;
    
    public GameObject pfPopupRewardDetail;
    public GameObject pfPanelTotalHelp;

    public GameObject pfPopupShopNew;
    
    private LoadingPanelManager manager;
    #endregion
    
    protected override void Awake()
    {
        base.Awake();
        
        // Looks for an existing manager first so that a second copy is not made when one is
        // already in the scene.
        manager = FindObjectOfType(typeof(LoadingPanelManager)) as LoadingPanelManager;
        if (manager == null)
        {
            manager = ((GameObject)Instantiate(pfLoadingPanelManager)).GetComponent<LoadingPanelManager>();
            manager.name = "LoadingPanelManager";
        }

        // pfMainPanel is not null-checked like the other prefabs, and its ShopGlobal_Main
        // component is needed below as the parent of the equipment and costume panels.
        UIPanel mainPanel = PanelManager.CreatePanel(pfMainPanel, "Shop_Main", false, eCameraType.UI);
        ShopGlobal_Main global_Main = mainPanel.GetComponent<ShopGlobal_Main>();

        if (null != pfShopEquipPanel)
        {
	        // The panel is created, given its parent, and then hidden at once; it is shown later
	        // on demand by name.
	        UIPanel equipPanel = PanelManager.CreatePanel(pfShopEquipPanel, "Shop_Equipment", false, eCameraType.UI);
	        Panel_ShopEquipment equipment = equipPanel.GetComponent<Panel_ShopEquipment>();
	        equipment.parent = global_Main;
            PanelManager.ShowPanel("Shop_Equipment", false);
        }

        if (null != pfShopCostumePanel)
        {
            UIPanel costumePanel = PanelManager.CreatePanel(pfShopCostumePanel, "Shop_Costume", false, eCameraType.UI);
            Panel_ShopCostume costume = costumePanel.GetComponent<Panel_ShopCostume>();
            costume.parent = global_Main;
            PanelManager.ShowPanel("Shop_Costume", false);
        }

        if (null != pfPanel_ShopPackage)
        {
            PanelManager.CreatePanel(pfPanel_ShopPackage, "Shop_Package", false, eCameraType.UI);
            PanelManager.ShowPanel("Shop_Package", false);
        }
        
        if (null != pfPopupBuyItemInfo)
        {
            // Popups pass true as the third argument and use either the UI or the POPUP camera;
            // the names given here must match the names used in later GetPanel and ShowPanel
            // calls.
            PanelManager.CreatePanel(pfPopupBuyItemInfo, "Popup_BuyItemInfo", true, eCameraType.UI);
            PanelManager.ShowPanel("Popup_BuyItemInfo", false);
        }

        if (null != pfPopupMiniProfile)
        {
            PanelManager.CreatePanel(pfPopupMiniProfile, "Popup_MiniProfile", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_MiniProfile", false);
        }

        if (null != pfMailBox)
        {
            PanelManager.CreatePanel(pfMailBox, "Panel_MailBox", false, eCameraType.UI);
            PanelManager.ShowPanel("Panel_MailBox", false);
        }

        if (null != pfPopupCostumeList)
        {
            PanelManager.CreatePanel(pfPopupCostumeList, "Popup_CostumeList", true, eCameraType.UI);
            PanelManager.ShowPanel("Popup_CostumeList", false);
        }
        
        if (null != pfPopupCostumeResult)
        {
            PanelManager.CreatePanel(pfPopupCostumeResult, "Popup_CostumeResult", true, eCameraType.UI);
            PanelManager.ShowPanel("Popup_CostumeResult", false);
        }
        
        if (null != pfPopupCostumeClassUp)
        {
            PanelManager.CreatePanel(pfPopupCostumeClassUp, "Popup_CostumeClassUp", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_CostumeClassUp", false);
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
        
        if (null != pfPopupCostumeInfo)
        {
            PanelManager.CreatePanel(pfPopupCostumeInfo, "Popup_CostumeInfo", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_CostumeInfo", false);
        }
        
        if (panel_Background != null)
        {
            // An existing scene panel is registered under a name instead of being created from a
            // prefab.
            PanelManager.SetPanel(panel_Background, "Panel_Background");
        }

        if (null != Prefab_Popup_BaseClubInfo)
        {
            PanelManager.CreatePanel(Prefab_Popup_BaseClubInfo, "Popup_BaseClubInfo", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_BaseClubInfo", false);
        }

        if (null != Prefab_Popup_ChangeClub)
        {
            PanelManager.CreatePanel(Prefab_Popup_ChangeClub, "Popup_ChangeClub", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_ChangeClub", false);
        }

        if (null != Prefab_Popup_ClubDiff)
        {
            PanelManager.CreatePanel(Prefab_Popup_ClubDiff, "Popup_ClubDiff", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_ClubDiff", false);
        }

        if (null != pfPanelEventList)
        {
            PanelManager.CreatePanel(pfPanelEventList, "Panel_EventList", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_EventList", false);
        }

        if (null != pfPanelTotalHelp)
        {
            PanelManager.CreatePanel(pfPanelTotalHelp, "Panel_TotalHelp", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_TotalHelp", false);
        }

		if ( null != pfPopupShopNew ) {
            PanelManager.CreatePanel(pfPopupShopNew, "Popup_ShopNew", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_ShopNew", false);
        }
        
		// Runs after every panel above has been created and registered.
		LoadCashShopPopup();
    }
}
