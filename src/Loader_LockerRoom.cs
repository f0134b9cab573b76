/*
 * Builds the locker room interface on Awake. After the base loader runs, it reuses an existing
 * LoadingPanelManager or instantiates one from its prefab. It then creates the main locker room
 * panel, creates and immediately hides each optional panel and popup whose prefab is assigned, and
 * finally loads the shared cash shop popup. Each panel is registered with PanelManager under a
 * fixed name, which is the key other code passes to PanelManager.GetPanel, as ClubSkinSkillInfoBox
 * does for Popup_ClubSkinSkillUpgrade.
 */
using UnityEngine;

public class Loader_LockerRoom : Loader {

    public GameObject pfMainPanel;
    public GameObject pfCostumeInfoPopup;
    public GameObject pfCostumeManagePanel;
    public GameObject pfCostumeEnchantPanel;
    public GameObject pfPopupCostumeClassUp;
    public GameObject pfPopupMiniProfile;
    public GameObject pfPopupEquipItemList;
    public GameObject pfPopupBaseClubInfo;
    public GameObject pfPopupBallInfo;
    public GameObject pfPanelClubSkinChange;
    public GameObject pfPopupClubSkinSkillInfo;
    public GameObject pfPopupClubSkinSkillUpgrade;
    public GameObject pfPopupBuyClubSkin;
    public GameObject pfPopupBaseClubUpgrade;
    public GameObject pfPopupPassiveOptionInfo;
    public GameObject pfPanelEventList;
    public GameObject pfPanelTotalHelp;

    public GameObject pfLoadingPanelManager;
    LoadingPanelManager manager;

    protected override void Awake()
    {
        base.Awake();

        // Searching the scene first means an existing manager is reused instead of duplicated. A
        // newly instantiated one is renamed so it loses Unity's clone suffix.
        manager = FindObjectOfType(typeof(LoadingPanelManager)) as LoadingPanelManager;
        if (manager == null)
        {
            manager = ((GameObject)Instantiate(pfLoadingPanelManager)).GetComponent<LoadingPanelManager>();
            manager.name = "LoadingPanelManager";
        }

        // LockerRoom
        UIPanel go = PanelManager.CreatePanel(pfMainPanel, "Panel_MainLockerRoom", false, eCameraType.UI);
        // The main panel is the only one created without a prefab check and the only one not
        // passed to ShowPanel with false here.
        Panel_MainLockerRoom panel = go.GetComponent<Panel_MainLockerRoom>();

        //CostumeManage
        if (pfCostumeManagePanel != null)
        {
            // The main panel and the costume manage panel use the UI camera; every panel created
            // after this uses the POPUP camera.
            PanelManager.CreatePanel(pfCostumeManagePanel, "Panel_CostumeManage", false, eCameraType.UI);
            // Each optional panel is hidden right after it is created, so it starts closed until
            // other code opens it by name.
            PanelManager.ShowPanel("Panel_CostumeManage", false);
        }

        //MiniProfile
        if (pfPopupMiniProfile != null)
        {
            PanelManager.CreatePanel(pfPopupMiniProfile, "Popup_MiniProfile", false, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_MiniProfile", false);
        }

        //CostumeInfo
        if (pfCostumeInfoPopup != null)
        {
            PanelManager.CreatePanel(pfCostumeInfoPopup, "Popup_CostumeInfo", false, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_CostumeInfo", false);
        }
        //CostumeEnchant
        if (pfCostumeEnchantPanel != null)
        {
            PanelManager.CreatePanel(pfCostumeEnchantPanel, "Panel_CostumeEnchant", false, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_CostumeEnchant", false);
        }
        //Costume Class Up Popup
        if (pfPopupCostumeClassUp != null)
        {
            PanelManager.CreatePanel(pfPopupCostumeClassUp, "Popup_CostumeClassUp", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_CostumeClassUp", false);
        }

        //EquippableItemList
        if (pfPopupEquipItemList != null)
        {
            // The equip item list, base club info and ball info popups follow the same
            // create-then-hide pattern.
            PanelManager.CreatePanel(pfPopupEquipItemList, "Popup_EquipItemList", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_EquipItemList", false);
        }

        //Object Base Club Info
        if (pfPopupBaseClubInfo != null)
        {
            PanelManager.CreatePanel(pfPopupBaseClubInfo, "Popup_BaseClubInfo", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_BaseClubInfo", false);
        }

        //Object Ball Info
        if (pfPopupBallInfo != null)
        {
            PanelManager.CreatePanel(pfPopupBallInfo, "Popup_BallInfo", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_BallInfo", false);
        }

        //Object ClubSkinChange
        if (pfPanelClubSkinChange != null)
        {
            PanelManager.CreatePanel(pfPanelClubSkinChange, "Panel_ClubSkinChange", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_ClubSkinChange", false);
        }

        //Object ClubSkinSkillInfo
        if (pfPopupClubSkinSkillInfo != null)
        {
            PanelManager.CreatePanel(pfPopupClubSkinSkillInfo, "Popup_ClubSkinSkillInfo", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_ClubSkinSkillInfo", false);
        }

        //Object ClubSkinSkillUpgrade
        if (pfPopupClubSkinSkillUpgrade != null)
        {
            // The upgrade button in ClubSkinSkillInfoBox opens this popup only when its lookup by
            // this name finds a panel.
            PanelManager.CreatePanel(pfPopupClubSkinSkillUpgrade, "Popup_ClubSkinSkillUpgrade", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_ClubSkinSkillUpgrade", false);
        }

        if (pfPopupBuyClubSkin != null)
        {
            PanelManager.CreatePanel(pfPopupBuyClubSkin, "Popup_BuyClubSkin", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_BuyClubSkin", false);
        }

        if (pfPopupBaseClubUpgrade != null)
        {
            // The base club upgrade and passive option info popups pass false as the third
            // argument, unlike the popups around them.
            PanelManager.CreatePanel(pfPopupBaseClubUpgrade, "Popup_BaseClubUpgrade", false, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_BaseClubUpgrade", false);
        }

        if (pfPopupPassiveOptionInfo != null)
        {
            PanelManager.CreatePanel(pfPopupPassiveOptionInfo, "Popup_PassiveOptionInfo", false, eCameraType.POPUP);
            PanelManager.ShowPanel("Popup_PassiveOptionInfo", false);
        }

        if (pfPanelEventList != null)
        {
            PanelManager.CreatePanel(pfPanelEventList, "Panel_EventList", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_EventList", false);
        }

        //TotalHelp
        if (pfPanelTotalHelp != null)
        {
            PanelManager.CreatePanel(pfPanelTotalHelp, "Panel_TotalHelp", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_TotalHelp", false);
        }


        // Runs as the last step of Awake, after every locker room panel has been created.
        LoadCashShopPopup();    //캐쉬샵은 공용팝업.
    }
}
