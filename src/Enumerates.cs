/// <summary>
/// Declares the enumerations shared across the game. They cover NM-prefixed account values such as
/// login channel, gender, cipher and language, the app-level and in-app-purchase state machines,
/// and in-game state machines for the ball, camera, caddie, gold coin and AI shots. Several of
/// these come in pairs: a message enum whose Transit_ members name a requested change, and a state
/// enum that names the resulting state. The integers of a pair do not always line up, so casting
/// one to the other does not match members by name. A member with no explicit value is the previous
/// value plus one, so inserting or reordering members shifts every later integer.
/// </summary>
public enum NMChannel
{
	EveryFenreto = 0,
	Facebook,
	Kakao,
	/// <summary>
	/// GooglePlus jumps to 5, so Kakao is 2 and no channel has the value 3 or 4. AppleGameCenter
	/// and Naver continue as 6 and 7.
	/// </summary>
	GooglePlus = 5,
	AppleGameCenter,
	Naver,
	/// <summary>
	/// QQ jumps to 9, so no channel has the value 8. WeChat is then 10 and CO is 11.
	/// </summary>
	QQ = 9,
	WeChat,
	CO
}

public enum NMGender
{
	MALE = 0,
	FEMALE,
	OTHER
}

public enum NMCipherType
{
	/// <summary>
	/// Both values are explicit, so reordering the members would not change the integer each name
	/// maps to.
	/// </summary>
	RC4_40 = 0,
	AES_128_CBC = 1,
}

public enum NMQuickMenuType
{
	NMQuickMenuViewTypeTopToBottom = 0,
	NMQuickMenuViewTypeRightToLeft,
	NMQuickMenuViewTypeBottomToTop,
	NMQuickMenuViewTypeLeftToRight,
}

public enum NMUiViewState 
{
	/// <summary>
	/// OPENED is 0, which is also what an uninitialized field of this type holds.
	/// </summary>
	OPENED = 0,
	CLOSED,
	FAILED,
	REWARDED
}

public enum NMChannelConnectOptionType 
{
	/// <summary>
	/// Cancel is 0, so a default value means cancel rather than any connection action.
	/// </summary>
	Cancel = 0,
	UpdateChannelConnection = 1,		///< Channel information update. Refresh RSS with information of OAuth token.
	LoadChannelConnection = 2,			///< Load channel information. (ID is None) -> Overwrite whole Local game data with Server game data
	CreateChannelConnection = 3			///< Create Channel Id.
}

public enum NMLanguage
{
	/// <summary>
	/// None holds 0 and Korean starts at 1, so the sequence ends with Arabic at 8.
	/// </summary>
	None = 0,
	Korean = 1,
	Japanese,
	English,
	Thai,
	SimplifiedChinese,
	TraditionalChinese,
	Turkish,
	Arabic
}

public enum NMCustomerSupportPage
{
	Home = 0,
	FAQ,
	Inquiry,
	Guide,
	InquiryHistory,
}

public enum eHeightUnit
{
	/// <summary>
	/// Both unit enums give metres the value 0, so a default value is metric. The imperial unit (ft
	/// here, yd below) is 1.
	/// </summary>
	m	=	0,
	ft	=	1,
}

public enum eDistanceUnit
{
	m	=	0,
	yd	=	1,
}

public enum Platform
{
    /// <summary>
    /// Editor takes 0 here, so Android is 1 and IOS is 2. BuildInfoTarget below numbers android as
    /// 0 and ios as 1, so casting between the two enums shifts the platform.
    /// </summary>
    Editor,
    Android,
    IOS,
    WebPlayer
}

/*
 * 	SystemLanguage를 이용하지 않고 NMLanguage를 쓰는 이유는 SystemLanguage가
 * 	ENUM이 int로 되어있지 않기 때문에 externCall 파라메터로 넘길수가 없어서이다.
*/

public enum BuildInfoTarget
{
	android		=	0,
	ios			=	1,
	webplayer	=	2,
}

public enum eClientUpdateState
{
	/// <summary>
	/// The values are fixed at 0 to 3, with NEWEST as the default.
	/// </summary>
	NEWEST				= 0,
	EXIST_UPDATE		= 1,
	EXIST_FORCE_UPDATE	= 2,
	INREVIEW			= 3,
}

