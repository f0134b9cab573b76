using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


using UnityEngine;
using GARVEDEX;
using Shared;
using LitJson;
using BelmeLia;

public class Panel_SelectStep : MonoBehaviour
{
	// 상부
	public UILabel Text_Title;			// 타이틀(스테이지 라이선스의 지역 이름)
	public UISprite Sprite_ThemeIcon;
	
	// 하부
	public UILabel Text_StepTitle;		// 스텝 이름
	public UILabel Text_PlayHoleNum;	// 스텝의 홀 갯수
	public GameObject Obj_Background;
	private GameObject Img_Background;
	public MissionSlot[] MissionSlot;
	public SelectStep_Mission 	Mission;
	public Btn_StartStep Btn_StartStep;

	public GameObject Btn_Step;
	public StepButtonGroup	 ButtonGroup;
	public UIGrid Grid_StepButtonGroup;
	public GameObject Obj_ViewCamera;	// 클리핑 카메라

	private List<Btn_Step> 		Btn_Steps = new List<Btn_Step>();		// 스텝 버튼들

	private int m_licence_idx;
	private int m_theme_idx;
	private int m_step_idx;
	private int m_game_idx;		// game 고유 idx
	
	private static int isNeedToShowComplete ;	
	private static bool isNewThemeOpen = false;
	private static bool isNeedToShowLockOpen = false;

	#region 7.22 Anytime헬퍼용 봇 테스트
	public GameObject Btn_EditBotData;
	public Popup_InputBotSeq PopUp_InputBotSeq;		
	#endregion

	private StageLicenceInfo licence_info;
	private Global_StageLicence LicenceClear_info;

	private bool isPlayMissionSound;
	private BelmeLia.LOG_GAME_GAMESTART logGameStart = new BelmeLia.LOG_GAME_GAMESTART();
	private string pre_theme_background_img = string.Empty;
	public void InitMain( int licenceIndex )
	{
		m_theme_idx 	= GlobalStageModeData.transfer_gameidx( licenceIndex, GlobalStageModeData.StageGameDigit.THEME );
		m_licence_idx	= licenceIndex;
		
		SetThemeInfo( m_theme_idx );
		SetBackground ( m_theme_idx );
		ShowStoryScript();
		
		SetStepButtonGroup();

		gameObject.SetActive( true );
	}
	
	private void SetThemeInfo( int themeIndex )
	{
		StageThemeInfo info = Global_StageTable.Instance.GetThemeInfo( themeIndex );
		if ( info == null ) return;
		int theme_name = (int)( GlobalStageModeData.transfer_gameidx( m_licence_idx, GlobalStageModeData.StageGameDigit.LICENSE) / Mathf.Pow( 10,3)) % 10;
		
		Text_Title.text = string.Format( "{0}", Localization.Get( info.name_key ));
		Sprite_ThemeIcon.spriteName 	= info.themeIcon;
		Sprite_ThemeIcon.MakePixelPerfect();
		Sprite_ThemeIcon.transform.localScale = new Vector3( 0.75f, 0.75f, 1f );
		
	}
	
	private void SetBackground( int themeIndex )
	{
		StageThemeInfo info = Global_StageTable.Instance.GetThemeInfo( themeIndex );
		if ( info == null ) return;
		string backgroundFileName = info.backgroundImg;
		
		// 3D Model Asset 방식에서 byte로 원격 로드하는 방식으로 변경.
		if ( pre_theme_background_img.CompareTo( backgroundFileName ) != 0 )
		{
			pre_theme_background_img = backgroundFileName;
			if ( Img_Background != null ) Destroy( Img_Background );	// 중복 배치되므로 파괴시킨다.
			Img_Background = CDNImageDrawer.instance.MakeStageImageObject( backgroundFileName, CDNImageDrawer.eStageImageDrawerType.BACKGROUND, Obj_Background, Color.white, -1);	// UI StageMap은 -1로.
		}
	}
	
