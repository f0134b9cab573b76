/*
 * Drives the stage map screen through a per-frame state machine. Awake fills a delegate table
 * indexed by eStageGlobalState and starts at INIT_MAIN. Each Update refreshes the gold box, clamps
 * the scroll, then runs the current state's handler. The states advance through init, tutorial
 * check, clear story, licence popup, hole open effects, locker icon, and the new-mail request. The
 * three wait states do nothing until a callback or the server response changes the state. Other
 * screens steer it through the static flags before this scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StageGlobal_Main : MonoBehaviour {
	#region Local Variables
	private delegate void StageGlobalProcessFunc();
	/// <summary>
	/// Eleven slots, one per registered state. Each Awake overwrites them with delegates bound to
	/// the newest instance.
	/// </summary>
	private static StageGlobalProcessFunc[] m_StageGlobalProcessFunc = new StageGlobalProcessFunc[11];

	/// <summary>
	/// Set through SetLicensePopup. It is cleared only after the licence popup has been shown.
	/// </summary>
	private static bool isNeedToShowLicense = false;

	public static StageGlobal_Main instance;
	public static bool is_new_theme_open = false; // 새로운 테마를 오픈해야할때
	public static int is_open_theme_index = -1; // 새로 열어는 테마
	private eStageGlobalState _StageGlobalState;
	/// <summary>
	/// One hole item per licence of every theme, built in Set_License. It is sorted by x in
	/// Set_LicenseLine.
	/// </summary>
	private List<StageGlobal_HoleItemNew> item_list = new List<StageGlobal_HoleItemNew> ();

	public GameObject Parent_Hole;
	public StageGlobal_HoleItemNew Hole_Item;
	public UISprite Sprite_Line;
	public UILabel label_Starbox;
	public GameObject sprite_StarNoti;
	public UILabel label_Goldbox;
	public GameObject sprite_GoldNoti;
	public UISprite Sprite_NewLocker;
	public UISprite Sprite_NewLocker_Icon;
	public UISprite Sprite_NewMail;
	public GameObject draggable_panel;
	public UIScrollBar scroll_bar;
	public GameObject clouds;
	/// <summary>
	/// The highest scroll bar value the player may reach. Set_LicenseLine recomputes it from the
	/// last enterable hole.
	/// </summary>
	float limit_value = 1f;
	public GameObject Blur;

	Queue<int> download_map_list;
	bool is_paused = false;

	Popup_License gold_instance ;
	#endregion

	#region Main Logic
	void SetProcessState( eStageGlobalState _state )
	{
		_StageGlobalState = _state;
	}

	void Awake()
	{
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.NONE ]						= new StageGlobalProcessFunc( StageGlobalProcess_None );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.INIT_MAIN ]				= new StageGlobalProcessFunc( StageGlobalProcess_InitMain );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.SHOW_TUTORIAL ]			= new StageGlobalProcessFunc( StageGlobalProcess_ShowTutorial );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.SHOW_STORY_ENTER ]			= new StageGlobalProcessFunc( StageGlobalProcess_ShowStoryEnter );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.SHOW_STORY_WAIT ]			= new StageGlobalProcessFunc( StageGlobalProcess_ShowStoryWait );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.GET_LICENSE_ENTER ]		= new StageGlobalProcessFunc( StageGlobalProcess_GetLicenseEnter );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.GET_LICENSE_WAIT ]			= new StageGlobalProcessFunc( StageGlobalProcess_GetLicenseWait );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.HOLE_OPEN_EFFECT ]			= new StageGlobalProcessFunc( StageGlobalProcess_HoleOpenEffect );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.CHECK_NEW_ITEM ]			= new StageGlobalProcessFunc( StageGlobalProcess_CheckNewItem );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.CHECK_NEW_MAIL_ENTER ]		= new StageGlobalProcessFunc( StageGlobalProcess_CheckNewMailEnter );
		m_StageGlobalProcessFunc[ (int)eStageGlobalState.CHECK_NEW_MAIL_WAIT ]		= new StageGlobalProcessFunc( StageGlobalProcess_CheckNewMail );
		SetProcessState( eStageGlobalState.INIT_MAIN );
	}
	#region Process Function
	void StageGlobalProcess_None()
	{
	}

	void StageGlobalProcess_InitMain() 
	{
		Init();
		SetProcessState( eStageGlobalState.SHOW_TUTORIAL );
	}

	void StageGlobalProcess_ShowTutorial()
	{
		Tutorial_Manager.Instance.ProgressCheck_Tutorial();

		SetProcessState( eStageGlobalState.SHOW_STORY_ENTER );
	}

	/// <summary>
	/// A nonzero m_licence_idx means the player came back from a stage. After a completed mission
	/// the clear story plays, and its callback moves the state on to GET_LICENSE_ENTER. Otherwise
	/// the state skips straight there.
	/// </summary>
	void StageGlobalProcess_ShowStoryEnter()
	{
		if ( CommonDataCenter.m_licence_idx != 0 )
		{
			if ( StageModeProcessor.instance.mission_complete )
			{
				// The state is set to wait before the story starts, so Update does not run this
				// handler again while the story is showing.
				SetProcessState( eStageGlobalState.SHOW_STORY_WAIT );

				StoryScriptManager.Instance.InitStory( eStoryScriptShowType.CLEAR_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx, CallBack_GetLicenseEnter );
				StoryScriptManager.Instance.ShowStory( eStoryScriptShowType.CLEAR_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx );
			}
			else
			{
				if(CommonDataCenter.isPopupPackageMissionFailed)
				{
					Popup_ShopNew.ShowPopup();
				}
				SetProcessState( eStageGlobalState.GET_LICENSE_ENTER );
			}
		}
		else
		{
			SetProcessState( eStageGlobalState.GET_LICENSE_ENTER );
		}
	}

	void StageGlobalProcess_ShowStoryWait()
	{
	}

	void CallBack_GetLicenseEnter()
	{
		SetProcessState( eStageGlobalState.GET_LICENSE_ENTER );
	}
	void StageGlobalProcess_GetLicenseEnter()
	{
		if(isNeedToShowLicense)
		{
			if ( CommonDataCenter.m_licence_idx != 0 )
			{
				ShowGetLicensePopup();

				isNeedToShowLicense = false;
				// Only Callback_HoleOpenEffect moves the state out of GET_LICENSE_WAIT, so the
				// popup flow must end by calling it.
				SetProcessState( eStageGlobalState.GET_LICENSE_WAIT );
			}
			else
			{
				SetProcessState( eStageGlobalState.HOLE_OPEN_EFFECT );
			}
		}
		else
		{
			SetProcessState( eStageGlobalState.HOLE_OPEN_EFFECT );
		}
	}

	void StageGlobalProcess_GetLicenseWait()
	{
	}

	public void Callback_HoleOpenEffect()
	{
		SetProcessState( eStageGlobalState.HOLE_OPEN_EFFECT );
	}
	void StageGlobalProcess_HoleOpenEffect()
	{
		HoleOpenEffect();

		// Clearing the licence index here makes the next licence and story checks treat the player
		// as not returning from a stage.
		CommonDataCenter.m_licence_idx = 0;

		SetProcessState( eStageGlobalState.CHECK_NEW_ITEM );
	}

	void HoleOpenEffect()
	{
		for ( int i = 0; i < item_list.Count; i++ )
		{
			item_list[i].ShowOpenEffect();
		}
	}

	void StageGlobalProcess_CheckNewItem()
	{
		CheckNewLockerIcon();

		SetProcessState( eStageGlobalState.CHECK_NEW_MAIL_ENTER );
	}

	/// <summary>
	/// The four stored flags are read in a fixed order and each hit overwrites itemType. The last
	/// match wins: CLOTHES over CLUB_SKIN over BASE_CLUB over BALL.
	/// </summary>
	public void CheckNewLockerIcon()
	{
		bool isNewLocker = false;
		Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX;

		if ( DataManager.GetData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 0 ) == 1 )
		{
			isNewLocker = true;
			itemType = Shared.eGlobal_ItemType.BALL;
		}
		if ( DataManager.GetData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_BASE_CLUB, 0 ) == 1 )
		{
			isNewLocker = true;
			itemType = Shared.eGlobal_ItemType.BASE_CLUB;
		}
		if ( DataManager.GetData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 0 ) == 1 )
		{
			isNewLocker = true;
			itemType = Shared.eGlobal_ItemType.CLUB_SKIN;
		}
		if ( DataManager.GetData_Byte( Panel_MainLockerRoom.KEY_NEW_COSTUME, 0 ) == 1 )
		{
			isNewLocker = true;
			itemType = Shared.eGlobal_ItemType.CLOTHES;
		}
		ShowNewLockerIcon( isNewLocker, itemType );
	}

	/// <summary>
	/// With the default MAX or any unlisted type, the badge shows but its icon sprite is left as it
	/// was.
	/// </summary>
	public void ShowNewLockerIcon( bool isNewLocker, Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX )
	{
		Sprite_NewLocker.gameObject.SetActive( isNewLocker );

		if ( isNewLocker )
		{
			switch( itemType )
			{
			case Shared.eGlobal_ItemType.CLOTHES:
				Sprite_NewLocker_Icon.spriteName = "notify_02";
				break;
			case Shared.eGlobal_ItemType.BASE_CLUB:
				Sprite_NewLocker_Icon.spriteName = "notify_03";
				break;
			case Shared.eGlobal_ItemType.CLUB_SKIN:
				Sprite_NewLocker_Icon.spriteName = "notify_04";
				break;
			case Shared.eGlobal_ItemType.BALL:
				Sprite_NewLocker_Icon.spriteName = "notify_05";
				break;
			default:
				break;
			}
		}
	}

	void StageGlobalProcess_CheckNewMailEnter()
	{
		SEND_CHECK_NEW_ICON_PACKET();
		SetProcessState( eStageGlobalState.CHECK_NEW_MAIL_WAIT );
	}

	void StageGlobalProcess_CheckNewMail()
	{
	}
	#endregion

	void SEND_CHECK_NEW_ICON_PACKET()
	{
		GARVEDEX.CS_CheckNewIcon cs_packet = new GARVEDEX.CS_CheckNewIcon();
		
		string packet = LitJson.JsonMapper.ToPacketJson( cs_packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "LOBBY/CheckNewIcon.aspx", packet, CHECK_NEW_ICON,false, false );
	}
	/// <summary>
	/// The state leaves CHECK_NEW_MAIL_WAIT only on ERR_SUCCEED. After a network error, another
	/// error code or an exception, the machine stays in that no-op state.
	/// </summary>
	IEnumerator CHECK_NEW_ICON( WWW www )
	{
		yield return www;

		if(www.error == null)
		{
			try
			{
				GARVEDEX.SC_CheckNewIcon spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_CheckNewIcon>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );

				if(spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
				{
					UIPanel mailPanel = PanelManager.GetPanel("Panel_MailBox");
					if(mailPanel != null)
					{
						Panel_MailBox mailBox = mailPanel.GetComponent<Panel_MailBox>();
						// Mail counts as new when the stored count is not above the server count
						// and the server count is nonzero. Stored 3 with server 3 shows the icon;
						// stored 5 with server 2 does not. The count is stored only when the
						// mailbox panel exists.
						bool isNewMail = CommonDataCenter.mail_count <= spacket.mailCount && spacket.mailCount != 0;
						this.ShowNewMailIcon(isNewMail);
						CommonDataCenter.mail_count = spacket.mailCount;
					}
					SetProcessState( eStageGlobalState.NONE );
				}
				else
				{
					PacketManager.Instance.SendErrorReport(spacket.error_info);
				}
			}
			catch(Exception e)
			{
				System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
				// The exception's trace is used, so frame 0 is where the exception was thrown.
				System.Diagnostics.StackFrame frame = st.GetFrame(0);  // 0 is the current function in the stack
				string error =  "Exception: " + e.Message + ", Stack: "+((frame != null) ? frame.ToString() : string.Empty) + ", asy: "+PacketManager.Instance.asy;
				PacketManager.Instance.SendErrorReport("CHECK_NEW_MAIL", error);
			}
		}
	}

	public void ShowNewMailIcon( bool isNewMail )
	{
		Sprite_NewMail.enabled = isNewMail;
	}
	#endregion

	void Start()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		Set_Gold ();

		SetScroll ();
		// Set_Gold and SetScroll run every frame before the state handler, whatever the state.
		m_StageGlobalProcessFunc[ (int)_StageGlobalState ].Invoke();
	}

	void SetScroll()
	{
		// Clamping each frame keeps the player from scrolling past the last enterable hole. The
		// clouds then follow the draggable panel's x.
		if ( scroll_bar.value > limit_value )
		{
			scroll_bar.value = limit_value;
		}
		Vector3 local = clouds.transform.localPosition;
		local.x = draggable_panel.transform.localPosition.x;
		clouds.transform.localPosition = local;
	}

	void Init()
	{
		// When returning from a licence stage with no new theme to open, the classic mode panel
		// reopens at that licence.
		if ( CommonDataCenter.m_licence_idx != 0 && !is_new_theme_open )
		{
			UIPanel classicPanel = PanelManager.GetPanel ( "Panel_ClassicMode" );
			classicPanel.GetComponent<Panel_SelectStep> ().InitMain (CommonDataCenter.m_licence_idx);
		}
		Set_License ();
		SoundManager.StopBGMLobby ();
		SoundManager.StartBGMStageMain (0f);
		Set_Star ();
		Blur.SetActive (false);

		CommonTopMenuGlobal.UpdateTopMenu ();
		UIPanel panel = PanelManager.GetPanel ("Popup_License");
		if(panel != null)
		{
			// Cached here for Set_Gold, which reads it every frame, and for the licence buttons.
			gold_instance = panel.GetComponent<Popup_License>();
		}
	}

	void ShowGetLicensePopup()
	{
		int licence_idx = CommonDataCenter.m_licence_idx;
		// The theme index is derived from the licence index, so the popup gets the card for the
		// licence and for its theme.
		int theme_idx = Shared.GlobalStageModeData.transfer_gameidx(licence_idx, Shared.GlobalStageModeData.StageGameDigit.THEME);

		UIPanel getLicensePanel = PanelManager.GetPanel ( "Popup_GetLicense" );
		if(getLicensePanel != null)
		{
			Popup_GetLicense popup = getLicensePanel.GetComponent<Popup_GetLicense>();
			if(popup != null)
			{
				Shared.StageLicenceInfo license_info = Shared.Global_StageTable.Instance.GetLicenceInfo( licence_idx );
				Shared.StageThemeInfo theme_info = Shared.Global_StageTable.Instance.GetThemeInfo( theme_idx );
				if ( license_info == null )
				{
					//Error!
				}
				if ( theme_info == null )
				{
					//Error!
				}
				popup.InitCard ( theme_info, license_info );
				popup.Show(this);
			}

		}
	}

	#region Init
	public void Set_License()
	{
		Dictionary < int, Shared.StageThemeInfo > list = Shared.Global_StageTable.Instance.GetWholeInfo();
		foreach ( int theme_key in list.Keys )
		{
			Shared.StageThemeInfo theme_info = list[ theme_key ];
			foreach ( int license_key in theme_info.licence.Keys )
			{
				Shared.StageLicenceInfo licence_info = theme_info.licence[ license_key ];
				// Instantiate makes a fresh copy of the Hole_Item template. Its scale is reset to
				// one after parenting so the parent's scale does not shrink or grow it.
				StageGlobal_HoleItemNew hole_item =  Instantiate ( Hole_Item ) as StageGlobal_HoleItemNew;
				hole_item.transform.parent = Parent_Hole.transform;
				hole_item.transform.localScale = Vector3.one;
				hole_item.Set_HoleInfo ( theme_info, licence_info, this);
				
				item_list.Add ( hole_item );
			}
		}
		// Lines are drawn only after every hole exists, because each line depends on the next
		// hole's state.
		Set_LicenseLine ();

		// The theme open effect plays only on a normal visit, not when returning from a licence
		// stage.
		if(CommonDataCenter.m_licence_idx == 0) // 방울타기 모드가 아닐때만 열리는 연출 보여준다
		{
			ShowThemeOpenEffect ();
		}
	}

	void Set_LicenseLine()
	{
		// Holes are ordered left to right by the x they have after Set_HoleInfo. Lines then join
		// neighbours in screen order.
		item_list.Sort (delegate(StageGlobal_HoleItemNew a, StageGlobal_HoleItemNew b) {
			return a.transform.localPosition.x.CompareTo(b.transform.localPosition.x);
		}); // x축
		limit_value = 0;
		// One line per adjacent pair, so n holes give n-1 lines, each drawn from hole i toward
		// hole i+1. Odd lines are lowered 25 units and flipped to zigzag.
		for ( int i = 0; i < item_list.Count - 1; i++ )
		{
			UISprite sprite = Instantiate (Sprite_Line) as UISprite;
			sprite.transform.parent = Sprite_Line.transform.parent.transform;
			sprite.MakePixelPerfect();
			sprite.transform.localPosition = item_list[i].transform.localPosition;
			if( i % 2 == 1 )
			{
				sprite.transform.localPosition += Vector3.up * -25f;
                sprite.transform.localEulerAngles = new Vector3(0f, 180f, 180f);
			}
			if ( item_list[ i + 1 ].Can_Enter() )
			{
				sprite.spriteName = "map_line02";
				// The last i whose next hole is enterable wins. For example, with 10 holes and
				// hole 7 the last enterable one, i is 6 and limit_value is 0.6. If none is
				// enterable, the limit stays 0.
				limit_value = i/ (float)item_list.Count;
			}
			else
			{
				// Every hole whose successor cannot be entered is marked, not only the first such
				// hole.
				item_list[i].Set_NowLicense();
			}
			if ( item_list[ i + 1 ].Get_State() == StageGlobal_HoleItemNew.Stage_State.Invisible )
			{
				sprite.gameObject.SetActive( false );
			}
		}
		// The template line was only a prefab for the copies, so it is hidden.
		Sprite_Line.gameObject.SetActive (false);
	}
	#endregion

	void Set_Gold()
	{
		if ( gold_instance != null )
		{
			int gold = gold_instance.Set_LicenseRewardInfo();
			label_Goldbox.text =  string.Format("{0:N0}", gold );
			// The notice shows only when the reward max is above zero and the gold reached it
			// exactly.
			sprite_GoldNoti.gameObject.SetActive ( gold_instance.reward_max > 0 && gold == gold_instance.reward_max );
		}
	}

	public void Set_Star()
	{
		label_Starbox.text = string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star );

		//NEW표시는 자기가 몇개나 먹었는지만 확인하면 된다.
		//별을 모아야 구입 가능한 클럽스킨 중에 하나라도 ID가 자기가 가진 클럽들 안에 없으면 보여준다.
		{
			HashSet<int> playerClubSkinIds = new HashSet<int>();//플레이어가 들고 있는 클럽스킨들.
			
			//들고 있는 클럽스킨들 ID를 구한다.
			List<long> playerClubSkins = CommonDataCenter.m_Inventory.GetPlayerClubSkins();
			for(int i = 0; i < playerClubSkins.Count; ++i)//반복문 시작.
			{
				long itemIndex = playerClubSkins[i];
				Shared.Global_ClubSkinItemInstance itemInstance = CommonDataCenter.m_Inventory.GetClubSkin (itemIndex).instance;
				if(itemInstance == null)
				{
					continue;//인벤토리 데이터 에러.
				}
				
				if(playerClubSkinIds.Contains(itemInstance.item_index) == false)
				{
					playerClubSkinIds.Add(itemInstance.item_index);
				}
			}
			//들고 있는 클럽스킨들 ID를 구한다.
			
			
			//별을 모아야 구입 가능한 클럽스킨 중에 하나라도 ID가 자기가 가진 클럽들 안에 없으면 보여준다.
			Dictionary<int, Shared.Global_ClubSkinItemInfo> clubSkinInfos = Shared.Global_ClubSkinItemTable.GetAllInfos();
			List<int> keys = new List<int>(clubSkinInfos.Keys);
			for(int i = 0; i < keys.Count; ++i)//반복문 시작.
			{
				int id = keys[i];
				
				Shared.Global_ClubSkinItemInfo itemInfo = clubSkinInfos[id];
				// For example, with 30 stars, a skin needing 25 that the player lacks turns the
				// notice on and ends the scan. If no skin matches, the notice is switched off
				// below.
				if(itemInfo.need_star_count <= CommonDataCenter.m_GlobalStageModeData.aquired_star && //that one can buy via star.
				   playerClubSkinIds.Contains(itemInfo.item_index) == false)//player do not have that item.
				{
					this.sprite_StarNoti.gameObject.SetActive(true);
					return;
				}
			}
			//별을 모아야 구입 가능한 클럽스킨 중에 하나라도 ID가 자기가 가진 클럽들 안에 없으면 보여준다.
			
			
			this.sprite_StarNoti.gameObject.SetActive(false);
		}
	}

	public void Show_Theme( int license_idx )
	{
		UIPanel classicPanel = PanelManager.GetPanel ( "Panel_ClassicMode" );
		classicPanel.GetComponent<Panel_SelectStep> ().InitMain ( license_idx );
	}

	/// <summary>
	/// Several holes share a theme, so this returns the leftmost one of that theme after sorting,
	/// or null if there is none.
	/// </summary>
	public StageGlobal_HoleItemNew get_holeitem( int theme_idx )
	{
		for ( int i = 0; i < item_list.Count; i++ )
		{
			if ( item_list[i].Theme_Idx() == theme_idx )
			{
				return item_list[i];
			}
		}
		return null;
	}

	public static void New_Theme_Open( bool isThemeOpen )
	{
		is_new_theme_open = isThemeOpen;
	}

	public static void Set_Open_Theme_Index( int theme_index )
	{
		is_open_theme_index = theme_index;
	}

	#region OnBtn
	public void OnBtn_Back()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );
		SceneChanger.instance.LoadLevel("Scene_MainGlobal"); 
		SoundManager.StopBGMStageMain ();
		SoundManager.StartBGMLobby ();
	}

	public void OnBtn_Shop()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );
		SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal"); 
		SoundManager.StopBGMStageMain ();
		SoundManager.StartBGMLobby ();
		CommonDataCenter.isNewShop = false;
	}

	public void OnBtn_Locker()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );
		SceneChanger.instance.LoadLevelAndPushStack("Scene_LockerRoom"); 
		SoundManager.StopBGMStageMain ();
		SoundManager.StartBGMLobby ();

		//new 표시 삭제.
		this.ShowNewLockerIcon(false);
	}

	public void OnBtn_License()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
		
		if ( gold_instance == null )
		{
			UIPanel panel = PanelManager.GetPanel ("Popup_License");
			if(panel != null)
			{
				gold_instance = panel.GetComponent<Popup_License>();
			}
		}
		// Looked up again here in case Init ran before the popup panel was registered.
		gold_instance.Activate();
	}
	
	// 테마 올 클리어 알림(Stage_AllClear)을 확인하면 라이센스 보상 팝업을 연다.
	public void Callback_ClearReward()
	{
		if ( gold_instance != null )
			gold_instance.Activate();
	}
	

	public void OnBtn_MapDownload()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );
		UIPanel popupPanel = PanelManager.GetPanel ("Panel_ResourceDownload");
		if(popupPanel != null)
		{
			Popup_ResourceDownload popup = popupPanel.GetComponent<Popup_ResourceDownload>();
			if(popup != null)
			{
				popup.Activate();
			}
		}
	}

	public void OnBtn_Star()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );
	}

	public void OnAction_ChangedClubSkin(int skinIndex)
	{
		//클럽스킨 바꿨을때.
	}
	public void OnBtn_ClubSkin()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );

		//New표시 삭제.
		DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 0 );
		DataManager.Save();
		//New표시 삭제.

		UIPanel popupPanel = PanelManager.GetPanel ("Panel_ClubSkinChange");
		if(popupPanel != null)
		{
			Panel_ClubSkinChange popup = popupPanel.GetComponent<Panel_ClubSkinChange>();
			if(popup != null)
			{
				popup.Action_OnChangedClubSkin = OnAction_ChangedClubSkin;

				int equipIndex = CommonDataCenter.GetCharacterDetail ().club_skin_instance.item_index;
				popup.ShowPopup( equipIndex );
			}
		}
	}
	
	public void OnBtn_pvpmode()
	{
		SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART);
		SceneChanger.instance.LoadLevelAndPushStack("Scene_PVPMainGlobal");
	}

	public void OnBtn_Mail()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON );
		UIPanel mailPanel = PanelManager.GetPanel("Panel_MailBox");
		if(mailPanel != null)
		{
			Panel_MailBox mailBox = mailPanel.GetComponent<Panel_MailBox>();
			mailBox.ShowMailBox();
		}
		this.ShowNewMailIcon(false);
	}
	#endregion

	public static void SetLicensePopup( bool isShowLicense )
	{
		// Consumed by the GET_LICENSE_ENTER state the next time this screen starts.
		isNeedToShowLicense = isShowLicense;
	}

	public void ShowThemeOpenEffect()
	{
		if ( is_open_theme_index < 0 )
		{
			return;
		}

		// Every hole of the opened theme plays its effect. The index is then reset to -1 so it
		// plays only once.
		for ( int i = 0; i < item_list.Count; i++ )
		{
			if ( item_list[ i ].Theme_Idx() == is_open_theme_index )
			{
				StartCoroutine(item_list[ i ].Set_OpenEffect());
			}
		}

		is_open_theme_index = -1;
	}
}
