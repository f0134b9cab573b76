/*
 * Holds the client's process-wide state in static fields and runs the login sequence that fills
 * it. SendTransitScene asks for player info. PlayerInfoResponseFunc stores that info, sets
 * s_pendingLists to 8 and fires eight inventory requests; Request wraps each one in CountList, so
 * whichever finishes last sends the TransitScene request. TransitSceneResponseFunc then builds the
 * equipped-character detail, recomputes abilities, fetches events and stage progress, and loads
 * either character creation or the main scene. It keeps the reply so that TransitScene can later
 * resume a stage or PVP game from the lobby. Provider routes game-data reads to the source that
 * matches GameModeGlobal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Shared;
using GARVEDEX;
using PVPServer;
using AbilityHelper;

/// <summary>
/// 클라이언트 공용 데이터: 유저 정보, 게임 모드, 모드별 진행 데이터, PVP 유저 목록, 설정값.
/// 모든 멤버가 static 이며 씬이 바뀌어도 유지된다.
/// </summary>
public static class CommonDataCenter
{
	// StoryScriptManager 가 GameModeGlobal 과 비교하는 혼자하기(스테이지) 모드
	public static class eGameMode
	{
		public const eGameModeGlobal SOLO = eGameModeGlobal.STAGE;
	}

	// 마지막 샷 위치와 결과
	public class LastShotInfo
	{
		public float last_shot_x;
		public float last_shot_y;
		public float last_shot_z;
		public byte last_shot_result;

		public void Init()
		{
			Set(0f, 0f, 0f, 0);
		}

		/// <summary>
		/// Leaves last_shot_result untouched, so a position-only update keeps the previous result.
		/// </summary>
		public void Set(float x, float y, float z)
		{
			last_shot_x = x;
			last_shot_y = y;
			last_shot_z = z;
		}

		public void Set(float x, float y, float z, byte result)
		{
			Set(x, y, z);
			last_shot_result = result;
		}
	}

	// 모드별 전체 랭킹 목록
	public class GlobalRankingInfo
	{
		public List<UserScoreInfo> pvp_global_score_list = new List<UserScoreInfo>();
		public List<UserScoreInfo> pro_global_score_list = new List<UserScoreInfo>();
		public List<UserScoreInfo> stage_global_score_list = new List<UserScoreInfo>();
	}

	#region 게임 모드
	public static Shared.eGameMode GameMode;
	static eGameModeGlobal m_gameModeGlobal = eGameModeGlobal.UNDEFINED;
	// PVP, PVP 탭, AI 는 m_GameDataProvider 가 같은 모드의 데이터를 내주도록 같이 바꾼다
	public static eGameModeGlobal GameModeGlobal
	{
		get { return m_gameModeGlobal; }
		set
		{
			// The field is stored for every mode, but only the three match-style modes are
			// forwarded. For STAGE, TOUR or UNDEFINED, m_GameDataProvider keeps whichever of those
			// three was set last, and Provider does not consult it in those modes.
			m_gameModeGlobal = value;
			if (value == eGameModeGlobal.PVP || value == eGameModeGlobal.PVPTab || value == eGameModeGlobal.AI)
				m_GameDataProvider.GameMode = value;
		}
	}
	public static GameDataProvider m_GameDataProvider = new GameDataProvider();
	// 현재 모드의 게임 데이터 공급원
	public static IGameDataSource Provider
	{
		get
		{
			// Any mode not listed, including UNDEFINED before a mode is chosen, falls back to the
			// stage-mode data.
			switch (m_gameModeGlobal)
			{
				case eGameModeGlobal.PVP:
				case eGameModeGlobal.PVPTab:
				case eGameModeGlobal.AI:
					return m_GameDataProvider.GetProvider();
				case eGameModeGlobal.TOUR:
					return m_TourModeData;
				default:
					return m_GlobalStageModeData;
			}
		}
	}
	public static GlobalStageModeData m_GlobalStageModeData = new GlobalStageModeData();
	public static PVPGameData m_PVPModeData = new PVPGameData();
	public static AIModeData m_AIModeData = new AIModeData();

	/// <summary>
	/// All static field initializers run before this body, including m_TourModeData declared
	/// further down, so the three sources exist when they are linked. PVP and PVPTab share one
	/// m_PVPModeData instance, so data written under one mode is seen under the other.
	/// </summary>
	static CommonDataCenter()
	{
		m_GameDataProvider.LinkSource(eGameModeGlobal.PVP, m_PVPModeData);
		m_GameDataProvider.LinkSource(eGameModeGlobal.PVPTab, m_PVPModeData);
		m_GameDataProvider.LinkSource(eGameModeGlobal.AI, m_AIModeData);
	}
	public static TourModeData m_TourModeData = new TourModeData();
	public static SC_EnterStageModeHoleCheck m_StageModeData = new SC_EnterStageModeHoleCheck();
	public static SC_EnterAmaModeHoleCheck m_AmaModeData;
	public static SC_EnterProModeHoleCheck m_ProModeData;
	public static SC_GetChallengeInfo m_ChallengeInfo = new SC_GetChallengeInfo();	// 도전 목록이 열리면 기간이 끝난 것으로 보고 서버에 묻는다
	public static SC_TransitScene m_TransitSceneData;
	public static BattleGameType m_BattleGameType = BattleGameType.UNKNOWN;
	public static int m_licence_idx;
	public static int appointGameIndex;
	public static int[] aiGameIndexs = new int[] { 701, 702 };	// AI 대전 맵 (Global_MapConstantData 의 index)
	public static long game_uid;
	public static bool is_finished_ninehole;
	#endregion

	#region 유저 정보
	public static UserMainData m_Main = new UserMainData();
	/// <summary>
	/// Reads through m_Main on every access. After Clear swaps in a new UserMainData, this property
	/// follows the new object instead of holding the old user.
	/// </summary>
	public static UserInfo m_userInfo { get { return m_Main.user_info; } }
	public static List<KeyValueT2<int, PassiveSlotInfo>> m_passiveSlotInfo { get { return m_Main.m_passiveSlotInfo; } }
	public static Inventory m_Inventory = new Inventory();
	public static CharacterInstance m_currentCharacterInstance = new CharacterInstance();
	public static CharacterCustomize m_characterCustomize = new CharacterCustomize();
	public static Dictionary<int, ItemInstance> m_keepingSkillsDic = new Dictionary<int, ItemInstance>();
	public static AbilityData abilityData = new AbilityData();
	public static PlayerRecordStatistics m_myStatistics;
	public static string m_infoAsy = string.Empty;
	public static string m_LangCd = "ko_kr";
	public static string m_channelingId = string.Empty;
	public static string m_connectIP = string.Empty;
	public static bool m_IsGuestMode;
	public static bool m_AllowPush = true;
	public static bool m_AllowNightlyPush;
	public static bool m_AllowInvite = true;
	public static int GoldAtLoad;
	#endregion

	#region 진행중인 샷, 홀
	public static ShotProgress_Secure m_progressGameInfo = new ShotProgress_Secure();
	public static HoleScoreList.HoleScore m_progressHoleScore = new HoleScoreList.HoleScore();
	public static LastShotInfo m_LastShotInfo = new LastShotInfo();
	public static GameEnvironment game_environment = new GameEnvironment();
	public static List<byte> m_obtained_object_list = new List<byte>();
	public static bool m_shot_progressed = true;	// 이어하기로 받은 샷을 다시 보여 줄 동안만 false
	public static bool m_IsGetResultInGame;
	#endregion

	#region PVP
	public static List<PVPUserInfoUI_Item> m_PVPUserInfoUI_ItemList = new List<PVPUserInfoUI_Item>();
	public static List<PVPUserInfoUI_Item> m_AIUserInfoList = new List<PVPUserInfoUI_Item>();
	public static List<PVPUserInfoUI_Item> m_PVPBotDataCachingList = new List<PVPUserInfoUI_Item>();
	public static List<List<RoomUserInfo>> m_BotDataList = new List<List<RoomUserInfo>>();
	public static Dictionary<int, int> m_PVPPrevGradeList = new Dictionary<int, int>();
	public static List<int> m_PlayerOrder = new List<int>();
	public static ArrayList arrMyEndHoleScore = new ArrayList();
	public static SC_EndGameNotiAll m_PVPEndGame;
	public static SC_NextHoleNoti m_PVPNextHoleData;
	public static eRoomGameState m_PVPState;
	public static byte m_TotalHoleCount;
	public static int m_PVPLimitTime;
	public static DateTime m_PVPLimitDateTime = DateTime.Now;
	public static int m_PVPShotCount;
	public static long m_PVPRoomIndex;
	public static long m_ConnectedRoomIndex;
	public static long m_ConnectedGameIndex;
	public static string m_ConnectedServerIP = string.Empty;
	public static bool m_IsReconnect;
	public static bool m_IsFriendlyInvite;
	public static bool m_IsVsModeSkip;
	public static bool m_IsWithChallengers;
	public static int winningPVP;
	public static int winningCount;
	public static List<MissionDailyUserData> m_dailyMission = new List<MissionDailyUserData>();
	#endregion

	#region AI 대전
	public static AIGameData oppenentAiData;
	public static bool aiContinue;
	public static int aiContinuesWinCount;
	public static List<string> aiResultList = new List<string>();
	public static string lastAiNick = string.Empty;
	public static string[] _oppenentNickNames = new string[] { "Birdie", "Eagle" };	// AI 대전 상대 (서버가 기록을 내주는 유저)
	public static bool isEditingBotData;
	#endregion

	#region 랭킹, 친구
	/// <summary>
	/// Holds one slot per RankType value, sized from the enum when the class loads. The lists
	/// themselves start null and must be assigned before use.
	/// </summary>
	public static List<Global_RankData>[] m_rankLists = new List<Global_RankData>[Enum.GetValues(typeof(RankType)).Length];
	public static Global_RankData[] m_myRanks = new Global_RankData[Enum.GetValues(typeof(RankType)).Length];
	/// <summary>
	/// Sized by RankSubType.MAX, like the two arrays below, so a sub-type's int value indexes all
	/// three.
	/// </summary>
	public static List<Global_RankData>[] m_rankTabValueLists = new List<Global_RankData>[(int)RankSubType.MAX];
	public static Global_RankData[] m_myRankValues = new Global_RankData[(int)RankSubType.MAX];
	public static bool[] m_rankSubTypeCheck = new bool[(int)RankSubType.MAX];
	public static DateTime m_ranking_refresh_time;
	public static DateTime m_refresh_datetime;
	public static GlobalRankingInfo m_globalRankingInfo = new GlobalRankingInfo();
	public static SC_GetFriendInfoList m_FriendInfoList;
	/// <summary>
	/// -1 is the starting value and the one Clear puts back for all four modes.
	/// </summary>
	public static float m_LastTimeWhenFriendInfo_STAGE = -1f;
	public static float m_LastTimeWhenFriendInfo_AMA = -1f;
	public static float m_LastTimeWhenFriendInfo_PRO = -1f;
	public static float m_LastTimeWhenFriendInfo_PVP = -1f;
	public static string selectUserNickname = string.Empty;
	#endregion

	#region 이벤트, 상점, 우편
	public static List<EventInfoBase> m_GlobalEventInfoList = new List<EventInfoBase>();
	public static List<EventBannerInfo> m_GlobalBannerInfoList = new List<EventBannerInfo>();
	public static List<EventInfoStageClear> m_StageEvents = new List<EventInfoStageClear>();
	public static List<EventInfoTicketSale> m_TicketSales = new List<EventInfoTicketSale>();
	public static Dictionary<int, EventInfoChargeCash> m_ChargeCashs = new Dictionary<int, EventInfoChargeCash>();
	public static Dictionary<int, EventInfoPackage> m_PackageEvents = new Dictionary<int, EventInfoPackage>();
	public static List<EventCashPackageInfo> m_MyEventCashPackageInfoList = new List<EventCashPackageInfo>();
	public static List<PremiumProductInfo> m_GlobalPremiumList = new List<PremiumProductInfo>();
	public static List<PremiumOwnedInfo> m_GlobalPremiumOwnList = new List<PremiumOwnedInfo>();
	public static List<NoticeInfo> m_NoticeList = new List<NoticeInfo>();
	public static List<MailInfo> m_MessageList = new List<MailInfo>();
	public static SC_SocialAttendance m_SocialAttendance;
	public static List<GiftBoxReward> new_reward = new List<GiftBoxReward>();
	public static int mail_count;
	public static int achivement_complete_count;
	public static bool isNewShop;
	public static bool isNewEvent;
	public static bool m_firstOpenShop = true;
	public static bool isPopupPackageMainEntered;
	public static bool isPopupPackageShopEntered;
	public static bool isPopupPackageMissionFailed;
	public static bool is_SocialAttendancePass;
	public static bool m_alreadyDidReview;
	public static bool m_alreadyDidFirstChargeCash;
	public static bool IsNeedToShowMailbox;
	public static bool IsNeedToShowAchievement;
	public static bool IsNeedToShowPVPAchievement;
	public static int m_playGameCount;
	public static string beforePanelName = string.Empty;
	#endregion

	#region 설정, 기타
	public static int graphicQualityLevel = 1;
	public static bool is_Vibrate = true;
	public static bool isChangedChannel;
	public static eDistanceUnit distanceU = eDistanceUnit.m;
	public static eDistanceUnit DistanceUnit { get { return distanceU; } }
	public static List<ChatItem> chatItemList = new List<ChatItem>();
	public static List<PerfHistory> perfHistory = new List<PerfHistory>();
	#endregion

	#region 로그(slog)
	public static int m_slog_RecentlyStage;
	public static string m_slog_RStageResult = "F";
	public static int m_slog_TotalPlayCnt;
	public static int m_slog_TopClear;
	public static long m_slog_GameSeq;
	public static int m_slog_GameRank;
	public static int m_slog_EquipSkin;
	public static StoneValue m_slog_GetStoneLv1 = new StoneValue();
	#endregion

	#region 등급 스프라이트
	public static string[] strSpriteNameRanks = new string[] { "icon_rank_01", "icon_rank_02", "icon_rank_03", "icon_rank_04" };
	// 계급(ePVPGrade 10 단위) 아이콘: BEGINNER ~ MASTER (기록이 없으면 level_icon_06 을 쓴다)
	public static string[] gradeIconNames = new string[] { "level_icon_01", "level_icon_02", "level_icon_03", "level_icon_04", "level_icon_05", "level_icon_06" };
	// 계급 안의 단계(Lv1~3), gradeLevel 로 바로 찾으므로 0 은 비어 있음
	public static string[] gradeLevelNames = new string[] { "", "icon_grade_lv1", "icon_grade_lv2", "icon_grade_lv3" };
	// ELO 이름: 인덱스 0 이 가장 높은 등급
	public static string[] eloName = new string[] { "MASTER", "TOURPRO", "PRO", "SEMIPRO", "AMATEUR", "BEGINNER", "ROOKIE", "NEWBIE" };
	#endregion

	#region 재화
	public static int GetGOLD() { return m_userInfo.gold; }
	public static void SetGOLD(int gold) { m_userInfo.gold = gold; }
	public static short GetCASH() { return m_userInfo.trophy; }
	public static void SetCASH(short cash) { m_userInfo.trophy = cash; }
	public static short GetTEEPEG() { return m_userInfo.teepeg; }
	public static void SetTEEPEG(short teepeg) { m_userInfo.teepeg = teepeg; }
	public static int GetEXP() { return m_userInfo.exp; }
	public static void SetEXP(int exp) { m_userInfo.exp = exp; }
	/// <summary>
	/// The level is derived from total exp on every call rather than stored.
	/// </summary>
	public static int GetLevel() { return UserInfo.GetLevelByExp(m_userInfo.exp); }
	// 현재 레벨이 시작된 누적 경험치
	public static int GetPrevLevelExp() { return PlayerLevelTable.GetNeedExp_ByLevel(GetLevel()); }
	// 다음 레벨에 필요한 누적 경험치
	public static int GetNextLevelExp() { return PlayerLevelTable.GetNeedExp_ByLevel(GetLevel() + 1); }
	#endregion

	#region 등급
	public static string GetGradeIconNameByCode(int gradeCode)
	{
		// gradeCode counts in tens: 35 × 0.1 truncates to 3, and subtracting 1 gives index 2
		// (level_icon_03). Codes below 10 clamp to index 0, and codes of 60 or more land on the
		// last entry.
		int idx = (int)(gradeCode * 0.1f) - 1;
		if (idx < 0) idx = 0;
		if (idx >= gradeIconNames.Length) idx = gradeIconNames.Length - 1;
		return gradeIconNames[idx];
	}

	// rank 가 있으면(1위 이상) 최고 등급, 아니면 rankPoint 의 ELO 구간(200점 단위, 0~7)
	public static int GetGradeIndex(int rankPoint, int rank)
	{
		// Only rank 1 returns the last index, 7. Every other call is clamped to 0–6, so 7 is
		// reached only through this branch.
		if (rank == 1)
			return eloName.Length - 1;
		// Integer division truncates toward zero: 1400 gives 3, 700 gives 0 (not -1), and 3000
		// gives 11, which clamps to 6.
		int idx = (rankPoint - 800) / 200;
		return Mathf.Clamp(idx, 0, eloName.Length - 2);
	}
	#endregion

	#region 캐릭터
	public static CharacterInstanceDetail GetCharacterDetail()
	{
		return m_Main.character_info;
	}

	public static void SetCharacterInstanceDetail(CharacterInstanceDetail detail)
	{
		m_Main.character_info = detail;
	}

	// 착용 정보(슬롯별 아이템)로 인벤토리에서 상세 정보를 채운다
	public static void SetCharacterDetailInstance(CharacterInstance ci)
	{
		// Stores ci itself, then fills the existing m_Main.character_info object in place.
		m_currentCharacterInstance = ci;
		CharacterInstanceDetail detail = m_Main.character_info;
		detail.character_index = ci.character.index;
		// A ball or club skin is replaced only when its seq is set and the item is found in the
		// inventory; otherwise the previous instance in detail is kept. Costumes differ: their
		// list is always cleared and rebuilt.
		if (ci.ball.seq != 0 && m_Inventory.GetBall(ci.ball.seq) != null)
			detail.ball_instance = m_Inventory.GetBall(ci.ball.seq).instance;
		if (ci.club_skin.seq != 0 && m_Inventory.GetClubSkin(ci.club_skin.seq) != null)
			detail.club_skin_instance = m_Inventory.GetClubSkin(ci.club_skin.seq).instance;
		detail.costume_item_list.Clear();
		// Unequipped slots have seq 0 and are skipped. Items missing from the inventory are simply
		// left out of the rebuilt list.
		ItemIdentifier[] costumes = new ItemIdentifier[] { ci.cloth_up, ci.cloth_down, ci.hand, ci.foot, ci.head, ci.face, ci.glasses, ci.club_bag };
		for (int i = 0; i < costumes.Length; i++)
		{
			if (costumes[i].seq == 0) continue;
			var item = m_Inventory.GetClothesItem(costumes[i].seq);
			if (item != null)
				detail.costume_item_list.Add(item.instance);
		}
		// 헤어(head)와 얼굴(face)은 미용 아이템 목록에서 찾는다(아이템 번호가 키)
		detail.beauty_item_list.Clear();
		foreach (ItemIdentifier beauty in new ItemIdentifier[] { ci.head, ci.face })
			if (m_Inventory.GetBeautyItem(beauty.index) != null)
				detail.beauty_item_list.Add(m_Inventory.GetBeautyItem(beauty.index).instance);
		// Records the equipped club skin's index for the slog fields.
		m_slog_EquipSkin = ci.club_skin.index;
	}

	// 서버가 준 착용 목록(equip_cd, seq_item_id)을 반영
	public static void SetCharacterDetailInstance(Global_CharEquipInstance equip)
	{
		if (equip == null) return;
		// Slot changes are made on ci and take effect when the final call stores it as
		// m_currentCharacterInstance.
		CharacterInstance ci = m_currentCharacterInstance;
		// equip_cd and seq_item_id are parallel lists read in pairs. If their lengths differ,
		// entries past the end of the shorter list are ignored.
		for (int i = 0; i < equip.equip_cd.Count && i < equip.seq_item_id.Count; i++)
		{
			long seq = equip.seq_item_id[i];
			ItemIdentifier id = new ItemIdentifier();
			id.seq = seq;
			switch ((eEquipType)equip.equip_cd[i])
			{
				// The club goes straight into character_info and has no slot in ci. Each continue
				// in this switch skips the clothing switch below.
				case eEquipType.CLUB:
					var club = m_Inventory.GetBaseClub(seq);
					if (club != null) m_Main.character_info.base_club_instance = club.instance;
					continue;
				case eEquipType.BALL:
					var ball = m_Inventory.GetBall(seq);
					// If the ball is not in the inventory, the slot still takes the seq but keeps
					// id's default index.
					if (ball != null) id.index = ball.instance.item_index;
					ci.ball = id;
					continue;
				case eEquipType.CLUBSKIN:
					var skin = m_Inventory.GetClubSkin(seq);
					if (skin != null) id.index = skin.instance.item_index;
					ci.club_skin = id;
					continue;
			}
			// Every other code is looked up as clothing. A code that matches none of the cases
			// below still does the lookup but changes no slot.
			var cloth = m_Inventory.GetClothesItem(seq);
			if (cloth != null) id.index = cloth.instance.item_index;
			switch ((eEquipType)equip.equip_cd[i])
			{
				case eEquipType.CLOTH_UP: ci.cloth_up = id; break;
				case eEquipType.CLOTH_DOWN: ci.cloth_down = id; break;
				case eEquipType.HAND: ci.hand = id; break;
				case eEquipType.FOOT: ci.foot = id; break;
				case eEquipType.HEAD: ci.head = id; break;
				case eEquipType.FACE: ci.face = id; break;
				case eEquipType.GLASSES: ci.glasses = id; break;
				case eEquipType.CLUBBAG: ci.club_bag = id; break;
				case eEquipType.SKIN: ci.skin = id; break;
				case eEquipType.BODY: ci.body = id; break;
			}
		}
		// Rebuilds character_info from the updated slots, so a ball, club skin or costume found
		// here also replaces its instance there.
		SetCharacterDetailInstance(ci);
	}

	public static void SetCharacterClubSkin(Global_ClubSkinItemInstance instance)
	{
		if (instance == null) return;
		m_Main.character_info.club_skin_instance = instance;
		// Keeps character_info, the current instance's club_skin slot and the slog value in step
		// without a full rebuild.
		m_currentCharacterInstance.club_skin.seq = instance.item_seq;
		m_currentCharacterInstance.club_skin.index = instance.item_index;
		m_slog_EquipSkin = instance.item_index;
	}

	// 능력치 4종(POWER, MENTAL, IMPACT, CONTROL)
	public static int[] GetUserStats()
	{
		// Sized by eAbility.MAX and filled in enum order, so index i holds the stat for
		// (eAbility)i. The cast truncates each float stat toward zero.
		int[] stats = new int[(int)eAbility.MAX];
		for (int i = 0; i < stats.Length; i++)
			stats[i] = (int)abilityData.GetStat((eAbility)i);
		return stats;
	}
	#endregion

	#region 능력치
	public static float GetBonusVars(eEnchantBonusType type)
	{
		return abilityData.GetBonus(type);
	}

	// 능력치를 모을 때 쓰는 환경값(레벨, 기어스코어, 필드 테마...)
	public static AbilityConfig CollectAbilityConfig(int themeCode = -1)
	{
		// Every property value is stored as a string.
		AbilityConfig cfg = new AbilityConfig();
		cfg.Set(eClothesProperties.PLAYER_LEVEL, GetLevel().ToString());
		cfg.Set(eClothesProperties.GEAR_SCORE, m_Inventory.GetGearScore().ToString());
		cfg.Set(eClothesProperties.CLUB_SKIN_COUNT, m_Inventory.GetPlayerClubSkins().Count.ToString());
		// The default -1 leaves FIELD_THEME unset; theme 0 counts as valid and is set.
		if (themeCode >= 0)
			cfg.Set(eClothesProperties.FIELD_THEME, themeCode.ToString());
		return cfg;
	}

	// 유저, 장비, 의상, 캐디, 패시브 슬롯의 능력치를 다시 모은다
	public static void UpdateAbilities(AbilityConfig cfg)
	{
		// Collection starts from a cleared abilityData and runs in a fixed order: user, base club,
		// ball, club skin, caddie, costumes, then passive slots. Empty equipment and empty passive
		// slots are skipped.
		abilityData.Clear();
		List<IAbilitySource> sources = new List<IAbilitySource>();
		sources.Add(m_userInfo);
		CharacterInstanceDetail detail = m_Main.character_info;
		if (detail.base_club_instance != null) sources.Add(detail.base_club_instance);
		if (detail.ball_instance != null) sources.Add(detail.ball_instance);
		if (detail.club_skin_instance != null) sources.Add(detail.club_skin_instance);
		if (detail.caddie_instance != null) sources.Add(detail.caddie_instance);
		for (int i = 0; i < detail.costume_item_list.Count; i++)
		{
			IAbilitySource src = detail.costume_item_list[i];
			if (src != null) sources.Add(src);
		}
		for (int i = 0; i < m_passiveSlotInfo.Count; i++)
		{
			if (m_passiveSlotInfo[i].Value != null) sources.Add(m_passiveSlotInfo[i].Value);
		}
		for (int i = 0; i < sources.Count; i++)
		{
			// Every source is evaluated under the same cfg, so level, gear score and theme
			// conditions are judged once per call.
			abilityData.AddRange(sources[i].GetAbilities(cfg));
		}
	}

	public static void AddAbility(AbilityValue value)
	{
		abilityData.Add(value);
	}

	public static void RemoveAbility(AbilityValue value)
	{
		abilityData.Remove(value);
	}

	public static void RemoveAllBonus()
	{
		abilityData.Bonus.Clear();
	}
	#endregion

	#region 이벤트
	public static EventInfoBase FindEventByType(eEventType type)
	{
		// Returns the first event of that type, or null if there is none.
		return m_GlobalEventInfoList.Find(x => x.m_EventType == type);
	}

	public static void RemoveEventByType(eEventType type)
	{
		m_GlobalEventInfoList.RemoveAll(x => x.m_EventType == type);
	}

	public static EventInfoTicketSale GetTicketEvent(int targetMode)
	{
		// The sale window is half-open: it runs from m_StartTime up to but not including
		// m_EndTime, judged by server time rather than the device clock. The first matching sale
		// wins.
		DateTime now = Time_Handler.ServerTime;
		return m_TicketSales.Find(x => x.m_TargetMode == targetMode && x.m_StartTime <= now && now < x.m_EndTime);
	}

	public static EventInfoStageClear FindStageEventByID(int eventID)
	{
		return m_StageEvents.Find(x => x.m_EventID == eventID);
	}

	public static void RemoveStageEventByID(int eventID)
	{
		m_StageEvents.RemoveAll(x => x.m_EventID == eventID);
	}

	public static List<EventInfoStageClear> FindStageEventByStepIndex(int stepIndex)
	{
		// Both the argument and each event's m_StageIndex are reduced to their STEP part, so any
		// stage within the same step matches.
		int step = GlobalStageModeData.transfer_gameidx(stepIndex, GlobalStageModeData.StageGameDigit.STEP);
		return m_StageEvents.FindAll(x => GlobalStageModeData.transfer_gameidx(x.m_StageIndex, GlobalStageModeData.StageGameDigit.STEP) == step);
	}

	public static List<EventInfoStageClear> FindStageEventByLicenseIndex(int licenseIndex)
	{
		// Same comparison as above, but on the LICENSE part of the index.
		int license = GlobalStageModeData.transfer_gameidx(licenseIndex, GlobalStageModeData.StageGameDigit.LICENSE);
		return m_StageEvents.FindAll(x => GlobalStageModeData.transfer_gameidx(x.m_StageIndex, GlobalStageModeData.StageGameDigit.LICENSE) == license);
	}
	#endregion

	#region 기타
	public static void SetLanguage(string language)
	{
		Localization.language = language;
	}

	public static void ClearChatList()
	{
		chatItemList.Clear();
	}

	public static void SetFriendInfo(SC_GetFriendInfoList result)
	{
		m_FriendInfoList = result;
	}

	// 선물상자에서 받은 아이템(성별에 맞는 인덱스)을 재화에 더한다
	public static void AddGifBoxItem(int giftIndex)
	{
		GiftBoxReward reward = ThreadSafeSingleton<Global_GiftBoxRewardTable>.Instance.GetRewardInfo(giftIndex);
		// A missing reward or an unknown item ends the call with no change.
		if (reward == null) return;
		// The female index is used only for DEFAULT_GIRL and only when it is non-zero; otherwise
		// the shared itemIndex is used.
		int itemIndex = (m_characterCustomize.char_cd == CharacterCode.DEFAULT_GIRL && reward.itemIndexFemale != 0) ? reward.itemIndexFemale : reward.itemIndex;
		ItemInfo info = Global_ItemTable.GetItemInfo(itemIndex);
		if (info == null) return;
		// Item types outside these four change nothing.
		switch ((eItemType)info.item_type_cd)
		{
			case eItemType.GOLD: SetGOLD(GetGOLD() + reward.itemQty); break;
			// CASH and TEEPEG are shorts, so a sum over 32767 wraps to a negative value in the
			// cast.
			case eItemType.TROPHY: SetCASH((short)(GetCASH() + reward.itemQty)); break;
			case eItemType.PLAYGOLFBALL: SetTEEPEG((short)(GetTEEPEG() + reward.itemQty)); break;
			case eItemType.EXP: SetEXP(GetEXP() + reward.itemQty); break;
		}
	}

	// 로그아웃/채널 변경 때 유저 데이터를 비운다
	public static void Clear()
	{
		// m_Main and abilityData are replaced with new objects rather than cleared. Any reference
		// to them taken earlier still points at the old user's data, while m_userInfo and
		// m_passiveSlotInfo read through m_Main and follow the new object.
		m_Main = new UserMainData();
		m_Inventory.Clear();
		m_currentCharacterInstance = new CharacterInstance();
		m_keepingSkillsDic.Clear();
		abilityData = new AbilityData();
		m_PVPUserInfoUI_ItemList.Clear();
		m_AIUserInfoList.Clear();
		m_PVPBotDataCachingList.Clear();
		arrMyEndHoleScore.Clear();
		m_TransitSceneData = null;
		m_SocialAttendance = null;
		m_FriendInfoList = null;
		m_GlobalEventInfoList.Clear();
		m_StageEvents.Clear();
		m_TicketSales.Clear();
		m_NoticeList.Clear();
		m_MessageList.Clear();
		chatItemList.Clear();
		mail_count = 0;
		achivement_complete_count = 0;
		m_LastTimeWhenFriendInfo_STAGE = m_LastTimeWhenFriendInfo_AMA = m_LastTimeWhenFriendInfo_PRO = m_LastTimeWhenFriendInfo_PVP = -1f;
		// Resets every rank sub-type flag to false.
		for (int i = 0; i < m_rankSubTypeCheck.Length; i++) m_rankSubTypeCheck[i] = false;
	}

	// PVP 재접속 중 PVPConnector 가 처리하지 않은 패킷을 인게임 PVP 처리기로 넘긴다
	public static void PvpPacketProcessFunc(NetLib.Packet packet)
	{
		// Sub-codes of 100 or more are dropped before m_ProcessFunc is indexed. Lower codes with
		// no registered handler are ignored.
		if (packet.m_SUB >= 100) return;
		if (PvpModeProcessor.m_ProcessFunc[packet.m_SUB] != null)
			PvpModeProcessor.m_ProcessFunc[packet.m_SUB](packet.m_Message);
	}
	#endregion

	#region 씬 전환
	// 로그인 후: 플레이어 정보와 인벤토리를 받고, 진행중인 게임이 있는지 물어보고 갈 씬을 정한다
	public static void SendTransitScene()
	{
		// Starts the login chain; nothing further happens until PlayerInfoResponseFunc receives
		// the reply.
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/GetPlayerInfo.aspx", ToJson(new CS_GetPlayerInfo()), PlayerInfoResponseFunc);
	}

	static IEnumerator PlayerInfoResponseFunc(WWW www)
	{
		// Yielding on www first means the rest of the handler runs only after the download has
		// ended.
		yield return www;
		// On a transport error or a failed CheckError, the chain stops here and no later request
		// is sent.
		if (www.error != null) yield break;
		SC_GetPlayerInfo spacket = Parse<SC_GetPlayerInfo>(www);
		if (!CheckError(www, spacket.error_info)) yield break;

		m_Main.user_info = spacket.userInfo;
		// The star count is copied into the stage data as well as kept in user_info.
		m_GlobalStageModeData.aquired_star = spacket.userInfo.star;
		m_characterCustomize = spacket.customizeInfo;
		m_currentCharacterInstance = spacket.characterInst;

		// 인벤토리 목록 8개를 받은 뒤(CountList) 씬 전환을 묻는다
		s_pendingLists = 8;
		// The counter is set before any send, so each of these eight requests goes through Request
		// while it is above zero and gets wrapped.
		SendPKGetUserBaseClubItemList();
		SendPKGetUserBallItemList();
		SendPKGetUserClubSkinItemList();
		SendPKGetUserClothesItemList(null);
		SendPKGetUserBeautyItemList();
		SendPKGetUserBuffItemList();
		SendPKGetUserEnchantStoneItemList(-1);
		SendPKGetUserClothesPackItemList();
	}

	static IEnumerator TransitSceneResponseFunc(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_TransitScene spacket = Parse<SC_TransitScene>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_TransitSceneData = spacket;
		m_slog_GameSeq = spacket.gameSeq;
		// This must run before UpdateAbilities, which reads the ball, club-skin and costume
		// instances that this call fills into character_info.
		SetCharacterDetailInstance(m_currentCharacterInstance);
		UpdateAbilities(CollectAbilityConfig());
		// These two are sent after the counter has reached zero, so they are neither counted nor
		// wrapped.
		SendPKGetEventList();
		SendPKGetStageProgress();
		if ((eTransitSceneType)spacket.scene_num == eTransitSceneType.CHARACTER_CREATE)
			SceneChanger.instance.LoadLevel("Scene_CreateCharacterGlobal");
		else
			SceneChanger.instance.LoadLevel("Scene_MainGlobal");
	}

	// 로비에서: 받아 둔 씬 전환 정보대로 이어하기를 진행하고 비운다
	public static void TransitScene()
	{
		SC_TransitScene data = m_TransitSceneData;
		if (data == null) return;
		switch ((eTransitSceneType)data.scene_num)
		{
			case eTransitSceneType.GO_ON_STAGEMODE:
				// 스텝 시작(Panel_SelectStep)과 같은 값을 최근 스테이지와 진행 중인 맵 순서로 채운다
				GameMode = Shared.eGameMode.StageModeGame;
				GameModeGlobal = eGameModeGlobal.STAGE;
				m_GlobalStageModeData.game_idx = m_userInfo.resentlyStageIndex;
				m_GlobalStageModeData.maplist_idx = data.mapOrder;
				// Map indices come from the step table for the game_idx just assigned, so game_idx
				// must be set first.
				m_GlobalStageModeData.SetMapIndices(Global_StageTable.Instance.GetStepInfo(m_GlobalStageModeData.game_idx).map);
				m_PlayerOrder = data.playerOrder;
				m_BotDataList = data.botDatas.Values.ToList();
				m_progressHoleScore = data.progress_hole_score;
				m_progressGameInfo = ShotProgress_Secure.OriginToSecure(data.shot_info);
				m_shot_progressed = false;
				m_progressGameInfo.shot_init.remain_skill_count = data.usableSkillCount;
				game_environment.wind_dir = data.shot_info.shot_init.wind_dir;
				game_environment.wind_speed = data.shot_info.shot_init.wind_speed;
				m_LastShotInfo.Set(data.shot_info.shot_init.start_x, data.shot_info.shot_init.start_y, data.shot_info.shot_init.start_z);
				// Cleared before loading, so a second TransitScene call does nothing.
				m_TransitSceneData = null;
				SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
				break;
			case eTransitSceneType.GO_ON_PVPMODE:
				// Unlike the other cases, the PVP branch leaves m_TransitSceneData set for the PVP
				// lobby to read.
				TransitScenePVPMode();
				break;
			default:
				// Any other scene type just discards the data.
				m_TransitSceneData = null;
				break;
		}
	}

	// PVP 재접속: PVP 로비로 가서 PVPConnector 가 m_TransitSceneData 로 복구한다
	public static void TransitScenePVPMode()
	{
		// Setting this to PVP also switches m_GameDataProvider to PVP through the property setter.
		GameModeGlobal = eGameModeGlobal.PVP;
		m_IsReconnect = true;
		SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
	}
	#endregion

	#region 인벤토리 요청
	static bool CheckError(WWW www, ErrorInfo error_info)
	{
		// A memcached error gets its own popup and no error report. Any other non-success code
		// shows a popup keyed by the enum name and is reported. Only ERR_SUCCEED returns true.
		if (error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
		{
			PacketManager.Instance.ShowMemcachedErrorPopup();
			return false;
		}
		if (error_info.error_code != eErrorCode.ERR_SUCCEED)
		{
			PopupManager.ViewPopup1(Localization.Get(error_info.error_code.ToString()), null);
			PacketManager.Instance.SendErrorReport(error_info);
			return false;
		}
		return true;
	}

	// 로그인 직후 인벤토리 목록 요청들이 모두 끝나면 씬 전환을 묻는다 (요청은 동시에 처리된다)
	static int s_pendingLists;

	/// <summary>
	/// The counter is set to 8 by PlayerInfoResponseFunc, decremented by CountList, and the wrap
	/// below applies only while it is above zero.
	/// </summary>
	static void Request(string page, object packet, PacketManager.ResponseFunc response)
	{
		// Every request made while the counter is above zero is wrapped, not only the eight login
		// lists. The original handler is captured in inner so the lambda does not end up calling
		// itself through the reassigned response.
		if (s_pendingLists > 0)
		{
			PacketManager.ResponseFunc inner = response;
			response = www => CountList(inner(www));
		}
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + page, ToJson(packet), response);
	}

	static IEnumerator CountList(IEnumerator response)
	{
		// Replays the wrapped coroutine step by step, so the decrement happens only after it ends,
		// whether it finished normally or stopped early on an error.
		while (response.MoveNext())
			yield return response.Current;
		// Whichever wrapped request finishes last brings the count to zero and sends TransitScene.
		// With 8 pending, the eighth completion triggers it.
		if (--s_pendingLists == 0)
			PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/TransitScene.aspx", ToJson(new CS_TransitScene()), TransitSceneResponseFunc);
	}

	static string ToJson(object packet)
	{
		// Uses PacketManager's current asy and compressCD settings; Parse reads replies with the
		// same pair.
		return LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
	}

	static T Parse<T>(WWW www)
	{
		return LitJson.JsonMapper.ToPacketObject<T>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
	}

	// 테마, 라이센스, 스텝의 진행과 보유 라이센스, 라이센스 보상
	public static void SendPKGetStageProgress()
	{
		Request("GAME/GetStageProgress.aspx", new CS_GetStageProgress(), StageProgressResponse);
	}

	static IEnumerator StageProgressResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetStageProgress spacket = Parse<SC_GetStageProgress>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		// Each stage-progress field is overwritten from the reply; nothing is merged.
		m_GlobalStageModeData.theme_progress = spacket.progress;
		m_GlobalStageModeData.aquired_license = spacket.ownedLicence;
		m_GlobalStageModeData.reward_max = spacket.licenceMaxReward;
		m_GlobalStageModeData.reward_standard_time = spacket.standardTime;
	}

	public static void SendPKGetUserClubSkinItemList()
	{
		Request("ITEM/GetUserClubSkinItemList.aspx", new CS_GetUserClubSkinItemList(), ClubSkinItemListResponse);
	}

	static IEnumerator ClubSkinItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserClubSkinItemList spacket = Parse<SC_GetUserClubSkinItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		// Every inventory list handler clears its category before adding, so a reply replaces that
		// category instead of appending duplicates.
		m_Inventory.ClearPlayerClubSkinItems();
		foreach (var item in spacket.clubSkinItemInstanceList)
			m_Inventory.AddClubSkinFromInstance(item, true);
	}

	public static void SendPKGetUserEnchantStoneItemList(int itemIndex)
	{
		CS_GetUserEnchantStoneItemList packet = new CS_GetUserEnchantStoneItemList();
		// Login sends -1 here.
		packet.itemIndex = itemIndex;
		Request("ITEM/GetUserEnchantStoneItemList.aspx", packet, EnchantStoneItemListResponse);
	}

	static IEnumerator EnchantStoneItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserEnchantStoneItemList spacket = Parse<SC_GetUserEnchantStoneItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearEnchantStoneItem();
		foreach (var item in spacket.enchantStoneItems)
			m_Inventory.AddEnchantStoneFromInstance(item, true);
	}

	public static void SendPKGetUserClothesPackItemList()
	{
		Request("ITEM/GetUserClothesPackItemList.aspx", new CS_GetUserClothesPackItemList(), ClothesPackItemListResponse);
	}

	static IEnumerator ClothesPackItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserClothesPackItemList spacket = Parse<SC_GetUserClothesPackItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearClothesPackItem();
		foreach (var item in spacket.clothesPackItemInstanceList)
			m_Inventory.AddClothesPackItemFromInstance(item, true);
	}

	public static void SendPKGetUserClothesItemList(Action callback)
	{
		// The lambda passes callback through, so it runs only after the clothes list is stored. If
		// the request fails, the callback is never called.
		Request("ITEM/GetUserClothesItemList.aspx", new CS_GetUserClothesItemList(), www => ClothesItemListResponse(www, callback));
	}

	static IEnumerator ClothesItemListResponse(WWW www, Action callback)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserClothesItemList spacket = Parse<SC_GetUserClothesItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearPlayerClothesItem();
		foreach (var item in spacket.clothesItems)
			m_Inventory.AddClothesItemFromInstance(item, true);
		if (callback != null) callback();
	}

	public static void SendPKGetUserClothesDrawItemList()
	{
		// This list is not among the eight login requests; it is counted only if sent while the
		// login counter is still above zero.
		Request("ITEM/GetUserClothesDrawItemList.aspx", new CS_GetUserClothesDrawItemList(), ClothesDrawItemListResponse);
	}

	static IEnumerator ClothesDrawItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserClothesDrawItemList spacket = Parse<SC_GetUserClothesDrawItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearClothesDrawItem();
		foreach (var item in spacket.drawItems)
			m_Inventory.AddClothesDrawItemFromInstance(item, true);
	}

	public static void SendPKGetUserBeautyItemList()
	{
		Request("ITEM/GetUserBeautyItemList.aspx", new CS_GetUserBeautyItemList(), BeautyItemListResponse);
	}

	static IEnumerator BeautyItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserBeautyItemList spacket = Parse<SC_GetUserBeautyItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearBeautyItem();
		foreach (var item in spacket.beautyItems)
			m_Inventory.AddBeautyItemFromInstance(item, true);
	}

	public static void SendPKGetUserBaseClubItemList()
	{
		Request("ITEM/GetUserBaseClubItemList.aspx", new CS_GetUserBaseClubItemList(), BaseClubItemListResponse);
	}

	static IEnumerator BaseClubItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserBaseClubItemList spacket = Parse<SC_GetUserBaseClubItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearPlayerBaseClubItems();
		foreach (var item in spacket.baseClubs)
			m_Inventory.AddBaseClubFromInstance(item, true);
	}

	public static void SendPKGetUserBallItemList()
	{
		Request("ITEM/GetUserBallItemList.aspx", new CS_GetUserBallItemList(), BallItemListResponse);
	}

	static IEnumerator BallItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserBallItemList spacket = Parse<SC_GetUserBallItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearBallsItem();
		foreach (var item in spacket.balls)
			m_Inventory.AddBallFromInstance(item, true);
	}

	public static void SendPKGetUserBuffItemList()
	{
		Request("ITEM/GetUserBuffItemList.aspx", new CS_GetUserBuffItemList(), BuffItemListResponse);
	}

	static IEnumerator BuffItemListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetUserBuffItemList spacket = Parse<SC_GetUserBuffItemList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		m_Inventory.ClearBuffItem();
		foreach (var item in spacket.buffItems)
			m_Inventory.AddBuffItemFromInstance(item, true);
	}

	// 로비의 이벤트 배너(Panel_EventList)와 새 이벤트 표시가 읽는 이벤트 목록
	public static void SendPKGetEventList()
	{
		Request("EVENT/GetEventList.aspx", new CS_GetEventList(), EventListResponse);
	}

	static IEnumerator EventListResponse(WWW www)
	{
		yield return www;
		if (www.error != null) yield break;
		SC_GetEventList spacket = Parse<SC_GetEventList>(www);
		if (!CheckError(www, spacket.error_info)) yield break;
		// Both lists are replaced by the reply's own list objects, so a reference held to a
		// previous list no longer reflects the current data.
		m_GlobalEventInfoList = spacket.m_EventInfoList;
		m_GlobalBannerInfoList = spacket.m_BannerInfoList;
	}
	#endregion
}