	private void ShowStoryScript( )
	{
		byte data = DataManager.GetData_Byte( string.Format("{0}_FIRST_VISIT_LICENSE_{1}", CommonDataCenter.m_userInfo.gameNick, m_licence_idx ), 0 );
		
		if( data == 0 ||
		  StoryScriptManager.Instance.isFirstVisit == true )
		{
			StoryScriptManager.Instance.InitStory( eStoryScriptShowType.FIRST_VISIT_LICENSE, m_licence_idx);
			StoryScriptManager.Instance.ShowStory( eStoryScriptShowType.FIRST_VISIT_LICENSE, m_licence_idx );
			
			DataManager.PutData_Byte( string.Format("{0}_FIRST_VISIT_LICENSE_{1}", CommonDataCenter.m_userInfo.gameNick, m_licence_idx ), 1 );
			DataManager.Save();
		}
		else if ( !StoryScriptManager.Instance.IsStoryActive() )
		{
			StoryScriptManager.Instance.InitStory( eStoryScriptShowType.VISIT_LICENSE, m_licence_idx );
			StoryScriptManager.Instance.ShowStory( eStoryScriptShowType.VISIT_LICENSE, m_licence_idx );
		}		
	}
	
	/* ---------------------------------------------------------------------------------------- */
	// Step Button Group 생성
	private void SetStepButtonGroup()
	{
		licence_info = Global_StageTable.Instance.GetLicenceInfo( m_licence_idx );
		LicenceClear_info  = licence_info != null ? CommonDataCenter.m_GlobalStageModeData.get_license_info( licence_info.index ) : null;
		if( licence_info == null || licence_info.step == null ) return;
		
		MakeStepButton( licence_info.step.Count );
		int progress = GetStepProgress();
		
		int idx = 0;
		foreach( StageStepInfo step_info in licence_info.step.Values )
		{
			if ( idx < Btn_Steps.Count )
			{
				SetStepButton( step_info, idx, progress );
				idx++;	
			}
		}
		
		for( int restNum = idx; restNum < Btn_Steps.Count; restNum++ )
		{
			Btn_Steps[restNum].gameObject.SetActive( false );	
		}
		isNeedToShowComplete 	= 0;
		isNeedToShowLockOpen	= false;
		SetClippingCameraPosition( progress );
	}
	

	// 리스트 생성
	private void MakeStepButton( int stepNum )
	{
		while ( Btn_Steps.Count < stepNum )
		{
			GameObject btnobj = (GameObject)Instantiate( Btn_Step );
			btnobj.transform.parent = ButtonGroup.transform;
			btnobj.name = string.Format( "Btn_Step{0:00}", Btn_Steps.Count );
			btnobj.transform.localScale = new Vector3( 1f, 1f, 1f );
			Btn_Step btnStep = btnobj.GetComponent<Btn_Step>();
			
			if( btnStep != null )
				Btn_Steps.Add( btnStep );
			
			UIButton button = btnobj.GetComponent<UIButton>();	
			if ( button != null )
				ButtonGroup.AddButton( button );
			
			UIDragCamera StepButton_DragCam = btnobj.GetComponent<UIDragCamera>();
			UIDraggableCamera CameraDragScript = Obj_ViewCamera.GetComponent<UIDraggableCamera>();
			if ( StepButton_DragCam != null && CameraDragScript != null )
			{
				StepButton_DragCam.draggableCamera = CameraDragScript;
			}
		}
		
		Grid_StepButtonGroup.Reposition();
	}