public enum eGameServerInfoRequestResult
{
	/// <summary>
	/// SUCCEED is 0 and each failure reason has its own nonzero code.
	/// </summary>
	SUCCEED						= 0,
	FAILED_NO_RESPONSE			= 1,
	FAILED_INCORRECT_DATA		= 2,
	FAILED_NOT_MATCH_BUILD_TYPE = 3,
}

public enum eAppState
{
	/// <summary>
	/// Each stage is an ENTER member followed by its working member or members. Only NONE is
	/// explicit, so MAX comes out as 17, the number of members before it.
	/// </summary>
	NONE = 0,
	
	INIT_ENTER,
	INIT,

	SIGNIN_ENTER,
	SIGNIN,
	SIGNIN_COMPLETE,

	IAPINIT_ENTER,
	IAPINIT,
	IAPCHECK,

	LOGINWAIT_ENTER,
	LOGINWAIT,

	LOGIN_ENTER,
	LOGIN,

	LOGINED_ENTER,
	LOGINED,

	LOGOUT_ENTER,
	LOGOUT,

	MAX
}

public enum eIAPState
{
	/// <summary>
	/// Stages follow the same ENTER-then-work layout as eAppState. RM_CHECK_PENDING and
	/// PURCHASE_WAIT have no ENTER partner, and MAX is 13.
	/// </summary>
	NONE = 0,
	
	ENTER_CREATEIAP,
	CREATEIAP,

	ENTER_RM_CHECK,
	RM_CHECK,
	RM_CHECK_PENDING,

	ENTER_REMAIN_CHECK,
	REMAIN_CHECK,
	
	PURCHASE_WAIT,

	ENTER_INITIAP,
	INITIAP,

	ENTER_PURCHASE,
	PURCHASE, 

	MAX
}

public enum eGoldCoinMessage
{
	/// <summary>
	/// Members are in the same order as eGoldCoinState, so each Transit_ message shares its integer
	/// with the state of the same name. For example, Transit_Fly and Fly are both 1.
	/// </summary>
	Transit_ReadyToShot = 0,
	Transit_Fly,
	Transit_Rotate,
	Transit_Finish,
}

public enum eGoldCoinState
{
	ReadyToShot = 0,
	Fly,
	Rotate,
	Finish,
}

public enum eBallMessage
{
	/// <summary>
	/// These integers do not line up with eBallState. Transit_Stop is 3 while Stop is 5, because
	/// the state enum also has Bound and Rolling. TRANSIT_PVP_READY_SHOT is 6 while PVP_READY_SHOT
	/// is 11.
	/// </summary>
	Transit_ReadyToShot = 0,
	Transit_Fly,
	Transit_Fake_Fly,
	Transit_Stop,
	Transit_ReadyToPut,
	Transit_Put_Rolling,
    TRANSIT_PVP_READY_SHOT,
    TRANSIT_PVP_FLY,
    TRANSIT_PVP_BOUND,
    TRANSIT_PVP_FORCEMOVE,
    TRANSIT_PVP_STOP,
    TRANSIT_PVP_READY_PUTT,
    TRANSIT_PVP_ROLLING_PUTT,
}

public enum eBallState
{
	ReadyToShot = 0,
	Fly,
	Fake_Fly,
	Bound,
	Rolling,
	Stop,
	ReadyToPut,
	Put_Rolling,
	/// <summary>
	/// BlackHoleShot, ConveyorMoving and RobotHandMoving sit between the single-player and PVP
	/// states, and eBallMessage has no member of the same name for them.
	/// </summary>
	BlackHoleShot, 
    ConveyorMoving,
    RobotHandMoving,
    PVP_READY_SHOT,
    PVP_FLY,
    PVP_BOUND,
    PVP_FORCEMOVE,
    PVP_STOP,
    PVP_READY_PUTT,
    PVP_ROLLING_PUTT
}

