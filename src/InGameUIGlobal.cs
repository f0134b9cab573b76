/*
 * Drives the in-game heads-up display for a golf round. GameManager calls the OnMsg_ handlers in
 * order through intro, ready-to-shot, shot steps, flight, putting, results and PVP scenes, and
 * each handler switches the inspector-assigned widgets on or off. The OnBtn_ and OnPress_ handlers
 * pass player input back to GameManager as InGameMessage values, or to other managers. Tips use
 * shared state: SetInGameTip keeps the highest-priority situation seen since the last display, and
 * ShowInGameTip uses it up when a shot or putt step begins. Restart and replay requests go to the
 * game server, and their response coroutines rebuild CommonDataCenter state, reload or restart the
 * round and send analytics records.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Shared;
using GARVEDEX;
using LitJson;
using System.Linq;
using System.Text;

/// <summary>
/// Awake stores the component in the static instance so other code can reach the HUD. OnDestroy
/// clears it together with onPopup.
/// </summary>
public class InGameUIGlobal : MonoBehaviour {

	#region inspector variable
	/// <summary>
	/// Prompt shown by OnMsg_Intro and hidden again once the character enters.
	/// </summary>
	public UISprite SkipMsg;
	public UISprite sprite_PVPShotSkip;

	public UIButton Btn_ChangeCam;
	/// <summary>
	/// Shows the ready-to-shot camera angle as a digit from "1" to "4", written by
	/// SetCurrentAngleInfo.
	/// </summary>
	public UILabel Label_CurrentAngle;
	/// <summary>
	/// Visibility and interactivity are controlled separately: SetActive shows or hides the button,
	/// and SetBackButton toggles isEnabled. During flight and rolling the button stays visible but
	/// cannot be pressed.
	/// </summary>
	public UIButton Btn_Back;
	public InGameUI_ShotBtn Btn_Hit;
	public InGameUI_Score Score;
	public InGameUI_MiniMap MiniMap;
	public InGameUI_Menu Menu;
	/// <summary>
	/// Its btn_type decides whether the hit button works as hold-and-release (PRESS) or as a single
	/// click. OnPress_Btn_Hit and OnRelease_Btn_Hit branch on it.
	/// </summary>
	public InGameUI_ShotGauge ShotGauge;
	public InGameUI_WindMiter WindMeter;
	public DistanceMeter DistanceMeter;
	public InGameUI_ClubChanger ClubChanger;
	public InGameUI_ClubPassiveOptions ClubPassiveOptions;
	public InGameUI_SkillChanger SKillChanger;
	public InGameUI_Joystick Joystick;
	public InGameUI_Tip Tip;
	public InGameUI_SkillProduction SkillProduction;

	public GameObject Btn_Item;
	
	public HoleCupIndicator HoleCupIndicator;
	public LandingPointIndicator LandingPointIndicator;
	public InstantScoreList InstantScoreList;

	public UISprite ShotTextImg;
	public ShotResult ShotResultObj;
	public HoleResult HoleResult;

	// main game msg
	public GameObject DangerMsg_OB;
	public GameObject DangerMsg_WaterHazard;
	// main game msg
	public GameObject TeeShotEffect;

	/// <summary>
	/// Markers for target scores. OnMsg_TargetScore maps score 10 to index 0, 9 to 1, 8 to 2 and 7
	/// to 3, so the array needs at least four entries.
	/// </summary>
	public GameObject [] Target_Point;

	// PVP user info
	public PVPIntro_UserInfo pvpIntro_UserInfo;
	/// <summary>
	/// Live clone of the pvpIntro_UserInfo template. OnMsg_PlayPVPIntro_UserInfo replaces it on
	/// every call instead of reusing it, and HideAllUI only deactivates it.
	/// </summary>
	public PVPIntro_UserInfo pvpIntro_UserInfo_instance;
	public GameObject PVPSceneSkipBtn;
	public GameObject GoToRoomBtn;
	public GameObject GoToMainBtn;

	/// <summary>
	/// Shown or hidden together by PodiumLabel_SetActive.
	/// </summary>
	public GameObject[] PodiumLabelObject;
	public UILabel[] PodiumLabelText;
	public UISprite[] PodiumLabelLine;

	public CameraDirectionController cameraController;
	#endregion

	#region public
	// 인게임 UI 켜져있으면 true / 꺼져있으면 false
	public static bool onPopup = false;
	#endregion

	#region inpector window
	/// <summary>
	/// Set back to -1 at the start of every shot setup and putt setup.
	/// </summary>
	public float dZoneEnterTime = -1f;
	/// <summary>
	/// Shown for three seconds by ActivateWarp, and Pipe_ScreenEF for 1.8 seconds by ActivePipe.
	/// </summary>
	public GameObject Warp_ScreenEF;
	public GameObject Pipe_ScreenEF;

	public UISlider ViewSlider;
	
	public GameObject AutoPutting;
	public GameObject AutoObject;
	public UILabel AutoTypeLabel;
	/// <summary>
	/// Shows "SlowPutt" followed by the current GameManager.testSlowMo value. It is refreshed in
	/// Awake and whenever OnPress_Btn_SlowPutt flips the flag.
	/// </summary>
	public UILabel SlowPuttLabel;
	public UILabel ShowSlowMotionLabel;
	public GameObject Effect_SlowMotion;

	/// <summary>
	/// Refreshed for MATCH battles when each shot or putt is set up, and hidden during flight, map
	/// view, hole results and PVP scenes.
	/// </summary>
	public InGameUI_PVPReward PVPReward;
	public GameObject Tuto_Zoom;
	/// <summary>
	/// Shown by OnMsg_PuttStep1 only for two specific stage licenses, and hidden once the putt
	/// starts rolling.
	/// </summary>
	public GameObject Putt_Scroll;
	public GameObject editMode;
	#endregion

	#region private
	/// <summary>
	/// Pending tip situation. NONE has a higher value than every real situation, so the first
	/// situation passed to SetInGameTip always replaces it. ShowInGameTip puts it back to NONE
	/// after displaying a tip.
	/// </summary>
	private eInGameTipSituation Enum_TipSituation = eInGameTipSituation.NONE;	// 높을때 혹은 현재 딜레이가 있을 때 변경 시킴
	/// <summary>
	/// Mirrors whether GameManager's putting grid is visible. It starts true and OnBtn_PuttingGrid
	/// flips it.
	/// </summary>
	bool is_show_grid = true;
	
	/// <summary>
	/// Item index queued by OnNextShotStartEffect; 0 means nothing is queued. While it is non-zero,
	/// shot and putt setup play the item alarm instead of the tee-shot effect. OnEndItemAlarmEffect
	/// clears it.
	/// </summary>
	int NextShotStartEffect = 0;
	#endregion
#region msg 
    /// <summary>
    /// Static handle to the live HUD. It is null before Awake and after OnDestroy.
    /// </summary>
    public static InGameUIGlobal instance = null;

	/// <summary>
	/// The numeric order is the tip priority, because SetInGameTip keeps the smaller value. If
	/// TEESHOT (1) is pending and ON_ROUGH (7) arrives, TEESHOT stays. The member name is also
	/// written into the localization key, so renaming a member changes which texts are looked up.
	/// </summary>
	public enum eInGameTipSituation
	{
		TEESHOT = 1,	// 1. 기본H
		STRONG_WIND = 2, 
		ON_FIRST_GREEN = 3, // 2. 기본G
		BIRDIE_CHANCE = 4,	// 3. 기본G
		EAGLE_CHANCE = 5,	// 4. 기본G
		ALBATROSS_CHANCE = 6, // 5. 기본G
		ON_ROUGH = 7,	// 6. 중요G
		ON_BUNKER = 8,	// 7. 중요G
		ON_OB = 9,		// 8. 중요G
		ON_WATER_HAZARD = 10,	// 9. 중요G
		ON_PERFECT_SHOT = 11,	// 10. 특수G
		/// <summary>
		/// Sentinel for "no tip pending". It is larger than every real situation.
		/// </summary>
		NONE = 12,
		MAX = 13,
	}
	/// <summary>
	/// Reads GameManager.instance to fill the slow-putt label, so GameManager must exist before
	/// this Awake runs. AutoObject starts hidden.
	/// </summary>
	void Awake()
	{
       
        instance = this;
		AutoObject.SetActive(false);

		SlowPuttLabel.text = "SlowPutt\n" + GameManager.instance.testSlowMo.ToString();
	}
	/// <summary>
	/// Clearing both statics stops a destroyed HUD from being reached through instance. It also
	/// stops a leftover onPopup value from blocking the back button in the next scene.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
		onPopup = false;
	}

	/// <summary>
	/// Baseline for state changes: every widget this class manages is switched off. OnMsg_Intro,
	/// OnMsg_ReadyToShot and OnMsg_ReadyToPutt call it first and then enable only what the next
	/// step needs. The PVP info clone is checked for null because it exists only after
	/// OnMsg_PlayPVPIntro_UserInfo has run.
	/// </summary>
	public void HideAllUI()
	{
		SkipMsg.gameObject.SetActive(false);
		sprite_PVPShotSkip.gameObject.SetActive(false);
		Btn_ChangeCam.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
		Btn_Hit.gameObject.SetActive(false);
		this.MiniMap.gameObject.SetActive(false);
		Score.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		WindMeter.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);
		HideInGameTip();
		this.DistanceMeter.gameObject.SetActive(false);
		ClubChanger.gameObject.SetActive(false);
		ClubPassiveOptions.gameObject.SetActive(false);
		SKillChanger.gameObject.SetActive(false);
		this.HoleCupIndicator.gameObject.SetActive(false);
		this.LandingPointIndicator.gameObject.SetActive(false);
		this.InstantScoreList.gameObject.SetActive(false);
		ShotTextImg.gameObject.SetActive(false);
		ShotResultObj.gameObject.SetActive(false);
		this.HoleResult.gameObject.SetActive(false);
		HidePVPUserLabel();
		if(pvpIntro_UserInfo_instance != null)
		{
			pvpIntro_UserInfo_instance.gameObject.SetActive(false);
			
		}
		PVPSceneSkipBtn.SetActive(false);
		GoToRoomBtn.SetActive(false);
		GoToMainBtn.SetActive(false);

		PVPReward.gameObject.SetActive(false);
		ViewSlider.gameObject.SetActive(false);
		AutoPutting.SetActive(false);
		AutoObject.SetActive(false);
		SkillProduction.gameObject.SetActive(false);
		
	}

	
	/// <summary>
	/// Only the four ready-to-shot camera states have a digit. Any other state leaves the label
	/// showing its previous value.
	/// </summary>
	public void SetCurrentAngleInfo(eCameraState state)
	{
		switch(state)
		{
		case eCameraState.ReadyToShot_Normal:
			Label_CurrentAngle.text = "1";
			break;
		case eCameraState.ReadyToShot_Side:
			Label_CurrentAngle.text = "2";
			break;
		case eCameraState.ReadyToShot_Wide:
			Label_CurrentAngle.text = "3";
			break;
		case eCameraState.ReadyToShot_Top:
			Label_CurrentAngle.text = "4";
			break;
		default:
			break;
		}
	}
	
	public void OnBtn_ChangeCam()
	{
		SoundManager.PlayEffectSound(eEffectSound.CHANGE_CAMERA);
	
		CameraManager.ChangeReadyToShotCamera(-1);
		
	}
	
	
	/// <summary>
	/// onPopup stops a second exit popup from opening on top of the first. The click sound plays
	/// before the check, so a blocked press still makes a sound. Tutorial and PVP popups clear the
	/// flag through their close callbacks. In PVP, confirming runs BackBtnCallback, which clears
	/// the flag and sends ON_BTN_BACK.
	/// </summary>
	public void OnBtn_Back()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	
		if(onPopup) return;

		onPopup = true;
		
		if(Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), ()=>{
				onPopup = false;
			});
			return;

		}

		if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_" + "PVP_EXIT"), BackBtnCallback, ()=>{
				onPopup = false;
			});

		}
		else
		{
			// In other modes the existing exit panel is connected to this object instead of
			// opening a new popup.
			UIPanel gamePanel = PanelManager.GetPanel("InGame_Popup_ExitGame");
			if(gamePanel != null)
			{

				InGame_Popup_ExitGame exitGame = gamePanel.GetComponent<InGame_Popup_ExitGame>();
	            if(exitGame != null)
				{
					// The handlers are passed as method-name strings, so renaming BackBtnCallback
					// or ReplayBtnCallback breaks this link without a compile error.
					exitGame.setCallBack(gameObject,"BackBtnCallback","ReplayBtnCallback");
				}
			}
		}
	}

	public void OnBtn_SkipScene()
	{	
		NSUtils.Log(string.Format("OnBtn_SkipScene : arrMyEndHoleScore({0}) < totalHoleCount({1})",
		                          CommonDataCenter.arrMyEndHoleScore.Count,CommonDataCenter.m_TotalHoleCount),eHTMLColor.red);


		// Fewer recorded hole scores than total holes means the round is not finished, so skipping
		// leaves the game. For example, 2 of 3 holes recorded exits, while 3 of 3 skips only the
		// PVP shot scene.
		if(CommonDataCenter.arrMyEndHoleScore.Count < CommonDataCenter.m_TotalHoleCount)
		{
			GameManager.instance.ExitGame();
			PVPSceneSkipBtn.SetActive(false);
		}
		else
		{
			GameManager.SendMessageStatic(InGameMessage.SKIP_PVP_USER_SHOT_SCENE);
		}
	}
	
	/// <summary>
	/// Before the in-game result has arrived, a confirmation popup appears first and PVPGoToRoom
	/// runs only if the player confirms.
	/// </summary>
	public void OnBtn_PVPGoToRoom()
	{
		if(CommonDataCenter.m_IsGetResultInGame == false)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_41"),PVPGoToRoom,null, PopupColorType.Yellow, 18);
		}
		else
		{
			PVPGoToRoom();
		}
	}
	/// <summary>
	/// In stage mode, a vs-mode game goes to the result screen and any other stage game exits
	/// directly. In other modes, leaving before the result has arrived asks for confirmation and
	/// then leaves the room through PVPConnector. After the result, social battles also leave
	/// through PVPConnector, but only when the network is reachable. Every other case calls
	/// ExitGame.
	/// </summary>
	public void OnBtn_PVPGoToMain()
	{
		if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
		{
			if(GameManager.instance.isVsMode)
			{
				// 바로 나가기
				GameManager.SendMessageStatic(InGameMessage.ON_BTN_PVP_GOTORESULT);
			}
			else
			{
				GameManager.instance.ExitGame();
				
			}
		}
		else
		{
			if(CommonDataCenter.m_IsGetResultInGame == false)
			{
				PopupManager.ViewPopup2(Localization.Get("POPUP2_41"),PVPConnector.Instance.SendLeaveRoom,null, PopupColorType.Yellow, 18);
			}
			else
			{
				if(CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
				{
					// 소셜 vs 대결의 경우 네트워크 확인 필요
					if(Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
					{
						PopupManager.ViewPopup1(Localization.Get("POPUP1_2"),null);
						return;
					}
					
					PVPConnector.Instance.SendLeaveRoom();
					return;
				}

				GameManager.instance.ExitGame();
			}			
		}
	}

	#region shot
	/// <summary>
	/// The tip is hidden before any shot input. In manual mode the press starts power charging for
	/// the hold button, or registers the click for the click button. Auto mode hands the shot to
	/// AutoGameManager.
	/// </summary>
	public void OnPress_Btn_Hit()
	{
		HideInGameTip();

		if( AutoGameManager.Instance.GetAutoGameType() == eAutoGameType.MANUAL )
		{
			// 홀드 타입 버튼인 경우 press시 샷파워동작
			if(ShotGauge.btn_type == ShotBtn_Type.PRESS)
			{
				GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_SHOT);
			}
			else
			{
				// click형 버튼인 경우 눌리는 순갂 샷파워 <- 가우지 msg recive click에 걸림
				GameManager.SendMessageStatic(InGameMessage.ON_BTN_SHOT);
			}
		}
		else
		{
			AutoGameManager.Instance.AutoShot();
		}
	}
	/// <summary>
	/// Only the hold button fires on release. A click button has already sent its message on press.
	/// </summary>
	public void OnRelease_Btn_Hit()
	{
		// 홀드 타입 버튼인 경우에만
		if(ShotGauge.btn_type == ShotBtn_Type.PRESS)
		{
			// 버튼에서 뗀 경우 샷
			GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_SHOT);
		}
	}
	#endregion

	#region auto game
	public void OnPress_Btn_Auto()
	{
		AutoGameManager.Instance.SwitchAutoGameMode();
	}

	/// <summary>
	/// Flips the shared slow-motion test flag and shows its new value on the label.
	/// </summary>
	public void OnPress_Btn_SlowPutt()
	{
		GameManager.instance.testSlowMo = !GameManager.instance.testSlowMo;
		SlowPuttLabel.text = "SlowPutt\n" + GameManager.instance.testSlowMo.ToString();
	}
	#endregion

	/// <summary>
	/// The map can be opened only while aiming a shot or putt (SHOT_STEP_1 or PUTT_STEP_1). Any
	/// other state ignores the press.
	/// </summary>
	public void OnBtn_Map()
	{
		if(GameManager.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager.GetCurrentState() != InGameState.PUTT_STEP_1)
		{
			return;
		}
		GameManager.SendMessageStatic(InGameMessage.ON_BTN_MAP);
	}

	public void OnPress_Btn_RotateRight()
	{
		GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
	}
	public void OnRelease_Btn_RotateRight()
	{
		GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
	}
	
	public void OnBtn_RandomItemBox()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if(GameManager.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager.GetCurrentState() != InGameState.PUTT_STEP_1)
		{
			return;
		}
		
		
	}
	
	/// <summary>
	/// The gauge is deactivated locally before GameManager is told the shot was cancelled.
	/// </summary>
	public void OnBtn_ShotCancel()
	{
		ShotGauge.Deactivate();
		GameManager.SendMessageStatic(InGameMessage.ON_BTN_SHOT_CANCEL);
	}

	public void OnBtn_PositionEnable()
	{
		PVPUserLabel.enable = !PVPUserLabel.enable;
	}
	/// <summary>
	/// Has an effect only while the ball lies on the green. The local flag is flipped and then
	/// applied to GameManager's grid object.
	/// </summary>
	public void OnBtn_PuttingGrid()
	{
		if (Ball.GetGroundTagEnum_Static () != eShotResultType.GREEN)
			return;
		is_show_grid = !is_show_grid;
		GameManager.instance.PuttingGrid.gameObject.SetActive (is_show_grid);
	}
	/// <summary>
	/// Opens a paid-use popup with a cost of 500 and whether current gold covers it. Confirming
	/// runs ShowPuttingGuideCallback, which asks the server to charge for the guide.
	/// </summary>
	public void OnBtn_PuttingGuide()
	{
		PopupManager.ViewPopupUseGold(Localization.Get("POPUP1Ex_22"), 500,(CommonDataCenter.GetGOLD() >= 500), ShowPuttingGuideCallback);
	}
	/// <summary>
	/// Branches on GameManager.m_topview_Putt and sends the message for the opposite view. The flag
	/// itself is not changed here.
	/// </summary>
	public void OnBtn_TopViewPutt()
	{
		if(GameManager.m_topview_Putt)
		{
			GameManager.SendMessageStatic(InGameMessage.ON_CLICK_BTN_PUTT_NORMAL_VIEW);
			HidePVPUserLabel();
		}
		else
		{
			GameManager.SendMessageStatic(InGameMessage.ON_CLICK_BTN_PUTT_TOP_VIEW);
			SetPVPUserLabel();

		}
	}

	public void OnBtn_PVPShotSkip()
	{
		GameManager.SendMessageStatic(InGameMessage.SKIP_PVP_SHOT);
	}

	/// <summary>
	/// Looks up the skill in SkillTable and prefixes its image name with "118_". An unknown index
	/// gives an empty string.
	/// </summary>
	string getSSpriteNameFromIndex(int index)
	{
		string sName = string.Empty;
		BaseSkillInfo sInfo = SkillTable.GetInfo(index);
		if (sInfo != null)
		{
			sName = "118_" + sInfo.img;
		}

		return sName;
	}

	void setSButtonSprite(string sName)
	{
	}
	void ResetShotButtonSprite()
	{
		setSButtonSprite("skill_button_normal");
	}

	/// <summary>
	/// Keeps the lower, higher-priority value. With ON_BUNKER (8) pending, ON_OB (9) is ignored and
	/// TEESHOT (1) replaces it.
	/// </summary>
	void SetInGameTip(eInGameTipSituation situation)
	{
		if(situation < Enum_TipSituation)
		{
			Enum_TipSituation = situation;
		}
	}
	
	/// <summary>
	/// Shows nothing in PVP or during a tutorial, and in both cases the pending situation is kept
	/// instead of cleared. Otherwise it picks one of five localized texts for the pending
	/// situation. If a tip is already on screen its text is changed, otherwise a new tip is shown
	/// with a randomly chosen caddie.
	/// </summary>
	void ShowInGameTip()
	{
		if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP) return;
		if(Enum_TipSituation != eInGameTipSituation.NONE && 
		   Tutorial_Manager.Instance.is_tutorial == false)
		{
			// 맞는 상황의 팁 중 랜덤의 팁 내용을 가져옴;;
			int randomIndex = UnityEngine.Random.Range(1,6);
			// Random.Range with integers excludes the upper bound, so the index runs from 1 to 5.
			// For example, a pending bunker tip with index 3 reads the key
			// INGAME_DESC_TIP_ON_BUNKER_003.
			string strKey = string.Format("INGAME_DESC_TIP_{0}_{1:D3}", Enum_TipSituation.ToString(), randomIndex);
			string strDesc = Localization.Get(strKey);

			if(Tip.gameObject.activeSelf)
			{
				Tip.ChangeText(strDesc);
			}
			else
			{
				// Each of the two caddie types is equally likely.
				List<InGameUI_Tip.eCaddieStatus> candidateList = new List<InGameUI_Tip.eCaddieStatus>();
				candidateList.Add(InGameUI_Tip.eCaddieStatus.MALE);
				candidateList.Add(InGameUI_Tip.eCaddieStatus.FEMALE);
				InGameUI_Tip.eCaddieStatus selectedCaddie = candidateList[UnityEngine.Random.Range(0,candidateList.Count)];
				
				Tip.Show(strDesc, selectedCaddie);
			}
			
			// Marks the pending tip as used so the same situation is not shown again at the next
			// step.
			Enum_TipSituation = eInGameTipSituation.NONE;
		}
	}

	public void HideInGameTip()
	{
		Tip.Hide();
	}

	/// <summary>
	/// A non-zero GameManager.used_skill_idx selects that skill's sprite name; zero falls back to
	/// the normal button sprite.
	/// </summary>
	void InitShotButtonSprite()
	{
		if(GameManager.used_skill_idx != 0)
		{
			string sName = getSSpriteNameFromIndex(GameManager.used_skill_idx);
			setSButtonSprite(sName);
			
		}
		else
		{

			ResetShotButtonSprite();
		}
	}

	public void Callback_Story()
	{
		PanelManager.RemovePanel("Popup_StoryLine");
	}
#endregion

	#region object msg

	/// <summary>
	/// Once resources have loaded, the score panel and minimap image are set up for the course.
	/// </summary>
	public void onMsg_RESOURCE_LOADING_EXIT()
	{
		Score.Init_Score();
		MiniMap.Set_MinimapImg();
	}
	
	/// <summary>
	/// Starts the hole from a blank HUD, resets item and skill use, and shows the skip prompt. A
	/// shot_number of 0 is treated as 1. The first shot of a hole that is not a putting mission
	/// queues the TEESHOT tip, which appears when OnMsg_ShotStep1 calls ShowInGameTip.
	/// </summary>
	public void OnMsg_Intro()
	{
		HideAllUI();
		ShotResultObj.OnIntro();
		InGame_Popup_Item.instance.Reset_ItemUse();
		InGameUI_SkillChanger.instance.Reset_Skill();

		SkipMsg.gameObject.SetActive(true);
		
		int shot_number = CommonDataCenter.m_progressGameInfo.shot_init.shot_number;
		
		if(shot_number == 0)
			shot_number = 1;
		if(shot_number == 1 && !StageModeProcessor.IsPuttingMission())
		{
			SetInGameTip(eInGameTipSituation.TEESHOT);
		}
	}
	
	/// <summary>
	/// Prepares a full shot. ClubChanger.Init receives false here and true in OnMsg_ReadyToPutt.
	/// </summary>
	public void OnMsg_ReadyToShot()
	{
		dZoneEnterTime = -1f;
		HideAllUI();
		ClubChanger.Init(false);
		SKillChanger.Init();
		InitShotButtonSprite();
		
		this.MiniMap.miniMap.SetCoordinate();

		if(CommonDataCenter.m_BattleGameType == BattleGameType.MATCH)
		{
			// shot_count + 1 is the shot about to be played: after 2 shots, the reward is set up
			// for shot 3.
			PVPReward.SetPVPReward(GameManager.mapinfo_par, GameManager.shot_count+1);
		}
	}
	
	/// <summary>
	/// Scores other than 10, 9, 8 and 7 light no marker, but the reset timer starts anyway. Each
	/// call starts a separate two-second timer, and any timer that finishes hides every marker.
	/// </summary>
	public void OnMsg_TargetScore(int score, FlyingObj obj)
	{
		switch(score)
		{
		case 10:
			Target_Point[0].SetActive(true);
			break;
		case 9:
			Target_Point[1].SetActive(true);
			break;
		case 8:
			Target_Point[2].SetActive(true);
			break;
		case 7:
			Target_Point[3].SetActive(true);
			break;
		default:
			break;
		}
		
		StartCoroutine("ResetTargetPointUI");
	}
	
	/// <summary>
	/// Waits two seconds, then hides all target markers.
	/// </summary>
	IEnumerator ResetTargetPointUI()
	{
		yield return new WaitForSeconds(2f);
		for(int i= 0;i<Target_Point.Length; i++)
		{
			Target_Point[i].SetActive(false);
		}
	}
	
	public void OnMsg_SkillPoint(int skillPoint)
	{
	}
	
	public void OnMsg_PuttingScore(int totalPutt, int curPutt, eStageMissionCode code)
	{
	}
	
	public void OnMsg_StageModeCurrentShot(int currentShot)
	{
	}
	
	public void OnMsg_CheckPoint()
	{
		// 무시
	}
	
	public void OnMsg_DistanceUpper(int currentDistance)
	{
	}
	
	public void OnMsg_DistanceComplete(int missionDistance)
	{
	}
	
	public void OnMsg_NiceShot(int sum_nice_shot)
	{
	}
	
	public void OnMsg_CoinUpper()
	{
	}
	
	/// <summary>
	/// Hides the tip once the ball enters the landing area.
	/// </summary>
	public void OnMsg_OnEnterLandingArea()
	{
		HideInGameTip();
	}

	/// <summary>
	/// Once the character enters, both skip prompts are hidden.
	/// </summary>
	public void onMsg_INTRO_CHARACTER_ENTER()
	{
		SkipMsg.gameObject.SetActive(false);
		sprite_PVPShotSkip.gameObject.SetActive(false);
	}
	/// <summary>
	/// The wind meter is shown for every full shot. The tee-shot sound and effect play only when no
	/// item effect is queued, the shot is the first (shot_number raised to at least 1), the hole is
	/// not a putting mission, GetChangeTeeShot returns true and the previous camera state was not
	/// the landing view.
	/// </summary>
	public void onMsg_READY_TO_SHOT()
	{
		WindMeter.gameObject.SetActive(true);
		
		if(NextShotStartEffect == 0)
		{
			byte shot_num = CommonDataCenter.m_progressGameInfo.shot_init.shot_number;
			
			// A shot_number of 0 counts as 1, so both 0 and 1 mean the first shot.
			shot_num = Math.Max((byte)1, shot_num);
			
			if( !StageModeProcessor.IsPuttingMission() && shot_num == 1 &&  StageModeProcessor.GetChangeTeeShot ( ) && CameraManager.GetPrevState () != eCameraState.ReadyToShot_Landing)
			{
				SoundManager.PlayEffectSound(eEffectSound.READY_TEE_SHOT);
				TeeShotEffect.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Turns on the aiming HUD for a full shot. A queued item effect plays its alarm now. Buff and
	/// skill indices from shot_init are reapplied so the changers match the server state. The
	/// indicators receive SetData after being activated. The tip comes last, so a situation
	/// recorded during the previous result is shown here.
	/// </summary>
	public void OnMsg_ShotStep1()
	{
		ShotGauge.Init(ShotGauge_Type.SHOT);
		if(NextShotStartEffect != 0)
		{
			UseItemCallback(NextShotStartEffect);
		}
		
		Btn_Back.gameObject.SetActive(true);
		InGame_Popup_Item.instance.Apply_Buff_Item(CommonDataCenter.m_progressGameInfo.shot_init.used_buff_idx);
		InGameUI_SkillChanger.instance.Apply_Skill(CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx);
		SetBackButton(true);
		
		Btn_Hit.gameObject.SetActive(true);
		Btn_Hit.Set_Sprite();
		Score.Update_HoleInfo();
		this.MiniMap.gameObject.SetActive(true);
		Score.gameObject.SetActive(true);
		Menu.gameObject.SetActive(true);
		Btn_Item.gameObject.SetActive(true);
		ShotGauge.gameObject.SetActive(true);
		ShotGauge.UpdateShotGaugeValue();

		Joystick.gameObject.SetActive(true);
		Btn_ChangeCam.gameObject.SetActive(true);
		Btn_Back.gameObject.SetActive(true);
		ClubChanger.gameObject.SetActive(true);
		SKillChanger.gameObject.SetActive(true);
		this.HoleCupIndicator.gameObject.SetActive(true);
		this.LandingPointIndicator.gameObject.SetActive(true);
		this.MiniMap.Set_MinimapImg();

		HoleCupIndicator.SetData();
		LandingPointIndicator.SetData();
		
		HidePVPUserLabel();

		ShowInGameTip();
	}

	public void OnMsg_ShotStep1_Exit()
	{
		HideInGameTip();
	}

	public void SetActiveChangeCamButton(bool active)
	{
		Btn_ChangeCam.gameObject.SetActive(active);
	}

	/// <summary>
	/// Once the swing begins, club, skill, menu, item and joystick controls are hidden. The hit
	/// button, gauge and minimap stay up.
	/// </summary>
	public void OnMsg_ShotStep2()
	{
		ClubChanger.gameObject.SetActive(false);
		ClubPassiveOptions.gameObject.SetActive(false);
		SKillChanger.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);

		HideInGameTip();
	}

    /// <summary>
    /// Hides both course indicators just before the ball leaves.
    /// </summary>
    public void OnMsg_BeforeFlying()
    {
        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
    }

	/// <summary>
	/// Shared by shots and putts. A fake flight keeps the distance meter hidden. The back button
	/// stays visible but is disabled through SetBackButton(false), while every other control is
	/// hidden.
	/// </summary>
	public void OnMsg_Flying(bool is_fake = false)
	{
		// shot - putt 공통
		DistanceMeter.gameObject.SetActive(!is_fake);
		
		SetBackButton(false);
		
		Btn_ChangeCam.gameObject.SetActive(false);
		Btn_Hit.gameObject.SetActive(false);
		this.MiniMap.gameObject.SetActive(false);
		Score.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		WindMeter.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(true);
		ClubChanger.gameObject.SetActive(false);
		ClubPassiveOptions.gameObject.SetActive(false);
		SKillChanger.gameObject.SetActive(false);
		HoleCupIndicator.gameObject.SetActive(false);
		LandingPointIndicator.gameObject.SetActive(false);

		PVPReward.gameObject.SetActive(false);
	}

	/// <summary>
	/// Prepares a putt from a blank HUD. The top-view flag is reset to false. Up to two tips can be
	/// queued: the first-green tip once per component, and a chance tip computed as par minus
	/// shot_number. Unlike the full-shot setup, the tip is shown at once.
	/// </summary>
	public void OnMsg_ReadyToPutt()
	{
		dZoneEnterTime = -1f;
		HideAllUI();
		ClubChanger.Init(true);
		SKillChanger.Init();
		InitShotButtonSprite();
		// 넘길때나 다른곳에서 스킬쓰면 false되지만 혹시몰라서..
		GameManager.m_topview_Putt = false;
		
		if(!StageModeProcessor.IsPuttingMission() && isFirstOnGreen)
		{
			isFirstOnGreen = false;

			SetInGameTip(eInGameTipSituation.ON_FIRST_GREEN);
		}

		int shot_number = CommonDataCenter.m_progressGameInfo.shot_init.shot_number;
		// shot_number must be above 1, so the first shot of a hole never triggers a chance tip.
		if(shot_number > 1 && !StageModeProcessor.IsPuttingMission())
		{
			int currentPar = CommonDataCenter.Provider.CurrentMapInfo().par;

			// For example, par 5 with shot_number 3 gives diff 2 and queues EAGLE_CHANCE. A diff
			// of 0 or less, or above 3, queues nothing.
			int diff = currentPar - shot_number;

			if(diff == 3)
			{
				SetInGameTip(eInGameTipSituation.ALBATROSS_CHANCE);
			}
			else if(diff == 2)
			{
				SetInGameTip(eInGameTipSituation.EAGLE_CHANCE);
			}
			else if(diff == 1)
			{
				SetInGameTip(eInGameTipSituation.BIRDIE_CHANCE);
			}
		}
		ShowInGameTip();

		if(CommonDataCenter.m_BattleGameType == BattleGameType.MATCH)
		{
			PVPReward.SetPVPReward(GameManager.mapinfo_par, GameManager.shot_count+1);
		}

	}
	/// <summary>
	/// Starts true and only ever becomes false in this class, so the first-green tip appears once
	/// for the lifetime of this component.
	/// </summary>
	private bool isFirstOnGreen = true;
	
	/// <summary>
	/// Turns on the putting HUD. When no item effect is queued, the tee-shot effect plays for a
	/// first shot only when GetChangeTeeShot returns false, the opposite of the test in
	/// onMsg_READY_TO_SHOT. Wind meter, joystick and camera button stay hidden for putts.
	/// </summary>
	public void OnMsg_PuttStep1(bool isShotCanceled)
	{
		ShotGauge.Init(ShotGauge_Type.PUTT);
		ShotGauge.UpdateShotGaugeValue();
		Score.Update_HoleInfo();

		if(NextShotStartEffect == 0)
		{
			byte shot_num = CommonDataCenter.m_progressGameInfo.shot_init.shot_number;
			
			shot_num = Math.Max((byte)1, shot_num);

			if(!StageModeProcessor.IsPuttingMission() && shot_num == 1 && !StageModeProcessor.GetChangeTeeShot())
			{
				SoundManager.PlayEffectSound(eEffectSound.READY_TEE_SHOT);
				TeeShotEffect.SetActive(true);
			}
			else
			{
				int mapIdx = CommonDataCenter.Provider.CurrentMapID();
			}
		}
		else
		{
			UseItemCallback(NextShotStartEffect);
		}
		InGame_Popup_Item.instance.Apply_Buff_Item(CommonDataCenter.m_progressGameInfo.shot_init.used_buff_idx);
		InGameUI_SkillChanger.instance.Apply_Skill(CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx);
		Btn_Back.gameObject.SetActive(true);
		SetBackButton(true);
		Btn_Hit.gameObject.SetActive(true);
		Btn_Hit.Set_Sprite();
		this.MiniMap.gameObject.SetActive(true);
		Score.gameObject.SetActive(true);
		Menu.gameObject.SetActive(true);
		Btn_Item.gameObject.SetActive(true);
		ShotGauge.gameObject.SetActive(true);
		WindMeter.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);
		Btn_ChangeCam.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(true);
		ClubChanger.gameObject.SetActive(true);
		SKillChanger.gameObject.SetActive(true);
		HoleCupIndicator.gameObject.SetActive(true);
		LandingPointIndicator.gameObject.SetActive(true);
		// Shown only in stage mode, and only for two specific license_idx values.
		bool showPuttScroll = (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE) && (CommonDataCenter.m_GlobalStageModeData.license_idx == 111000 || CommonDataCenter.m_GlobalStageModeData.license_idx == 121000);
		Putt_Scroll.gameObject.SetActive(showPuttScroll);
		this.MiniMap.Set_MinimapImg();

		HoleCupIndicator.SetData();
		LandingPointIndicator.SetData();
		HidePVPUserLabel();

		// A cancelled shot while in top view sets the flag to false and then calls
		// OnBtn_TopViewPutt. With the flag false, that sends ON_CLICK_BTN_PUTT_TOP_VIEW and shows
		// the PVP labels, putting the top view back.
		if(isShotCanceled && GameManager.IsInTopViewPutt())
		{
			GameManager.m_topview_Putt = false;
			OnBtn_TopViewPutt();
		}
	}
	
	/// <summary>
	/// Once the stroke begins, selection, menu, item, joystick and camera controls are hidden.
	/// </summary>
	public void OnMsg_PuttStep2()
	{
		ClubChanger.gameObject.SetActive(false);
		ClubPassiveOptions.gameObject.SetActive(false);
		SKillChanger.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);
		Btn_ChangeCam.gameObject.SetActive(false);
		HideInGameTip();
	}

    /// <summary>
    /// Besides the indicators, also hides the putt scroll that OnMsg_PuttStep1 may have shown.
    /// </summary>
    public void OnMsg_BeforePuttRolling()
    {
        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
        Putt_Scroll.gameObject.SetActive(false);
    }

	/// <summary>
	/// Unlike OnMsg_Flying, this leaves the minimap, score and camera button as they are. The back
	/// button stays visible but disabled.
	/// </summary>
	public void OnMsg_PuttRolling()
	{
		DistanceMeter.gameObject.SetActive(true);
		
		Btn_Back.gameObject.SetActive(true);
		SetBackButton(false);
		
		Btn_Hit.gameObject.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		WindMeter.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(true);
		ClubChanger.gameObject.SetActive(false);
		ClubPassiveOptions.gameObject.SetActive(false);
		SKillChanger.gameObject.SetActive(false);
		HoleCupIndicator.gameObject.SetActive(false);
		LandingPointIndicator.gameObject.SetActive(false);
		
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
	}
	
	public void OnMsg_PuttRollingEnd()
	{
		AutoPutting.SetActive(false);
	}
	
	/// <summary>
	/// Reads the current buff and skill indices from shot_init and applies them to both changers.
	/// Then it refreshes the predicted landing area for the selected club, the gauge and the button
	/// sprite, so ClubChanger must have a selected club.
	/// </summary>
	public void OnMsg_ItemOrSkillUsed()
	{
		int buff = CommonDataCenter.m_progressGameInfo.shot_init.used_buff_idx;
		int skill = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
		
		InGame_Popup_Item.instance.Apply_Buff_Item(buff);
		InGameUI_SkillChanger.instance.Apply_Skill(skill);

		// 전체 착탄 video skill
		bool val = ( skill == 506 || buff == 35 );
		// The landing-area flag is true when the skill index is 506 or the buff index is 35.
		GameManager.instance.ShotPredictor.SetLandingArea(ClubChanger.GetSelectedClub().index, val);
		ShotGauge.UpdateShotGaugeValue();
		InitShotButtonSprite();
	}
	
	/// <summary>
	/// In PVP games the user labels are shown while the map is open.
	/// </summary>
	public void OnMsg_MapView_In()
	{
		Btn_Hit.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		this.MiniMap.gameObject.SetActive(false);
		Score.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		
		PVPReward.gameObject.SetActive(false);

		if(CommonDataCenter.GameMode == eGameMode.PvpModeGame)
			SetPVPUserLabel();
	}
	
	/// <summary>
	/// Restores the aiming widgets. The gauge mode follows the selected club: a putter gives PUTT,
	/// any other club gives SHOT.
	/// </summary>
	public void OnMsg_MapView_Out()
	{
		Btn_Hit.gameObject.SetActive(true);
		Btn_Hit.Set_Sprite();
		Btn_Back.gameObject.SetActive(true);
		this.MiniMap.gameObject.SetActive(true);
		Score.gameObject.SetActive(true);
		Menu.gameObject.SetActive(true);
		Btn_Item.gameObject.SetActive(true);
		ShotGauge.gameObject.SetActive(true);
		
		if (GameManager.selected_club.model_type == eClubModelType.PUTTER)
		{
			ShotGauge.Init(ShotGauge_Type.PUTT);
		}
		else
		{
			ShotGauge.Init(ShotGauge_Type.SHOT);
		}
		
		HidePVPUserLabel();
	}
	
	/// <summary>
	/// The result object is reset and the distance meter hidden before the result is shown.
	/// </summary>
	public void OnMsg_ShotResult(eShotResultType resultType)
	{
		ShotResultObj.Init();
		DistanceMeter.gameObject.SetActive(false);		
		
		_ShotResult(resultType);
	}
	
	/// <summary>
	/// HOLE_IN only shows its result. Rough, bunker, OB and water results also queue their tips.
	/// SUCCESS and FAILED play crowd sounds. Any other type shows nothing. The strong-wind tip is
	/// checked for every type except GREEN and putting missions.
	/// </summary>
	void _ShotResult(eShotResultType type)
	{
		switch(type)
		{
		case eShotResultType.HOLE_IN:
			// 게임 + 스테이지
			ShotResultObj.ShowResult(type);
			break;
		case eShotResultType.FAIRWAY:
		case eShotResultType.ROUGH:
		case eShotResultType.BUNKER:
		case eShotResultType.WATER_HAZARD:
		case eShotResultType.OB:
		case eShotResultType.GREEN:

			if(type == eShotResultType.ROUGH)
			{
				SetInGameTip(eInGameTipSituation.ON_ROUGH);
			}
			else if(type == eShotResultType.BUNKER)
			{
				SetInGameTip(eInGameTipSituation.ON_BUNKER);
			}
			else if(type == eShotResultType.OB)
			{
				SetInGameTip(eInGameTipSituation.ON_OB);
			}
			else if(type == eShotResultType.WATER_HAZARD)
			{
				SetInGameTip(eInGameTipSituation.ON_WATER_HAZARD);
			}
			ShotResultObj.ShowResult(type);
			
			break;
		
		case eShotResultType.SUCCESS:
			// stage
			SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE,0.2f);
			ShotResultObj.ShowResult(eShotResultType.SUCCESS);
			break;
		case eShotResultType.FAILED:
			// stage
			SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH_LITTLE);
			ShotResultObj.ShowResult(eShotResultType.FAILED);
			break;
			
		}


		// 바람이 강하면 바람알림팁
		if(GameManager.wind_speed >= 7 && type != eShotResultType.GREEN && !StageModeProcessor.IsPuttingMission())
		{
			// Queued after the landing tip, so it wins on priority. With wind 7 and a rough
			// landing, ON_ROUGH (7) is queued first and then replaced by STRONG_WIND (2).
			SetInGameTip(eInGameTipSituation.STRONG_WIND);
		}
	}

	/// <summary>
	/// Hides every play widget, the camera button and the auto object. The HoleResult panel is not
	/// changed here.
	/// </summary>
	public void OnMsg_HoleResult()
	{
		Btn_Back.gameObject.SetActive(false);
		Btn_Hit.gameObject.SetActive(false);
		this.MiniMap.gameObject.SetActive(false);
		Score.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		WindMeter.gameObject.SetActive(false);
		Joystick.gameObject.SetActive(false);
		this.DistanceMeter.gameObject.SetActive(false);
		ClubChanger.gameObject.SetActive(false);
		ClubPassiveOptions.gameObject.SetActive(false);
		SKillChanger.gameObject.SetActive(false);
		this.HoleCupIndicator.gameObject.SetActive(false);
		this.LandingPointIndicator.gameObject.SetActive(false);
		this.InstantScoreList.gameObject.SetActive(false);
		this.ShotTextImg.gameObject.SetActive(false);
		this.ShotResultObj.gameObject.SetActive(false);
		
		PVPReward.gameObject.SetActive(false);

		Btn_ChangeCam.gameObject.SetActive(false);
		AutoObject.SetActive(false);
		HidePVPUserLabel();
	}

	public void OnMsg_GiftBox()
	{
		Btn_Back.gameObject.SetActive(false);
		HidePVPUserLabel();
	}

	public void OnMsg_Scoreboard()
	{
		Btn_Back.gameObject.SetActive(false);
		this.HoleResult.gameObject.SetActive(false);
		HidePVPUserLabel();
	}

	/// <summary>
	/// Maps the used skill index to a banner sprite. An index with no banner ends the coroutine
	/// without showing anything. Otherwise the banner is sized pixel-perfect and shown for one
	/// second.
	/// </summary>
	IEnumerator ShowShotTextImg_Impl()
	{
		string sprite_name = string.Empty;
		switch ((eActiveSkill)GameManager.used_skill_idx)
		{
		case eActiveSkill.WIND:
		case eActiveSkill.WIND2:
			sprite_name = "wind";
			break;
		case eActiveSkill.SAFETY:
		case eActiveSkill.SAFETY2:
			sprite_name = "safety";
			break;
		case eActiveSkill.POWER:
			sprite_name = "power";
			break;
		case eActiveSkill.DIGDUG:
			sprite_name = "digdug";
			break;
		case eActiveSkill.BACKSPIN:
			sprite_name = "backspin";
			break;
		case eActiveSkill.BOOM:
			sprite_name = "boom";
			break;
		case eActiveSkill.RCURVE:
			sprite_name = "r_curve";
			break;
		case eActiveSkill.LCURVE:
			sprite_name = "l_curve";
			break;
		case eActiveSkill.BLACKHOLE:
			sprite_name = "black_hole";
			break;
		case eActiveSkill.CHARGING:
			sprite_name = "charging";
			break;
		case eActiveSkill.DPOWER:
			sprite_name = "dpower";
			break;
		default:
			sprite_name = string.Empty;
			break;
		}
		if(sprite_name == string.Empty)
		{
			yield break;
		}
		ShotTextImg.spriteName = sprite_name;
		ShotTextImg.MakePixelPerfect();
		ShotTextImg.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		ShotTextImg.gameObject.SetActive(false);
	}
	/// <summary>
	/// The default MAX means the effect is chosen from shot quality. With a non-putter, a perfect
	/// shot gets the effect, voice, sound, vibration (if enabled) and a tip. Otherwise nice-shot
	/// timing gets a smaller effect. Putters get neither. Any explicit shot type is shown directly.
	/// </summary>
	public void OnMsg_ShowShotText(eShotType shotType = eShotType.MAX)
	{
		// score
		if(shotType == eShotType.MAX)
		{
			if( GameManager.selected_club.model_type != eClubModelType.PUTTER && GameManager.is_perfect_shot )
			{
				ShotResultObj.ShowShotEffect(eShotType.PERFECTSHOT);
				SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.PERFECT_SHOT);
				SoundManager.PlayEffectSound(eEffectSound.PERFECT_SHOT);
				if(CommonDataCenter.is_Vibrate)
				{
					Handheld.Vibrate();
				}
				SetInGameTip (eInGameTipSituation.ON_PERFECT_SHOT);
			}
			else if( GameManager.selected_club.model_type != eClubModelType.PUTTER && NSUtils.IsNiceShotTiming( GameManager.timing_value ) )
			{
				ShotResultObj.ShowShotEffect(eShotType.NICESHOT);
				SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.NICE_SHOT);
			}
		}
		else
		{
			ShotResultObj.ShowShotEffect(shotType);
		}
		
		
	}

	#endregion
	
	public void OnMsg_Retire()
	{
	}
	
	/// <summary>
	/// Clears onPopup before sending ON_BTN_BACK, so the next back press is accepted.
	/// </summary>
	private void BackBtnCallback()
	{
		onPopup = false;
		GameManager.SendMessageStatic(InGameMessage.ON_BTN_BACK);
	}
	
	/// <summary>
	/// Runs when the exit panel's replay handler fires. If the player's tee-peg count is below the
	/// step's playToken (for example 2 against 3), the overlay is hidden, onPopup cleared and an
	/// error shown. Otherwise the HUD is cleared and a restart is requested.
	/// </summary>
	public void ReplayBtnCallback()
	{
		StageStepInfo stepInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

		if(CommonDataCenter.GetTEEPEG() < stepInfo.playToken)
		{
			LoadingPanelManager.HideTransparent("popupExitGame");
			onPopup = false;
			PopupManager.ViewPopup1(Localization.Get("ERR_" + "NOT_ENOUGH_PLAY_TOKEN"), null, PopupColorType.Yellow);
		}
		else
		{
			onPopup = false;
			HideAllUI();
			SendPK_CS_RESTART_STAGE();

		}	
	}
	
	/// <summary>
	/// Returns to the course-check scene with lobby music and the sound list reset.
	/// </summary>
	void ReplayExit()
	{
		SoundManager.StopBGM();
		SoundManager.StartBGMLobby();
		SoundManager.InitSoundList();
		SceneChanger.instance.LoadLevel("Scene_CheckCourse");
	}

	/// <summary>
	/// Works only in stage mode. It clears the bot-editing flag, then posts a restart packet whose
	/// reply is handled by ReStartStageResponseFunc.
	/// </summary>
	void SendPK_CS_RESTART_STAGE()
	{
		if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
		{		
			CommonDataCenter.isEditingBotData = false;

			CS_RestartStageGame packet = new CS_RestartStageGame();
			string strPacket = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress+"GAME/RestartStage.aspx", strPacket, ReStartStageResponseFunc, true, false);
		}
	}
	
	/// <summary>
	/// The overlay is hidden first, so a network error or failed parse still removes it. A missing
	/// packet or missing error_info ends the coroutine silently. Each known error code shows its
	/// popup and stops. On success, local game state is rebuilt from the reply before the replay
	/// starts and the analytics records are sent.
	/// </summary>
	IEnumerator ReStartStageResponseFunc(WWW www)
	{
		yield return www;
		LoadingPanelManager.HideTransparent("popupExitGame");
		if(www.error == null)
		{
			SC_RestartStageGame packet = JsonMapper.ToPacketObject<SC_RestartStageGame>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if(packet != null && packet.error_info != null)
			{
				if(packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
				{
					switch(packet.error_info.error_code)
					{
						case eErrorCode.ERR_MEMCACHED_ERROR:
							{
								PacketManager.Instance.ShowMemcachedErrorPopup();
								yield break;
							}
						case eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME:
							{
								PacketManager.Instance.ShowNotExistsProgressGame();
								yield break;
							}
						case eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME:
							{
								PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "69"), null);
								yield break;
							}
						case eErrorCode.ERR_NOT_EXISTS_GAME_INDEX:
							{
								PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "70"),  null);
								yield break;
							}
						case eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN:
							{

								PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "62"),()=>{
									GameManager.instance.ExitGame();
									onPopup = false;
								});

								yield break;
							}
						default:
						{
							PacketManager.Instance.SendErrorReport(packet.error_info);
							yield break;
						}
					}
				}
				else
				{
					CommonDataCenter.m_GlobalStageModeData.game_idx						= GameManager.gameIndex;
					CommonDataCenter.m_LastShotInfo.Set(0f, 0f, 0f, 0);
					CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
					// The bot list is replaced with the values of the server's dictionary.
					CommonDataCenter.m_BotDataList = packet.botDatas.Values.ToList();
					
					CommonDataCenter.m_PlayerOrder 										= packet.playerOrder;
					CommonDataCenter.m_userInfo.picked_random_box 						= 0;
					
					CommonDataCenter.m_progressGameInfo.shot_init.Reset();
					CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count 	= packet.usableSkillCount;
					CommonDataCenter.m_progressHoleScore.Reset(GameManager.gameIndex);
					CommonDataCenter.game_environment = new GameEnvironment();
					
					// Currencies come from the server, so the top menu is refreshed only after all
					// three are set.
					CommonDataCenter.SetTEEPEG(packet.token	);
					CommonDataCenter.SetGOLD(packet.money);
					CommonDataCenter.SetCASH (packet.cash);
					CommonDataCenter.m_GlobalStageModeData.aquired_star = packet.star;
					
					CommonTopMenuGlobal.UpdateTopMenu();
					
					// Wind is copied to both the environment and shot_init, so the first shot of
					// the replay uses the server's wind.
					CommonDataCenter.game_environment.wind_dir 							= packet.gameEnvironment.wind_dir;
					CommonDataCenter.game_environment.wind_speed 						= packet.gameEnvironment.wind_speed;
					
					CommonDataCenter.m_progressGameInfo.shot_init.wind_dir 				= packet.gameEnvironment.wind_dir;
					CommonDataCenter.m_progressGameInfo.shot_init.wind_speed 			= packet.gameEnvironment.wind_speed;
					
					SKillChanger.Reset_Init();

					CommonDataCenter.game_environment.events							= packet.gameEnvironment.events;
					
					
					// A positive maplist_idx is cleared and the scene reloaded. Otherwise the
					// round restarts in place. STAGE_REPLAY_SHOT_SETTING is sent in both cases.
					if(CommonDataCenter.m_GlobalStageModeData.maplist_idx>0)
					{
						// in game global인 경우
						CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
						SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
						SoundManager.StartBGMStageMain();
					}
					else
					{
						// in game인 경우
						GameManager.SendMessageStatic(InGameMessage.ON_BTN_REPLAY_GAME);
					}
					
					GameManager.SendMessageStatic(InGameMessage.STAGE_REPLAY_SHOT_SETTING);



					// belmelia ...
					CommonDataCenter.m_slog_TopClear = packet.topStageClear;
					CommonDataCenter.m_slog_RecentlyStage = packet.resentlyStageIndex;
					CommonDataCenter.m_slog_RStageResult = packet.resentlyStageResult ? "S" : "F";

                    CommonDataCenter.m_slog_TotalPlayCnt = packet.totalPlayCount;

					// One builder is reused for each list field below. Setting Length to 0 empties
					// it between fields.
					StringBuilder strBuilder = new StringBuilder();


					// 1. END
					BelmeLia.LOG_GAME_GAMEEND logbody = new BelmeLia.LOG_GAME_GAMEEND();

					logbody.PlayKey = packet.endGameSeq;
					logbody.PlayMode = ((int)packet.playMode).ToString();
					logbody.Stage = GameManager.gameIndex;
					// The abandoned game is logged as failed, not auto-played, with rank 0.
					logbody.Result = "F";
					logbody.AutoPlay = "N";
					logbody.Playtime = packet.playTime;
					logbody.GameRank = 0;
					logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
					logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
					logbody.TopClear = CommonDataCenter.m_slog_TopClear;
					logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
					logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
					logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;

					strBuilder.Length = 0;
					// Each used skill becomes "order-index" and entries are comma-joined: skills
					// (1, 12) and (3, 40) give "1-12,3-40". Null entries are skipped.
					for (int i = 0; i < packet.usedSkills.Count; i++)
					{
						UsedSkillInfo skill = packet.usedSkills[i];
						if (skill == null)
						{
							continue;
						}
						strBuilder.AppendFormat ("{0}-{1}", skill.play_order, skill.skill_index);
						if (i != packet.usedSkills.Count - 1)
						{
							strBuilder.Append (",");
						}
					}
					logbody.UseSkillList = strBuilder.ToString ();

					strBuilder.Length = 0;
					// Each used item becomes "index:count", comma-joined in the same way.
					for (int i = 0; i < packet.usedItems.Count; i++)
					{
						GenericItemInfo itemInfo = packet.usedItems[i];
						if (itemInfo == null)
						{
							continue;
						}
						strBuilder.AppendFormat ("{0}:{1}", itemInfo.index, itemInfo.count);
						if (i != packet.usedItems.Count - 1)
						{
							strBuilder.Append (",");
						}
					}
					logbody.UesItmeList = strBuilder.ToString ();

					logbody.GetItemIDX = string.Empty;
					logbody.UseGold = 0;
					logbody.UseCash = packet.usedCash;
					logbody.GetGold = 0;
					logbody.GetCash = 0;
					logbody.GetTee = 0;
					logbody.GetStoneLv1 = CommonDataCenter.m_slog_GetStoneLv1.Sum ();
					logbody.MyTee = CommonDataCenter.GetTEEPEG();
					logbody.MyGold = CommonDataCenter.GetGOLD();
					logbody.MyCash = CommonDataCenter.GetCASH();
					logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount ();
					logbody.ModeTeeUsage = packet.usedTeeAtThisMode;
					logbody.ModePlayCnt = packet.playCountAtThisMode;
					logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
					logbody.FirstClear = "2";
					logbody.FirstFail = "2";

					strBuilder.Length = 0;
					// Entries keyed "NONE" are skipped. Each other entry is written as
					// "type+value," and the final comma is removed, so types 3 and 7 with values
					// 1.5 and 2 give "3+1.5,7+2".
					if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Bonus != null)
					{
						foreach (var bonus in CommonDataCenter.abilityData.Bonus)
						{
							if (bonus.Key == "NONE")
							{
								continue;
							}
							int bonusType = bonus.Value.abilityType;
							float bonusValue = bonus.Value.abilityValue;
							strBuilder.AppendFormat("{0}+{1},", bonusType, bonusValue);
						}
						if (strBuilder.Length >= 1)
						{
							strBuilder.Remove(strBuilder.Length - 1, 1);
						}
					}
					logbody.Abilities = strBuilder.ToString();

					strBuilder.Length = 0;
					if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Stats != null)
					{
						foreach (var stat in CommonDataCenter.abilityData.Stats)
						{
							if (stat.Key == "NONE")
							{
								continue;
							}
							int statsType = stat.Value.abilityType;
							float statsValue = stat.Value.abilityValue;
							strBuilder.AppendFormat("{0}+{1},", statsType, statsValue);
						}
						if (strBuilder.Length >= 1)
						{
							strBuilder.Remove(strBuilder.Length - 1, 1);
						}
					}
					logbody.Stat = strBuilder.ToString();

					logbody.ClearMission = string.Empty;

					// The end record for the old game is sent before the start record for the new
					// one.
					BelmeLiaManager.Instance.SendLog_GAME_GAMEEND (logbody);

					// 2. START
					BelmeLia.LOG_GAME_GAMESTART logbody2 = new BelmeLia.LOG_GAME_GAMESTART();

					logbody2.PlayKey = packet.newGameSeq;
					logbody2.PlayMode = ((int)packet.playMode).ToString();
					logbody2.Stage = GameManager.gameIndex;
					logbody2.Level = CommonDataCenter.m_userInfo.GetLevel();
					logbody2.Grade = CommonDataCenter.m_userInfo.GetGrade();
					logbody2.TopClear = CommonDataCenter.m_slog_TopClear;
					logbody2.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
					logbody2.RStageResult = CommonDataCenter.m_slog_RStageResult;
					logbody2.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
					logbody2.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
					logbody2.AutoPlay = "N";
					logbody2.UseTee = 1;
					logbody2.UseGold = 0;
					logbody2.UseCash = 0;
					logbody2.MyTee = CommonDataCenter.GetTEEPEG();
					logbody2.MyGold = CommonDataCenter.GetGOLD();
					logbody2.MyCash = CommonDataCenter.GetCASH();
					// The stone counter is reset for the new game only after the end record has
					// summed it.
					CommonDataCenter.m_slog_GetStoneLv1.Init ();

					BelmeLiaManager.Instance.SendLog_GAME_GAMESTART (logbody2);

					// set local data ...
					CommonDataCenter.m_slog_GameSeq = packet.newGameSeq;
					// The new game becomes the most recent stage with a provisional F result.
					CommonDataCenter.m_slog_RecentlyStage = GameManager.gameIndex;
					CommonDataCenter.m_slog_RStageResult = "F";
				}
			}
		}
	}
	
	/// <summary>
	/// Same tee-peg check as ReplayBtnCallback. A shortage shows a popup whose close exits the game
	/// and clears onPopup. Otherwise a fresh stage start is requested.
	/// </summary>
	public void ReStartBtnCallback()
	{
		StageStepInfo stepInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

		if(CommonDataCenter.GetTEEPEG() < stepInfo.playToken)
		{
			LoadingPanelManager.HideTransparent("popupExitGame");
			
			PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "62"), ()=>{
				GameManager.instance.ExitGame();
				onPopup = false;
			}, PopupColorType.Yellow);
		}
		else
		{
		
			onPopup = false;
			SendPK_CS_START_GAME();
		}
	}
	
	/// <summary>
	/// Works only in stage mode. Tee-pegs are checked again before sending. A vs-mode game resets
	/// its PVP scene shot count to -1 whether or not the request was sent.
	/// </summary>
	void SendPK_CS_START_GAME()
	{
		if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
		{
			GameManager.on_replay_loading_panel = true;
			StageStepInfo stepInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

			if(CommonDataCenter.GetTEEPEG() >= stepInfo.playToken)
			{
				CS_StartStageGlobal packet = new CS_StartStageGlobal();
				packet.gameId = GameManager.gameIndex;
				string strPacket = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StartStage.aspx", strPacket, StartStageModeGameResponseFunc, true, false);
			}
			else
			{
		
				LoadingPanelManager.HideTransparent("popupExitGame");
				PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "79"), null, PopupColorType.Yellow);
			
			}

			if(GameManager.instance.isVsMode)
			{
				GameManager.instance.cur_pvp_scene_shot_count = -1;
			}
		}
	}
	
	/// <summary>
	/// Same flow as ReStartStageResponseFunc, with these differences: the overlay is not hidden,
	/// stars and the skill changer are not reset, and only a start record with the new gameSeq is
	/// sent.
	/// </summary>
	IEnumerator StartStageModeGameResponseFunc(WWW www)
	{
		yield return www;		
		
		if(www.error == null)
		{
			SC_StartStageGlobal packet = JsonMapper.ToPacketObject<SC_StartStageGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if(packet != null && packet.error_info != null)
			{
				if(packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
				{
					switch(packet.error_info.error_code)
					{
						case eErrorCode.ERR_MEMCACHED_ERROR:
							{
								PacketManager.Instance.ShowMemcachedErrorPopup();
								yield break;
							}
						case eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME:
							{
								PacketManager.Instance.ShowNotExistsProgressGame();
								yield break;
							}
						case eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME:
							{
								PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "69"), null);
								yield break;
							}
						case eErrorCode.ERR_NOT_EXISTS_GAME_INDEX:
							{
								PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "70"),  null);
								yield break;
							}
						case eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN:
							{
								
								PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "62"),()=>{
									GameManager.instance.ExitGame();
									onPopup = false;
								});
								
								yield break;
							}
						default:
						{
							PacketManager.Instance.SendErrorReport(packet.error_info);
							yield break;
						}

					}
				}
				else
				{
					CommonDataCenter.m_GlobalStageModeData.game_idx						= GameManager.gameIndex;
					CommonDataCenter.m_LastShotInfo.Set(0f, 0f, 0f, 0);
					CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
					CommonDataCenter.m_BotDataList = packet.botDatas.Values.ToList();
					
					CommonDataCenter.m_PlayerOrder 										= packet.playerOrder;
					CommonDataCenter.m_userInfo.picked_random_box 						= 0;
					
					CommonDataCenter.m_progressGameInfo.shot_init.Reset();
					CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count 	= packet.usableSkillCount;
					CommonDataCenter.m_progressHoleScore.Reset(GameManager.gameIndex);
					CommonDataCenter.game_environment = new GameEnvironment();
					
					CommonDataCenter.SetTEEPEG(packet.token	);
					CommonDataCenter.SetGOLD(packet.money);
					CommonDataCenter.SetCASH (packet.cash);
					
					CommonTopMenuGlobal.UpdateTopMenu();
					
					CommonDataCenter.game_environment.wind_dir 							= packet.gameEnvironment.wind_dir;
					CommonDataCenter.game_environment.wind_speed 						= packet.gameEnvironment.wind_speed;
					
					CommonDataCenter.m_progressGameInfo.shot_init.wind_dir 				= packet.gameEnvironment.wind_dir;
					CommonDataCenter.m_progressGameInfo.shot_init.wind_speed 			= packet.gameEnvironment.wind_speed;
					
					CommonDataCenter.game_environment.events							= packet.gameEnvironment.events;
					
					
					if(CommonDataCenter.m_GlobalStageModeData.maplist_idx>0)
					{
						// in game global인 경우
						CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
						SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
						SoundManager.StartBGMStageMain();
					}
					else
					{
						// in game인 경우
						GameManager.SendMessageStatic(InGameMessage.ON_BTN_REPLAY_GAME);
					}
					
					GameManager.SendMessageStatic(InGameMessage.STAGE_REPLAY_SHOT_SETTING);
					// fenreto log ..
					BelmeLia.LOG_GAME_GAMESTART logbody = new BelmeLia.LOG_GAME_GAMESTART();
					
					logbody.PlayKey = packet.gameSeq;
					logbody.PlayMode = ((int)packet.playMode).ToString();
					logbody.Stage = GameManager.gameIndex;
					logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
					logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
					logbody.TopClear = CommonDataCenter.m_slog_TopClear;
					logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
					logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
					logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
					logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
					logbody.AutoPlay = "N";
					logbody.UseTee = 1;
					logbody.UseGold = 0;
					logbody.UseCash = 0;
					logbody.MyTee = CommonDataCenter.GetTEEPEG();
					logbody.MyGold = CommonDataCenter.GetGOLD();
					logbody.MyCash = CommonDataCenter.GetCASH();
					CommonDataCenter.m_slog_GetStoneLv1.Init ();

					BelmeLiaManager.Instance.SendLog_GAME_GAMESTART (logbody);

					// set local data ...
					CommonDataCenter.m_slog_GameSeq = packet.gameSeq;
				}
			}
		}
	}
	
	/// <summary>
	/// Activates the skill animation object and starts it with the given skill index and level.
	/// </summary>
	public void SkillProductionStart(int skillIndex = 0, int skillLevel = 0)
	{
		SkillProduction.gameObject.SetActive(true);
		SkillProduction.StartProduction(skillIndex, skillLevel);
	}

	/// <summary>
	/// Finds the item alarm panel by name. If the panel or its component is missing, nothing
	/// happens.
	/// </summary>
	private void UseItemCallback(int item_index)
	{
		UIPanel panel = PanelManager.GetPanel("InGame_ItemAlarm");
		if(panel != null)
		{
			Panel_ItemAlarm alarmPanel = panel.GetComponent<Panel_ItemAlarm>();
			if(alarmPanel != null)
			{
				alarmPanel.ShowEffect(item_index);
			}
		}
	}

	private void UseRandomSkillCallback(int skill_index)
	{
		UIPanel panel = PanelManager.GetPanel("InGame_ItemAlarm");
		if(panel != null)
		{
			Panel_ItemAlarm alarmPanel = panel.GetComponent<Panel_ItemAlarm>();
			if(alarmPanel != null)
			{
				alarmPanel.ShowEffect(skill_index);
			}
		}
	}
	
	#region event
	
	/// <summary>
	/// Stops any pending hide timer first, so each call restarts the three-second window. In
	/// READY_TO_PUTT both warnings are hidden. Otherwise the ground tag at the shot hit point's x
	/// and z decides. "OB" or an empty tag shows the OB warning. "WaterHazard" shows the water
	/// warning. Any other tag hides both.
	/// </summary>
	public void CheckDangerMessage()
	{
		StopCoroutine("ResetDangerMessage");
		if(GameManager.instance.GetState() == InGameState.READY_TO_PUTT)
		{
			DangerMsg_OB.SetActive(false);
			DangerMsg_WaterHazard.SetActive(false);
			return;
		}
		float resetDelay = 3f;

		string tag = string.Empty;
        Ground.IntersectPoint(GameManager.shot_hit_point.x, GameManager.shot_hit_point.z, out tag);
		// tag가 OB인해 있는 경우
		if( tag == "OB" || tag == string.Empty)
		{
			// Started by name so that StopCoroutine("ResetDangerMessage") at the top can cancel
			// it.
			StartCoroutine("ResetDangerMessage", 3f);
			if(DangerMsg_OB.activeSelf == false)
			{
				DangerMsg_OB.SetActive(true);
			}
			if(DangerMsg_WaterHazard.activeSelf)
			{
				DangerMsg_WaterHazard.SetActive(false);
			}
		}
		else if(tag == "WaterHazard")
		{
			StartCoroutine("ResetDangerMessage", 3f);
			if(DangerMsg_OB.activeSelf)
			{
				DangerMsg_OB.SetActive(false);
			}
			if(DangerMsg_WaterHazard.activeSelf == false)
			{
				DangerMsg_WaterHazard.SetActive(true);
			}
		}
		else 
		{
			if(DangerMsg_OB.activeSelf)
			{
				DangerMsg_OB.SetActive(false);
			}
			if(DangerMsg_WaterHazard.activeSelf)
			{
				DangerMsg_WaterHazard.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides both warnings after the delay.
	/// </summary>
	IEnumerator ResetDangerMessage(float delay = 3f)
	{
		yield return new WaitForSeconds (delay);
		DangerMsg_OB.SetActive(false);
		DangerMsg_WaterHazard.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Queues the item whose alarm plays at the next shot or putt step, replacing the tee-shot
	/// effect.
	/// </summary>
	public void OnNextShotStartEffect(int index)
	{
		NextShotStartEffect = index;
	}

	/// <summary>
	/// After the item alarm ends, the tee-shot effect held back earlier plays. This check reads
	/// GameManager.shot_number, not shot_init. The queued index is then cleared.
	/// </summary>
	public void OnEndItemAlarmEffect()
	{
		if(NextShotStartEffect != 0)
		{
			if(!StageModeProcessor.IsPuttingMission() && GameManager.shot_number == 1 && !StageModeProcessor.GetChangeTeeShot())
			{


				SoundManager.PlayEffectSound(eEffectSound.READY_TEE_SHOT);
				TeeShotEffect.SetActive(true);
			}
			else
			{
				int mapIdx = CommonDataCenter.Provider.CurrentMapID();

			}
			NextShotStartEffect = 0;
		}
	}

	public void SetBackButton(bool isEnabled)
	{
		Btn_Back.isEnabled = isEnabled;
	}
	
	#region PVP USER INFO
	public void SetPVPUserLabel()
	{

	}
	
	public void HidePVPUserLabel()
	{

	}
	
	/// <summary>
	/// PVP인트로 또는 HOLE RESULT에서 info창 보여주기
	/// </summary>
	/// <param name="isIntro">이건 인트로냐?</param>
	/// <param name="isHoleEnd">이건 홀 결과냐?</param>
	/// <param name="shot_count">힐 끝났으면 스코어 알려주기</param>
	/// <param name="playing_time">홀 끝났으면 플레이타임 알려주기</param>
	public void OnMsg_PlayPVPIntro_UserInfo(int idx, bool isIntro = true, bool isHoleEnd = false, int shot_count = 0, float playing_time = 0)
	{
		// 1. 이미 생성된게 있으면 파괴하고 새로. 클릭 했다는 거 자체가 바로 넘어갈 수 있다는걸꺼 아니겠어?!
		if(pvpIntro_UserInfo_instance != null)
		{
			// The old panel is destroyed at once, so only one info panel exists at a time.
			GameObject.DestroyImmediate(pvpIntro_UserInfo_instance.gameObject);
		}
		// Cloned from the template and placed under the template's parent. Setting
		// transform.parent keeps the world transform, so the local position and scale are set
		// again afterwards.
		pvpIntro_UserInfo_instance = (Instantiate(pvpIntro_UserInfo.gameObject, Vector3.zero, this.pvpIntro_UserInfo.transform.localRotation) as GameObject).GetComponent<PVPIntro_UserInfo>();
		
		// 2. 초기 위치 조정하고 액티브, 스케일.. 등. ready에 있는 editor 값들 적당히 세팅
		pvpIntro_UserInfo_instance.transform.parent = this.pvpIntro_UserInfo.transform.parent;
		pvpIntro_UserInfo_instance.transform.localPosition = new Vector3(-300f, -550f, 0f);
		pvpIntro_UserInfo_instance.transform.localScale = new Vector3(1f, 1f, 1f);
		// 3. Init 정보 세팅하기
		pvpIntro_UserInfo_instance.Init(idx, isIntro, isHoleEnd, shot_count, playing_time);
		// Activate 경우
		pvpIntro_UserInfo_instance.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Turns off the shot predictor and switches the minimap into PVP shot-scene mode, while hiding
	/// score, menu, item and back controls.
	/// </summary>
	public void OnMsg_PVPShotScene(bool isAllReplay = false)
	{
		GameManager.instance.ShotPredictor.Deactivate(false);

		SkipMsg.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
		HoleResult.gameObject.SetActive(false);

		PVPReward.gameObject.SetActive(false);
		
		Score.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		MiniMap.gameObject.SetActive(true);
		this.MiniMap.miniMap.SetPVPShotScene();
	}

	public void OnMsg_PVPProgress()
	{
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);

		MiniMap.gameObject.SetActive(false);
		Score.gameObject.SetActive(false);

		PVPReward.gameObject.SetActive(false);
	}
	
	public void SetBtn_PVPShotScene()
	{
	}
	
	/// <summary>
	/// Clears the play HUD and shows only the go-to-main button for the podium.
	/// </summary>
	public void OnMsg_PVPPodium()
	{
		this.MiniMap.gameObject.SetActive(false);
		Score.gameObject.SetActive(false);
		Menu.gameObject.SetActive(false);
		Btn_Item.gameObject.SetActive(false);
		PVPSceneSkipBtn.SetActive(false);
		this.HoleResult.gameObject.SetActive(false);
		GoToMainBtn.SetActive(true);
		
		PVPReward.gameObject.SetActive(false);
	}
	
	private void PVPGoToRoom()
	{
		GameManager.SendMessageStatic(InGameMessage.ON_BTN_PVP_GOTOROOM);
	}

	public void PVPGoToMain()
	{
		GameManager.instance.ExitGame();
	}

	/// <summary>
	/// Every entry in PodiumLabelObject must be assigned.
	/// </summary>
	public void PodiumLabel_SetActive(bool active)
	{
		for(int i = 0; i < PodiumLabelObject.Length; i++)
		{
			PodiumLabelObject[i].gameObject.SetActive(active);
		}
	}
	
	#endregion
	

	/// <summary>
	/// Posts the putting-guide purchase. ShowPuttingGuideResponseFunc handles the reply.
	/// </summary>
	void ShowPuttingGuideCallback()
	{
		CS_UsePuttingGuide packet = new CS_UsePuttingGuide();


		string strPacket = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/UsePuttingGuide.aspx", strPacket, ShowPuttingGuideResponseFunc, true, false);
	}
	
	/// <summary>
	/// Known error codes show popups and all others are reported. On success, the local gold must
	/// equal the server's before_value: with local 1200 and before 1200, gold becomes after_value
	/// and the guide is shown. Any mismatch shows a popup and no guide.
	/// </summary>
	IEnumerator ShowPuttingGuideResponseFunc(WWW www)
	{
		yield return www;
		
		if(www.error == null)
		{
			SC_UsePuttingGuide packet = JsonMapper.ToPacketObject<SC_UsePuttingGuide>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if(packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				if(packet.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_GOLD)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "13"), null, PopupColorType.Yellow);
				}
				else if(packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
			}
			else
			{
				if(CommonDataCenter.GetGOLD() == packet.before_value)
				{
					CommonDataCenter.SetGOLD(packet.after_value);
					GameManager.SendMessageStatic(InGameMessage.SHOW_PUTTING_GUIDE);
				}
				else
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_" + "61"), null, PopupColorType.Yellow);
				}
			}		
		}
	}

	/// <summary>
	/// Starts only if the effect is not already on screen, so repeated triggers during the effect
	/// do not stack timers.
	/// </summary>
	public void OnMsg_ActivateWarpEF()
	{
		if(Warp_ScreenEF.activeSelf == false)
		{
			StartCoroutine(ActivateWarp());
		}
	}

	public void OnMsg_ActivatePipeEF()
	{
		if(Pipe_ScreenEF.activeSelf == false)
		{
			StartCoroutine(ActivePipe());
		}
	}

	IEnumerator ActivateWarp()
	{
		Warp_ScreenEF.SetActive(true);
		yield return new WaitForSeconds(3f);
		Warp_ScreenEF.SetActive(false);
	}

	IEnumerator ActivePipe()
	{
		Pipe_ScreenEF.SetActive(true);
		yield return new WaitForSeconds(1.8f);
		Pipe_ScreenEF.SetActive(false);
	}

	/// <summary>
	/// Reports an open popup if the menu has one or either changer has is_going_out set.
	/// </summary>
	public bool isPopupActive()
	{
		if(Menu.isPopupActive())
		{
			return true;
		}

		if(SKillChanger.is_going_out) 
		{
			return true;
		}

		if(ClubChanger.is_going_out) 
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Closes one thing per call, in order: the menu popup, then the skill changer, then the club
	/// changer. A changer with is_going_out set is handled by calling its OnBtn_Open.
	/// </summary>
	public void ClosePopup()
	{
		if(Menu.ClosePopup())
		{
			return;
		}

		if(SKillChanger.is_going_out)
		{
			SKillChanger.OnBtn_Open();
			return; 
		}

		if(ClubChanger.is_going_out)
		{
			ClubChanger.OnBtn_Open();
			return; 
		}

	}
}