	private int GetStepProgress()
	{
		byte stepProgress = 1;
		
		if( LicenceClear_info != null )
		{
			if( LicenceClear_info.progress < licence_info.step.Count )
				stepProgress = LicenceClear_info.progress;
			else
				stepProgress = (byte)licence_info.step.Count;
		}
		else
		{
			stepProgress = 1;
		}
		
		return	stepProgress;
	}
	private void SetStepButton( StageStepInfo step_info, int idx, int progress )
	{
		Btn_Steps[idx].gameObject.SetActive( true );
		if ( idx < progress )
		{
			Global_StageStep clear_info = CommonDataCenter.m_GlobalStageModeData.get_step_info( step_info.index );
			if( clear_info != null && clear_info.isClear == true )
			{	
				if( isNeedToShowComplete != 0 && idx == isNeedToShowComplete -1 )
					Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.COMPLETE, eBtnStepState_EF.COMPLETE, false );	
				else
					Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.COMPLETE, eBtnStepState_EF.NONE, false );	
			}
			else
			{
				if( idx == progress -1)
				{
					if( isNeedToShowLockOpen == true )
						Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.OPEN, eBtnStepState_EF.LOCKOPEN, true );					
					else
						Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.OPEN, eBtnStepState_EF.NONE, true );					
				}
				else
					Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.OPEN, eBtnStepState_EF.NONE, false );					
			}
		}
		else
		{ 	// 잠김 ( 아직 이 step까지 진행한 적이 없다 )
			Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.LOCK, eBtnStepState_EF.NONE, false );		
		}
		
		if ( idx == progress -1 )	// 진행중인 Step 버튼 자동 선택
			ButtonGroup.SetButton( idx );
	}
	
	private void SetClippingCameraPosition( int progress )
	{
		Vector3 pos = Obj_ViewCamera.transform.localPosition;
		
		if( progress < 5 ) // 5개 불러옴 마지막은 620
			pos.x = 0;
		else			   //   	147 * idx
			pos.x = 147 * (progress - 5);
		
		Obj_ViewCamera.transform.localPosition = pos;
	}
	/* ---------------------------------------------------------------------------------------- */
	
	
	public void SetStepInfo( StageStepInfo step_info, bool isLock )
	{
		if ( step_info == null ) return;
		
		m_step_idx = step_info.index;
		
		Mission.SetMissionGroup( step_info );
	
		int stepidx 	= ( m_step_idx / 10 ) % 100;
		Text_StepTitle.text		= string.Format("STEP {0}. {1}", stepidx, Localization.Get( step_info.desc ) );
		Text_PlayHoleNum.text 	= step_info.map.Count.ToString();
		
		if( isLock == true )
			Btn_StartStep.SetButton( eStateBtnStartStep.LOCK, step_info.playToken );
		else
			Btn_StartStep.SetButton( eStateBtnStartStep.OPEN, step_info.playToken );
	}
	
	
	/* ---------------------------------------------------------------------------------------- */
	// 스테이지 라이선스의 미션 슬롯쪽 구현
	private void SetMissionGroup( List<StageMissionInfo> mission )
	{
		isPlayMissionSound = false;
		
		for ( int k = 0; k < MissionSlot.Length; k++ )
		{
			if ( k < mission.Count )
			{
				StageMissionInfo mission_info = mission[k];
				SetMission( mission_info, k );
			}
			else
			{
				MissionSlot[k].SetMissionState( eMissionSlotState.EMPTY );
			}
		}

		SetTotalStarNum( mission );
		
		DataManager.Save();
	}
		
	private void SetMission( StageMissionInfo mission_info, int idx )
	{
		Global_StageStep clear_step = CommonDataCenter.m_GlobalStageModeData.get_step_info( m_step_idx );
		
		if( clear_step == null ||
            clear_step.missions == null )
		{
			MissionSlot[idx].SetMissionSlot( mission_info, false, false );
			return;
		}
		
		Global_StageMission clear_mission = GetMissionClearInfo( mission_info.index );
		
		if( clear_mission != null && clear_mission.isClear == true )
		{ // 지금 클리어했다면 스타 이펙트 나려면 이 자리에서구나
			if ( DataManager.GetData_Byte( "MissionEF_" +clear_mission.id.ToString(), 0) == 0 )
			{
				if( isPlayMissionSound == false )
				{
					SoundManager.PlayEffectSound( eEffectSound.MISSION_CLEAR_EF );
					isPlayMissionSound = true;
				}
				
				DataManager.PutData_Byte( "MissionEF_" +clear_mission.id.ToString(), 1);
				MissionSlot[idx].SetMissionSlot( mission_info, true, true );	
			}
			else
			{
				MissionSlot[idx].SetMissionSlot( mission_info, true, false );	
			}
		}
		else	// 미클리어 상태
		{
			MissionSlot[idx].SetMissionSlot( mission_info, false, false );
		}
	}
	
	// 여기에 쓰이는 인덱스는 미션 인덱스
	private Global_StageMission GetMissionClearInfo( int mission_index )
	{
		Global_StageStep step = CommonDataCenter.m_GlobalStageModeData.get_step_info( m_step_idx );
		
		for( int idx = 0; idx < step.missions.Count; idx++ )
		{
			Global_StageMission mission = step.missions[idx];
			if( mission.id == mission_index )
				return	mission;
		}
		
		return	null;
	}
		
	private void SetTotalStarNum( List<StageMissionInfo> mission ) // 레벨로 갖혀버린 진행 Star num을 보여주려면
	{
		int totalLevel = 0;
		int clearTotalStar = 0;
		for( int k = 0; k < mission.Count; k++ )
		{
			totalLevel		+= mission[k].level;
		}
		
		Global_StageStep clear_step = CommonDataCenter.m_GlobalStageModeData.get_step_info( m_step_idx );
		
		if( clear_step != null && clear_step.missions != null )
		{
			for ( int k = 0; k < clear_step.missions.Count; k++ )
			{
				Global_StageMission clear_mission = clear_step.missions[k];
			
				if( clear_mission.isClear == true )
					clearTotalStar += clear_mission.star;
			}
		}
	}
	/* ---------------------------------------------------------------------------------------- */