public enum eCameraState
{
	/// <summary>
	/// None takes 0, so Intro is 1, while Transit_Intro in eCameraMessage is 0. A plain cast from
	/// that message therefore gives None.
	/// </summary>
	None = 0,
	Intro,
    Intro_PVP,
	ReadyToShot_Normal,
	ReadyToShot_Side,
	ReadyToShot_Wide,
	ReadyToShot_Top,
	ReadyToShot_2,
	ReadyToShot_Landing,
	Swing,
	GoodShot,
	NiceShot_1,
	NiceShot_2,
	NiceShot_3,
	NiceShot_4,
	NiceShot_5,
	NiceShot_Stop,
	NiceShot_New,
	PerfectShot,
	StartShot_1,
	StartShot_2,
	StartShot_3,
	StartShot_4,
	Shot_Fly_NiceShot_1,
	Shot_Fly_NiceShot_2,
	Shot_Fly_1,
	Shot_Fly_2,
	Shot_Fly_3,
	Shot_Fly_4,
	Shot_Fly_5,
	Shot_Bounce_Rolling,
	Shot_Bounce_Rolling_NiceShot,
	Shot_Rotate_To_HoleCup,
	Shot_ZoomIn,
	MapView,
	ReadyToPut,
	ReadyToPut_Extra,
	Before_Put_Rolling,
	Put_Rolling_1_0,
	Put_Rolling_2_0,
	Put_Rolling_2_1,
	Put_Rolling_3,
	Hole_In,
	Hole_Result,
	TopViewPutt,
    PVP_User_Shot_Scene,
    PVP_Shot_End,
    Character_Result_View,
    PVP_Podium,
    RobotHandMoving,
}

public enum eCameraMessage
{
	Transit_Intro = 0,
    Transit_Intro_PVP,
	Transit_ReadyToShot_Normal,
	Transit_ReadyToShot_Side,
	Transit_ReadyToShot_Wide,
	Transit_ReadyToShot_Top,
	Transit_ReadyToShot_2,
	Transit_ReadyToShot_Landing,
	Transit_GoodShot,
	Transit_NiceShot,
	Transit_NiceShot_Stop,
	Transit_PerfectShot,
	Transit_Before_Fly,
	Transit_StartShot,
	Transit_Shot_Fly,
	Transit_Shot_Bounce_Rolling,
	Transit_Shot_Bounce_Rolling_NiceShot,

	Transit_MapView,

	/// <summary>
	/// Shot and Switch_Flying_Camera have no Transit_ prefix, and eCameraState has no member of
	/// either name.
	/// </summary>
	Shot,

	Transit_ReadyToPut,
	Transit_ReadyToPut_Extra,
	Transit_Before_Put_Rolling,
	Transit_Put_Rolling,

	Transit_Hole_In,
	Transit_Hole_Result,
	
	Transit_TopViewPut,
	
	Transit_Map_Zoom,
	Transit_Map_Reduction,

    Transit_PVP_User_Shot_Scene,
    Transit_PVP_Shot_End,
    Transit_Character_Result_View,
    Transit_PVP_Podium,
    Switch_Flying_Camera,
    Transit_RobotHandMoving,
}

public enum eCameraAnimation
{
	/// <summary>
	/// MAX is 9, the number of animations before it.
	/// </summary>
	NICESHOT_1 = 0,
	NICESHOT_2,
	NICESHOT_3,
	PERFECT_SHOT,
	CEREMONY_BONNIE_PAR_3,
	CEREMONY_LINN_BOGEY_2,
	CEREMONY_LINN_PAR_2,
	CEREMONY_MALENA_EAGLE_3,
    PVP_AWARD,
	MAX
}

public enum eCameraIntro
{
	/// <summary>
	/// MAX is 4, one past CLASSIC.
	/// </summary>
	DIAGONAL = 0,
	START_POINT,
	BEHIND_HOLE_CUP,
	CLASSIC,
	MAX
}

public enum eCameraZoomState
{
	IDLE = 0,
	ZOOMIN,
	ZOOMOUT,
	MAX
}

public enum eCameraType
{
	/// <summary>
	/// The three camera layers are fixed at 0 to 2, so MAX comes out as 3.
	/// </summary>
	BACKGROUND	=	0,
	UI			=	1,
	POPUP		=	2,
	MAX
}

