using UnityEngine;

using Shared;

/// <summary>
/// 에셋번들 Load State
/// * Load한 에셋 번들에서 Resources.UnloadUnusedAssets()를 호출하는 분기가 있지만
///   후 처리를 잘해주지 않으면 로딩 실패하므로 주의
/// </summary>
public enum eLoadState
{
	/// <summary>
	/// Stages are listed in the order a load goes through them. Code that steps to the next value
	/// or compares with &lt; relies on this order.
	/// </summary>
	IDLE,
	START,						// point_table 로딩 처러
	FILE_LOAD,					// 파일 로드
	UNPACK,						// 언팩
	DECOMPRESS,                 // 해제
	SET_TARGET_POINT,           // 이미지 mip 레벨 설정
	SET_LIGHTMAP_NAME,          // 라이트맵 이름 설정
	SET_SPLIT_DATA,             // 스플릿 데이터 설정
	ASSET_BUNDLE_CREATE,        // 에셋 번들을 통한 로딩
	ASSET_BUNDLE_CREATE_REQUEST,// 비동기 로딩
	GROUND_GAMEOBJECT_LOAD,     // 그라운드 오브젝트 로딩
	GROUND_INSTANTIATE,         // 인스턴싱
	SET_LIGHTMAP,               // 라이트맵 설정
	/// <summary>
	/// This runs after SET_LIGHTMAP and before GROUND_INIT. Per the note above, unloading unused
	/// assets without proper follow-up processing makes the load fail.
	/// </summary>
	UNLOAD_UNUSED,              // 언로드
	GROUND_INIT,                // 그라운드 초기화
	LOAD_DONE,                  // 로딩 완
	/// <summary>
	/// MAX is the count of stages and must stay last.
	/// </summary>
	MAX
}

// 로그인 메인 상태
public enum eLoginMainState 
{	
	/// <summary>
	/// Each step has an _ENTER value just before it, for one-time setup followed by the repeating
	/// step. Keep new steps in pairs, in this order.
	/// </summary>
	NONE,
	INIT_ENTER,
	INIT,
	LOGO_ENTER,
	LOGO,
	LOGO_END_ENTER,
	LOGO_END,
	AGREEMENT_ENTER,
	AGREEMENT,
	SERVERINFO_DOWN_ENTER,
	SERVERINFO_DOWN,
	LANGUAGE_DOWN_ENTER,
	LANGUAGE_DOWN,
	SERVER_OPENCHECK_ENTER,
	SERVER_OPENCHECK,
	APK_VERSIONCHECK_ENTER,
	APK_VERSIONCHECK,
	CHECK_USER_NETWORK_ENTER,
	CHECK_USER_NETWORK,
	RESOURCE_TABLE_DOWN_ENTER,
	RESOURCE_TABLE_DOWN,
	RESOURCE_DOWN_POPUP_ENTER,
	RESOURCE_DOWN_POPUP,
	RESOURCE_DOWN_ENTER,
	RESOURCE_DOWN,
	WEB_PROMOTION_ENTER,
	WEB_PROMOTION,
	WEB_VIEW_ENTER,
	WEB_VIEW,
	LOGIN_READY_ENTER,
	LOGIN_READY,
	LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL_ENTER,
	LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL,
	GAMESERVER_LOGIN_ENTER,
	GAMESERVER_LOGIN,
    /// <summary>
    /// Indented with spaces, unlike the rest; the value is still sequential.
    /// </summary>
    IAP_CHECK_ENTER,
    IAP_CHECK,
	LOGIN_COMPLETE_ENTER,
	LOGIN_COMPLETE,
	MAX
}

/// <summary>
/// DAILY_BNOUS is the member name as it stands.
/// </summary>
public enum eMainGlobalState
{	
	NONE,
	LOAD_CHARACTER_ENTER,
	LOAD_CHARACTER,
	SET_CLUB,
	DAILY_BNOUS,
	ATTENDANCE_REWARD,
	POPUP_PACKAGE_ENTER,
	POPUP_PACKAGE,
	CHECK_CONTINUOUS_GAME,
	MAIL_CHECK,
	MAX
}

// 스테이지 상태
public enum eStageGlobalState
{	
	NONE,
	INIT_MAIN,
	SHOW_TUTORIAL,
	SHOW_STORY_ENTER,
	SHOW_STORY_WAIT,
	GET_LICENSE_ENTER,
	GET_LICENSE_WAIT,
	HOLE_OPEN_EFFECT,
	CHECK_NEW_ITEM,
	CHECK_NEW_MAIL_ENTER,
	CHECK_NEW_MAIL_WAIT,
	MAX
}