#region 액션 처리 
	//******************************************************
	// 액션 처리
	//******************************************************	
	public void	OnBtn_Shop( )
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
		CommonDataCenter.m_licence_idx = m_licence_idx;// 상점의 경우 라이선스 인덱스가 필요하다.
		SceneChanger.instance.LoadLevelAndPushStack( "Scene_ShopGlobal" );
		SoundManager.StopBGMStageMain();
		SoundManager.StartBGMLobby();
		CommonDataCenter.isNewShop = false;
	}

	public void	OnBtn_Locker()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
	}
	
	private void OnBtn_Promotion()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
	}
	
	public void OnBtn_Close( )
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
		gameObject.SetActive( false );
		
		UIPanel panel = PanelManager.GetPanel("Panel_StageGlobal_Main");
		if ( panel != null )
		{
			StageGlobal_Main mainPanel = panel.GetComponent<StageGlobal_Main>();
			if ( mainPanel != null )
			{
				mainPanel.ShowThemeOpenEffect();
			}
		}
	}
	
	
	public void OnBtn_Home()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
		SceneChanger.instance.LoadLevel("Scene_MainGlobal");	// 스테이지 사운드 변경용
		SoundManager.StopBGMStageMain();
		SoundManager.StartBGMLobby();
	}
	
	public void OnBtn_License()
	{
		StageGlobal_Main.instance.OnBtn_License();
	}
	
	public void OnBtn_Help( )
	{
		UIPanel panel = PanelManager.GetPanel("Panel_TotalHelp");
		if ( panel != null )
		{
			Panel_TotalHelp Help_panel = panel.GetComponent<Panel_TotalHelp>();
			if ( Help_panel != null )
			{
				Help_panel.Activate( PopupColorType.Blue );
			}
		}
	}