public enum eGroundLoadState
{
	/// <summary>
	/// IDLE is 0 and FINISHED is 14. This enum has no MAX member.
	/// </summary>
	IDLE = 0,
	START,
	UNPACK,
	DECOMPRESS,
	SET_TARGET_POINT,
	SET_LIGHTMAP_NAME,
	SPLIT_DATA,
	ASSET_BUNDLE_CREATE,
	ASSET_BUNDLE_CREATE_REQUEST,
	GROUND_GAMEOBJECT_LOAD,
	GROUND_INSTANTIATE,
	SET_LIGHTMAP,
	UNLOAD_UNUSED,
	GROUND_INIT,
	FINISHED
}

public enum eGroundResourceLoadState
{
	IDLE = 0,
	CREATE_ASSETBUNDLE_CHECK,
	GROUND_GAMEOBJECT_LOAD,
	LOAD_DONE,
	MAX
}

public enum eCaddieState
{
	IDLE = 0,
	/// <summary>
	/// IDLE_FLY and IDLE_FLYING shift every later state, so BIRDIE is 11.
	/// </summary>
	IDLE_FLY,
	IDLE_FLYING,
	INTRO,
	READY_TO_FLY,
	POWER_GAUGE,
	START_FLY, 
	FLYING, 
	END_FLY,
	LAND,
	CHASE_BALL,
	BIRDIE,
	PAR,
	BOGEY
}

public enum eCaddieMessage
{
	/// <summary>
	/// The values are fixed at 0 to 10 and do not follow eCaddieState. TransitToBirdie is 8, while
	/// BIRDIE is 11.
	/// </summary>
	TransitToMainLobbyIdle		= 0,
	TransitToEnter				= 1,
	TransitToPowerGauge			= 2,
	TransitToShotReady			= 3,
	TransitToFakeFly			= 4,
	TransitToFly				= 5,
	TransitToLand				= 6,	
	TransitToChaseBall			= 7,
	TransitToBirdie				= 8,
	TransitToPar				= 9,
	TransitToBogey				= 10,	
}

public enum eCreateChracterOption
{
	HAIR = 0,
	FACE,
	SKIN,
	BODY,
	MAX
}

public enum InGameState
{
	/// <summary>
	/// Only NONE is explicit, so MAX equals the number of states before it. Adding a state
	/// renumbers every member that follows it.
	/// </summary>
	NONE = 0,
	
	INIT,
	RESOURCE_LOADING,
	
	GAME_SETTING,
	INTRO,

    INTRO_PVP,
    INTRO_CHARACTER_ENTER,

    PVP_ORDER_DRAW,

	READY_TO_SHOT,
	
	SHOT_STEP_1,
	SHOT_STEP_2,
	SHOT_STEP_3,

	BEFORE_FLYING,

	GOOD_SHOT,
	NICE_SHOT,
	NICE_SHOT_STOP,
	NICE_SHOT_FLYING,
	PERFECT_SHOT,

	FLYING,
	FLYING_END,

	READY_TO_PUTT,

	PUTT_STEP_1,
	PUTT_STEP_2,
	PUTT_STEP_3,

	BEFORE_PUTT_ROLLING,
	PUTT_ROLLING,
	PUTT_ROLLING_END,

    PVP_USER_SHOT_SCENE,
    PVP_USER_TOTAL_SHOT_SCENE,

    PVP_PODIUM,

	SHOT_RESULT,
	HOLE_RESULT,
	SCOREBOARD,
	SCOREBOARD_RESULT,

    PVP_READYGAME,
    RETIRE,

	MAX
}

public enum ResourceRquestKind
{
	/// <summary>
	/// Max is 13, the number of resource kinds.
	/// </summary>
	Clothes		= 0,
	Beauty,
	Character,
	Ground,
	Club,
	Bag,
	Ball,
	Image,
	ProfileImage,
	Sound,
	Zip,
	CharacterAni,
	Caddie,
	Max
}

public enum InGameMessage
{
	/// <summary>
	/// Only the first member is explicit, so MAX equals the number of messages before it.
	/// </summary>
	ON_PRESS_BTN_ROTATE_LEFT = 0,
	ON_RELEASE_BTN_ROTATE_LEFT,
	ON_PRESS_BTN_ROTATE_RIGHT,
	ON_RELEASE_BTN_ROTATE_RIGHT,
	ON_BTN_MAP,
	ON_BTN_MAP_ZOOM,
	ON_BTN_MAP_REDUCTION,
	ON_BTN_ROTATE_TOOL,
	ON_BTN_SHOT,
	ON_BTN_SHOT_CANCEL,
	ON_BTN_BACK,
	ON_REFRESH_SHOT_STATE,
	ON_ITEM_OR_SKILL_USED,

