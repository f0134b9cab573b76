/*
 * Drives the shop scene. On Start it hides the 3D character, club and bag, fills the stat box from
 * the stored user stats and opens the package panel. OpenStorePanel is the one switch for every
 * sub-view: it first hides the three shop panels, both root objects and the character, then turns
 * on only what the chosen eShopPanel needs and sets the title bar text. Button handlers play the
 * click sound and then either call OpenStorePanel or move to another scene through SceneChanger.
 * The static isPackageMode flag is set by GotoPackageShop before the scene loads, and Start reads
 * and clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Shared;

public class ShopGlobal_Main : MonoBehaviour
{
    //NGUI Object 소환부p
    public GameObject GameObject_Shop;              // 일반 Shop
    /// <summary>
    /// Shop and Locker are both switched off at the top of OpenStorePanel, and only MAIN_SHOP or
    /// MAIN_LOCKER turns one back on, so at most one is active after a call.
    /// </summary>
    public GameObject GameObject_Locker;            // 사물함

    //TitleBar
    public UILabel Label_Title;

    //button
    public UIButton Button_Back;
    public UIButton Button_Home;

    //StatBox
    public StatBox Box_Stat;
    /// <summary>
    /// Each value selects one branch of OpenStorePanel; PACKAGE is the view opened on Start.
    /// </summary>
    public enum eShopPanel
    { 
        MAIN_SHOP,
        MAIN_LOCKER,
        LOCKER_EQUIP,
        LOCKER_COSTUME,        
        SHOP_EQUIP,        
        SHOP_COSTUME,
        PACKAGE,
    }

    //stack
    private Stack<eShopPanel> StackPanelPage = new Stack<eShopPanel>();

    //Panel
    private readonly string FORMAT_PANEL_MAIN = "Shop_Main";
    /// <summary>
    /// Panel names looked up through PanelManager; OpenStorePanel hides all three before showing
    /// the requested one.
    /// </summary>
    private readonly string FORMAT_PANEL_EQUIPMENT = "Shop_Equipment";
    private readonly string FORMAT_PANEL_COSTUME = "Shop_Costume";
    private readonly string FORMAT_PANEL_PACAKGE = "Shop_Package";

    private readonly string STR_BACKGROUND_SHOP = "back_03_shop";
    private readonly string STR_BACKGROUND_LOCKER = "back_03_locker";

    //character
    private  Character m_character = null;
    /// <summary>
    /// Local position and Euler rotation that InitCharacter applies to the loaded character; the
    /// 180 degree Y rotation turns it around.
    /// </summary>
    private Vector3 startPos = new Vector3(0f, -1.12f, 1.2f);
    private Vector3 startRotate = new Vector3(0f, 180f, 0f);


    //Npc desc
    public UILabel Text_NpcDesc;
    private float startDescTime;
    
    /// <summary>
    /// Static, so it survives the scene load that GotoPackageShop starts; Start resets it to false,
    /// so a later ordinary entry to the scene finds it cleared.
    /// </summary>
    private static bool isPackageMode = false;

    /// <summary>
    /// Sets the flag first, because Start in the newly loaded scene is where it is read.
    /// </summary>
    static public void GotoPackageShop(){
        isPackageMode = true;
        SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal");
    }

    /// <summary>
    /// InitMain runs first so the character, club and bag are hidden and the stat box is filled
    /// before any panel opens. Both branches open PACKAGE; the flag only decides whether it gets
    /// reset. The NPC text label starts disabled.
    /// </summary>
    void Start () {
        InitMain();
        if (false == isPackageMode)
        {
            OpenStorePanel(ShopGlobal_Main.eShopPanel.PACKAGE);
        }
        else
        {
            isPackageMode = false;
            OpenStorePanel(ShopGlobal_Main.eShopPanel.PACKAGE);
        }
        Text_NpcDesc.enabled = false;
    }

    /// <summary>
    /// Callback passed to CharacterManager.LoadCharacter in the MAIN_LOCKER case; if no character
    /// is returned, it does nothing.
    /// </summary>
    private void InitCharacter()
    {
        m_character = CharacterManager.GetCharacter();

        if (m_character != null)
        {
			m_character.transform.localPosition = startPos;
			m_character.transform.eulerAngles = startRotate;

            // A skin index of 0 keeps the default skin; any other index reads both the colour and
            // the factor from the beauty table.
            if (CommonDataCenter.m_currentCharacterInstance.skin.index != 0)
            {
                m_character.SetSkinColor(TypeCast.Cast(Global_BeautyItemTable.GetSkinColor(CommonDataCenter.m_currentCharacterInstance.skin.index)));
                m_character.SetFactor(Global_BeautyItemTable.GetSkinFactor(CommonDataCenter.m_currentCharacterInstance.skin.index));
            }

            // A body index of 0 likewise keeps the default body; otherwise the body is set from
            // the character index and body index pair.
            if (CommonDataCenter.m_currentCharacterInstance.body.index != 0)
            {
                m_character.SetBody(CommonDataCenter.m_currentCharacterInstance.character.index, CommonDataCenter.m_currentCharacterInstance.body.index);
            }

			// Recorded after the transform is moved to startPos, so the offset uses the new world
			// position.
			m_character.MainChar.SetOffsetPosition(m_character.transform.position);
			CharacterManager.SetActiveClub(false);
			CharacterManager.SetActiveBag(false);
			// Turns the character back on after OpenStorePanel switched it off before starting the
			// load.
			CharacterManager.SetActiveCharacter(true);
			m_character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1, false);

        }
    }

    private void InitMain()
    {
        CharacterManager.SetActiveCharacter(false);
        CharacterManager.SetActiveClub(false);
        CharacterManager.SetActiveBag(false);

        InitLeft();
    }

    /// <summary>
    /// Without user info the stat box is left as it is.
    /// </summary>
    private void InitLeft()
    {
        UserInfo user_info = CommonDataCenter.m_userInfo;
        if (user_info == null)
        {
            return;
        }

        Box_Stat.SetStat(CommonDataCenter.GetUserStats(), 300f, 0);
    }

    /// <summary>
    /// If SceneChanger reports no pushed level, goes to the main scene; otherwise it returns to the
    /// previous scene.
    /// </summary>
    public void BackPanel()
    {
		string pushedSceneName = SceneChanger.instance.GetLatestStackPushedLevel();
		if (pushedSceneName == null)
		{
			SceneChanger.instance.LoadLevel("Scene_MainGlobal");
        }
        else
        {
			SceneChanger.instance.LoadBeforeScene();
        }
       
    }

    public void OnClick_BackButton()
	{		
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

		BackPanel();
	}

	public void OnClick_HomeButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

		// Clears the scene stack before loading the main scene, so no pushed level is left to go
		// back to.
		SceneChanger.instance.PopAllScene();
		SceneChanger.instance.LoadLevel("Scene_MainGlobal");
	}

	public void OnClick_MailButton()
	{		
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        // The mailbox is shown only if its panel is registered with PanelManager.
        UIPanel mailBoxPanel = PanelManager.GetPanel( "Panel_MailBox" );
        if ( mailBoxPanel != null )
        {
            Panel_MailBox mailBox = mailBoxPanel.GetComponent<Panel_MailBox>();
            mailBox.ShowMailBox();
        }
	}

    /// <summary>
    /// Every call pushes panelType onto StackPanelPage and then resets the screen: the three shop
    /// panels, both root objects and the character are hidden, so each case only turns on what it
    /// needs. Example: SHOP_EQUIP ends with only the equipment panel visible and the equipment
    /// title set.
    /// </summary>
    public void OpenStorePanel(eShopPanel panelType)
    {
        StackPanelPage.Push(panelType);

        PanelManager.ShowPanel(FORMAT_PANEL_EQUIPMENT, false);
        PanelManager.ShowPanel(FORMAT_PANEL_COSTUME, false);
        PanelManager.ShowPanel(FORMAT_PANEL_PACAKGE, false);

        GameObject_Locker.SetActive(false);
        GameObject_Shop.SetActive(false);

        CharacterManager.SetActiveCharacter(false);

        string title = string.Empty;
        switch (panelType)
        {
            case eShopPanel.MAIN_SHOP:
                GameObject_Shop.SetActive(true);
                title = Localization.Get("SHOP_TITLE_MAIN");
                break;

            case eShopPanel.MAIN_LOCKER:
                // The character becomes visible later, when InitCharacter runs after loading
                // finishes; the title here is a fixed string, not a localization key.
                CharacterManager.LoadCharacter(InitCharacter);
                GameObject_Locker.SetActive(true);
                title = "LOCKER";
              
                break;

            case eShopPanel.SHOP_COSTUME:
                {
                    // The costume panel is set to its shop tab before it is shown; LOCKER_COSTUME
                    // uses the same panel with the locker tab.
                    UIPanel panel = PanelManager.GetPanel( FORMAT_PANEL_COSTUME );
                    if ( panel != null )
                    {
                        Panel_ShopCostume shopCostume = panel.GetComponent<Panel_ShopCostume>();
                        if ( shopCostume != null )
                            shopCostume.SetRadioButton_Shop();
                    }
                    PanelManager.ShowPanel( FORMAT_PANEL_COSTUME, true );
                    PanelManager.ShowPanel(FORMAT_PANEL_EQUIPMENT, false);
                    title = Localization.Get("SHOP_TITLE_COSTUME");
                }
                break;

            case eShopPanel.SHOP_EQUIP:
                PanelManager.ShowPanel(FORMAT_PANEL_EQUIPMENT, true);
                PanelManager.ShowPanel(FORMAT_PANEL_COSTUME, false);                
                title = Localization.Get("SHOP_TITLE_EQUIPMENT");
                break;

            case eShopPanel.PACKAGE:
                // The package panel's Init runs on every open, before the panel is shown.
                UIPanel shopPanel = PanelManager.GetPanel(FORMAT_PANEL_PACAKGE);
                if ( shopPanel != null )
                {
                    Panel_ShopNew panelNewShop = shopPanel.GetComponent<Panel_ShopNew>();
                    if ( panelNewShop != null )
                        panelNewShop.Init();
                }
                PanelManager.ShowPanel(FORMAT_PANEL_PACAKGE, true);
                PanelManager.ShowPanel(FORMAT_PANEL_EQUIPMENT, false);                
                title = Localization.Get("SHOP_TITLE_COSTUME");
                break;

            case eShopPanel.LOCKER_COSTUME:
                {
                    UIPanel panel = PanelManager.GetPanel( FORMAT_PANEL_COSTUME );
                    if ( panel != null )
                    {
                        Panel_ShopCostume shopCostume = panel.GetComponent<Panel_ShopCostume>();
                        if ( shopCostume != null )
                            shopCostume.SetRadioButton_LockerRoom();
                    }
                    PanelManager.ShowPanel( FORMAT_PANEL_COSTUME, true );
                    title = Localization.Get("SHOP_TITLE_COSTUME");
                }
                break;

            case eShopPanel.LOCKER_EQUIP:
                PanelManager.ShowPanel(FORMAT_PANEL_COSTUME, false);                
                title = Localization.Get("SHOP_TITLE_EQUIPMENT");
                break;

        }

        SetTitleBar(title);
    }

    private void SetTitleBar(string title)
    {
        Label_Title.text = title;
    }

    //상점
    public void OnClick_ShopMainButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        OpenStorePanel(eShopPanel.MAIN_SHOP);
    }

    //락커룸
    public void OnClick_LockerMainButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        // Leaves this scene for the locker room scene instead of opening MAIN_LOCKER here.
        SceneChanger.instance.LoadLevel("Scene_LockerRoom");
    }

    //장비 상점
    public void OnClick_EquipShopButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        OpenStorePanel(eShopPanel.SHOP_EQUIP);
    }

    public void OnClick_CostumeShopButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        OpenStorePanel(eShopPanel.SHOP_COSTUME);
    }

    public void OnClick_PackageShopButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        OpenStorePanel(eShopPanel.PACKAGE);
    }
        
    public void OnClick_EquipLockerButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        OpenStorePanel(eShopPanel.LOCKER_EQUIP);
    }

    public void OnClick_CostumeLockerButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        OpenStorePanel(eShopPanel.LOCKER_COSTUME);
    }

    /// <summary>
    /// Is 0 only before the first click; OnClick_Npc cycles it through 1, 2, 3.
    /// </summary>
    private int ChatIndex = 0;
    public void OnClick_Npc()
    {
        // Trace: 0 → 1, 1 → 2, 2 → 3, 3 → 0 + 1 = 1, so the key suffix stays within 1 to 3.
        ChatIndex = (ChatIndex % 3) + 1;
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Text_NpcDesc.text = Localization.Get("SHOP_MAIN_NPC_CHAT_" + ChatIndex);
        // The typewriter gets the new full text and restarts from the first character, and the
        // descriptor check is reset, so each click replays the text animation.
        this.Text_NpcDesc.gameObject.GetComponent<DSTypewriterEffect>().SetFullText(this.Text_NpcDesc.text);
        this.Text_NpcDesc.gameObject.GetComponent<DSTypewriterEffect>().ResetToBeginning();
        this.Text_NpcDesc.gameObject.GetComponent<CheckDescriptor>().Reset();
    }
}