#endregion
#region 게임 시작
	public void OnBtn_GameStart( )
	{
		if( m_step_idx == 0 ) return;
		
		SendPKS_CS_START_GAME( m_step_idx );
	}
	
	private void SendPKS_CS_START_GAME( int game_idx )
	{
		m_game_idx = game_idx;
		
		// 7.22 AnyHelper 봇 정보 입력 기능 / 일반적인 게임 시작을 위해 false로 치환
		CommonDataCenter.isEditingBotData = false; 
		CS_StartStageGlobal pksCS = new CS_StartStageGlobal();

		pksCS.gameId = game_idx;
		CommonDataCenter.m_LastShotInfo.Set( 0f, 0f, 0f, 0 );

		string requestJsonString = JsonMapper.ToPacketJson( pksCS, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
#if UNITY_EDITOR || UNITY_STANDALONE_WIN || NHN_STANDALONE	// 단말별 게임시작 시간 확인을 위한 지점.
		UnityEngine.Debug.LogWarning("[ PlayTime ] Send StartStage");
#endif
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress +"GAME/StartStage.aspx", requestJsonString, StartStageResponseFunc);
	}
	
	// 해당 봇정보로 게임 시작 ( 기존에는 서버에서 랜덤으로 뽑아줬던 봇정보를 사용하는 형식이었으나 에니헬프를 위한 테스트에서는 이것을 사용할수도 있다 )
	private void SendPKS_CS_START_GAME( int game_idx, List<LoadStageBotDataInfo> loadBotList )
	{
		m_game_idx = game_idx;
		
		// 7.22 AnyHelper 봇 정보 입력 기능 / true로 치환
		CommonDataCenter.isEditingBotData = true; 
		
		CS_StartStageGlobal pksCS = new CS_StartStageGlobal();
		pksCS.gameId = game_idx;
		
		pksCS.loadBotSeqs = loadBotList; 	// 조각보에서 긁어온 봇 정보
			
		CommonDataCenter.m_LastShotInfo.Set( 0f, 0f, 0f, 0 );
		
		string requestJsonString = JsonMapper.ToPacketJson( pksCS, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
#if UNITY_EDITOR || UNITY_STANDALONE_WIN
		UnityEngine.Debug.Log("-----------SEND PKS_CS_START_GAME-----------\n" + requestJsonString);
#endif
		
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress +"GAME/StartStage.aspx", requestJsonString, StartStageResponseFunc);
	}
	
	
	// 응답
	private IEnumerator StartStageResponseFunc( WWW www )
	{
		yield return www;
		
		if (www.error == null)
		{
#if UNITY_EDITOR || UNITY_STANDALONE_WIN
			UnityEngine.Debug.Log( "-----StartStageResponseFunc-----\n" + www.text );
#endif
			SC_StartStageGlobal pks_info = null;
			try
			{
				pks_info = JsonMapper.ToPacketObject<SC_StartStageGlobal>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			}
			catch ( Exception ex )
			{
				StackTrace st = new StackTrace( ex, true );
				StackFrame frame = st.GetFrame( 0 );
				string error = string.Format( "Exception: {0}, Stack: {1}, asy: {2}", ex.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy );
				PacketManager.Instance.SendErrorReport( "StartStageResponseFunc", error );
				yield break;
			}
#if UNITY_EDITOR || UNITY_STANDALONE_WIN	// 단말별 게임시작 시간 확인을 위한 지점.
			UnityEngine.Debug.LogWarning("[ PlayTime ] Response StartStage");
#endif
			if ( pks_info == null || pks_info.error_info == null )
				yield break;
			
			if( pks_info.error_info.error_code != eErrorCode.ERR_SUCCEED ) // 에러
			{
				if( pks_info.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else if ( pks_info.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME )
				{
					PacketManager.Instance.ShowNotExistsProgressGame();
					yield break;
				}
				else if( pks_info.error_info.error_code == eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME )
				{
					PopupManager.ViewPopup1(Localization.Get( "POPUP1_69" ), null, PopupColorType.Blue, false );
					yield break;
				}
				else if ( pks_info.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_GAME_INDEX )
				{
					PopupManager.ViewPopup1(Localization.Get( "POPUP1_70" ), null, PopupColorType.Blue, false );
					yield break;
				}
				else if( pks_info.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN )
				{
					PopupManager.ViewPopup1(Localization.Get("ERR_NOT_ENOUGH_PLAY_TOKEN"), null, PopupColorType.Blue, false );
					yield break;
				}
				else
				{
					PacketManager.Instance.SendErrorReport(pks_info.error_info);
					PopupManager.ViewPopup1(Localization.Get( pks_info.error_info.error_code.ToString() ), null, PopupColorType.Blue, false );
					yield break;
				}
			}
			
			this.Btn_StartStep.StartGame_EF();
			SoundManager.PlayEffectSound( eEffectSound.BUTTON_GO );
			
			CommonDataCenter.m_BotDataList 	= pks_info.botDatas.Values.ToList();
			CommonDataCenter.m_PlayerOrder 	= pks_info.playerOrder;
			CommonDataCenter.GameMode = eGameMode.StageModeGame;
			CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
			CommonDataCenter.m_GlobalStageModeData.game_idx = m_game_idx;
			CommonDataCenter.m_progressGameInfo.shot_init.Reset();
			CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = pks_info.usableSkillCount;
			CommonDataCenter.m_progressHoleScore.Reset(CommonDataCenter.m_StageModeData.current_hole_idx);
			CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
			CommonDataCenter.m_GlobalStageModeData.SetMapIndices( Global_StageTable.Instance.GetStepInfo( m_game_idx ).map );	// 로딩 화면이 첫 맵의 테마를 읽는다
			CommonDataCenter.m_licence_idx = m_licence_idx;
			
			CommonDataCenter.game_environment.wind_dir 				= pks_info.gameEnvironment.wind_dir;
			CommonDataCenter.game_environment.wind_speed 			= pks_info.gameEnvironment.wind_speed;
			
			CommonDataCenter.game_environment.events = pks_info.gameEnvironment.events;
			
			CommonDataCenter.m_progressGameInfo.shot_init.wind_dir 		= pks_info.gameEnvironment.wind_dir;
			CommonDataCenter.m_progressGameInfo.shot_init.wind_speed 	= pks_info.gameEnvironment.wind_speed;
			
			CommonDataCenter.m_userInfo.picked_random_box = 0;
			SoundManager.StopBGMStageMain();
			CommonDataCenter.SetTEEPEG(pks_info.token);
			CommonDataCenter.SetGOLD(pks_info.money);
			CommonTopMenuGlobal.UpdateTopMenu();
			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
			
			#region SLog 게임 시작
			LOG_GAME_GAMESTART logbody = new LOG_GAME_GAMESTART();
			
			logbody.PlayKey 		= pks_info.gameSeq;
			logbody.PlayMode 		= ( (int)pks_info.playMode ).ToString();

			logbody.Stage			= m_game_idx;
			logbody.Level			= CommonDataCenter.m_userInfo.GetLevel();
			logbody.Grade			= CommonDataCenter.m_userInfo.GetGrade();
			logbody.TopClear		= CommonDataCenter.m_slog_TopClear;
			logbody.RecentlyStage	= CommonDataCenter.m_slog_RecentlyStage;
			logbody.RStageResult	= CommonDataCenter.m_slog_RStageResult;
			logbody.TotalPlayCnt	= CommonDataCenter.m_slog_TotalPlayCnt;
			logbody.EquipSkin		= CommonDataCenter.m_slog_EquipSkin;
			logbody.AutoPlay		= "N";
			logbody.UseTee			= 1;
			logbody.UseGold			= 0;
			logbody.UseCash			= 0;
			logbody.MyTee			= CommonDataCenter.GetTEEPEG();
			logbody.MyGold			= CommonDataCenter.GetGOLD();
			logbody.MyCash			= CommonDataCenter.GetCASH();
			// GetStone 초기화
			CommonDataCenter.m_slog_GetStoneLv1.Init();
			
			BelmeLiaManager.Instance.SendLog_GAME_GAMESTART(logbody);
			
			CommonDataCenter.m_slog_GameSeq = pks_info.gameSeq;
			#endregion
		}
	}
#endregion
	
    #region 7.22 Anytime헬퍼용 기능 테스트
	public void OnBtn_EditBotData()
	{
		if( m_step_idx == 0 ) return;
		
		PopUp_InputBotSeq.SetStepIndex( m_step_idx );
		PopUp_InputBotSeq.gameObject.SetActive( true );
	}
	
	
	public void OnBtn_InputBotSeqCancel()
	{
		PopUp_InputBotSeq.gameObject.SetActive( false );
	}
	
	public void OnBtn_StartEditingBotData()
	{
			List<LoadStageBotDataInfo> loadBotList = PopUp_InputBotSeq.LoadBotInfoList;
		if( m_step_idx == 0 || loadBotList == null ) return; // 예외 처리
			SendPKS_CS_START_GAME( m_step_idx, loadBotList );
	}
	#endregion
	
	
	//***************************************
	
	public static void SetLockOpenEffect()
	{
		isNeedToShowLockOpen = true;
	}	
	
	public static bool GetLockOpenEffect()
	{
		return isNeedToShowLockOpen;
	}
	
	public static void SetCompleteEffect( int completeHoleNum )
	{
		isNeedToShowComplete = completeHoleNum;
	}	
	
	public static void SetThemeOpen()
	{
		isNewThemeOpen = true;
	}
	//*************************************
}
