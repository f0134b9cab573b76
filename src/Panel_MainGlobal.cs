/*
 * Runs the main lobby. Each frame, Update calls the handler that m_MainGlobalProcessFunc holds for
 * _MainGlobalState, and each handler moves the state on by one step. The steps go from loading the
 * character and attaching a club, through the attendance, daily bonus and package popups, to a
 * scene-transition check and a request for the new-item icons, after which the lobby idles in
 * NONE. Awake must run first because it fills both dispatch tables; Start then sets the first
 * state, builds the screen and may prompt for a store review. Chat packets from ChatConnector are
 * routed by sub-id through m_ProcessFunc to the lobby chat line. Button handlers open panels or
 * load scenes, and the AI game path fetches an opponent profile and fills shared CommonDataCenter
 * data before loading the AI match scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Shared;
using LitJson;
using GARVEDEX;
using System.Linq;


public class Panel_MainGlobal : MonoBehaviour
{
	public static Panel_MainGlobal instance;		// 열려 있는 로비 (알림 팝업이 미션/메일 버튼을 누른다)

	public LevelBox levelbox;
	public MainGlobal_LevelDetail LevelDetail;

	public GameObject Obj_LeftMenu;
	/// <summary>
	/// InitMain writes spriteName_GameCenterAOS[i] into each entry by index, so this array must not
	/// be longer than that three-name list.
	/// </summary>
	public UISprite[] Sprite_GameCenterIcon = new UISprite[3];
	public UIButton Button_GameStart;

	public TweenPosition chatNotiEffect;

	public MainGlobal_Vip Mark_Vip;

	public UISprite Sprite_NewMail;
	public UISprite Sprite_NewAchievement;
	public UISprite Sprite_NewEvent;
	public UISprite Sprite_NewShop;
	public UISprite Sprite_NewLocker;
	public UISprite Sprite_NewLocker_Icon;

	public Animation Ani_Main;

	public UILabel Label_Chat;

	/// <summary>
	/// Toggled by OnBtn_GameCenter1 to choose between the open and close animations; it starts
	/// false, so the first press plays the open animation.
	/// </summary>
	bool isGameCenterOpen;

	Shared.UserInfo m_userInfo;
	public Shared.UserInfo UserInfo { get { return m_userInfo; } }

	//============== 캐릭터 관련 ==============
	Vector3 vStartPos = new Vector3(-0.1f, -0.92f, 1.68f);
	protected Character m_character;
	int[] nCostumeIndexes = new int[7] { 0, 0, 0, 0, 0, 0, 0 };

	/// <summary>
	/// Club object attached to the character's putter bone; it stays null until
	/// CharacterManager.GetClub returns it, and MainGlobalProcess_SetClub polls every frame while
	/// it is null.
	/// </summary>
	GameObject GameObject_Club = null;
	/// <summary>
	/// Sequence of the first non-putter base club chosen in MainGlobalProcess_LoadCharacterEnter;
	/// it is -1 until then, and SetClub looks the club up by this value.
	/// </summary>
	long loadedClubSeq = -1;
	bool isLoadedClub = false;

	readonly string[] spriteName_GameCenterIOS = new string[] { "game_center01", "game_center02", "game_center03" };
	readonly string[] spriteName_GameCenterAOS = new string[] { "game_center04", "game_center06", "game_center05" };


	/// <summary>
	/// Seconds spent in LOBBY_IDLE_1; once it passes 5, a random idle variation is played and the
	/// counter resets to 0.
	/// </summary>
	float anim_play_time = 0f;
	/// <summary>
	/// Length of the last chosen idle variation, counted down until the character returns to
	/// LOBBY_IDLE_1.
	/// </summary>
	float aniWaitFrame = 0f;
	/// <summary>
	/// Delay before the swing sound in LoadStageMode; it is subtracted again from the second wait,
	/// so the total wait stays at the animation length minus 0.5 seconds.
	/// </summary>
	readonly float delay_swingSound = 0.7f;

	public delegate void PacketProcessFunc(string message);
	/// <summary>
	/// Handlers indexed by chat packet sub-id. ProcessPacket ignores sub-ids of 24 or more so the
	/// index stays in range, and Awake fills only the broadcast chat slot.
	/// </summary>
	public PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[24];

	/// <summary>
	/// DataManager key of a byte that is set to 1 once the review view has opened.
	/// </summary>
	readonly string KEY_ALREADY_WRITE_REVIEW = "Already_Write_Review";
	/// <summary>
	/// DataManager key of the last review cancel time, stored as the string form of
	/// DateTime.ToBinary; Start reads it back with FromBinary.
	/// </summary>
	readonly string KEY_REVIEW_DATETIME = "Cancelled_Review_DateTime";

	delegate void MainGlobalProcessFunc();
	/// <summary>
	/// One handler per eMainGlobalState value, indexed by the enum's integer. The array is static,
	/// so each Awake rebinds every entry to the methods of the instance being awakened.
	/// </summary>
	static MainGlobalProcessFunc[] m_MainGlobalProcessFunc = new MainGlobalProcessFunc[10];

	/// <summary>
	/// Current lobby step; Start sets LOAD_CHARACTER_ENTER before the first Update reads it.
	/// </summary>
	eMainGlobalState _MainGlobalState;

	void SetProcessState(eMainGlobalState _state)
	{
		this._MainGlobalState = _state;
	}

	void Awake()
	{
		instance = this;
		// Reset here so that SetAIData picks a random AI map unless a non-zero index is set before
		// the game starts.
		CommonDataCenter.appointGameIndex = 0;

		// The AI game button is shown only when running on the Editor platform.
		if (PlatformManager.Instance.Platform != Platform.Editor)
		{
			aiBtn.SetActive(false);
		}

		// Registered here and removed in OnDestroy with the same delegate, so packets stop
		// reaching this panel once it is destroyed.
		ChatConnector.AddProcessCallBack(ProcessPacket);
		m_ProcessFunc[(int)ChatServer.ChatPacket.SUB.SC_BroadcastChatNotiAll] = ProcessBroadcastChat;
		// Update calls the entry for the current state without a null check, so every state the
		// handlers move to needs an entry here.
		m_MainGlobalProcessFunc[(int)eMainGlobalState.NONE] = MainGlobalProcess_None;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.LOAD_CHARACTER_ENTER] = MainGlobalProcess_LoadCharacterEnter;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.LOAD_CHARACTER] = MainGlobalProcess_LoadCharacter;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.SET_CLUB] = MainGlobalProcess_SetClub;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.DAILY_BNOUS] = MainGlobalProcess_DailyBonus;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.ATTENDANCE_REWARD] = MainGlobalProcess_AttendaceReward;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.POPUP_PACKAGE_ENTER] = MainGlobalProcess_PopupPackageEnter;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.POPUP_PACKAGE] = MainGlobalProcess_PopupPackage;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.CHECK_CONTINUOUS_GAME] = MainGlobalProcess_CheckContinousGame;
		m_MainGlobalProcessFunc[(int)eMainGlobalState.MAIL_CHECK] = MainGlobalProcess_MailCheck;
	}

	void OnDisable()
	{
		// Clears the shared chat list whenever the lobby is disabled, including when its scene is
		// unloaded.
		CommonDataCenter.ClearChatList();
	}

	void OnDestroy()
	{
		ChatConnector.RemoveProcessCallBack(ProcessPacket);
	}

	void ProcessPacket(NetLib.Packet packet)
	{
		// Guards the fixed 24-slot m_ProcessFunc; empty slots are then skipped by the null check
		// below.
		if (packet.m_SUB >= 24)
		{
			return;
		}
		if (m_ProcessFunc[packet.m_SUB] != null)
		{
			m_ProcessFunc[packet.m_SUB](packet.m_Message);
		}
	}

	protected void ProcessBroadcastChat(string message)
	{
		ChatServer.SC_BroadcastChatNotiAll spacket = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_BroadcastChatNotiAll>(message, string.Empty);

		string chatMsg = spacket.m_Message;
		string system_text = "[System]";

		// Chat lines have the form "[CHAT]", a tab, then the text. Splitting on tabs and taking
		// the second field turns "[CHAT]\tHi all" into "Hi all".
		if (chatMsg.StartsWith("[CHAT]\t"))
		{
			string[] splitMsg = chatMsg.Split('\t');
			string chatText = splitMsg[1];

			string NickandMsg = string.Format("{0}", chatText);

			string imgUrlString = string.Empty;
			if (!string.IsNullOrEmpty(spacket.m_ProfileImgUrl))
			{
				imgUrlString = PacketEncrypt.AES_decrypt(spacket.m_ProfileImgUrl, CommonDataCenter.m_infoAsy);
			}

			// Both branches wrap every occurrence of the local player's own nickname in a color
			// tag closed by "[-]"; which tag is used depends on whether this player sent the
			// message.
			if (CommonDataCenter.m_userInfo.gameNick == spacket.m_Nickname)
			{
				NickandMsg = NickandMsg.Replace(CommonDataCenter.m_userInfo.gameNick, "[b4d6f6]" + CommonDataCenter.m_userInfo.gameNick + "[-]");
			}
			else
			{
				NickandMsg = NickandMsg.Replace(CommonDataCenter.m_userInfo.gameNick, "[deb887]" + CommonDataCenter.m_userInfo.gameNick + "[-]");
			}

			Label_Chat.text = NickandMsg;
		}
		else if (chatMsg.StartsWith(system_text))
		{
			// For "[System] Server notice", "[System]" is 8 characters long, so Substring(9)
			// leaves "Server notice", which is then wrapped in a color tag.
			string message_content = chatMsg.Substring(system_text.Length + 1);		// [System] " " 까지 substring함
			message_content = "[dc143c]" + message_content + "[-]";

			Label_Chat.text = message_content;
		}
		else
		{
		}


	}

	/// <summary>
	/// Records the current time so that Start waits at least a day before prompting for a review
	/// again.
	/// </summary>
	private void CancelGameReview()
	{
		DataManager.PutData_String(KEY_REVIEW_DATETIME, DateTime.Now.ToBinary().ToString());
		DataManager.Save();
	}

	private void ShowGameReviewWindow()
	{
		NMUiView.ShowGameReviewView(OnShowGameReviewView);
	}

	/// <summary>
	/// Callback from the review view. OPENED marks the review as done in memory and storage, so
	/// Start never prompts again. FAILED and CLOSED record a cancel time. REWARDED asks IAPManager
	/// to check the remaining rewards, which RewardFunctionCallback handles.
	/// </summary>
	private void OnShowGameReviewView(NMUiViewState viewState)
	{
		if (viewState == NMUiViewState.OPENED)
		{
			CommonDataCenter.m_alreadyDidReview = true;
			DataManager.PutData_Byte(KEY_ALREADY_WRITE_REVIEW, 1);
			DataManager.Save();
		}
		else if (viewState == NMUiViewState.FAILED)
		{
			CancelGameReview();
		}
		else if (viewState == NMUiViewState.CLOSED)
		{
			CancelGameReview();
		}
		else if (viewState == NMUiViewState.REWARDED)
		{
			IAPManager.Instance.OnCheckRMRemainReward(RewardFunctionCallback);
		}
	}

	/// <summary>
	/// Waits for the reward check request; only when the request finished without error is the
	/// response parsed and IAPManager told that the check is done.
	/// </summary>
	private IEnumerator RewardFunctionCallback(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_BillingVerify packet = LitJson.JsonMapper.ToPacketObject<SC_BillingVerify>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (packet != null && packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{

			}

			IAPManager.Instance.OnCheckRemainRewardDone();
		}
	}

	/// <summary>
	/// The order matters: the state is set and InitMain fills the screen before any remembered
	/// panel is reopened or a review prompt is shown.
	/// </summary>
	void Start()
	{
		SetProcessState(eMainGlobalState.LOAD_CHARACTER_ENTER);
		InitMain();

		// SceneChanger remembers a panel to reopen on returning to the lobby. The ranking panel
		// also refetches its data, and the name is cleared so the panel reopens only once.
		if (SceneChanger.instance.m_strLastPanel != string.Empty)
		{
			switch (SceneChanger.instance.m_strLastPanel)
			{
				case "Panel_PVPRanking":
					UIPanel panelPVPRanking = PanelManager.GetPanel("Panel_PVPRanking");
					if (panelPVPRanking != null)
					{
						Panel_PVPRanking panel = panelPVPRanking.GetComponent<Panel_PVPRanking>();
						if (panel != null)
						{
							panel.gameObject.SetActive(true);
							panel.GetRanking(true);
						}
					}
					break;
				default:
					PanelManager.ShowPanel(SceneChanger.instance.m_strLastPanel, true);
					break;
			}
			SceneChanger.instance.m_strLastPanel = string.Empty;
		}

		// 알림 팝업의 확인으로 넘어온 경우 해당 창을 연다 (Manager_EventNotify.OnMsg_OK).
		if (CommonDataCenter.IsNeedToShowMailbox)
		{
			CommonDataCenter.IsNeedToShowMailbox = false;
			OnBtn_Mail();
		}
		if (CommonDataCenter.IsNeedToShowAchievement)
		{
			CommonDataCenter.IsNeedToShowAchievement = false;
			OnBtn_Mission();
		}

		// The review prompt needs a build that is not in review, the server's review option
		// enabled, and no review written yet.
		if (GameServerInfo.CurrentUpdateState != eClientUpdateState.INREVIEW
			&& GameServerInfo.serverInfo.useReview
			&& !CommonDataCenter.m_alreadyDidReview)
		{
			TimeSpan timeDiff = new TimeSpan(25, 0, 0);		// 25시간은 1일 + 1시간 이므로

			string cancelReviewDateTimeStr = DataManager.GetData_String(KEY_REVIEW_DATETIME, null);
			if (cancelReviewDateTimeStr != null)
			{
				long ticks = Convert.ToInt64(cancelReviewDateTimeStr);
				DateTime dateTime = DateTime.FromBinary(ticks);
				timeDiff = DateTime.Now.Subtract(dateTime);
			}

			// With no stored cancel time, the default of 25 hours gives TotalDays of about 1.04,
			// so a player with 3 or more games is prompted. A cancel 10 hours ago gives about 0.42
			// days and no prompt.
			if (CommonDataCenter.m_playGameCount >= 3 && timeDiff.TotalDays >= 1.0)
			{
				ShowGameReviewWindow();
			}
		}
	}

	void Update()
	{
		// A continue request set elsewhere starts the next AI game at once. The flag is cleared
		// only after OnBtn_AIGame has seen it as true, so the win count and result list are kept.
		if(CommonDataCenter.aiContinue)
		{
			OnBtn_AIGame();
			CommonDataCenter.aiContinue = false;
		}

		// Runs the current step of the lobby state machine, once per frame.
		m_MainGlobalProcessFunc[(int)_MainGlobalState]();

		PlayRandomCharacterAnim();
	}

	void MainGlobalProcess_None()
	{

	}

	/// <summary>
	/// Runs every frame while in LOAD_CHARACTER_ENTER; if no character detail is available, it
	/// stays in this state and tries again on the next frame.
	/// </summary>
	void MainGlobalProcess_LoadCharacterEnter()
	{
		SoundBundle.SetCharacterSoundBundle(m_userInfo.caddieCode);

		CommonDataCenter.SetCharacterDetailInstance(CommonDataCenter.m_currentCharacterInstance);
		CharacterInstanceDetail detailInst = CommonDataCenter.GetCharacterDetail();

		if (m_character != null && m_character.face != null)
		{
			m_character.face.isLobby = true;
		}

		if (detailInst != null)
		{
			//캐릭터 로드 전에 클럽 정보를 참고해서 스킨을 로드해줘야 캐릭터가 생성되면서 스킨이 적용된다.
			//=============================================================================================

			List<long> baseClubSeqs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
			// Picks the first base club that is not a putter and remembers its sequence for
			// SetClub. It loads that club's model with the equipped club skin index, or 1000 when
			// no skin is equipped; later clubs are skipped by the break.
			for (int i = 0; i < baseClubSeqs.Count; ++i)
			{
				long clubSeq = baseClubSeqs[i];
				InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> inventoryItem = CommonDataCenter.m_Inventory.GetBaseClub(clubSeq);

				if (inventoryItem != null)
				{
					if (inventoryItem.info.club_kind_cd != (int)eClubModelType.PUTTER)
					{
						loadedClubSeq = clubSeq;
						int skinIndex = 1000;
						
						ItemInstance clubSkin = CommonDataCenter.GetCharacterDetail().club_skin_instance;
						if (clubSkin != null)
						{
							skinIndex = clubSkin.item_index;
						}

						Global_BaseClubItemInfo clubInfo = inventoryItem.info;

						CharacterManager.LoadClub(skinIndex, (eClubDetailType)clubInfo.club_detail_kind_cd);
						break;
					}
				}
			}

			// This method is also the Update handler for LOAD_CHARACTER, so it runs either from
			// this callback or from polling; its null check on m_character makes the setup happen
			// only once.
			CharacterManager.LoadCharacter(MainGlobalProcess_LoadCharacter);
			SetProcessState(eMainGlobalState.LOAD_CHARACTER);
		}

		// The bag is hidden on every call, including retries.
		CharacterManager.SetActiveBag(false);
	}

	/// <summary>
	/// Polls CharacterManager until the character exists, then applies skin and body, skipping each
	/// one when its index is 0.
	/// </summary>
	void MainGlobalProcess_LoadCharacter()
	{
		if (m_character == null)
		{
			m_character = CharacterManager.GetCharacter();
			if (m_character != null)
			{
				if (CommonDataCenter.m_currentCharacterInstance.skin.index != 0)
				{
					m_character.SetSkinColor(TypeCast.Cast(Global_BeautyItemTable.GetSkinColor(CommonDataCenter.m_currentCharacterInstance.skin.index)));
					m_character.SetFactor(Global_BeautyItemTable.GetSkinFactor(CommonDataCenter.m_currentCharacterInstance.skin.index));
				}

				if (CommonDataCenter.m_currentCharacterInstance.body.index != 0)
				{
					m_character.SetBody(CommonDataCenter.m_currentCharacterInstance.character.index, CommonDataCenter.m_currentCharacterInstance.body.index);
				}

				// Rotation and position are set before SetOffsetPosition reads the position, so
				// the offset matches where the character stands.
				m_character.transform.eulerAngles = new Vector3(0f, 156f, 0f);
				m_character.transform.position = vStartPos;

				m_character.MainChar.SetOffsetPosition(m_character.transform.position);

				m_character.gameObject.SetActive(true);
				// The idle animation is set inside the callback, once CharacterManager has loaded
				// the animations.
				SingletonComponent<CharacterManager>.Instance.LoadCharAnimation(() => { m_character.SetAnimation(0, eAnimation.LOBBY_IDLE_1); });

				//그림자 받는 오브젝트 위치를 조정
				//=============================
				if (CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GIRL)
				{
					ShadowReceiveBox.SetPosition(new Vector3(0, -0.771f, 0));
				}
				else
				{
					ShadowReceiveBox.SetPosition(new Vector3(0, -0.93f, 0));
				}

				// The state moves on only after setup, so SET_CLUB never runs without a character.
				SetProcessState(eMainGlobalState.SET_CLUB);
			}
		}
	}

	/// <summary>
	/// Polls each frame while the club object is null; if the inventory item is missing, it returns
	/// and tries again.
	/// </summary>
	void MainGlobalProcess_SetClub()
	{
		if (GameObject_Club == null)
		{
			InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> inventoryItem = CommonDataCenter.m_Inventory.GetBaseClub(this.loadedClubSeq);

			if (inventoryItem == null) return;

			GameObject_Club = CharacterManager.GetClub((eClubDetailType)inventoryItem.info.club_detail_kind_cd);

			if (GameObject_Club != null && m_character != null && !isLoadedClub)
			{
				bool isOtherObjectHasSameName = false;

				Transform putter_bone = m_character.MainChar.putter_bone;

				// A child of the bone with the same name as the club, but a different object, is
				// reused: that child is shown and the new club hidden. Every other child is
				// hidden.
				if (putter_bone.childCount != 0)
				{
					for (int i = 0; i < putter_bone.childCount; ++i)
					{
						GameObject clubChild = putter_bone.GetChild(i).gameObject;

						if (clubChild != GameObject_Club)
						{
							if (clubChild.name == GameObject_Club.name)
							{
								isOtherObjectHasSameName = true;
								clubChild.SetActive(true);
							}
							else
							{
								clubChild.SetActive(false);
							}
						}
					}
				}

				if (isOtherObjectHasSameName)
				{
					GameObject_Club.SetActive(false);
				}
				else
				{
					// Otherwise the club is parented to the bone at zero offset, turned 180
					// degrees about Y and scaled for its club kind.
					GameObject_Club.SetActive(true);
					GameObject_Club.transform.parent = putter_bone;
					GameObject_Club.transform.localPosition = Vector3.zero;
					GameObject_Club.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
					GameObject_Club.transform.localScale = m_character.MainChar.GetPutterBoneScaleOffset((eClubModelType)inventoryItem.info.club_kind_cd);

					// The bone stays hidden until CharacterManager reports that its animations are
					// set up.
					if (SingletonComponent<CharacterManager>.Instance.isAnimationSetting == false && m_character.MainChar.putter_bone != null)
					{
						m_character.MainChar.putter_bone.gameObject.SetActive(false);

					}
				}

				// During the tutorial, or once attendance has been passed, the attendance steps
				// are skipped. A cached attendance result goes straight to the daily bonus panel;
				// otherwise the result is requested from the server.
				if (!Tutorial_Manager.Instance.is_tutorial && !CommonDataCenter.is_SocialAttendancePass)
				{
					if (CommonDataCenter.m_SocialAttendance != null)
					{
						DailyBonusStep();
					}
					else
					{
						SendAttendance();
					}
				}
				else
				{
					SetProcessState(eMainGlobalState.POPUP_PACKAGE_ENTER);
				}
			}

		}
	}

	/// <summary>
	/// Shows the daily bonus panel if it is found and moves to DAILY_BNOUS, whose handler waits for
	/// that panel to be closed.
	/// </summary>
	void DailyBonusStep()
	{
		UIPanel panel = PanelManager.GetPanel("Panel_DailyBonus");
		if (panel != null)
		{
			Panel_DailyBonus attendancePanel = panel.GetComponent<Panel_DailyBonus>();
			attendancePanel.gameObject.SetActive(true);
			attendancePanel.Init();
		}

		SetProcessState(eMainGlobalState.DAILY_BNOUS);
	}


	/// <summary>
	/// Once the daily bonus panel is inactive, this shows the attendance reward panel with its
	/// third argument true. It marks attendance as passed so later visits skip these steps, then
	/// moves on.
	/// </summary>
	void MainGlobalProcess_DailyBonus()
	{
		if (CommonDataCenter.m_SocialAttendance != null)
		{
			UIPanel attendanceCheckPanel = PanelManager.GetPanel("Panel_DailyBonus");
			if (attendanceCheckPanel != null && attendanceCheckPanel.gameObject.activeSelf == false)
			{
				UIPanel rewardPanel = PanelManager.GetPanel("Panel_AttendanceReward");
				if (rewardPanel != null)
				{
					Panel_AttendanceReward panel = rewardPanel.GetComponent<Panel_AttendanceReward>();

					if (panel != null)
					{
						panel.gameObject.SetActive(true);
						panel.SetAttendanceReward(CommonDataCenter.m_SocialAttendance.userType, CommonDataCenter.m_SocialAttendance.accruedCnt, true);

						if (!CommonDataCenter.is_SocialAttendancePass)
						{
							CommonDataCenter.is_SocialAttendancePass = true;
						}
					}
				}


				SetProcessState(eMainGlobalState.ATTENDANCE_REWARD);
			}
		}
	}

	private void SendAttendance()
	{
		CS_SocialAttendance packet = new CS_SocialAttendance();
		string stringPacket = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/Attendance.aspx", stringPacket, AttendanceResponseFunc, true);		// 2015 / 10 / 8 : 개인의 출석 정보를 갖고있으므로 중복 요청 방지.
	}

	/// <summary>
	/// Success and already-taken are both accepted and lead to the daily bonus panel; the pass flag
	/// is set only for already-taken.
	/// </summary>
	private IEnumerator AttendanceResponseFunc(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_SocialAttendance packet = LitJson.JsonMapper.ToPacketObject<SC_SocialAttendance>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (packet != null)
			{
				if (packet.error_info.error_code == eErrorCode.ERR_SUCCEED ||
					packet.error_info.error_code == eErrorCode.ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN)
				{
					if (packet.error_info.error_code == eErrorCode.ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN)
					{
						CommonDataCenter.is_SocialAttendancePass = true;
					}
					else
					{
						//첫 출석 같은 경우에는 error_info.error_code의 값이 ERR_NONE이고 oauth가 true라서 이 else문을 타기 때문에 아래 option을 false가 되게 함.
						//초기에 초기화를 OAuth true 로 해놨기 때문에 추가 했습니다.
						CommonDataCenter.is_SocialAttendancePass = false;
					}

					// Cached so that later lobby visits and OnBtn_DailyGift use it without a new
					// request.
					CommonDataCenter.m_SocialAttendance = packet;
					// A failed or empty response never calls DailyBonusStep; the state chain
					// then moves on to the package popup.
					DailyBonusStep();
					yield break;
				}
			}
		}

		// Reached on a network error, an unparsed response or any other error code.
		SetProcessState(eMainGlobalState.POPUP_PACKAGE_ENTER);
	}

	/// <summary>
	/// Waits until the attendance reward panel has been closed.
	/// </summary>
	void MainGlobalProcess_AttendaceReward()
	{
		if (CommonDataCenter.m_SocialAttendance != null)
		{
			UIPanel panel = PanelManager.GetPanel("Panel_AttendanceReward");
			if (panel != null && panel.gameObject.activeSelf == false)
				SetProcessState(eMainGlobalState.POPUP_PACKAGE_ENTER);
		}
	}

	/// <summary>
	/// The package popup is shown only when isPopupPackageMainEntered is set. POPUP_PACKAGE then
	/// waits for the popup to be closed, or moves on at once when it was not shown.
	/// </summary>
	void MainGlobalProcess_PopupPackageEnter()
	{
		if (CommonDataCenter.isPopupPackageMainEntered)
		{
			Popup_ShopNew.ShowPopup();
		}
		SetProcessState(eMainGlobalState.POPUP_PACKAGE);
	}
	void MainGlobalProcess_PopupPackage()
	{
		if (CommonDataCenter.isPopupPackageMainEntered)
		{
			UIPanel panel = PanelManager.GetPanel("Popup_ShopNew");
			if (panel != null && panel.gameObject.activeSelf == false)
				SetProcessState(eMainGlobalState.CHECK_CONTINUOUS_GAME);
		}
		else
		{
			SetProcessState(eMainGlobalState.CHECK_CONTINUOUS_GAME);
		}

	}

	/// <summary>
	/// Runs once: it calls TransitScene and moves to MAIL_CHECK, which sends the new-icon request
	/// once and leaves the state machine idle in NONE.
	/// </summary>
	void MainGlobalProcess_CheckContinousGame()
	{
		CommonDataCenter.TransitScene();
		SetProcessState(eMainGlobalState.MAIL_CHECK);
	}

	void MainGlobalProcess_MailCheck()
	{
		SEND_CHECK_NEW_ICON_PACKET();
		SetProcessState(eMainGlobalState.NONE);
	}

	public void ShowNewMailIcon(bool isNewMail)
	{
		Sprite_NewMail.enabled = isNewMail;
	}

	public void ShowNewAchievementIcon(bool isNewAchivement)
	{
		Sprite_NewAchievement.enabled = isNewAchivement;
	}

	public void ShowNewEventIcon(bool isNewEvent)
	{
		Sprite_NewEvent.enabled = isNewEvent;
	}

	/// <summary>
	/// With the default MAX no case matches, so the icon sprite keeps its previous name.
	/// </summary>
	public void ShowNewLockerIcon(bool isNewLocker, eGlobal_ItemType itemType = eGlobal_ItemType.MAX)
	{
		Sprite_NewLocker.gameObject.SetActive(isNewLocker);

		if (isNewLocker)
		{
			switch (itemType)
			{
				case eGlobal_ItemType.CLOTHES:
					Sprite_NewLocker_Icon.spriteName = "notify_02";
					break;
				case eGlobal_ItemType.BASE_CLUB:
					Sprite_NewLocker_Icon.spriteName = "notify_03";
					break;
				case eGlobal_ItemType.CLUB_SKIN:
					Sprite_NewLocker_Icon.spriteName = "notify_04";
					break;
				case eGlobal_ItemType.BALL:
					Sprite_NewLocker_Icon.spriteName = "notify_05";
					break;
			}

		}
	}

	/// <summary>
	/// The four flags are checked in the order ball, base club, club skin, clothes, and each later
	/// match overrides the type. With ball and clothes both set to 1, the type is CLOTHES and the
	/// sprite becomes "notify_02".
	/// </summary>
	public void CheckNewLockerIcon()
	{
		bool checkLocker = false;
		eGlobal_ItemType makerLocker = eGlobal_ItemType.MAX;

		byte checkBall = DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 0);
		if (checkBall == 1)
		{
			checkLocker = true;
			makerLocker = eGlobal_ItemType.BALL;
		}

		byte checkBaseClub = DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BASE_CLUB, 0);
		if (checkBaseClub == 1)
		{
			checkLocker = true;
			makerLocker = eGlobal_ItemType.BASE_CLUB;
		}

		byte checkClubSkin = DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 0);
		if (checkClubSkin == 1)
		{
			checkLocker = true;
			makerLocker = eGlobal_ItemType.CLUB_SKIN;
		}

		byte checkClothes = DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 0);
		if (checkClothes == 1)
		{
			checkLocker = true;
			makerLocker = eGlobal_ItemType.CLOTHES;
		}

		ShowNewLockerIcon(checkLocker, makerLocker);
	}

	public void ShowNewShopIcon(bool isNewShop)
	{
		Sprite_NewShop.enabled = isNewShop;
	}

	void SEND_CHECK_NEW_ICON_PACKET()
	{
		CS_CheckNewIcon packet = new CS_CheckNewIcon();
		string stringPacket = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/CheckNewIcon.aspx", stringPacket, CHECK_NEW_ICON, false);
	}

	/// <summary>
	/// Handles the new-icon response. The error code with its own popup from
	/// ShowMemcachedErrorPopup stops here; success updates every new-item icon; any other code is
	/// reported.
	/// </summary>
	IEnumerator CHECK_NEW_ICON(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			try
			{
				SC_CheckNewIcon spacket = LitJson.JsonMapper.ToPacketObject<SC_CheckNewIcon>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

				if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}

				if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
				{
					UIPanel mailPanel = PanelManager.GetPanel("Panel_MailBox");
					if (mailPanel != null)
					{
						Panel_MailBox mailBox = mailPanel.GetComponent<Panel_MailBox>();
						// The mail icon is shown when the server count is not below the stored
						// count and is not zero. Stored 3 and server 3 shows it, stored 5 and
						// server 2 hides it, and a server count of 0 hides it. The server count is
						// then stored for the next check.
						bool isNewMail = ((CommonDataCenter.mail_count <= spacket.mailCount) && (spacket.mailCount != 0));

						ShowNewMailIcon(isNewMail);

						CommonDataCenter.mail_count = spacket.mailCount;
					}

					UIPanel achivementPanel = PanelManager.GetPanel("Main_Achievement");
					if (achivementPanel != null)
					{
						Panel_AchievementList achievementList = achivementPanel.GetComponent<Panel_AchievementList>();
						// Same rule as for mail, using completed mission counts.
						bool isNewAchivement = ((CommonDataCenter.achivement_complete_count <= spacket.missionCompleteCount) && (spacket.missionCompleteCount != 0));

						ShowNewAchievementIcon(isNewAchivement);

						CommonDataCenter.achivement_complete_count = spacket.missionCompleteCount;
					}

					// TimeSpan.Days truncates toward zero, so an event starting, or already
					// started, within 24 hours of now gives 0. The first such event ends the loop,
					// and the icon is shown only if isNewEvent was not already set.
					ShowNewEventIcon(false);
					for (int i = 0; i < CommonDataCenter.m_GlobalEventInfoList.Count; i++)
					{
						EventInfoBase event_info = CommonDataCenter.m_GlobalEventInfoList[i];

						TimeSpan span = event_info.m_StartTime - DateTime.Now;
						if (span.Days == 0)
						{
							if (CommonDataCenter.isNewEvent == false)
							{
								ShowNewEventIcon(true);
								CommonDataCenter.isNewEvent = true;
							}
							break;
						}
					}

					// Locker and shop icons come from local flags rather than from the response.
					CheckNewLockerIcon();

					ShowNewShopIcon(CommonDataCenter.isNewShop);
				}
				else
				{
					PacketManager.Instance.SendErrorReport(spacket.error_info);
				}
			}
			catch (Exception ex)
			{
				// Reports the exception message, its first stack frame and the current asy value
				// in the error report.
				StackTrace st = new StackTrace(ex, true);
				StackFrame frame = st.GetFrame(0);
				var error = string.Format("Exception: {0}, Stack: {1}, asy: {2}",
					ex.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy);
				PacketManager.Instance.SendErrorReport("CHECK_NEW_MAIL", error);
			}
		}
	}

	/// <summary>
	/// Rebuilds the level box from m_userInfo with the same arguments as InitMain; it relies on
	/// InitMain having set m_userInfo.
	/// </summary>
	void OnLocalize()
	{
		levelbox.SetLevelBox(m_userInfo.gameNick, m_userInfo.GetLevel(), m_userInfo.exp, NSUtils.GetGrade(m_userInfo.golfTournament.prizeMoney));
	}

	void InitMain()
	{
		m_userInfo = CommonDataCenter.m_Main.user_info;

		levelbox.SetLevelBox(m_userInfo.gameNick, m_userInfo.GetLevel(), m_userInfo.exp, NSUtils.GetGrade(m_userInfo.golfTournament.prizeMoney));
		LevelDetail.Hide();

		Obj_LeftMenu.SetActive(true);

		// Each icon takes the name at the same index of spriteName_GameCenterAOS and is resized to
		// its sprite.
		for (int i = 0; i < Sprite_GameCenterIcon.Length; i++)
		{
			Sprite_GameCenterIcon[i].spriteName = spriteName_GameCenterAOS[i];
			Sprite_GameCenterIcon[i].MakePixelPerfect();
		}

		// The chat notification tween starts off and is turned on by recvLobbyChatMessage.
		chatNotiEffect.enabled = false;

		UIPanel chatPanel = PanelManager.GetPanel("Main_LobbyChat");
		if (chatPanel != null)
		{
			Panel_LobbyChat ChatPanel = chatPanel.GetComponent<Panel_LobbyChat>();
			ChatPanel.setRecvChatMsgFunc(recvLobbyChatMessage);
		}
		// The lobby's chat line hears the channel from the start, before the player first speaks.
		ChatConnector.Instance.ConnectToRandomServer();

		Tutorial_Manager.Instance.ProgressCheck_Tutorial();

		// All new-item icons start hidden; the CHECK_NEW_ICON response from the MAIL_CHECK step
		// shows those that apply.
		HideAll_NewSprite();

		SetVipMark();
	}

	private void SetVipMark()
	{
		Mark_Vip.SetActive(true);
	}

	public void OnBtn_ShowEditUI()
	{
		StoryScriptManager.Instance.ShowEditUI();
	}

	/// <summary>
	/// Plays only while the start button is enabled, so the swing started by OnBtn_GameStart is not
	/// replaced, and only once the character and its animations are loaded.
	/// </summary>
	private void PlayRandomCharacterAnim()
	{
		if (!Button_GameStart.isEnabled)
		{
			return;
		}

		if (m_character == null)
		{
			return;
		}

		if (SingletonComponent<CharacterManager>.Instance.isAnimationSetting == false)
		{
			return;
		}

		eAnimation anim = m_character.GetCurrentAnimation();

		if (anim == eAnimation.LOBBY_IDLE_1)
		{
			anim_play_time += Time.deltaTime;

			// After more than 5 seconds of LOBBY_IDLE_1, a voice plays and Random.Range(0, 4)
			// picks one of four cases, 0 to 3. Case 0 replays LOBBY_IDLE_1, so the timer simply
			// starts again.
			if (anim_play_time > 5f)
			{
				SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.MAIN, 0f);
				anim_play_time = 0f;
				int nRewardRandomEff = UnityEngine.Random.Range(0, 4);

				switch (nRewardRandomEff)
				{
					case 0:
						m_character.CrossFadeAnimation(eAnimation.LOBBY_IDLE_1);
						if (m_character.face != null)
						{
							m_character.mkFace(FaceMaker.Face.NORMAL);
						}
						break;
					case 1:
						m_character.CrossFadeAnimation(eAnimation.LOBBY_IDLE_3);
						if (m_character.face != null)
						{
							m_character.mkFace(FaceMaker.Face.SMILE);
						}
						break;
					case 2:
						m_character.CrossFadeAnimation(eAnimation.LOBBY_IDLE_2);
						if (m_character.face != null)
						{
							m_character.mkFace(FaceMaker.Face.SMILE);
						}
						break;
					case 3:
						m_character.CrossFadeAnimation(eAnimation.LOBBY_IDLE_4);
						if (m_character.face != null)
						{
							m_character.mkFace(FaceMaker.Face.SMILE);
						}
						break;
				}

				m_character.MainChar.RepositionClub();

				// The chosen clip's length is what the else branch counts down before returning to
				// idle.
				aniWaitFrame = m_character.GetAnimationLength();
			}
		}
		else if (anim != eAnimation.LOBBY_IDLE_1 && anim != eAnimation.SHOT_DRIVE)
		{
			// For any other animation except SHOT_DRIVE, aniWaitFrame drops by Time.fixedDeltaTime
			// per call. Once it is below 0, LOBBY_IDLE_4 switches to idle directly, other
			// variations cross-fade back, and the face returns to normal.
			aniWaitFrame -= Time.fixedDeltaTime;

			if (aniWaitFrame < 0f)
			{
				if (anim == eAnimation.LOBBY_IDLE_4)
				{
					m_character.PlayAnimation(eAnimation.LOBBY_IDLE_1, false);
				}
				else
				{
					m_character.CrossFadeAnimation(eAnimation.LOBBY_IDLE_1);
				}

				m_character.MainChar.RepositionClub();

				if (m_character.face != null)
				{
					m_character.face.mkFace(FaceMaker.Face.NORMAL);
				}
			}
		}
	}

	/// <summary>
	/// Called by the lobby chat panel on a new message; it starts the notification tween only while
	/// the chat panel is hidden.
	/// </summary>
	private void recvLobbyChatMessage()
	{
		UIPanel chatPanel = PanelManager.GetPanel("Main_LobbyChat");
		if (chatPanel != null)
		{
			if (!chatPanel.gameObject.activeSelf && !chatNotiEffect.enabled)
			{
				chatNotiEffect.enabled = true;
			}
		}
	}

	void HideAll_NewSprite()
	{
		ShowNewAchievementIcon(false);
		ShowNewEventIcon(false);
		ShowNewLockerIcon(false);
		ShowNewMailIcon(false);
		ShowNewShopIcon(false);
	}

	/// <summary>
	/// Opens the chat only when the server allows it, resetting and stopping the notification tween
	/// first; otherwise it shows a localized failure popup.
	/// </summary>
	public void OnBtn_Chat()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

		if (GameServerInfo.serverInfo.chatAvailable == true)
		{
			UIPanel panel = PanelManager.GetPanel("Main_LobbyChat");

			if (panel != null)
			{
				chatNotiEffect.ResetToBeginning();
				chatNotiEffect.enabled = false;
				PanelManager.ShowPanel("Main_LobbyChat", true);
			}
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("MAIN_CHATTING_AVAILABLE_FAILED"));
		}
	}

	public void OnBtn_ToggleVipDetail()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		Mark_Vip.ToggleVipText();
	}

	public void OnBtn_Mission()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		UIPanel panel = PanelManager.GetPanel("Main_Achievement");

		if (panel != null)
		{
			PanelManager.ShowPanel("Main_Achievement", true);
		}

		// The new-achievement icon is cleared even when the panel is not found.
		Sprite_NewAchievement.enabled = false;
	}

	public void OnBtn_Friend()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		UIPanel panel = PanelManager.GetPanel("Popup_FriendsInfo");
		if (panel != null)
		{
			PanelManager.ShowPanel("Popup_FriendsInfo", true);
		}
	}

	/// <summary>
	/// Opens the mailbox through Panel_MailBox and clears the new-mail icon.
	/// </summary>
	public void OnBtn_Mail()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		UIPanel panel = PanelManager.GetPanel("Panel_MailBox");
		if (panel != null)
		{
			Panel_MailBox mailbox = panel.GetComponent<Panel_MailBox>();
			mailbox.ShowMailBox();

		}

		Sprite_NewMail.enabled = false;
	}

	public void OnBtn_Setting()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		UIPanel panel = PanelManager.GetPanel("Panel_MainSetting");
		if (panel != null)
		{
			PanelManager.ShowPanel("Panel_MainSetting", true);
		}
	}

	/// <summary>
	/// Resets the channel change flag and shows the error inside a localized popup.
	/// </summary>
	private void OnFailed_ChannelLogin(string errorStr)
	{
		CommonDataCenter.isChangedChannel = false;		// 여기서도 초기화 해줌

		int MAXERRORLEN = 100;

		string addStr = string.Empty;
		// Long errors are cut: a 150-character error becomes its first 99 characters plus "...",
		// while one of exactly 100 characters is shown whole.
		if (errorStr.Length > MAXERRORLEN)
		{
			addStr = string.Format("{0}...", errorStr.Substring(0, MAXERRORLEN-1));
		}
		else
		{
			addStr = errorStr;
		}

		PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_APP_PROCESS_AUTH_GOOGLE_PLUS"), addStr));
	}

	/// <summary>
	/// A guest who signs in is marked as registered. After a channel change, the popup's confirm
	/// goes to the login scene; otherwise only a notice is shown.
	/// </summary>
	private void OnSuccessed_ChannelLogin()
	{
		if (PacketManager.Instance.isGuest == true)	// 게스트 플래그 처리.
		{
			AppManager.Instance.SetUserRegistered();
		}

		if (CommonDataCenter.isChangedChannel)		// 채널 변경한 상태임
		{
			CommonDataCenter.isChangedChannel = false;
			PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"), SceneChanger.instance.GoToLoginScene);
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE_NO_RESTART"));
		}
	}

	/// <summary>
	/// When signed in to Google Play, this toggles the game center menu open or closed; otherwise
	/// it starts the channel sign-in with the handlers above.
	/// </summary>
	public void OnBtn_GameCenter1()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

		bool isApproach = false;

		isApproach = AppManager.Instance.IsSignedGooglePlay;

		if (isApproach == true)		// 접근 가능이면
		{
			isGameCenterOpen = !isGameCenterOpen;

			if (isGameCenterOpen == true)
			{
				Ani_Main.Play("Ani_OpenGameCenter");
			}
			else
			{
				Ani_Main.Play("Ani_CloseGameCenter");
			}
		}
		else						// 접근 불가능이면
		{
			AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, OnSuccessed_ChannelLogin, OnFailed_ChannelLogin);
		}
	}

	/// <summary>
	/// The refresh result is ignored; the achievement list is shown directly when signed in, or
	/// after a channel sign-in succeeds.
	/// </summary>
	private void OnFinished_RefreshAchievement(bool result)
	{
		if (AppManager.Instance.IsSignedGooglePlay == true)
		{
			GooglePlayManager.Instance.ShowAchievementAll();
		}
		else
		{
			AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, GooglePlayManager.Instance.ShowAchievementAll, null);
		}
	}

	public void OnBtn_GameCenter2()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

		AppManager.Instance.RefreshProgress_Achievement(OnFinished_RefreshAchievement);
	}

	/// <summary>
	/// Same as OnFinished_RefreshAchievement, but for leaderboards.
	/// </summary>
	private void OnFinished_RefreshLeaderboard(bool result)
	{
		if (AppManager.Instance.IsSignedGooglePlay == true)
		{
			GooglePlayManager.Instance.ShowLeaderboardAll();
		}
		else
		{
			AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, GooglePlayManager.Instance.ShowLeaderboardAll, null);
		}
	}

	public void OnBtn_GameCenter3()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

		AppManager.Instance.RefreshProgress_Leaderboard(OnFinished_RefreshLeaderboard);
	}

	public void OnBtn_Event()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		PanelManager.ShowPanel("Panel_EventList", true);

		Sprite_NewEvent.enabled = false;
	}

	/// <summary>
	/// Does nothing until an attendance result is cached. It opens the reward panel with its third
	/// argument false, unlike the automatic popup in MainGlobalProcess_DailyBonus.
	/// </summary>
	public void OnBtn_DailyGift()
	{
		if (CommonDataCenter.m_SocialAttendance == null)
			return;

		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		UIPanel panel = PanelManager.GetPanel("Panel_AttendanceReward");
		if (panel != null)
		{
			Panel_AttendanceReward attendancePanel = panel.GetComponent<Panel_AttendanceReward>();

			if (attendancePanel != null)
			{
				attendancePanel.gameObject.SetActive(true);
				attendancePanel.SetAttendanceReward(CommonDataCenter.m_SocialAttendance.userType, CommonDataCenter.m_SocialAttendance.accruedCnt, false);
			}
		}
	}


	public void OnBtn_MyInfo()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		SceneChanger.instance.LoadLevel("Scene_ProfileInfo");
	}

	public void OnBtn_Shop()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		SceneChanger.instance.LoadLevel("Scene_ShopGlobal");

		// CHECK_NEW_ICON reads this flag to decide whether to show the shop icon.
		CommonDataCenter.isNewShop = false; // 상점에 입장했으면, false
	}

	public void OnBtn_Locker()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		SceneChanger.instance.LoadLevel("Scene_LockerRoom");

		ShowNewLockerIcon(false);
	}

	/// <summary>
	/// Disabling the start button both blocks repeat presses and stops PlayRandomCharacterAnim from
	/// replacing the swing; nothing happens until the character is loaded.
	/// </summary>
	public void OnBtn_GameStart()
	{
		SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART, 0f);
		if (m_character != null)
		{
			m_character.PlayAnimation(eAnimation.SHOT_DRIVE, false);
			m_character.MainChar.RepositionClub();

			Button_GameStart.isEnabled = false;
			StartCoroutine_Auto(LoadStageMode());
		}
	}

	/// <summary>
	/// With a 3-second swing: wait 0.7, play the swing sound, wait 3 - 0.5 - 0.7 = 1.8, then load
	/// the game choice scene about 2.5 seconds after the press.
	/// </summary>
	IEnumerator LoadStageMode()
	{
		if (m_character != null)
		{
			yield return new WaitForSeconds(delay_swingSound);
			SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART_SWING, 0f);
			yield return new WaitForSeconds(m_character.GetAnimationLength() - 0.5f - delay_swingSound);

			SceneChanger.instance.LoadLevel("Scene_GameChoice");
		}
	}

  /// <summary>
  /// Hidden in Awake outside the Editor platform.
  /// </summary>
  public GameObject aiBtn;

  public void OnBtn_AIGame()
  {
    // A fresh AI game clears the win streak and results; a continued one keeps them.
    if(!CommonDataCenter.aiContinue)
    {
      CommonDataCenter.aiContinuesWinCount = 0;

      CommonDataCenter.aiResultList.Clear();
    }

    CS_GetPersonalData packet = new CS_GetPersonalData();

    // Draws a random opponent nickname and redraws while it equals the last one, giving up after
    // just over 100 redraws. With a single name in the list, every repeat game reaches that limit.
    packet.nickName = CommonDataCenter._oppenentNickNames[UnityEngine.Random.Range(0, CommonDataCenter._oppenentNickNames.Length)];
    int rCount = 0;

    while(CommonDataCenter.lastAiNick == packet.nickName)
    {
      packet.nickName = CommonDataCenter._oppenentNickNames[UnityEngine.Random.Range(0, CommonDataCenter._oppenentNickNames.Length)];

      if(rCount > 100)
      {
        break;
      }

      rCount++;
    }

    // Remembered so the next AI game avoids the same opponent.
    CommonDataCenter.lastAiNick = packet.nickName;

    string stringPacket = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
    PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/RECORD/GetPersonalData.aspx", stringPacket, PersonalDataResponseFunc, true);
  }

  /// <summary>
  /// On success, stores the opponent's nickname, character and stats and builds the match. On a
  /// network error nothing further happens, and the lobby stays as it is.
  /// </summary>
  private IEnumerator PersonalDataResponseFunc(WWW www)
  {
    yield return www;

    if (www.error == null)
    {
      SC_GetPersonalData packet = LitJson.JsonMapper.ToPacketObject<SC_GetPersonalData>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      CommonDataCenter.oppenentAiData = new AIGameData
      {
        nick = packet.nickName,
        characterInfo = packet.characterInst,
        stats = packet.playerStats
      };

      SetAIData();
    }
  }

  void SetAIData()
  {
    // A non-zero appointed index fixes the map; 0, as set in Awake, picks a random entry of
    // aiGameIndexs.
    if(CommonDataCenter.appointGameIndex != 0)
    {
      CommonDataCenter.m_AIModeData.game_idx = CommonDataCenter.appointGameIndex;
    }
    else
    {
      CommonDataCenter.m_AIModeData.game_idx = CommonDataCenter.aiGameIndexs[UnityEngine.Random.Range(0, CommonDataCenter.aiGameIndexs.Length)];
    }

    CommonDataCenter.m_GameDataProvider.LinkSource(eGameModeGlobal.AI, CommonDataCenter.m_AIModeData);

    GlobalMapInfo map_info = Global_MapTable.GetGlobalMapInfoByMetaIdnex(CommonDataCenter.m_AIModeData.game_idx);

    CommonDataCenter.m_AIModeData.m_map_info = map_info;
    // map_info is cleared and given only this map's index, so the match has a single map.
    CommonDataCenter.m_AIModeData.map_info.Clear();
    CommonDataCenter.m_AIModeData.map_info.Add(map_info.index);

    CommonDataCenter.GameModeGlobal = eGameModeGlobal.AI;

    // Slot 0 holds the local player with their own stats, and slot 1 the opponent from the fetched
    // profile. m_AIUserInfoList is cleared and given exactly these two, in slot order.
    PVPUserInfoUI_Item UserItemInfo_0        = new PVPUserInfoUI_Item();
    PVPUserInfoUI_Item UserItemInfo_1        = new PVPUserInfoUI_Item();

    UserItemInfo_0.character_info = CommonDataCenter.m_currentCharacterInstance;
    UserItemInfo_0.userCode = PacketManager.Instance.userCode.Get();
    UserItemInfo_0.userNickname = CommonDataCenter.m_userInfo.gameNick;
    UserItemInfo_0.count.Add(0);
    UserItemInfo_0.stat = CommonDataCenter.GetUserStats();
    UserItemInfo_0.slotNum = 0;

    UserItemInfo_1.character_info = CommonDataCenter.oppenentAiData.characterInfo;
    UserItemInfo_1.userNickname = CommonDataCenter.oppenentAiData.nick;
    UserItemInfo_1.slotNum = 1;
    UserItemInfo_1.count.Add(0);
    // The opponent's ball comes from its character info; the player's ball is added below only
    // when the inventory has one.
    UserItemInfo_1.ball_item_indics.Add(CommonDataCenter.oppenentAiData.characterInfo.ball.index);
    UserItemInfo_1.stat = CommonDataCenter.oppenentAiData.stats;

    List<long> playerBaseClub = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
    // Both slots get the meta index of every base club the player owns, so the opponent uses the
    // player's club set.
    for (int i = 0; i < playerBaseClub.Count; ++i)
    {
      long clubSeq = playerBaseClub[i];
      InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> inventoryItem = CommonDataCenter.m_Inventory.GetBaseClub(clubSeq);

      if (inventoryItem != null)
      {
        int clubMetaIndex = inventoryItem.info.item_index;
        UserItemInfo_0.club_item_indics.Add(clubMetaIndex);
        UserItemInfo_1.club_item_indics.Add(clubMetaIndex);
      }
    }

    //7. 볼 아이템의 meta index
    InventoryItem<Global_BallItemInfo, Global_BallItemInstance> ballItem = CommonDataCenter.m_Inventory.GetBall();
    if (ballItem != null)
    {
      int ballMetaIndex = ballItem.info.item_index;
      UserItemInfo_0.ball_item_indics.Add(ballMetaIndex);
    }

    CommonDataCenter.m_AIUserInfoList.Clear();
    CommonDataCenter.m_AIUserInfoList.Add(UserItemInfo_0);
    CommonDataCenter.m_AIUserInfoList.Add(UserItemInfo_1);

    // 게임을 실행한다.
    SceneChanger.instance.LoadLevel("Scene_InGameGlobal_AI");
  }
}