	ON_CLICK_BTN_PUTT_TOP_VIEW,
	ON_CLICK_BTN_PUTT_NORMAL_VIEW,

    ON_REFRESH_PVP_USERINFO,

	ON_BTN_REPLAY_GAME,

	ON_CHANGE_CLUB,

	DELETE_BLACKHOLE_EFFECT,
	DELETE_BACKSPIN_EFFECT,

	ON_CHEAT_SET_BALL_POSITION,
	ON_CHEAT_SET_BALL_SHOT,

	STAGE_REPLAY_SHOT_SETTING,

    SKIP_PVP_USER_SHOT_SCENE,
    SKIP_PVP_SHOT,
    PVP_PODIUM,

    ON_BTN_PVP_GOTOROOM,
    ON_BTN_PVP_GOTOMAIN,
    ON_BTN_PVP_GOTORESULT,

	SHOW_PUTTING_GUIDE,

    PVP_TIMEOUT,
    PVP_NEXT_SHOT,

	ON_CHANGE_BALL,

    PVP_REPLAYBALL_STOP,
    PVP_REPLAYBALL_SKIP,

	ON_PRESS_BTN_SHOT,
	ON_RELEASE_BTN_SHOT,

	MAX,
}

public enum ShotGauge_State
{
	Stop	= 0,
	Decide_Power,
	Decide_Accuracy,
	End,
}

public enum ShotBtn_Type
{
	/// <summary>
	/// NONE is last with the value 3, so a default value is PRESS, not NONE.
	/// </summary>
	PRESS		=   0,
	DOUBLE_CLICK,
	TRIPLE_CLICK,
	NONE,
}

public enum ShotGauge_Type
{
	/// <summary>
	/// NONE is 2, so a default value is SHOT.
	/// </summary>
	SHOT = 0,
	PUTT,
	NONE,
}

public enum ShotState
{
	SHOT_INCREASING = 0,
	SHOT_DEINCREASING,
	SHOT_CANCEL,
	SHOT_PLAY,
	SHOT_MAX_POWER,		// 게이지가 가득 찬 채 멈춤
}

public enum eEffectSound
{
	/// <summary>
	/// Only BASIC_BUTTON is explicit, so MAX equals the number of sound entries before it. Adding
	/// an entry in the middle shifts every later sound's integer.
	/// </summary>
	BASIC_BUTTON			=   0,
	BUY_GOLD,
	BUY_JEWEL,
	BUY_TEEBAG,
	FENRETO_BI,
	BUTTON_GAMESTART,
	BUTTON_GAMESTART_SWING,
	
	SHOT_BUTTON_START,
	POWER_GAUGE_UP,
	POWER_GAUGE_DOWN,
	SHOT_BUTTON_POWER_NORMAL,
	SHOT_BUTTON_POWER_MAX,
	SHOT_BUTTON_SENSE_PERFECT,
	SHOT_BUTTON_SENSE_NICE,
	SHOT_BUTTON_SENSE_GOOD,
	
	SHOT_WOOD,
	SHOT_IRON,
	SHOT_WEDGE,
	SHOT_BUNKER,
	SHOT_DRIVE,
	SHOT_DRIVE_PERFECT,
	SHOT_DRIVE_BUNKER,
	
	FLYING_BALL_NORMAL,
	FLYING_BALL_NICE,
	FLYING_BALL_PERFECT,
	
	LANDING_BALL_FAIRWAY,
	LANDING_BALL_NICESHOT,
	LANDING_BALL_ROUGH,
	LANDING_BALL_BUNKER,
	LANDING_BALL_GREEN,
	
	COLLISION_WATER,
	COLLISION_TREE,
	COLLISION_ROCK,
	COLLISION_BUILDING,

	SHOT_PUTTING,
	ROLLING_BALL,
	HOLE_IN,