// 로딩패널 상태
public enum eLoadingPanelManagerState
{
	IDLE,
	SHOWALPHA,
	HIDEALPHA,
	SHOW,
	HIDE,
	SHOW_LOADING_TIP,
	HIDE_LOADING_TIP,
	SHOW_LOADING_COSTUME,
	HIDE_LOADING_COSTUME,
	SHOW_LOADING_RESULTTIP,
	HIDE_LOADING_RESULTTIP,
	SHOW_LOADING_SKILLTIP,
	HIDE_LOADING_SKILLTIP
}

// 시작 버튼 상태
public enum eStateBtnStartStep
{	
	/// <summary>
	/// LOCK is 0, so a default-initialised button state is locked.
	/// </summary>
	LOCK,
	OPEN
}

// 언어 버튼 상태
public enum eStateButtonLanguage
{	
	NONE,
	SELECT,
	DESELECT
}

// 개인정보 처리방침, 서비스 이용약관 체크 상태
public enum eStateCheckBox_EnteryCondition
{	
	/// <summary>
	/// CHECK is 0, so a default value reads as checked, not unchecked.
	/// </summary>
	CHECK,
	UNCHECK,
	MAX
}

// 스토리 스크립트 출력 형태
public enum eStoryScriptDrawType
{	
	SMALL,
	BIG_LEFT,
	BIG_RIGHT,
	ITEM_POPUP,
	CUT_SCENE,
	INTRO_STORY,
	MAX
}

// 스토리 스크립트 노출되는 지점
public enum eStoryScriptShowType
{	
	FIRST_VISIT_LICENSE,
	VISIT_LICENSE,
	FIRST_THEME_POPUP,
	THEME_POPUP,
	START_GAME,
	CLEAR_GAME,
	CREATE_CHARACTER,
	BOSS_SKILL,
	HOLE_END,
	HOLE_END_CLEAR,
	HOLE_END_FAIL,
	HOLE_END_GIFT_CLEAR,
	HOLE_END_GIFT_FAIL,
	FIRST_CHALLENGE_LEVEL,		// 도전 모드 레벨 첫 입장
	MAX
}

// 스토리 스크립트 서비스 이미지 애니메이션 타입
public enum eStoryScriptAnimationType
{	
	NONE,
	START,
	IDLE,
	END,
	MAX
}

// Stock 팝업 : 스톡 상태
public enum ePurchaseType
{	
	/// <summary>
	/// No MAX member, unlike the neighbouring enums, so there is no count to loop to.
	/// </summary>
	NONE,
	REMAIN,
	PURCHASE,
	GAMEECONOMY,	// 게임 재화로 산 아이템 (로그 ShopType)
}

// 미션 슬롯 상태
public enum eMissionSlotState
{	
	CHALLENGE,
	COMPLETE,
	COMPLETE_EF,
	ESSENTIAL,
	ESSENTIAL_COMPLETE,
	ESSENTIAL_COMPLETE_EF,
	EMPTY,
	MAX,
}

// 테마 버튼 상태
public enum eThemeButtonState
{	
	OPEN,
	LOCK,
	DEACTIVE,
	MAX
}

// 카드팩 에니메이션 상태
public enum eStateCardPackAnimation
{	
	IN,
	OPEN,
	OUT,
	MAX
}

/// <summary>
/// 18-06-2018.
/// Resource 다운로드 관리하는 객체의 상태
/// </summary>
public enum eResourceDownloadManagerState 
{
	/// <summary>
	/// Explicit numbers follow download order from 0 to END = 12. Keep them contiguous if stages
	/// are stepped by adding 1.
	/// </summary>
	INIT				= 0,
	TABLE				= 1,
	READY				= 2,
	CLUB				= 3,
	BALL				= 4,
	BAG					= 5,
	COSTUME				= 6,
	CHARACTER			= 7,
	IMAGE				= 8,
	GROUND				= 9,
	SOUND				= 10,
	ANIMATION			= 11,
	END					= 12,
};

/// <summary>
/// 20-06-2018.
/// ResourceDownloadManager에 Message를 보낸다
/// * ResourceDownloadManager는 eResourceDownloadManagerMessage에 따라 
///   처리하게 된다. 함수 MessageHandler()를 수정할 것
/// </summary>
public enum eResourceDownloadManagerMessage
{
	/// <summary>
	/// Explicit values. Per the summary above, a new message also needs handling in
	/// MessageHandler().
	/// </summary>
	RESOURCE_START			= 0,	// 다운로드 쓰레드 시작시 한 번 보낸다
	RESOURCE_NETWORK_DISCONNECTED	= 1,	// iOS의 경우 WHITE 네트워크 끊어지면 스위치로 판단했기 때문에 알림팝업 대신 이메시지를 사용한다.
};
