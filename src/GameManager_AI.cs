/*
 * Runs the in-game flow of an AI/PVP golf round as a state machine over InGameState. Awake creates
 * the mode processor for CommonDataCenter.GameModeGlobal, registers the per-state handlers and
 * hooks packet processing into PVPConnector. The states shown here step from INIT to
 * RESOURCE_LOADING and GAME_SETTING, then through INTRO_PVP or INTRO, and optionally
 * PVP_ORDER_DRAW, to INTRO_CHARACTER_ENTER, READY_TO_SHOT, READY_TO_PUTT or PVP_USER_SHOT_SCENE.
 * States that wait on the server poll PacketResult slots, which start as WAIT and change outside
 * these handlers. Much state is static and shared through the static instance, including the
 * current AI and PVP order, shot_start_pos and the intro flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;
using static FaceMaker;

public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
    //-----------------GameManager Sub Components-----------------//
    private ModeProcessor_AI m_Processor;
    /// <summary>
    /// Driven in two steps: OnEnter when RESOURCE_LOADING begins, then OnUpdate each frame until it
    /// returns true.
    /// </summary>
    private GameManager_ResourceLoader_AI ResourceLoader = new GameManager_ResourceLoader_AI();

    //-----------------Global Access Objects-----------------//
    public GameObject TutorialTeeShotSequencer;
    public GameObject TutorialPuttingSequencer;
    public GameObject Stage01TutorialTeeShotSequencer;
    public InGameUIGlobal_AI InGameUI;

	public GameObject BallTrailObj;
    public GameObject BallTrailObjPvp;
	
	public PuttingGrid_AI PuttingGrid;
    public PuttingBallPredictor_AI PuttingBallPredictor;
    public ShotPredictor_AI ShotPredictor;
    
	public CameraManager_AI CameraManager_AI;
    public GameObject GoldCoinPrefab;
    public Material[] BallTrailMat;
	
	public PvpUserEffectManager_AI pvpUserEffectManager;
    public HoleGuideCone holeGuideCone;

    public GameObject Podium;
	
    public GameObject eventObject;
	private bool genEventEffect = false;
	
    public GameObject warnningEffect;

    private InGameUserMeta_AI userData = new InGameUserMeta_AI();
    private float playTime;
	
	/// <summary>
	/// One entry per CommonDataCenter.m_AIUserInfoList item, kept in that list's order and rebuilt
	/// every time RESOURCE_LOADING is entered; GetUserData looks entries up from here.
	/// </summary>
	private List<InGameUserMeta_AI> aiUserData = new List<InGameUserMeta_AI>();
    
    private ParticleEffectManager blackholeRingEF;
    private ParticleEffectManager backspinLineEF;
    private ParticleEffectManager digdugLineEF;

    private Face face;
    
    private bool m_is_in_mapview = false;
    private bool m_is_rotating = false;
	
    //-----------------Manage CourseInfo-----------------//
    public IGolfCourse CourseInfo = null;

    //-----------------ShotInfo-----------------//
    public int gameIndex = 0;
    public short HoleNumber;
    public short HoleIndex;
    
    public static int target_score;
    public static byte target_number = new byte();

    public byte[] CurrentAbilities;
    private GameScore_SingleGame ScoreListBeforeThisHole = new GameScore_SingleGame();
    public ShotProgress_Secure ShotInfo = new ShotProgress_Secure();
    public CharacterInstanceDetail characterInfo = null;
    
    public int[] PacketResult;
    public bool isReservePVP_UserEndHole_PK = false;
    public bool isReservePVP_UserEndGameNotify_PK = false;
    
    public int m_ThemeSound;
	public PhysicMaterial[] PMaterial_Green;

    private Vector3 bone_putterPosition = new Vector3();
    private Vector3 bone_putterEulerAngle = new Vector3();
    private Vector3 bone_putterScale = new Vector3();
    
	private bool bShotPosCheatMode = false;

    private Vector3 RecommendedDestination = new Vector3();
    
    private eShotLandType ShotLandType;

    private float mapSize;
    private Vector2 mapCenterPosition = new Vector2(0f, 0f);

    // Input condition check
    private float m_rotate_amount = 0f; // Rotate amount is different for SHOT & PUTTING state
    public bool m_drag_pressed = false; // Mouse Down check (for dragging)
    private bool m_is_left;
    private bool m_ball_ready = false;
    private bool m_is_Scoreboard3 = false;

    [HideInInspector] public bool isVsMode = false;
    [HideInInspector] public bool isPuttingGuide = false;
    [HideInInspector] public bool isBestScore = false;
	[HideInInspector] public List<Vector3> pointList = new List<Vector3>();

	// Correction value list
	public static Dictionary<int, CorrectionValue> CorrectionValueDict = new Dictionary<int, CorrectionValue>();
	
    public bool isFriendInit = false;

    private bool bCoinLoaded = false;
    private bool is_character_enter = false;
    private float state_update_time = 0f;
    private int voiceState = 0;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened manager
    /// until that one is destroyed.
    /// </summary>
    public static GameManager_AI instance = null;
    /// <summary>
    /// These handler tables are static and keyed by state, so they outlive any single manager
    /// instance and are shared by all of them.
    /// </summary>
    public static Dictionary<InGameState, OnEnterFunc> m_OnEnterFunc = new Dictionary<InGameState, OnEnterFunc>();
    public static Dictionary<InGameState, OnUpdateFunc> m_OnUpdateFunc = new Dictionary<InGameState, OnUpdateFunc>();
    public static Dictionary<InGameState, OnExitFunc> m_OnExitFunc = new Dictionary<InGameState, OnExitFunc>();
    /// <summary>
    /// Fixed at 100 slots, so a handler index of 100 or more falls outside the array.
    /// </summary>
    public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
    /// <summary>
    /// Sized by InGameMessage.MAX, so each message value below MAX indexes its own slot.
    /// </summary>
    public static InGameMsgFunc[] m_InGameMsgFunc = new InGameMsgFunc[(int)InGameMessage.MAX];

    private bool HoleInCheatResponseReady = false;

    public MainChar_AI a;

    public static readonly Vector3 ORIGIN = Vector3.zero;
    public static readonly Vector3 CHAR_OFFSET_DEFAULT = new Vector3(0.9f, 0f, 0.0251f);
    public static readonly Vector3 CHAR_OFFSET_PUTT = new Vector3(0.47f, 0f, 0.06f);

    /// <summary>
    /// The shot rotate step is three times the putting step (1.5 against 0.5), which gives finer
    /// aiming on the green.
    /// </summary>
    private static readonly float SHOT_ROTATE_AMOUNT = 1.5f;
    private static readonly float PUTT_ROTATE_AMOUNT = 0.5f;
    private static readonly float ROTATE_ACCEL = 2.0f;

	/// <summary>
	/// Reset to 0 in Awake; GAME_SETTING uses it as an index into m_AIUserInfoList to choose which
	/// AI character is active.
	/// </summary>
	public static int aiUserOrder = 0;
    private float moveSpeed = 15f;

    private bool m_is_shot_update = false;
    private float m_deincreasing_time = 0f;
    /// <summary>
    /// Zeroed in Start; it becomes the first point of pointList and the origin of the intro aim
    /// direction.
    /// </summary>
    public static Vector3 shot_start_pos = new Vector3();
    public static Vector3 hole_start_pos = Vector3.zero;
    private bool isShotSend = false;

    public static eShotResultType shot_result = eShotResultType.GREEN;
    public static bool bRewindFlag = false;

    public byte TestPower;
    public byte TestMental;
    public byte TestImpect;
    public byte TestControl;

    /*===================================================================
      Sound Processing related global variables
    =====================================================================*/
    private Shared.eAnimation hit_anim;
    private float hit_timing;
    private int niceshot_state;
    private int niceshot_flying_state;
    private bool puttingGridFlag = false;
    private bool greenSlopeIndicatorFlag = false;
    private Vector3 normal_avg = Vector3.zero;
    private static byte prev_wind_dir = 255;
    private static byte prev_wind_speed = 255;

    public static bool m_topview_Putt = false;
    public static bool isNeedToShowResult = false;
    public static bool isStartGame = false;
    public static bool isLevelUpByGift = false;
    private static Queue<float> queue = new Queue<float>();

    private bool puttCancelFlag = false;
    public bool isRunAutoPutting = false;

	/*===================================================================
	  Putting  related global variables
	=====================================================================*/
	public bool isSlowMo;
	private bool startSlowMo = false;
	private float saveDistance = 0;
	public float saveMass;
    public bool testSlowMo = true;

    /*===================================================================
	  Getting coin
	=====================================================================*/
	List<GameObject> m_created_gold_coin_list = new List<GameObject>();

	/*===================================================================
	  Result
	=====================================================================*/
	private bool isSeeHoleInResult = false;
	
    private string _nextScene;

    public GameObject UIRoot;

    bool isOverTimePopupShow = false;

	/*===================================================================
	  Replay
	=====================================================================*/
	public static bool on_replay_loading_panel = false;

	/*===================================================================
	  pvp_2.5 Scene
	=====================================================================*/
	public static bool replayFlag = false;
    public static bool is_pvp_intro_end = false;
    /// <summary>
    /// -1 is used as a no-slot value, in contrast to the order fields below, which start at 0.
    /// </summary>
    public static int cur_pvp_user_slot = -1;
    public static byte cur_pvp_user_order = 0;
    public static byte cur_pvp_user_max_order = 0;
    private Shared.eAnimation cur_pvp_scene_shot_anim = Shared.eAnimation.MAX;
    private float pvp_scene_elapsed_time = 0;
    private float pvp_scene_idle_time = 0;              //~제스처 + UI OFF + 와이어 OFF 등장 시간
    private float pvp_scene_shot_time = 0;              //제스처 + UI OFF + 와이어 OFF ~ 볼 이펙트 표시
    private float pvp_scene_ceremony_time = 0;          //볼 이펙트 표시 ~ 트레일
    private float pvp_scene_target_time = 0;            //볼도착 ~ 시선이동(~와이어 ON + 제스처 OFF)
    private Panel_Black panel_black;
	public GameObject splash_EF;
    private SC_UserShotResultNotify cur_playing_notify;
    private int[] map_pars = null;
    public int cur_pvp_scene_shot_count;
    private int cur_pvp_user_slot_index = -1;
    private bool is_order_draw_pass = false;
    private bool is_playing_trail = false;
    private bool is_playing_pvp_scene = false;
    private bool is_skip_pvp_shot = false;
    private bool is_skip_production = false;
    private bool is_once_playing = false;
    private bool is_all_user_current_shot_end = false;
    private ePVPShotProduction pvpProduction = ePVPShotProduction.MAX;
    private InGame_Popup_PVPProgress progress_popup = null;

    Shared.eAnimation[] idleAnimation = new Shared.eAnimation[]
    {
        Shared.eAnimation.SHOT_IDLE_DRIVE_1,
        Shared.eAnimation.SHOT_IDLE_DRIVE_2,
        Shared.eAnimation.SHOT_IDLE_PUTTING_1,
        Shared.eAnimation.SHOT_IDLE_PUTTING_2,
    };

    /// <summary>
    /// Three rows of three offsets, all on the y = 0 plane.
    /// </summary>
    private readonly UnityEngine.Vector3[][] pvpArrangement = new UnityEngine.Vector3[][]
    {
        new UnityEngine.Vector3[] { new UnityEngine.Vector3(3f,0f,-2f), new UnityEngine.Vector3(3f,0f,-2.5f), new UnityEngine.Vector3(-1.5f,0f,-2f) },
        new UnityEngine.Vector3[] { new UnityEngine.Vector3(3f,0f,-1.5f), new UnityEngine.Vector3(3f,0f,-2.5f), new UnityEngine.Vector3(3f,0f,-3.5f) },
        new UnityEngine.Vector3[] { new UnityEngine.Vector3(2.5f,0f,-2f), new UnityEngine.Vector3(-2f,0f,-5f), new UnityEngine.Vector3(-2.5f,0f,-5f) }
    };
    private int arrangementValue;

    void Awake()
    {
        // The processor must exist before SetStateFunc and the callback registration below,
        // because AddProcessCallBack reads m_Processor.ProcessPacket and a null processor would
        // throw there.
        m_Processor = ModeFactory_AI.CreateProcessor(CommonDataCenter.GameModeGlobal);
        m_Processor.SetGameManager(this);

        SetStateFunc();

        // OnDestroy removes this same delegate, which keeps the connector from calling into a
        // destroyed manager.
        PVPConnector.AddProcessCallBack(m_Processor.ProcessPacket);

        // Allocates one result slot per eInGameProcessType and sets each to WAIT, so every polling
        // state starts out blocked until a result arrives.
        PacketResult = new int[(int)eInGameProcessType.MAX];
        for(int i=0; i<(int)eInGameProcessType.MAX; ++i)
            PacketResult[i] = (int)eInGameProcessResult.WAIT;

		aiUserOrder = 0;
        instance = this;
    }

    void Start()
    {
        shot_start_pos.Set(0f, 0f, 0f);
        // Real time is used rather than scaled game time, so slow motion and pauses do not change
        // the measured play time.
        playTime = Time.realtimeSinceStartup;

        //[HIKA2-3508] 5회 이상 플레이시 리뷰유도 문구를 사용하여야 한다.(ViewerPopupThird 에서 사용한다.)
        if (CommonDataCenter.m_alreadyDidReview == false)//[RQ#HIKA2-2852] 리뷰를 조건을 타핑별5번이 넘어가면 리뷰 출력->play 횟수가 5번 넘어가면이란 조건으로 변경
        {
            // The play count grows only while no review has been done; once m_alreadyDidReview is
            // true, the count stays where it is.
            CommonDataCenter.m_playGameCount++;
        }
        // A stored value of 0 means vibration is on; because the default is 0, vibration is
        // enabled when the setting has never been saved.
        CommonDataCenter.is_Vibrate = DataManager.GetData_Byte("Setting_Vibration", 0) == 0 ? true : false;       
    }

    void OnDestroy()
    {
        PVPConnector.RemoveProcessCallBack(m_Processor.ProcessPacket);
        instance = null;
    }
    
	public void SendCS_SendChat(string message)
	{
		PVPConnector.Instance.SendChat(message);
    }

    /// <summary>
    /// Clears the reserved end-of-hole and end-game flags before the hole metadata and sound list
    /// are re-initialised for a new hole.
    /// </summary>
    void OnEnter_INIT()
    {
		// Reset
		isReservePVP_UserEndHole_PK = false;
		isReservePVP_UserEndGameNotify_PK = false;
		
        InGameUI.HideAllUI();
        m_Processor.InitHoleMetaInfo();
        SoundManager.InitSoundList();
        CommonDataCenter.RemoveAllBonus();
        
        InitCustomizeCorrectionValue();
    }

    /// <summary>
    /// The state stays in INIT until the HOLE_META slot becomes SUCCESS; WAIT or any other result,
    /// failures included, keeps it waiting with no timeout.
    /// </summary>
    void OnUpdate_INIT()
    {
        switch(PacketResult[(int)eInGameProcessType.HOLE_META])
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
        // Resetting m_ball_ready here makes every reload begin with the ball marked as not ready.
        m_ball_ready = false;

		aiUserData.Clear();
		// -1 means no PVP scene shot has been counted yet for this load.
		cur_pvp_scene_shot_count = -1;

        for(int i = 0;i<CommonDataCenter.m_AIUserInfoList.Count;i++)
        {
            PVPUserInfoUI_Item owner_info = CommonDataCenter.m_AIUserInfoList[i];
            
            InGameUserMeta_AI user = new InGameUserMeta_AI();
            user.slotNum = owner_info.slotNum;
            user.isMe = owner_info.self;
            
            aiUserData.Add(user);
            // Empties each user's pending shot-result notifications, so results queued before this
            // load are not replayed.
            owner_info.shotResultNotifyQueue.Clear();
        }

		CharacterManager.Clear();

        this.ResourceLoader.OnEnter();
	}

    void OnUpdate_RESOURCE_LOADING()
    {
        // Every aiUserData entry must have a character by the time the loader reports done, or the
        // SetActive call below throws; GAME_SETTING then re-enables only the selected character.
        if (ResourceLoader.OnUpdate())
        {
            for (int i = 0; i < aiUserData.Count; ++i)
			{
                aiUserData[i].character.gameObject.SetActive(false);
			}

            SetState(InGameState.GAME_SETTING);
        }
    }

    /// <summary>
    /// Each effect is spawned 0.2 units above the hole cup and left inactive for later use; if a
    /// prefab comes back null, its field is left as it was.
    /// </summary>
    void OnExit_RESOURCE_LOADING()
    {
        InGameUI.onMsg_RESOURCE_LOADING_EXIT();

        GameObject blackholeRing = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BLACKHOLE_RING, Ground.HOLECUP_POSITION + new Vector3(0f, 0.2f, 0f), Vector3.zero, gameObject, false);
        if (blackholeRing != null)
        {
            blackholeRingEF = blackholeRing.GetComponent<ParticleEffectManager>();
            blackholeRing.SetActive(false);
        }

        GameObject backspinLine = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_LINE, Ground.HOLECUP_POSITION + new Vector3(0f, 0.2f, 0f), Vector3.zero, gameObject, false);
        if (backspinLine != null)
        {
            backspinLineEF = backspinLine.GetComponent<ParticleEffectManager>();
            backspinLine.SetActive(false);
        }

        GameObject digdugLine = EffectGenerator.GenerateEffectPrefab(eInGameEffect.DIGDUG_LINE, Ground.HOLECUP_POSITION + new Vector3(0f, 0.2f, 0f), Vector3.zero, gameObject, false);
        if (digdugLine != null)
        {
            digdugLineEF = digdugLine.GetComponent<ParticleEffectManager>();
            digdugLine.SetActive(false);
        }
        
		// Walks m_PVPUserInfoUI_ItemList, which is a different list from the m_AIUserInfoList used
		// to build aiUserData.
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
		{
            PVPUserInfoUI_Item owner_info = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

            // A ball position of exactly (0,0,0) counts as unset and is moved to the tee, so a
            // ball genuinely resting at the origin would also be reset.
            if (owner_info.ball_pos.x == 0f && owner_info.ball_pos.y == 0f && owner_info.ball_pos.z == 0f)
		        owner_info.ball_pos = new Vec3(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);	
            
            int select_slot_num = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
		    if (GetUserData(select_slot_num, false) != null)
		    {
                Ball_AI pvp_ball = null;
                // A negative userCode takes its ball from the first queued shot notify's
                // ballIndex; indexing [0] throws if that queue is empty.
                if (owner_info.userCode < 0)
                {
                    pvp_ball = BallManager_AI.instance.GetBall(owner_info.shotResultNotifyQueue[0].ballIndex);
                }
                else
                {
                    // Otherwise ball 0 becomes the current ball and gets the shared trail object;
                    // if cur_ball is null, no ball is assigned to this user.
                    BallManager_AI.instance.Change_Ball(0);
                    if (BallManager_AI.cur_ball != null)
                    {
                        pvp_ball = BallManager_AI.cur_ball;
                        pvp_ball.BallTrailObj = ball_trail_obj;
                    }
                }

                if (pvp_ball != null)
                {
			        GetUserData(select_slot_num, false).ball = pvp_ball;

			        // Every user whose ball is found gets the same BallTrailer on BallTrailObjPvp;
			        // the component is added once if it is missing.
			        BallTrailer ball_trail_pvp = BallTrailObjPvp.GetComponent<BallTrailer>();
			        if (ball_trail_pvp == null)
				        ball_trail_pvp = BallTrailObjPvp.AddComponent<BallTrailer>();
			        GetUserData(select_slot_num, false).ballTrailer = ball_trail_pvp;
			        GetUserData(select_slot_num, false).ballTrailer.transform.position = Ground.TEE_POSITION;
                }
		    }
		}
		
		// In the READY room state the loading UI is hidden and the method returns early, which
		// skips the forced collection below.
		if (CommonDataCenter.m_PVPState == eRoomGameState.READY)
		{
			LoadingPanelManager.HideLoadingTip ();
			PanelManager.ShowPanel ("Panel_LoadingBackground", false);
			return;
		}	
        
        // Forces a full garbage collection right after loading, so the freed loading garbage is
        // reclaimed here rather than later in play.
        System.GC.Collect();
	}
    
	void OnEnter_GAME_SETTING()
	{
        // Hides the previously active character before picking the one for the current
        // aiUserOrder.
        if(character != null)
           character.gameObject.SetActive(false);
        
        // Select character model should be changed...
        character = GetUserData(CommonDataCenter.m_AIUserInfoList[aiUserOrder].slotNum, false).character;

        character.gameObject.SetActive(true);
        characterSequencer = character.GetComponent<CharacterSequencer>();

        GlobalMapInfo map_info = CommonDataCenter.Provider.CurrentMapInfo();
        // The map radius and the centre's x/z pair are kept for map-view framing.
        instance.mapSize = map_info.radius;
        instance.mapCenterPosition = new Vector2(map_info.centerX, map_info.centerZ);

        CameraManager_AI.SetSkyboxColor();
		SoundManager.StartBGM(m_ThemeSound);
		// Records the gold total at load time as a baseline for later comparison.
		CommonDataCenter.GoldAtLoad = CommonDataCenter.GetGOLD();
		
		// Init. Face
		face = Face.NORMAL;
		
		if(character != null && character.face != null)
		{
			character.face.mkFace(face);
		}

        if (character != null)
            RepositionClub();
        
		m_Processor.GameSetting();

        ShotProgress_Secure shot_unsecure = new ShotProgress_Secure();
        
        // The object allocated just above is replaced by CommonDataCenter.m_progressGameInfo, and
        // that shared progress object is what ApplyShotInfo receives.
        shot_unsecure = CommonDataCenter.m_progressGameInfo;

        ShotProgress shot_info = ShotProgress_Secure.SecureToOrigin(shot_unsecure);
        
        ApplyShotInfo(shot_unsecure);

        SetReadyToShotAngle();
        // Saves the ball's rigidbody mass into saveMass.
        saveMass = ball.rigidbody.mass;

        // The ability config is collected with -1 and tagged with the current field theme code
        // before abilities are recomputed.
        AbilityHelper.AbilityConfig abilityConfig = CommonDataCenter.CollectAbilityConfig(-1);
        abilityConfig.Set(eClothesProperties.FIELD_THEME, CommonDataCenter.Provider.GetThemeCode().ToString());
        CommonDataCenter.UpdateAbilities(abilityConfig);
	}

    public void Set_GameEndLog_MetaInfo()
    {
    }

    void OnUpdate_GAME_SETTING()
	{
		// Nothing happens while the GAME_SETTING slot is WAIT; after that, any value that matches
		// no case below leaves the game in GAME_SETTING.
		if (PacketResult[(int)eInGameProcessType.GAME_SETTING] != (int)eInGameProcessResult.WAIT)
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
                {
                       // On the first hole FinishHoleCount is 0, so play goes to INTRO_PVP, whose
                       // update then moves on to INTRO; on later holes play goes straight to
                       // INTRO.
                       if (CommonDataCenter.Provider.FinishHoleCount > 0) // 해당 게임 인덱스 전체 기준으로 INTRO 처리.
                       {
                            SetState(InGameState.INTRO);
                        }                   
                        else
                        {
                            SetState(InGameState.INTRO_PVP);
                        }
                    }
                    break;

                case (int)eInGameProcessResult.SUCCESS_AND_SHOT:
                case (int)eInGameProcessResult.SUCCESS_AND_PUTT:
                {
                    // If the user at the current PVP order is someone else, their shot is shown as
                    // a scene; otherwise the local player readies a putt on the green or a shot
                    // elsewhere.
                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                    }
                    else
                    {
                        if (is_in_green)
                        {
                            SetState(InGameState.READY_TO_PUTT);
                        }
                        else
                        {
                            SetState(InGameState.READY_TO_SHOT);
                        }
                    }
                }
                break;
            case (int)eInGameProcessResult.INTRO_WIND:
                {
                    // On the green the course intro is skipped and play goes straight to the
                    // character entrance.
                    if (is_in_green)
                    {
                        SetState(InGameState.INTRO_CHARACTER_ENTER);
                    }
                    else
                    {
                        SetState(InGameState.INTRO);
                    }
                }
                break;

            case (int)eInGameProcessResult.INTRO_WIND_AND_ENTER:
                {
                    SetState(InGameState.INTRO_CHARACTER_ENTER);
                }
                break;
        }
		}
	}

	void OnExit_GAME_SETTING()
	{
		// bCoinLoaded is never reset here, so the remaining coins are created only on the first
		// exit from GAME_SETTING in this manager's lifetime.
		if(!bCoinLoaded)
		{
			Flying_ItemManager.CreateRemainingCoins();
			bCoinLoaded = true;
		}

		Flying_ItemManager.EffectClear();
        
		for(int i = 0; i < aiUserData.Count; ++i)
        {
            if (aiUserData[i].ballTrailer != null)
            {
                TrailRenderer trail = aiUserData[i].ballTrailer.gameObject.GetComponent<TrailRenderer>();
                if (trail != null)
                {
                    trail.castShadows = true;
                    trail.receiveShadows = true;
                    // BallTrailMat and pvpUserEffectManager.Obj_UserEffect are both indexed by
                    // slotNum, so each array needs an element for every slot in use.
                    trail.material = BallTrailMat[aiUserData[i].slotNum];
                    trail.useLightProbes = false;
                    trail.time = 1.5f;
                    trail.startWidth = 2.0f;
                    trail.endWidth = 0.5f;
                    trail.autodestruct = false;
                }

                aiUserData[i].ballTrailer.pvpUserEffect = pvpUserEffectManager.Obj_UserEffect[aiUserData[i].slotNum];
                aiUserData[i].ballTrailer.pvpUserEffect.Initialize();
            }
        }

        // Builds the guide path: the start point 0.05 up, then each non-green target more than 100
        // units (in 2D) from the last kept point, then the cup. For example, with targets 80, 150
        // and 230 units along the line from the tee, 80 is skipped, 150 is kept, and 230 is
        // skipped because it is only 80 from 150.
        pointList.Clear();
        pointList.Add(shot_start_pos + Vector3.up * 0.05f);
        // Distance filtering starts from the tee position, not from shot_start_pos, even though
        // the path itself begins at shot_start_pos.
        Vector3 lastPoint = Ground.TEE_POSITION;
        for (int i = 0; i < Ground.TargetList.Count; ++i)
        {
            if (NSUtils.GetDistance2D(lastPoint, Ground.TargetList[i]) > 100f && !Ground.IsInGreen(Ground.TargetList[i]))
            {
                lastPoint = Ground.TargetList[i];
                pointList.Add(Ground.IntersectPoint(lastPoint.x, lastPoint.z));
            }
        }
        pointList.Add(Ground.HOLECUP_POSITION);

        LoadingPanelManager.HideLoadingTip();
	}

    void OnEnter_INTRO_PVP()
    {
        face = Face.NORMAL;

        if (character != null && character.face != null)
        {
            character.face.mkFace(face);
        }

        Vector3 point = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
        // The stored start height is replaced with the ground height at the start x/z.
        ShotInfo.shot_init.start_y = point.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        Vector3 dir = recommended_dest - shot_start_pos;
        // Converts the view direction to a shot angle: atan2 of z over x plus π/2. A direction
        // along +x gives atan2(0,1) = 0, so the angle is π/2.
        ShotInfo.shot_angle = Mathf.Atan2(dir.z, dir.x) + Mathf.PI / 2;

        userData.mainChar.DeactiveTool();
        userData.SetMetaActive(false);
        ShotPredictor.Deactivate(false);

        m_is_in_mapview = false;
        ball.gameObject.SetActive(false);
        PuttingGrid.gameObject.SetActive(false);
        CameraManager_AI.SendMessage(eCameraMessage.Transit_Intro_PVP);
    }

    void OnUpdate_INTRO_PVP()
    {
        // Both conditions must hold: at least 4 seconds spent in this state and the static
        // is_pvp_intro_end set true.
        if (GetElapsedTimeInState() >= 4f && is_pvp_intro_end == true)
        {
            SetState(InGameState.INTRO);
            return;
        }
    }

    void OnExit_INTRO_PVP()
    {
    }

    void OnEnter_INTRO()
    {
        RepositionClub();

        face = Face.NORMAL;

        if (character != null && character.face != null)
        {
            character.face.mkFace(face);
        }

        Vector3 point = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
        ShotInfo.shot_init.start_y = point.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        Vector3 dir = recommended_dest - shot_start_pos;
        ShotInfo.shot_angle = Mathf.Atan2(dir.z, dir.x) + Mathf.PI / 2;

        m_is_in_mapview = false;
        mainChar.DeactiveTool();
		ball.gameObject.SetActive(false);
        mainChar.gameObject.SetActive(false);

        PuttingGrid.gameObject.SetActive(false);

        // pointList is already filled at this point, because OnExit_GAME_SETTING runs before this
        // enter handler.
        holeGuideCone.Init(pointList);
        CameraManager_AI.SendMessage(eCameraMessage.Transit_Intro);
        InGameUI.OnMsg_Intro();

        ShotPredictor.Deactivate(false);
        PanelManager.GetPanel("Popup_Loading").GetComponent<InGame_Popup_Loading>().Activate();
    }

    void OnUpdate_INTRO()
    {
        // A tap skips the rest of the intro and goes straight to order draw, another user's shot
        // scene, or readying to putt or shoot.
        if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            {
                // The order draw runs only for hole order 1 when it has not been passed, in a
                // non-social battle with more than one PVP user; a social or single-user game
                // falls through to ready without checking whose turn it is.
                if (!is_order_draw_pass && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                {
                    if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL && CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                    {
                        SetState(InGameState.PVP_ORDER_DRAW);
                        return;
                    }
                }
                else
                {
                    // Clearing the pass flag lets a later first hole run the order draw again.
                    if (is_order_draw_pass)
                        is_order_draw_pass = false;

                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }
                } 
            }

            if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
            return;
        }
        // Once the guide cone has finished, the same routing applies, except that the default step
        // is INTRO_CHARACTER_ENTER rather than a ready state.
        if (!holeGuideCone.gameObject.activeSelf)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            {
                if (!is_order_draw_pass && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                {
                    if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL && CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                    {
                        SetState(InGameState.PVP_ORDER_DRAW);
                        return;
                    }
                }
                else
                {
                    if (is_order_draw_pass)
                        is_order_draw_pass = false;

                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }
                }
            }

			SetState(InGameState.INTRO_CHARACTER_ENTER);
        }
    }

    void OnExit_INTRO()
    {
        // Hides the guide cone and the loading popup whichever way the intro ended.
        holeGuideCone.Deactive();
        PanelManager.GetPanel("Popup_Loading").GetComponent<InGame_Popup_Loading>().Deactivate();
    }

    void OnEnter_PVP_ORDER_DRAW()
    {
        UIPanel orderDrawPanel = PanelManager.GetPanel("InGameUI_PVPOrderDraw");
        orderDrawPanel.gameObject.SetActive(true);
        InGameUI_PVPOrderDraw order_draw = orderDrawPanel.GetComponent<InGameUI_PVPOrderDraw>();

        if(order_draw != null)
        {
            // Each user's currentOrder is passed in aiUserData order as the grade values for the
            // draw panel.
            int[] score = new int[aiUserData.Count];
            for(int i = 0; i < aiUserData.Count; ++i)
            {
                score[i] = aiUserData[i].currentOrder;
            }
            order_draw.PersonSetting(aiUserData.Count);
            order_draw.GradeInit(score);
        }

        InGameUI.onMsg_INTRO_CHARACTER_ENTER();
    }

    void OnUpdate_PVP_ORDER_DRAW()
    {
        UIPanel orderDrawPanel = PanelManager.GetPanel("InGameUI_PVPOrderDraw");
        InGameUI_PVPOrderDraw order_draw = orderDrawPanel.GetComponent<InGameUI_PVPOrderDraw>();

        // The panel is polled every frame until its production ends, then routing matches the
        // intro tap: another user's shot scene first, otherwise ready to putt or to shoot.
        if (order_draw.isEndProduction)
        {
            orderDrawPanel.gameObject.SetActive(false);

            if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
            {
                SetState(InGameState.PVP_USER_SHOT_SCENE);
                return;
            }

            if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
        }
        else
        {
            return; 
        }
    }

    void OnExit_PVP_ORDER_DRAW()
    {
        
    }
}