	GOLD_PAR,
	GOLD_BATTER_THAN_BIRDIE,
	
	SPIN_PUTTING,

	SHOW_RANDING_AREA,
	TOUCH_RANDING_AREA,
	MOVE_RANDING_AREA,
	RELEASE_RANDING_AREA,
	ROLL_RANDING_AREA,
	LIMIT_RANDING_AREA,

	SHOW_EXTEND_MENU,
	HIDE_EXTEND_MENU,

	SELECT_CLUB_MENU,
	
	GALLERY_SIGH_LITTLE,
	GALLERY_SIGH,
	GALLERY_SIGH_GREEN,
	
	GALLERY_APPLAUSE_LITTLE,
	GALLERY_APPLAUSE,
	GALLERY_APPLAUSE_CHEER,
	
	GREEN_BEFORE_BIRDIE_LOOP,
	
	APPLY_ITEM,

	CHANGE_EQUIP,
	CHANGE_CAMERA,

	LEVEL_UP,

	RESULT_BGM,
	STAMP,

	EXP_GAUGE_UP,

	READY_TEE_SHOT,
	NICE_SHOT,
	PERFECT_SHOT,
	INSTANT_SCORE_LIST_SHOW,

	MFX_UPPER_BUDDY,
	MFX_UNDER_BOGGY,
	MFX_GIVE_UP,

	BUTTON_GO,

	SHOW_THEME_POPUP,
	GET_LICENSE,
	MISSION_SUCCESS,
	MISSION_FAILED,
	UNLOCK_NEW_STEP,

	MISSION_CLEAR_EF,
	
	STAGE_HIT_TARGET_NORMAL,
	STAGE_HIT_TARGET_GOOD,
	STAGE_PUDDING,
	STAGE_WARPIN,
	STAGE_PIPEIN,
	
	JOIN_PVP,
	SEARCH_PVP,
	PODIUM_SPECIAL,
	PODIUM_NOMAL,
	PVP_INTRO,
	PVP_READY_WARNING,
	PVP_READY_ENTER,
	PVP_READY_EXIT,
	
	STAGE_NEXT_SCRIPT,
	
	BUY_CLUB_MATERIAL_STAR1,
	BUY_CLUB_MATERIAL_STAR2,
	BUY_CLUB_MATERIAL_STAR3,

	EQUIP_CLUB_MATERIAL,

	CHANGE_CLUB_OPTION,

	SELL_CLUB_MATERIAL,

	BUY_COSTUME_RANK_B,
	BUY_COSTUME_RANK_A,
	BUY_COSTUME_RANK_S,

	BUY_COSTUME_BUTTON,

	ENCHANT_COSTUME,

	LOTTO_ROLLING,
	LOTTO_RESULT,

	MAX
}

public enum PopupColorType
{
	Yellow	= 0,
	Blue	= 1	
}

public enum eBtnStepState
{
	/// <summary>
	/// COMPLETE is 0 here but 1 in eBtnStepState_EF, where NONE takes 0.
	/// </summary>
	COMPLETE = 0,
	OPEN,
	LOCK,
	MAX
}

public enum eBtnStepState_EF
{
	NONE = 0,
	COMPLETE,
	LOCKOPEN,
	MAX
}

public enum eBtnPromotionState
{
	LOCK = 0,
	OPEN,
	MAX
}

public enum eAiPuttState
{
	/// <summary>
	/// This follows the same layout as eAiShotState, so positions match across the two. ENTER_PUTT
	/// and ENTER_SHOT are both 7, and both MAX members are 9.
	/// </summary>
	NONE = 0,
	ENTER_START,
	START,
	ENTER_BALANCE_CHECK,
	BALANCE_CHECK,
	ENTER_DISTANCE_CHECK,
	DISTANCE_CHECK,
	ENTER_PUTT,
	PUTT,
	MAX
}

public enum eAiShotState
{
	NONE = 0,
	ENTER_START,
	START,
	ENTER_WINDY_CHECK,
	WINDY_CHECK,
	ENTER_DISTANCE_CHECK,
	DISTANCE_CHECK,
	ENTER_SHOT,
	SHOT,
	MAX
}

