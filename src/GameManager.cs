/*
 * Runs the in-game flow as a state machine over InGameState, where each state has enter, update
 * and exit handlers. Awake builds a mode-specific processor and hooks its packet handler into
 * PVPConnector, and update handlers poll PacketResult slots for outcome codes before moving on. In
 * the states shown, INIT waits for hole meta data and then moves to RESOURCE_LOADING.
 * RESOURCE_LOADING rebuilds per-user metadata for PVP and VS games and waits for the resource
 * loader before moving to GAME_SETTING. GAME_SETTING applies the saved shot progress, then waits
 * for its result and friend info before picking an intro, shot, putt or other-user shot scene.
 * Many fields are static, so their values outlive a single GameManager, and Start resets some of
 * them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using NetLib;
using Shared;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
	/// <summary>
	/// Created in Awake from the global game mode. Its ProcessPacket is registered with
	/// PVPConnector for the object's lifetime, and the state handlers call it for hole meta setup,
	/// game setting and the friend list request.
	/// </summary>
	private ModeProcessor m_Processor;

	#region Tutorial Management
	public GameObject TutorialTeeShotSequencer;
	public GameObject TutorialPuttingSequencer;

	public GameObject Stage01TutorialTeeShotSequencer;
	#endregion

	#region Game Management
	public InGameUIGlobal InGameUI;
	public GameObject BallTrailObj;
	public GameObject BallTrailObjPvp;
	public PuttingGrid PuttingGrid;
	public PuttingBallPredictor PuttingBallPredictor;
	public ShotPredictor ShotPredictor;
	public CameraManager CameraManager;
	public GameObject GoldCoinPrefab;
	public Material[] BallTrailMat;
	public PvpUserEffectManager pvpUserEffectManager;
	public HoleGuideCone holeGuideCone;
	public GameObject Podium;

	public GameObject eventObject;
	bool genEventEffect;

	public GameObject warnningEffect;
	float playTime;

	bool m_is_in_mapview = false;
	bool m_is_rotating = false;

	public Shared.IGolfCourse CourseInfo;
	public static int gameIndex = 0;

	public short HoleNumber;

	public short HoleIndex;

	public static int target_score;
	public static byte target_number;
	public static string hitCollisionName;		// CameraManager 가 지면 교차에서 받는 충돌체 이름
	public int[] CurrentAbilities;

	Shared.GameScore_SingleGame ScoreListBeforeThisHole = new Shared.GameScore_SingleGame();

    /// <summary>
    /// 현재 샷의 정보가 들어있음
    /// </summary>
    public ShotProgress_Secure ShotInfo = new ShotProgress_Secure();

    public bool bIsHoleInEffectNeeded;

    public bool bIsPastShotPutt;

	public Shared.CharacterInstanceDetail characterInfo;

	/// <summary>
	/// Holds one outcome code per eInGameProcessType, allocated and zeroed in Awake.
	/// OnUpdate_GAME_SETTING treats 0 in its slot as no result yet. The other values are compared
	/// against eInGameProcessResult codes.
	/// </summary>
	public int[] PacketResult;

	/// <summary>
	/// Both reservation flags are cleared whenever the INIT state is entered.
	/// </summary>
	public bool isReservePVP_UserEndHole_PK;
	public bool isReservePVP_UserEndGameNotify_PK;

	public int m_ThemeSound;

	public PhysicMaterial[] PMaterial_Green;

	public bool m_drag_pressed;
	#endregion

	#region 치트를 위한 변수들
	bool bShotPosCheatMode;
	bool isDoCheatEnable;
	bool bPVPUpdateCheck = false;
	#endregion

	GameManager_ResourceLoader ResourceLoader = new GameManager_ResourceLoader();
	InGameUserMeta userData = new InGameUserMeta();
	List<InGameUserMeta> pvpUserData = new List<InGameUserMeta>();

	ParticleEffectManager blackholeRingEF;
	ParticleEffectManager backspinLineEF;
	ParticleEffectManager digdugLineEF;

	#region char
	FaceMaker.Face face;
	Vector3 bone_putterPosition = new Vector3();
	Vector3 bone_putterEulerAngle = new Vector3();
	Vector3 bone_putterScale = new Vector3();
	#endregion

	Vector3 RecommendedDestination;

	Shared.eShotLandType ShotLandType;

	#region putting
	float mapSize = 0f;
	Vector2 mapCenterPosition = new Vector2(0, 0);
	#endregion

	float m_rotate_amount = 0f;

	Shared.eHoleResultType holeResult = Shared.eHoleResultType.GIVE_UP;

	bool m_is_left = false;
	bool m_ball_ready = false;
	bool m_is_Scoreboard3 = false;

	bool isPopupOepn = false;

	[HideInInspector]
	public bool isVsMode = false;

	[HideInInspector]
	public bool isPuttingGuide = false;

	[HideInInspector]
	public bool isBestScore = false;

	[HideInInspector]
	public bool isPVPHoleEnd;

	[HideInInspector]
	public List<Vector3> pointList = new List<Vector3>();

	[HideInInspector]
	public bool isShotNotiRecv;

	public static Dictionary<int, CorrectionValue> CorrectionValueDict = new Dictionary<int, CorrectionValue>();

	public bool isFriendInit = false;

	/// <summary>
	/// Set at the end of Awake and cleared in OnDestroy. OnEnter_GAME_SETTING writes the map size
	/// and center through this reference, so it must point at this object by then.
	/// </summary>
	public static GameManager instance = null;

	bool bCoinLoaded = false;

	bool is_character_enter = false;
	float state_update_time = 0f;

	int voiceState;
	bool HoleInCheatResponseReady = false;

	/// <summary>
	/// These handler tables are static, so every GameManager shares the same state-to-handler
	/// mapping.
	/// </summary>
	public static Dictionary<InGameState, OnEnterFunc> m_OnEnterFunc = new Dictionary<InGameState, OnEnterFunc>();
	public static Dictionary<InGameState, OnUpdateFunc> m_OnUpdateFunc = new Dictionary<InGameState, OnUpdateFunc>();
	public static Dictionary<InGameState, OnExitFunc> m_OnExitFunc = new Dictionary<InGameState, OnExitFunc>();

	/// <summary>
	/// The packet handler table has a fixed 100 slots. The message table has one slot per
	/// InGameMessage value below MAX.
	/// </summary>
	public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
	public static InGameMsgFunc[] m_InGameMsgFunc = new InGameMsgFunc[(int)InGameMessage.MAX];

	public static readonly Vector3 ORIGIN = Vector3.zero;
	public static readonly Vector3 CHAR_OFFSET_DEFAULT = new Vector3(0.9f, 0f, 0.0251f);
	public static readonly Vector3 CHAR_OFFSET_PUTT = new Vector3(0.47f, 0f, 0.06f);

	private static readonly float SHOT_ROTATE_AMOUNT = 1.5f;
	private static readonly float PUTT_ROTATE_AMOUNT = 0.5f;
	private static readonly float ROTATE_ACCEL = 2.0f;

	#region please do not use this directly
	public byte TestPower;
	public byte TestMental;
	public byte TestImpect;
	public byte TestControl;
	#endregion

	float moveSpeed = 15f;

	/// <summary>
	/// Static, so Start zeroes it explicitly rather than relying on a fresh object.
	/// </summary>
	public static Vector3 shot_start_pos = new Vector3();

	public static Vector3 hole_start_pos = Vector3.zero;

	public static int Current_ShotOrder = 0;
	public static Shared.eShotResultType shot_result = Shared.eShotResultType.GREEN;

	public static bool bRewindFlag = false;
	bool m_is_shot_update = false;

	float m_deincreasing_time = 0.0f;

	bool isShotSend = false;

	Shared.eAnimation hit_anim;

	float hit_timing;
	int niceshot_state;
	int niceshot_flying_state;

	public bool cheat_is_perfect;

	#region putting 관련 변수들
	bool puttingGridFlag = false;
	bool greenSlopeIndicatorFlag = false;
	Vector3 normal_avg = Vector3.zero;
	bool puttCancelFlag;

	public bool isRunAutoPutting = false;
	#endregion

	float fElapsedTime_SLOMO;
	public bool isSlowMo = false;
	bool startSlowMo = false;
	float saveDistance;
	public float saveMass = 0f;

	public bool testSlowMo = true;

	List<GameObject> m_created_gold_coin_list = new List<GameObject>();

	bool isSeeHoleInResult = false;

	static byte prev_wind_dir = 255;
	static byte prev_wind_speed = 255;

	public static bool m_topview_Putt = false;

	public static bool isNeedToShowResult = false;
	public static bool isStartGame = false;
	/// <summary>
	/// The static result packets are cleared in Start so a packet from an earlier game is not
	/// reused.
	/// </summary>
	static GARVEDEX.SC_ShotResult shot_result_packet = null;
	static GARVEDEX.SC_EndGame end_game_packet = null;
	eStageMissionClear statgeClearReulst = eStageMissionClear.NONE;

	public static bool isLevelUpByGift = false;

	public GameObject UIRoot;

	string _nextScene;
	int ui_state = 0;

	bool isOverTimePopupShow = false;

	public static bool on_replay_loading_panel = false;
	public static bool replayFlag = false;
	public static int cur_pvp_user_slot = -1;
	public static byte cur_pvp_user_order = 0;
	public static byte cur_pvp_user_max_order;

	Shared.eAnimation cur_pvp_scene_shot_anim = Shared.eAnimation.MAX;
	float pvp_scene_elapsed_time = 0f;
	float pvp_scene_idle_time = 0f;
	float pvp_scene_shot_time = 0f;
	float pvp_scene_ceremony_time = 0f;
	float pvp_scene_target_time = 0f;

	Panel_Black panel_black;

	public GameObject splash_EF;

	SC_UserShotResultNotify cur_playing_notify;

	int[] map_pars;

	/// <summary>
	/// Set in RESOURCE_LOADING and advanced in GAME_SETTING. In a fresh game it starts at -1 and
	/// becomes 0 after the increment. On reconnect with shot_number 5 it starts at 3 and becomes 4.
	/// </summary>
	public int cur_pvp_scene_shot_count;
	/// <summary>
	/// Raised in OnExit_RESOURCE_LOADING to the highest shotnum found in any non-social user's
	/// queued shot notifications.
	/// </summary>
	public int cur_pvp_scene_shot_max_count;

	int cur_pvp_user_slot_index = -1;
	public bool is_my_current_hole_end;
	public bool is_all_user_current_hole_end;
	/// <summary>
	/// Set when a reconnect is consumed in OnEnter_RESOURCE_LOADING.
	/// </summary>
	bool is_order_draw_pass = false;
	bool is_playing_trail = false;
	bool is_playing_pvp_scene = false;
	bool is_skip_pvp_shot = false;
	bool is_skip_production = false;
	bool is_once_playing = false;

	ePVPShotProduction pvpProduction = ePVPShotProduction.MAX;

	InGame_Popup_PVPProgress progress_popup;

	static Queue<float> queue = new Queue<float>();

	Shared.eAnimation[] idleAnimation = new Shared.eAnimation[] {
		Shared.eAnimation.SHOT_IDLE_DRIVE_1, Shared.eAnimation.SHOT_IDLE_DRIVE_2,
		Shared.eAnimation.SHOT_IDLE_PUTTING_1, Shared.eAnimation.SHOT_IDLE_PUTTING_2
	};

	readonly Vector3[] pvpArrangement = new Vector3[] { 
	new Vector3(4.11f, 0f, -1.77f), new Vector3(4.04f, 0f, -3.09f), new Vector3(5.14f, 0f, -3.25f)};

	readonly int MAX_SLOT_COUNT = 4;

	public static bool is_pvp_intro_end = false;

	void Awake()
	{
		// The processor must exist before its ProcessPacket is registered two lines below, because
		// the delegate is bound to this instance.
		m_Processor = ModeFactory.CreateProcessor(CommonDataCenter.GameModeGlobal);
		m_Processor.SetGameManager(this);

		SetStateFunc();
		PVPConnector.AddProcessCallBack(m_Processor.ProcessPacket);

		// Each slot starts at 0, which the update handlers read as no outcome received yet.
		PacketResult = new int[(int)eInGameProcessType.MAX];
		for (int i = 0; i < (int)eInGameProcessType.MAX; i++)
			PacketResult[i] = 0;

		instance = this;
	}

	void Start()
	{
		// These values may carry over from a previous game, either as static members or as object
		// state, so they are reset before play starts.
		isPopupOepn = false;
		shot_start_pos.Set(0, 0, 0);
		shot_result_packet = null;
		end_game_packet = null;

		playTime = Time.realtimeSinceStartup;

		// The play count only keeps growing while no review has been recorded.
		if (CommonDataCenter.m_alreadyDidReview == false)
			CommonDataCenter.m_playGameCount++;

		// A stored value of 0 turns vibration on, and a missing setting defaults to 0, so
		// vibration is on by default.
		CommonDataCenter.is_Vibrate = (DataManager.GetData_Byte("Setting_Vibration", 0) == 0) ? true : false;

		// Character animations are loaded once and skipped if the manager already reports them
		// set.
		if (SingletonComponent<CharacterManager>.Instance.isAnimationSetting == false) {
			SingletonComponent<CharacterManager>.Instance.LoadCharAnimation(null);
		}
	}

	void OnDestroy()
	{
		// Unregistering stops PVPConnector from calling into the processor of a destroyed manager.
		PVPConnector.RemoveProcessCallBack(m_Processor.ProcessPacket);

		ResourceLoader.ReleaseObjects();

		instance = null;
	}

	public void SendCS_SendChat(string message)
	{
		PVPConnector.Instance.SendChat(message);
	}

	void OnEnter_INIT()
	{
		isReservePVP_UserEndHole_PK = false;
		isReservePVP_UserEndGameNotify_PK = false;
		InGameUI.HideAllUI();
		// 미션과 게임의 트리거 값을 초기화
		MissionDataCenter.InitMissionInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);

		// OnUpdate_INIT only advances once the HOLE_META slot of PacketResult reports SUCCESS
		// after this setup.
		m_Processor.InitHoleMetaInfo();
		SoundManager.InitSoundList();
		CommonDataCenter.RemoveAllBonus();

		InitCustomizeCorrectionValue();
	}

	void OnUpdate_INIT()
	{
		// Only SUCCESS leaves INIT. Any other code, including a failure code, keeps the machine
		// waiting here.
		switch (PacketResult[(int)eInGameProcessType.HOLE_META])
		{
			case (int)eInGameProcessResult.SUCCESS:
				SetState(InGameState.RESOURCE_LOADING);
				break;
		}
	}

	void OnExit_INIT()
	{
	}

	void OnEnter_RESOURCE_LOADING()
	{
		m_ball_ready = false;
		// User metadata is rebuilt from scratch on every entry to this state.
		pvpUserData.Clear();

		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE && CommonDataCenter.m_GlobalStageModeData.isVSMode)
		{
			isVsMode = true;
		}

		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
		{
			if (CommonDataCenter.m_IsReconnect) {
				// On reconnect the count starts two below the saved shot number, because
				// GAME_SETTING adds one on entry.
				cur_pvp_scene_shot_count = CommonDataCenter.m_progressGameInfo.shot_init.shot_number - 2;
			} else {
				cur_pvp_scene_shot_count = -1;
			}

			if (isVsMode)
			{
				CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
				// The bot list is only read when the map index is in range. Otherwise the VS user
				// list stays empty.
				if(CommonDataCenter.m_GlobalStageModeData.maplist_idx < CommonDataCenter.m_BotDataList.Count)
				{
					for (int i = 0; i < CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx].Count; i++)
					{
						RoomUserInfo IterUserInList = CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx][i];
						PVPUserInfoUI_Item item = new PVPUserInfoUI_Item();
						item.slotNum = IterUserInList.slotnum;
						item.userCode = IterUserInList.ucode;

						item.exp = IterUserInList.exp;

						item.userNickname = IterUserInList.nick;
						item.profileImageUrl = IterUserInList.profile;
						item.prizeMoney = IterUserInList.prizemoney;
						item.rank_grade = IterUserInList.prizegrade;
						// Per-hole score and count lists are zero-filled, with one entry per hole
						// in the course.
						item.score = new List<int>(new int[CommonDataCenter.Provider.TotalHoleCount]);
						item.count = new List<int>(new int[CommonDataCenter.Provider.TotalHoleCount]);
						item.bot = IterUserInList.bot;
						item.self = IterUserInList.self;
						item.character_info = IterUserInList.equips;

						item.shotResultNotifyQueue.Clear();

						// A bot is marked as finished, and its whole-game totals go into hole slot
						// 0. Both branches take the balls, clubs and queued shots from the source
						// record.
						if (IterUserInList.bot == true)
						{
							item.game_clear = true;
							item.is_give_up = false;
							item.score[0] = IterUserInList.sumscore;
							item.count[0] = IterUserInList.sumshotcount;
							item.ball_item_indics = IterUserInList.balls;
							item.club_item_indics = IterUserInList.clubs;
							item.shotResultNotifyQueue = IterUserInList.shots;
						}
						else
						{
							item.ball_item_indics = IterUserInList.balls;
							item.club_item_indics = IterUserInList.clubs;
							item.shotResultNotifyQueue = IterUserInList.shots;
						}

						CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(item);
					}
				}
			}
			else
			{
				InGameUI.Menu.HelpActive(false);

				// In social games, other users' queues for this hole are rebuilt by filtering
				// their all-holes queue down to the current hole order.
				if (CommonDataCenter.m_BattleGameType == Shared.BattleGameType.SOCIAL)
				{
					for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
					{
						var userData = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
						if (userData != null && !userData.self)
						{
							userData.shotResultNotifyQueue.Clear();

							for (int j = 0; j < userData.shotResultNotifyQueueAll.Count; j++)
							{
								var shotNotify = userData.shotResultNotifyQueueAll[j];
								if (shotNotify != null && shotNotify.holenum == CommonDataCenter.Provider.CurrentHoleOrder)
								{
									userData.shotResultNotifyQueue.Add(shotNotify);
								}
							}
						}
					}
				}
			}

			// Next-hole data is applied once and then cleared below, so a reconnect or a missing
			// record skips this.
			if (!CommonDataCenter.m_IsReconnect && CommonDataCenter.m_PVPNextHoleData != null)
			{
				CommonDataCenter.m_progressGameInfo.shot_init.Reset();
				CommonDataCenter.m_progressHoleScore.Reset(CommonDataCenter.Provider.CurrentHoleOrder);

				if (CommonDataCenter.m_BattleGameType != Shared.BattleGameType.SOCIAL)
				{
					if (CommonDataCenter.m_PVPNextHoleData.m_Bots.Count != 0)
					{
						//현재 봇 데이터를 관리하는 방식은 이곳에서 즉시 확정된 데이터를 갱신시켜준섬.
						for (int i = 0; i < CommonDataCenter.m_PVPNextHoleData.m_Bots.Count; i++)
						{
							var botInfo = CommonDataCenter.m_PVPNextHoleData.m_Bots[i];
							for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
							{
								var userItem = CommonDataCenter.m_PVPUserInfoUI_ItemList[j];
								// The first user item with the bot's slot number gets the bot's
								// sums at index m_PlayHoleCount, then the search stops.
								if (userItem.slotNum == botInfo.slotnum)
								{
									userItem.score[CommonDataCenter.m_PVPNextHoleData.m_PlayHoleCount] = botInfo.sumscore;
									userItem.count[CommonDataCenter.m_PVPNextHoleData.m_PlayHoleCount] = botInfo.sumshotcount;
									userItem.club_item_indics = botInfo.clubs;
									userItem.ball_item_indics = botInfo.balls;
									userItem.shotResultNotifyQueue.Clear();
									userItem.shotResultNotifyQueue = botInfo.shots;
									break;
								}
							}
						}
					}
				}
				CommonDataCenter.m_PVPNextHoleData = null;
			}

            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                InGameUserMeta user = new InGameUserMeta();

                user.slotNum = item.slotNum;
                user.isMe = item.self;
                pvpUserData.Add(user);

				// Fresh queues are dropped for humans. In social games only the player's own queue
				// is cleared, because the other users' queues were just rebuilt for this hole.
				if (!CommonDataCenter.m_IsReconnect && !item.bot)
				{
					if (CommonDataCenter.m_BattleGameType == Shared.BattleGameType.SOCIAL)
					{
						if (item.self) item.shotResultNotifyQueue.Clear();
					}
					else
					{
						item.shotResultNotifyQueue.Clear();
					}
				}
            }

			// The reconnect flag is consumed here, so later holes load as normal.
			if (CommonDataCenter.m_IsReconnect) {
				is_order_draw_pass = true;
				CommonDataCenter.m_IsReconnect = false;
			}
        }
		CharacterManager.Clear();

		ResourceLoader.OnEnter();
	}

	void OnUpdate_RESOURCE_LOADING()
	{
		// The loader returns true when finished. Until then this state repeats every frame.
		if(ResourceLoader.OnUpdate() == true)
		{
			for (int i = 0; i < pvpUserData.Count; i++)
			{
				// Assumes the loader assigned a character to every user created in the enter step.
				// All of them start hidden.
				pvpUserData[i].character.gameObject.SetActive(false);
			}

			SetState(InGameState.GAME_SETTING);
		}
	}

	void OnExit_RESOURCE_LOADING()
	{
		InGameUI.onMsg_RESOURCE_LOADING_EXIT();

		// Each effect is spawned 0.2 units above the hole cup, parented to this object and kept
		// inactive. If spawning fails, the field keeps its previous value.
		GameObject blackholeRingObj = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BLACKHOLE_RING, Ground.HOLECUP_POSITION + new Vector3(0f, 0.2f, 0f), Vector3.zero, gameObject);
		if (blackholeRingObj != null)
		{
			blackholeRingEF = blackholeRingObj.GetComponent<ParticleEffectManager>();
			blackholeRingObj.SetActive(false);
		}

		GameObject backspinLineObj = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_LINE, Ground.HOLECUP_POSITION + new Vector3(0f, 0.2f, 0f), Vector3.zero, gameObject);
		if (backspinLineObj != null)
		{
			backspinLineEF = backspinLineObj.GetComponent<ParticleEffectManager>();
			backspinLineObj.SetActive(false);
		}

		GameObject digdugLineObj = EffectGenerator.GenerateEffectPrefab(eInGameEffect.DIGDUG_LINE, Ground.HOLECUP_POSITION + new Vector3(0f, 0.2f, 0f), Vector3.zero, gameObject);
		if (digdugLineObj != null)
		{
			digdugLineEF = digdugLineObj.GetComponent<ParticleEffectManager>();
			digdugLineObj.SetActive(false);
		}

		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
		{
			is_my_current_hole_end = false;
			is_all_user_current_hole_end = false;

			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				PVPUserInfoUI_Item userData = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

				// A ball position of exactly zero on all axes counts as unset and is moved to the
				// tee.
				if (userData.ball_pos.x == 0 && userData.ball_pos.y == 0 && userData.ball_pos.z == 0)
				{
					userData.ball_pos = new Shared.Vec3(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
				}

                int curUserSlot = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;

                if (GetUserData(curUserSlot, false) != null)
                {
                    Ball curBall = null;
					// Users with a negative code take the ball named by their first queued shot
					// notification, so that queue must not be empty. Everyone else uses ball 0
					// from BallManager.
					if (userData.userCode < 0)
					{
						curBall = BallManager.instance.GetBall(userData.shotResultNotifyQueue[0].ballIndex);
					}
					else
					{
						BallManager.instance.Change_Ball(0);

						if (BallManager.cur_ball != null) {
							curBall = BallManager.cur_ball;
							curBall.BallTrailObj = ball_trail_obj;
						}
					}

                    if (curBall != null)
                    {
                        GetUserData(curUserSlot, false).ball = curBall;

                        // All users share the single trailer on BallTrailObjPvp. It is added if
                        // missing and placed at the tee.
                        BallTrailer ballTrailObjComponent = BallTrailObjPvp.GetComponent<BallTrailer>();

                        if (ballTrailObjComponent == null) ballTrailObjComponent = BallTrailObjPvp.AddComponent<BallTrailer>();

                        GetUserData(curUserSlot, false).ballTrailer = ballTrailObjComponent;
                        GetUserData(curUserSlot, false).ballTrailer.transform.position = Ground.TEE_POSITION;
                    }

					if (CommonDataCenter.m_BattleGameType != Shared.BattleGameType.SOCIAL)
					{
						for (int j = 0; j < userData.shotResultNotifyQueue.Count; j++)
						{
							var notify = userData.shotResultNotifyQueue[j];
							if (notify != null)
							{
								if (notify.shotnum > cur_pvp_scene_shot_max_count)
									cur_pvp_scene_shot_max_count = notify.shotnum;
							}
						}
					}
                }
            }
			UIPanel progressPanel = PanelManager.GetPanel("InGame_PVPProgress");
			InGame_Popup_PVPProgress minimapPopup = progressPanel.GetComponent<InGame_Popup_PVPProgress>();
			if (minimapPopup != null)
			{
				minimapPopup.Set_MinimapImg();
			}
		}

		// Since && binds tighter than ||, this reads as (PVP and READY) or VS mode. In that case
		// the loading overlays are hidden and the sound bundle and garbage collection below are
		// skipped.
		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP && CommonDataCenter.m_PVPState == Shared.eRoomGameState.READY || isVsMode)
		{
			LoadingPanelManager.HideLoadingTip();
            PanelManager.ShowPanel("Panel_LoadingBackground", false);
			return;
		}
		else
		{
			Shared.GlobalMapInfo currentMap = CommonDataCenter.Provider.CurrentMapInfo();
			// The bundle number alternates with map index parity: index 4 gives 1, and index 7
			// gives 2.
			SoundBundle.SetCharacterSoundBundle((currentMap.index % 2) + 1);
		}

		System.GC.Collect();
	}

	void OnEnter_GAME_SETTING()
	{
		Shared.GlobalMapInfo currentMap = CommonDataCenter.Provider.CurrentMapInfo();
		// Map radius and center on the XZ plane are copied from the current map info.
		instance.mapSize = currentMap.radius;
		instance.mapCenterPosition = new Vector2(currentMap.centerX, currentMap.centerZ);

		CameraManager.SetSkyboxColor();

		SoundManager.StartBGM(m_ThemeSound);

		// Records gold at load time, presumably for comparison later in the game.
		CommonDataCenter.GoldAtLoad = CommonDataCenter.GetGOLD();

		character = mainChar.GetComponent<Character>();
		characterSequencer = mainChar.GetComponent<CharacterSequencer>();

		face = FaceMaker.Face.NORMAL;

		if (character != null && character.face != null)
			character.face.mkFace(face);

		if (character != null)
		{
			RepositionClub(null);
		}

		m_Processor.GameSetting();

		ShotProgress_Secure shotInfo = new ShotProgress_Secure();
		shotInfo = CommonDataCenter.m_progressGameInfo;

		Shared.ShotProgress origShotInfo = ShotProgress_Secure.SecureToOrigin(shotInfo);
		ApplyShotInfo(shotInfo, false);

		//전 샷의 결과 그린이나 치핑이 나온직후 퍼팅을 할 지형에 이상해지는 문제가 있어서 공을 놓는 위치를 캐릭터의 각도에 맞게 정해주어야 하기 때문에 setbuildangle 함수를 사용한다.
		SetReadyToShotAngle();

		// Keeps the ball's current mass after the shot info has been applied.
		saveMass = ball.rigidbody.mass;

		// Ability config is collected for -1, tagged with the course theme code as a string, and
		// then applied.
		AbilityHelper.AbilityConfig abilityConfig = CommonDataCenter.CollectAbilityConfig(-1);

		int fieldTheme = CommonDataCenter.Provider.GetThemeCode();
		abilityConfig.Set(eClothesProperties.FIELD_THEME, fieldTheme.ToString());

		CommonDataCenter.UpdateAbilities(abilityConfig);

		// OnUpdate_GAME_SETTING will not advance until isFriendInit is set.
		m_Processor.SendCS_GetFriendInfoList();

        {
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
            {
                int step_idx = CommonDataCenter.m_GlobalStageModeData.step_idx;
                StageStepInfo stepInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(step_idx);
                if (stepInfo != null)
                {
                    // The green level indexes PMaterial_Green, so the array needs an entry for
                    // every level the stage table uses.
                    Ground.SetGroundGreenObject(stepInfo.greenLv, PMaterial_Green[(int)stepInfo.greenLv]);
                    if (pvpUserData.Count == 0)
                    {
                        userData.character.SetAnimation(0, Shared.eAnimation.MAX);
                    }
                    else
                    {
                        for (int i = 0; i < pvpUserData.Count; i++)
                        {
                            if (i == 0)
                                pvpUserData[i].character.SetAnimation(0, Shared.eAnimation.MAX);
                            else
                            {
                                // User 0 gets value 0, and user i gets namedBotInfo[i - 1] when
                                // that exists. For example, user 2 reads namedBotInfo[1], and
                                // users beyond the list are left unchanged.
                                int myIndex = i - 1;
                                if (myIndex < stepInfo.namedBotInfo.Count)
                                    pvpUserData[i].character.SetAnimation(stepInfo.namedBotInfo[myIndex], Shared.eAnimation.MAX);
                            }
                        }
                    }
                }
            }
        }
		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
		{
			// Only when the shot order is resolved do PVP characters get reset and the scene shot
			// count advance by one.
			if (GetUsersShotOrder(false) == true)
			{
				for (int i = 0; i < pvpUserData.Count; i++)
				{
					if (pvpUserData[i] != null)
					{
						if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
						{
							pvpUserData[i].character.SetAnimation(0, Shared.eAnimation.MAX);
						}
					}
				}

				cur_pvp_scene_shot_count++;
			}
		}
	}

	void OnUpdate_GAME_SETTING()
	{
        // Both a non-zero GAME_SETTING result and the friend list are required. Until then the
        // state keeps polling.
        if (PacketResult[(int)eInGameProcessType.GAME_SETTING] != 0 && isFriendInit)
        {
			if (on_replay_loading_panel)
            {
                LoadingPanelManager.HideTransparentCheckAll();
                on_replay_loading_panel = false;
            }

			if (isNeedToShowResult)
			{
				isNeedToShowResult = false;
			}

			switch (PacketResult[(int)eInGameProcessType.GAME_SETTING])
            {
                case (int)eInGameProcessResult.SUCCESS_AND_TEE_SHOT:
					if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode) {
						// Holes after the first go to the normal intro. The first hole of a PVP or
						// VS game plays the PVP intro instead.
						if (CommonDataCenter.Provider.FinishHoleCount > 0) {
							SetState(InGameState.INTRO);
						}
						else {
							SetState(InGameState.INTRO_PVP);
							return;
						}
					}
					else {
						SetState(InGameState.INTRO);
					}
                    break;
                case (int)eInGameProcessResult.SUCCESS_AND_SHOT:
                case (int)eInGameProcessResult.SUCCESS_AND_PUTT:
					if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
					{
						// When the user whose turn it is is someone else, their shot is replayed
						// instead of readying the player's own club, unless bot data is being
						// edited.
						if (!CommonDataCenter.isEditingBotData && GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
						{
							SetState(InGameState.PVP_USER_SHOT_SCENE);
							return;
						}
					}

					Club clubInfo = InGameUI_ClubChanger.instance.GetSelectedClub();

					// With no club selected, the changer is initialized and the state stays put,
					// so the next frame checks again. On the green, or with a usable putter
					// selected, the game goes to putting, and otherwise to shooting.
					if (clubInfo == null)
						InGameUI_ClubChanger.instance.Init(false);
					else if (is_in_green || (InGameUI_ClubChanger.instance.can_use_putter() && clubInfo.model_type == Shared.eClubModelType.PUTTER))
						SetState(InGameState.READY_TO_PUTT);
					else
						SetState(InGameState.READY_TO_SHOT);
					break;
                case (int)eInGameProcessResult.INTRO_WIND:
					Club _clubInfo = InGameUI_ClubChanger.instance.GetSelectedClub();

					if (_clubInfo == null)
						InGameUI_ClubChanger.instance.Init(false);
					else if (is_in_green || is_in_bunker || (InGameUI_ClubChanger.instance.can_use_putter() && _clubInfo.model_type == Shared.eClubModelType.PUTTER))
						SetState(InGameState.INTRO_CHARACTER_ENTER);
					else
						SetState(InGameState.INTRO);
                    break;
                case (int)eInGameProcessResult.INTRO_WIND_AND_ENTER:
					SetState(InGameState.INTRO_CHARACTER_ENTER);
                    break;
            }
        }
    }
} 