public enum eAutoGameType
{
	/// <summary>
	/// The values are fixed at 0 to 2, with MANUAL as the default.
	/// </summary>
	MANUAL		= 0,
	SEMI_AUTO	= 1,
	FULL_AUTO	= 2,
}

public enum eEnvironmentLevel
{
	/// <summary>
	/// LOW starts at 1, so default(eEnvironmentLevel) is 0, which matches no named level.
	/// </summary>
	LOW		= 1,
	NORMAL	= 2,
	HIGH	= 3
}

/// <summary>
/// MAX is 7, one past GRADE_UP.
/// </summary>
public enum eAniStateEnchant
{
	NONE = 0,
	START_ENCHANT,
	POP_NEXTCARD,
	DELAY_EFFECT,
	EXP_RISE,
	LEVEL_UP,
	GRADE_UP,
	MAX
}

public enum eCharacterVoiceSound
{
	BI = 0,
	SELECT_CADDIE,
	MAIN,
	ENTER_1ST,
	ENTER_GOOD,
	ENTER_BAD,
	IDLE_SHOT,
	IDLE_PUTTING,
	IDLE_PUTTING_BIRDIE,
	HOLE_IN_BIRDIE,
	HOLE_IN_PAR,
	
	NICE_SHOT,
	PERFECT_SHOT,
	COLLISION,
	
	LANDING_FAIRWAY,
	LANDING_ROUGH,
	LANDING_BUNKER,
	LANDING_WATERHAZARD,
	LANDING_OB,
	LANDING_GREEN,
	
	WIND_0,
	WIND_9,
	
	/// <summary>
	/// GIVEUP jumps to 32, so the values 22 to 31 after WIND_9 (21) are unnamed. The ceremonies run
	/// from 33 to 37, and MAX is 38, one past the last member rather than a count.
	/// </summary>
	GIVEUP		=	32,
	CEREMONY_EAGLE,
	CEREMONY_BIRDIE,
	CEREMONY_PAR,
	CEREMONY_BOGEY,
	CEREMONY_DBOGEY,
	
	MAX
}

public enum Grade
{
    /// <summary>
    /// BEGINNER is 0 and MASTER is 5, so MAX is 6.
    /// </summary>
    BEGINNER = 0,
    AMATEUR,
    SEMIPRO,
    PRO,
    TOURPRO,
    MASTER,
    MAX
}

public enum PropertyTypeInfo {        //	Info에 들어가는 Property
    /// <summary>
    /// None is -1, so default(PropertyTypeInfo) is Int, not None.
    /// </summary>
    None	=	-1,
    Int		=	0,
    Long	=	1,
    Float	=	2,
    Double	=	3,
    Bool	=	4,
    Vec2	=	5,
    Vec3	=	6,
    Vec4	=	7,
    Quat	=	8,
    Colour	=	9,
}

public enum CustomizingState
{
    /// <summary>
    /// Max is 12, the number of body parts before it.
    /// </summary>
    Root,
    Pelvis,
    Head,
    Breast_L,
    Breast_R,
    Arm_L,
    Arm_R,
    Leg_L,
    Leg_R,
    Hand_L,
    Hand_R,
    Shoulder,
    Max
}

/// <summary>
/// Members are numbered by position, from black at 0 to yellow at 20, and the hex codes in the
/// trailing comments are not their values. fuchsia (5) and magenta (10) are distinct values even
/// though their comments give the same code.
/// </summary>
public enum eHTMLColor
{
    // 참고 :  (http://www.w3schools.com/html/html_colors.asp)
    black			,       //	#000000
    blue			,		//	#0000FF
    brown			,		//	#A52A2A
    cyan			,		//	#00FFFF
    darkblue		,		//	#00008B
    fuchsia			,		//	#FF00FF
    green			,		//	#008000
    grey			,		//	#808080
    lightblue		,		//	#ADD8E6
    lime			,		//	#00FF00
    magenta			,		//	#FF00FF
    maroon			,		//	#800000
    navy			,		//	#000080
    olive			,		//	#808000
    orange			,		//	#FFA500
    purple			,		//	#800080
    red				,		//	#FF0000
    silver			,		//	#C0C0C0
    teal			,		//	#008080
    white			,		//	#FFFFFF
    yellow				    //	#FFFF00
}
