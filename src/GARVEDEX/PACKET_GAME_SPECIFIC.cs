using System;
using System.Collections.Generic;
using Shared;


namespace GARVEDEX
{
    /// <summary>
    /// 적용 게임 시스템 설정에 대한 정보 변경
    /// </summary>
    public class SC_ChangeGameSetting : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Defaults to "ko_kr", with "kr" as the country in CS_CreateNewPlayer. Change both
        /// defaults together if the default locale changes.
        /// </summary>
        public string langCd = "ko_kr";       // 언어 정보
        public bool allowPush = true;
        public bool allowNightlyPush = false;
        public bool allowPVPInvite = true;
        public bool allowFriendInvite = true;
        public List<NoticeInfo> notices = new List<NoticeInfo>();
        
        public SC_ChangeGameSetting(long _seq)
            : base()
        {
            // Runs after the base field initializers, so this value replaces the PACKET_CONFIG
            // sequence.
            packet_sequence = _seq;
        }
        public SC_ChangeGameSetting()
            : base()
        {
        }
    }

    /// <summary>
    /// 적용 게임 시스템 설정에 대한 정보 변경
    /// </summary>
    public class CS_ChangeGameSetting : CSPacket
    {
        /// <summary>
        /// Fields and defaults mirror SC_ChangeGameSetting. Keep the two packets in step, because
        /// the response reports the settings that were applied.
        /// </summary>
        public string langCd = "ko_kr";       // 언어 정보
        public bool allowPush = true;         // 푸시 수신 OnOff
        public bool allowNightlyPush = false; // 야간 푸시 수신 OnOff
        public bool allowPVPInvite = true;    // PVP 초대 수신 OnOff
        public bool allowFriendInvite = true; // 친구 초대 수신 OnOff

        public CS_ChangeGameSetting()
            : base()
        {
        }
    }
    
    /// <summary>
    /// 우편 목록 요청
    /// </summary>
    public class CS_MailList : CSPacket
    {
        public CS_MailList()
            : base()
        {
        }
    }
    
    /// <summary>
    /// 우편 목록
    /// </summary>
    public class SC_MailList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public List<MailInfo> mails = new List<MailInfo>();
        /// <summary>
        /// Defaults to the UTC time at which this object was constructed. The same applies to every
        /// DateTime.UtcNow field in this file.
        /// </summary>
        public DateTime server_time = DateTime.UtcNow;
        
        public SC_MailList(long _seq)
            : base()
        {
            packet_sequence = _seq;
        }
        public SC_MailList()
            : base()
        {
        }
    }

    /// <summary>
    /// 우편 전체 수령
    /// </summary>
    public class SC_TakeMailAll : SCPacket
    {
        public SC_TakeMailAll()
            : base()
        {
        }
        public SC_TakeMailAll(long _seq)
            : base()
        {
            packet_sequence = _seq;
        }

        public ErrorInfo error_info = new ErrorInfo();
        public List<MailRewardInfo> rewards = new List<MailRewardInfo>();
        /// <summary>
        /// Ids of missions completed by taking mail. The list is empty when none were completed.
        /// </summary>
        public List<int> cleared_missions = new List<int>();
    }

    /// <summary>
    /// 우편 전체 수령
    /// </summary>
    public class CS_TakeMailAll : CSPacket
    {
        /// <summary>
        /// Category of mail to take, stored as a byte.
        /// </summary>
        public byte category;
        public CS_TakeMailAll()
            : base()
        {
        }
    }

    /// <summary>
    /// 우편 개별 수령
    /// </summary>
    public class CS_TakeMailOne : CSPacket
    {
        public long seqMailID;
        public CS_TakeMailOne()
            : base()
        {
        }
    }

    /// <summary>
    /// 우편 개별 수령
    /// </summary>
    public class SC_TakeMailOne : SCPacket
    {
        /// <summary>
        /// No initializer, so this is null unless it is assigned. Check error_info and test for
        /// null before use.
        /// </summary>
        public MailItemInfo mailItem;
        public ErrorInfo error_info = new ErrorInfo();
        public List<int> cleared_missions = new List<int>();
        
        public SC_TakeMailOne(long _seq)
            : base()
        {
            packet_sequence = _seq;
        }
        public SC_TakeMailOne()
            : base()
        {
        }
    }

    /// <summary>
    /// 메일/미션 신규 알림 표시 처리
    /// </summary>
    public class SC_CheckNewIcon : SCPacket
    {
        public SC_CheckNewIcon()
            : base()
        {
        }
        public SC_CheckNewIcon(long _seq)
            : base()
        {
            packet_sequence = _seq;
        }

        public int mailCount;
        public int missionCompleteCount;
        public ErrorInfo error_info = new ErrorInfo();
    }

    /// <summary>
    /// 메일/미션 신규 알림 표시 처리
    /// </summary>
    public class CS_CheckNewIcon : CSPacket
    {
        public CS_CheckNewIcon()
            : base()
        {
        }
    }

    /// <summary>
    /// Base type for client-to-server requests. None of the subclasses here take a sequence
    /// argument, so every request gets its header fields from PACKET_CONFIG.
    /// </summary>
    public class CSPacket
    {
        public CSPacket()
        {
        }
        /// <summary>
        /// Field initializers run when the packet is constructed, so each request copies the
        /// PACKET_CONFIG values current at that moment. Build the packet after the token, node,
        /// sequence, market code and version are set. A packet built earlier keeps the old values.
        /// </summary>
        public long access_token = PACKET_CONFIG.m_clientAccessToken;
        public int shared_node = PACKET_CONFIG.m_clientSharedNode;
        /// <summary>
        /// Every request built without an explicit value carries the sequence that was current when
        /// it was constructed, not when it is sent.
        /// </summary>
        public long packet_sequence = PACKET_CONFIG.m_clientPacketSequence;
        public byte market_code = PACKET_CONFIG.m_clientMarketCode;
        public string version_info = PACKET_CONFIG.m_clientVersion;
    }
    
    /// <summary>
    /// Base type for server-to-client responses. packet_sequence starts as the client's current
    /// sequence. The constructors that take a long overwrite it, because field initializers run
    /// before the constructor body.
    /// </summary>
    public class SCPacket
    {
        public SCPacket()
        {
        }
        public eServerStatus server_status;
        /// <summary>
        /// Starts as the client's sequence at construction time. The constructors that take a
        /// sequence replace it, and the parameterless ones keep it.
        /// </summary>
        public long packet_sequence = PACKET_CONFIG.m_clientPacketSequence;
    }

    /// <summary>
    /// 제일 처음 처음 플레이하는 사용자 정보를 넣는다.
    /// </summary>
    public class CS_CreateNewPlayer : CSPacket
    {
        public string gameNickname;
        /// <summary>
        /// Null unless the caller assigns it before sending.
        /// </summary>
        public CharacterCustomize customize;
        /// <summary>
        /// Defaults to caddie code 1 when the player makes no choice.
        /// </summary>
        public byte caddieCode = 1;
        public string langCd = "ko_kr";
        public string countryCd = "kr";
    }

    /// <summary>
    /// CS_CreateNewPlayer 의 결과 패킷
    /// </summary>
    public class SC_CreateNewPlayer : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public SC_CreateNewPlayer(long seq)
            : base()
        {
            packet_sequence = seq;
        }
        /// <summary>
        /// Unlike the other responses, the parameterless constructor sets the sequence to 0 instead
        /// of keeping the client's current sequence.
        /// </summary>
        public SC_CreateNewPlayer()
            : base()
        {
            packet_sequence = 0;
        }
    }

    /// <summary>
    /// media type     json
    /// path           /protocol/SC_TransitScene_0
    /// allow method   POST
    /// </summary>
    public class CS_TransitScene : CSPacket
    {
    }
    /// <summary>
    /// mediaType     json
    /// path          /protocol/SC_TransitScene_0
    /// allow_method  POST
    /// </summary>
    public class SC_TransitScene : SCPacket
    {
        /// <summary>
        /// mapOrder : 맵 순서를 가리키는 변수입니다.
        /// </summary>
        public int mapOrder;

        /// <summary>
        /// 씬 넘버를 정하는 값
        /// </summary>
        public byte scene_num;
        public ErrorInfo error_info = new ErrorInfo();

        /// <summary>
        /// Defaults to 0 skills when no value is supplied.
        /// </summary>
        public int usableSkillCount = 0;
        /// <summary>
        /// Null unless it is assigned, unlike the other members of this packet, which start as
        /// empty instances.
        /// </summary>
        public StageMissionProgressList missionProgress;

        /// <summary>
        /// UI용 progress_hole_score 정보.
        /// </summary>
        public HoleScoreList.HoleScore progress_hole_score = new HoleScoreList.HoleScore();
        /// <summary>
        /// 현재 게임의 게임 진행의 존재 여부를 나타냅니다.
        /// </summary>
        public long gameSeq;
        public ShotProgress shot_info = new ShotProgress();

        /// <summary>
        /// Starts empty. An empty list means the response gave no turn order.
        /// </summary>
        public List<int> playerOrder = new List<int>();
        /// <summary>
        /// Keyed by string. A lookup with a key that is not present throws KeyNotFoundException, so
        /// use TryGetValue.
        /// </summary>
        public Dictionary<string, List<RoomUserInfo>> botDatas = new Dictionary<string, List<RoomUserInfo>>();
        public PVPReconnectKey m_ReconnKeys = new PVPReconnectKey();

        /// <summary>
        /// Byte codes for scene objects that should be shown. An empty list shows none of the
        /// listed objects.
        /// </summary>
        public List<byte> visibleObject = new List<byte>(); //화살, 홀 등등
        public List<GiftBoxReward> giftBoxRewards = new List<GiftBoxReward>();


        public SC_TransitScene(long _seq)
            : base()
        {
            packet_sequence = _seq;
        }
        public SC_TransitScene()
            : base()
        {
        }
    }

    /// <summary>
    /// CS_GetPlayerInfo 의 결과 패킷
    /// userInfo
    /// userInfo.currentCharacterID
    /// </summary>
    public class SC_GetPlayerInfo : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public UserInfo userInfo = new UserInfo();
        public CharacterCustomize customizeInfo = new CharacterCustomize();
        public CharacterInstance characterInst = new CharacterInstance();
        public SC_GetPlayerInfo(long _seq)
            : base()
        {
            packet_sequence = _seq;
        }
        public SC_GetPlayerInfo()
            : base()
        {
        }
    }

    /// <summary>
    /// 유저 정보
    /// 로비에서 친구명, 게임에서 플레이어 명, 클럽 하우스에서 내 정보 등등에서 즉각적 호출이 필요한 경우에 사용함.
    /// 캐릭터를 제외한 정보만 필요한 경우 사용함.(클럽 정보 화면 등등에서)
    /// </summary>
    public class CS_GetUserInfo : CSPacket
    {
        public CS_GetUserInfo()
            : base()
        {
        }
    }

    /// <summary>
    /// CS_GetUserInfo 의 결과 패킷
    /// </summary>
    public class SC_GetUserInfo : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public UserInfo user_info = new UserInfo();
        public CharacterInstanceDetail character_info = new CharacterInstanceDetail();
    }

    /// <summary>
    /// EnterClubResult에서 실시간 유저 정보를 얻어 오는 경우에 사용함. 간략화된 정보만 필요
    /// </summary>
    public class CS_GetSimplicityUserInfo : CSPacket
    {
        public int target_user_dbid;
        public int target_user_code;
        public CS_GetSimplicityUserInfo()
            : base()
        {
        }
    }

    /// <summary>
    /// CS_GetSimplicityUserInfo 의 결과 패킷
    /// </summary>
    public class SC_GetSimplicityUserInfo : SCPacket
    {
        public string nickname = string.Empty;
        public int exp = 0;
        public CharacterInstance character_info = new CharacterInstance();
        public CaddieInstance equip_caddie_inst = new CaddieInstance();
        /// <summary>
        /// Defaults to 1200 when no value is supplied. SC_EnterMain and SC_GetWeeklyRecordAndReward
        /// use the same default.
        /// </summary>
        public int rankPoint = 1200;
        public string profile_image_url = string.Empty;
        /// <summary>
        /// Flag stored as a byte, with a default of 0.
        /// </summary>
        public byte allow_profileimg_show = 0;
        public int curr_pro_ranking_in_global;
        public int curr_pvp_ranking_in_global;
        public ErrorInfo error_info = new ErrorInfo();
    }

    /// <summary>
    /// 사용자 키 보유 아템 구입
    /// </summary>
    [Obsolete("이 클래스는 더이상 사용되지 않습니다. CS_BuyGameAsset을 사용해주세요", true)]
    public class CS_BuyBaseObject : CSPacket
    {
        public byte ball_or_gold;
        public byte index;
        public CS_BuyBaseObject()
            : base()
        {
        }
    }

    /// <summary>
    /// 사용자 키 보유 아템 구입
    /// </summary>
    [Obsolete("이 클래스는 더이상 사용되지 않습니다. SC_BuyGameAsset을 사용해주세요", true)]
    public class SC_BuyBaseObject : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int remain_gold = 0;
        /// <summary>
        /// short values cap at 32767.
        /// </summary>
        public short remain_trophy = 0;
        public short remain_golfball = 0;
    }

    /// <summary>
    /// 캐릭터 1회 확인에 필요한 재화가 소모되지 않았을 때 캐릭터 정보를 1회성으로 확인할 수 있는 정보
    /// </summary>
    public class CS_PeekCharacter : CSPacket
    {
        public int character_index = 0;
    }

    /// <summary>
    /// 캐릭터 1회 확인에 필요한 재화가 소모되지 않았을 때 캐릭터 정보를 1회성으로 확인할 수 있는 정보
    /// </summary>
    public class SC_PeekCharacter : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public CharacterInstance character_info = new CharacterInstance();
    }

    #region *   MCO-33 임시 화면에서 사용하는 정보   *
    
    /// <summary>
    /// 게임 첫 시작화면에서 사용할 정보 얻기
    /// </summary>
    public class CS_GetPlayerInfo : CSPacket
    {
        public CS_GetPlayerInfo()
            : base()
        {
        }
    }

    #endregion

    /// <summary>
    /// 메인 씬에서 사용할 정보 얻기
    /// </summary>
    [Obsolete("이 패킷은 더이상 사용되지 않습니다. CS_GetPlayerInfo를 사용해주세요.", false)]
    public class CS_EnterMain : CSPacket
    {
        public CS_EnterMain()
            : base()
        {
        }
    }

    /// <summary>
    /// 결과 패킷
    /// </summary>
    [Obsolete("이 패킷은 더이상 사용되지 않습니다. SC_GetPlayerInfo를 사용해주세요.", false)]
    public class SC_EnterMain : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public UserInfo user_info = new UserInfo();

        public CharacterInstanceDetail character_info = new CharacterInstanceDetail();

        /// <summary>
        /// 랭킹 포인트
        /// </summary>
        public int rankPoint = 1200;

        // 남은 초
        public int ranking_clear_remain_time = 0;

        /// <summary>
        /// 새소식 메시지 사용여부
        /// </summary>
        public byte new_flag_match = 0;
        public byte new_flag_event = 0;
        public byte new_flag_message = 0;
        public byte new_flag_shop = 0;

        //상점 할인여부
        public byte sale_flag_shop = 0;

        /// <summary>
        /// Pairs an int key with its slot info, kept as a list so that order is preserved.
        /// </summary>
        public List<KeyValueT2<int,  PassiveSlotInfo>> m_passiveSlotInfo = new List<KeyValueT2<int, PassiveSlotInfo>>();

        public GameSettings game_settings = new GameSettings();

        public byte current_hole_number = 0;
    }


    /// <summary> 주간 기록과 보상 불러오기 
    /// 
    /// </summary>
    public class CS_GetWeeklyRecordAndReward : CSPacket
    {
        public string kakao_id_str = string.Empty;

        public CS_GetWeeklyRecordAndReward()
            : base()
        {
        }
    }

    /// <summary>
    /// 결과 패킷
    /// </summary>
    public class SC_GetWeeklyRecordAndReward : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int rankPoint = 1200;
        public int prev_ama_ranking_in_friend;
        public int prev_pro_ranking_in_friend;
        public int prev_pro_ranking_in_global;

        public int prev_pvp_ranking_in_friend;
        public int prev_pvp_ranking_in_global;
        public int prev_pvp_ranking_in_global_rank_cd;

        public int curr_pro_ranking_in_global;
        public int curr_pvp_ranking_in_global;

        public byte already_seen_lastweek_ranking = 0;
        /// <summary>
        /// Defaults to 10000 seconds, about 2 hours 47 minutes, when no value is supplied.
        /// </summary>
        public int next_ninehole_round_left_secs = 10000;    // 9홀 다음시작까지 시간 (초단위 정수)

        // 지난주 관련 정보
        public int prev_week_theme_cd = 1000;
        /// <summary>
        /// Placeholder default nickname that is shown if no value is supplied.
        /// </summary>
        public string prev_week_winner_nickname = "RedBull";       // 지난주 영웅 닉네임
        public BaseScoreInfo prev_week_winner_score_info = new BaseScoreInfo();

        /// <summary>
        /// All three dictionaries are keyed by string and start empty. An absent key means no
        /// entry, not a zero score.
        /// </summary>
        public Dictionary<string, BaseScoreInfo> curr_ama_score_info = new Dictionary<string, BaseScoreInfo>();
        public Dictionary<string, BaseScoreInfo> prev_pro_score_info = new Dictionary<string, BaseScoreInfo>();
        public Dictionary<string, BaseScoreInfo> curr_pro_score_info = new Dictionary<string, BaseScoreInfo>();
        public BaseScoreInfo prev_pvp_score_info = new BaseScoreInfo();
        public BaseScoreInfo curr_pvp_score_info = new BaseScoreInfo();

        /// <summary>
        /// 이번주 연승 구간
        /// </summary>
        public int successvieWinCnt;
    }

    #region IndexSystem Methods

    public class CS_GetAllKeepingItemInfo : CSPacket
    {
        public CS_GetAllKeepingItemInfo()
            : base()
        {
        }
    }

    public class CS_BuyItem : CSPacket
    {
        public byte gold_or_trophy;
        public int product_seq;
        public IndexSystem.eIndexType product_type;
        /// <summary>
        /// A byte, so one request can buy at most 255 items.
        /// </summary>
        public byte buy_amount;
    }

    public class SC_BuyItem : SCPacket
    {
        public int remain_gold;
        public int remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();

        public long product_seq;
        public byte limit_type;
        public int remain_count;
        /// <summary>
        /// Defaults to the UTC construction time, not a real expiry. Read it as meaningful only
        /// when the purchase has a time limit.
        /// </summary>
        public DateTime expire_time = DateTime.UtcNow;
        public List<byte> costume_abilities = new List<byte>();//착용 장비 능력치
        public List<byte> costume_abilities_value = new List<byte>();//장비 능력 수치
        /// <summary>
        /// Defaults to 0, which is also a valid index, so read it together with error_info.
        /// </summary>
        public int lotto_card_peeked_index = 0;
        public List<int> lotto_card_candidate_list = new List<int>();//슬롯 머신 숫자 리스트(reels)
    }

    public class CS_BuyItemAll : CSPacket
    {
        /// <summary>
        /// Each pair combines an int with a byte amount, so each entry's amount is limited to 0 to
        /// 255.
        /// </summary>
        public List<KeyValueT2<int, byte>> buyItemList = new List<KeyValueT2<int, byte>>();
    }

    public class SC_BuyItemAll : SCPacket
    {
        public int remain_gold;
        public int remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();
        public List<CostumeItemInstance> costume_info_list = new List<CostumeItemInstance>();
        public CharacterInstance character_info = new CharacterInstance();
    }

    public class CS_BuyItemSet : CSPacket
    {
        public int product_seq;
        /// <summary>
        /// Byte flag with a default of 0. The response echoes it back as
        /// req_immediately_equip_flag.
        /// </summary>
        public byte immediately_equip_flag = 0;
        public List<int> set_item_indics = new List<int>();
    }

    public class SC_BuyItemSet : SCPacket
    {
        public int remain_gold;
        public int remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Echoes of the request fields. They let the response handler work without keeping the
        /// original request.
        /// </summary>
        public int req_product_seq;
        public byte req_immediately_equip_flag = 0;
        public List<int> req_set_item_indics = new List<int>();
        public List<CostumeItemInstance> costume_info_list = new List<CostumeItemInstance>();
        public CharacterInstance character_info = new CharacterInstance();
    }

    /// <summary>
    /// 클럽 재료 패키지 구입 요청
    /// </summary>
    public class CS_BuyClubMaterialPackage : CSPacket
    {
        public int package_index;
        public byte is_ticket;
    }
    /// <summary>
    /// 클럽 재료 패키지 구입 응답
    /// </summary>
    public class SC_BuyClubMaterialPackage : SCPacket
    {
        public int remain_gold;
        public int remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Keyed by string and starts empty. An empty dictionary means no materials were returned.
        /// </summary>
        public Dictionary<string, ClubSetMaterial> materials = new Dictionary<string, ClubSetMaterial>();
    }

    /// <summary>
    /// 클럽 재료 판매 요청
    /// </summary>
    public class CS_SellClubMaterial : CSPacket
    {
        public int material_index;
    }
    /// <summary>
    /// 클럽 재료 판매 응답
    /// </summary>
    public class SC_SellClubMaterial : SCPacket
    {
        public int material_index;
        public int remain_item_count;
        // 공통
        public int remain_gold;
        public ErrorInfo error_info = new ErrorInfo();
    }

    public class CS_StageOpenByTrophy : CSPacket
    {
        public byte stage_number;
    }

    public class SC_StageOpenByTrophy : SCPacket
    {
        public int remain_trophy;
        /// <summary>
        /// Trophy cost for the stage, reported even when the balance is not enough.
        /// </summary>
        public int need_trophy;
        public ErrorInfo error_info = new ErrorInfo();
    }

    /// <summary>
    /// 슬롯 장비 구입 요청
    /// </summary>
    public class CS_BuyEquipLotto : CSPacket
    {
        public int costume_index;
    }

    /// <summary>
    /// 슬롯 장비 구입 응답
    /// </summary>
    public class SC_BuyEquipLotto : SCPacket
    {
        public int remain_gold;
        /// <summary>
        /// A short, unlike the int remain_trophy in the other shop responses. Values above 32767 do
        /// not fit.
        /// </summary>
        public short remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Index that selects the chosen entry in lotto_card_candidate_list. 0 is also the default
        /// when nothing was chosen.
        /// </summary>
        public int lotto_card_peeked_index = 0;//선택된 슬롯 머신 인덱스
        public List<int> lotto_card_candidate_list = new List<int>();//슬롯 머신 숫자 리스트(reels)
        public List<byte> costume_ability = new List<byte>();//착용 장비 능력치
        public List<byte> costume_ability_value = new List<byte>();//장비 능력 수치
    }

    /// <summary>
    /// 장비 강화 요청
    /// </summary>
    public class CS_EnhanceEquipItem : CSPacket
    {
        public int equip_index;
        public ePaymentType payment_type;
    }

    /// <summary>
    /// 장비 강화 응답 패킷
    /// </summary>
    public class SC_EnhanceEquipItem : SCPacket
    {
        public int remain_gold;
        public int remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// 결과를 담아는 변수
        /// </summary>
        public CostumeItemInstance costume_item_info = new CostumeItemInstance();
    }

    /// <summary>
    /// 장비 강화 초기화 요청
    /// </summary>
    public class CS_EnhanceEquipReset : CSPacket
    {
        public int equip_item_index;
    }

    /// <summary>
    /// 장비 강화 초기화 응답
    /// </summary>
    public class SC_EnhanceEquipReset : SCPacket
    {
        public int remain_gold;
        public int remain_trophy;
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// 결과를 담아는 변수
        /// </summary>
        public CostumeItemInstance costume_item_info = new CostumeItemInstance();
    }

    /// <summary>
    /// 클럽 강화 요청
    /// </summary>
    public class CS_EnhanceClubItem : CSPacket
    {
        public int club_index;
    }

    /// <summary>
    /// 클럽 강화 응답 패킷
    /// </summary>
    public class SC_EnhanceClubItem : SCPacket
    {
        public int remain_gold;
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// 결과를 담아는 변수
        /// </summary>
        public ClubItemInstance club_item_info = new ClubItemInstance();
    }

    /// <summary>
    /// 캐디 뽑기 요청
    /// </summary>
    public class CS_PickRandomCaddie : CSPacket
    {
        public ePaymentType payment_type;
        public int payment_detail;
        public int product_seq;
    }

    /// <summary>
    /// 캐디 뽑기 응답
    /// </summary>
    public class SC_PickRandomCaddie : SCPacket
    {
        public ePaymentType payment_type;
        public int payment_detail;
        /// <summary>
        /// Balance left in the currency given by payment_type and payment_detail.
        /// </summary>
        public int remain_amount;
        public ErrorInfo error_info = new ErrorInfo();
        public CaddieInstance new_caddie = new CaddieInstance();
    }

    /// <summary>
    /// 캐디 선정 요청
    /// </summary>
    public class CS_UseCaddie : CSPacket
    {
        public long selected_caddie_code;
    }

    /// <summary>
    /// 캐디 선정 응답
    /// </summary>
    public class SC_UseCaddie : SCPacket
    {
        public long selected_caddie_code;
        public ErrorInfo error_info = new ErrorInfo();
    }

    /// <summary>
    /// 캐디 레벨업 요청
    /// </summary>
    public class CS_LevelupCaddie : CSPacket
    {
        public long target_caddie_code;
    }

    /// <summary>
    /// 캐디 레벨업 응답
    /// </summary>
    public class SC_LevelupCaddie : SCPacket
    {
        public long target_caddie_code;
        /// <summary>
        /// Comparing before_level with result_level shows whether the level changed. Equal values
        /// with no error mean the attempt did not raise the level.
        /// </summary>
        public byte before_level;
        public byte result_level;

        /// <summary>
        /// Gold spent on the level-up. It is reported next to the balance that remains after it.
        /// </summary>
        public int consume_gold;
        public int remain_gold;
        public ErrorInfo error_info = new ErrorInfo();
    }

    /// <summary>
    /// 캐디 합성 요청
    /// </summary>
    public class CS_MixCaddie : CSPacket
    {
        /// <summary>
        /// Caddie codes to combine. Duplicate and count rules are checked by the server, and any
        /// rejected codes come back in incorrect_caddie_code_list.
        /// </summary>
        public List<long> mixing_caddie_code_list = new List<long>();
    }

    /// <summary>
    /// 캐디 합성 응답
    /// </summary>
    public class SC_MixCaddie : SCPacket
    {
        public int remain_gold;
        /// <summary>
        /// Caddie codes from the mixing list that the server rejected. An empty list with no error
        /// means all codes were accepted.
        /// </summary>
        public List<long> incorrect_caddie_code_list = new List<long>();
        public ErrorInfo error_info = new ErrorInfo();
        public CaddieInstance new_caddie = new CaddieInstance();
    }


    #endregion

    #region REQ-IR-012
    /// <summary>
    /// 장비 착용 요청
    /// </summary>
    public class CS_EquipItem : CSPacket
    {
        public int equip_item_index;
        /// <summary>
        /// Byte flag. The response echoes it back as is_uneqiup.
        /// </summary>
        public byte unequip;
    }
    /// <summary>
    /// 장비 착용 응답
    /// </summary>
    public class SC_EquipItem : SCPacket
    {
        public byte is_uneqiup;
        public byte affected_eqiup_type;
        public int affected_eqiup_index;
        public ErrorInfo error_info = new ErrorInfo();
        public CharacterInstance character_info = new CharacterInstance();

    }

    #endregion

    #region REQ-IR-037, REQ-IR-038, 066
    /// <summary>
    /// 친구 초대
    /// </summary>
    public class CS_InvitingFriendList : CSPacket
    {
        public CS_InvitingFriendList()
            : base()
        {
        }
    }

    public class SC_InvitingFriendList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public short total_invite_count = 0;
        public short today_invite_count = 0;
        /// <summary>
        /// The ids are strings here, while the check response uses long values.
        /// </summary>
        public List<string> friend_kakao_id_list = new List<string>();
    }
    /// <summary>
    /// 친구 초대 시 자격 체크
    /// </summary>
    public class CS_InviteFriendCheck : CSPacket
    {
        /// <summary>
        /// Friend ids go out as strings, but SC_InviteFriendCheck returns them as long values.
        /// Convert one side before comparing the two lists.
        /// </summary>
        public List<string> friend_kakao_id_list = new List<string>();
    }

    public class SC_InviteFriendCheck : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public short total_invite_count = 0;
        public short today_invite_count = 0;
        public int remain_friendpoint_count = 0;

        /// <summary>
        /// 초대 자격이 있는지 아닌지 체크 되는 결과 리스트
        /// </summary>
        public List<long> result_friend_kakao_id_list = new List<long>();
    }

    #endregion

    #region REQ-IR-017
    /// <summary>
    /// 친구 정보 리스트 요청
    /// </summary>
    public class CS_GetFriendInfoList : CSPacket
    {
        public byte channeling_type;
        /// <summary>
        /// A single string, unlike the list used in CS_InviteFriendCheck. How the ids are joined is
        /// decided by the code that builds this value.
        /// </summary>
        public string friend_id_list = string.Empty;
        public List<eScoreCode> score_mode_cd = new List<eScoreCode>();
    }

    /// <summary>
    /// 친구 정보 리스트 응답
    /// </summary>
    public class SC_GetFriendInfoList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public List<eScoreCode> score_mode_cd = new List<eScoreCode>();
        public List<FriendInfo> friend_info_list = new List<FriendInfo>();
    }
    #endregion

    #region REQ-IR-065
    /// <summary>
    /// 친구 스코어 리스트 요청
    /// </summary>
    public class CS_GetFriendScoreInfoList : CSPacket
    {
        public byte channeling_type;
        public string friend_id_list = string.Empty;
        public List<eScoreCode> score_mode_cd = new List<eScoreCode>();
    }

    /// <summary>
    /// 친구 스코어리스트 응답
    /// </summary>
    public class SC_GetFriendScoreInfoList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Unlike the request and SC_GetFriendInfoList, this list has no initializer and is null
        /// unless it is assigned. Check for null before iterating.
        /// </summary>
        public List<eScoreCode> score_mode_cd;
        public List<FriendInfo> score_list = new List<FriendInfo>();
    }

    #endregion

    #region REQ-IR-004
    /// <summary>
    /// (MCO-1591)친구 포인트 주기 요청
    /// </summary>
    public class CS_GiveFriendpoint : CSPacket
    {
        public int m_FriendUserCode;
        public int m_FriendDBId;
    }

    /// <summary>
    /// (MCO-1591)친구 포인트 주기 요청 응답
    /// </summary>
    public class SC_GiveFriendpoint : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int friendpoint;
        public int point_send_count;
    }

    #endregion

    #region REQ-IR-005
    /// <summary>
    /// (MCO-1592)친구에게 자랑하기 요청
    /// </summary>
    public class CS_ShowOffToFriend : CSPacket
    {
        public int m_FriendUserCode;
    }

    /// <summary>
    /// (MCO-1592)친구에게 자랑하기 요청 응답
    /// </summary>
    public class SC_ShowOffToFriend : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int result_friendpoint;
        public int show_off_count;
    }

    #endregion

    #region REQ-IR-006
    /// <summary>
    /// (MCO-1595)친구 메시지 수신 확인 요청
    /// </summary>
    public class CS_CheckFriendMessageOption : CSPacket
    {
        public int friend_dbid;
        public int friend_user_code;
    }

    /// <summary>
    /// (MCO-1595)친구 메시지 수신 확인 요청 응답
    /// </summary>
    public class SC_CheckFriendMessageOption : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public byte battle_message_enable;
        public byte friend_point_enable;
        public byte profile_show_enable;
    }
    #endregion

    #region REQ-IR-007
    /// <summary>
    /// (MCO-1598)스테이지 오픈 상태 요청
    /// </summary>
    public class CS_GetStageOpenInfo : CSPacket
    {
        public short m_StageNumber;
    }

    /// <summary>
    /// (MCO-1598)스테이지 오픈 상태 요청 응답
    /// </summary>
    public class SC_GetStageOpenInfo : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// These three lists have no initializer and stay null unless they are assigned. Check for
        /// null before reading them.
        /// </summary>
        public List<int> m_RequestConfirmFriendsUserCodeList;
        public List<int> m_RequestFriendsUserCodeList;
        public List<int> m_RemainTimeList;
    }

    #endregion

    #region REQ-IR-034
    /// <summary>
    /// (MCO-1599)스테이지 오픈 요청
    /// </summary>
    public class CS_RequestStageOpen : CSPacket
    {
        public int m_FriendUserCode;
        public int m_FriendDBId;
        public short m_StageNumber;
    }

    /// <summary>
    /// (MCO-1599)스테이지 오픈 응답
    /// </summary>
    public class SC_RequestStageOpen : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
    }

    #endregion

    #region REQ-IR-008
    /// <summary>
    /// (MCO-1593)친구 포인트로 선물 받기
    /// </summary>
    public class CS_TakeGiftByFriendPoint : CSPacket
    {
        /// <summary>
        /// A bool, unlike the byte flags used elsewhere in this file.
        /// </summary>
        public bool is_gift;
    }


    /// <summary>
    /// (MCO-1593)친구 포인트로 선물 받기 응답
    /// </summary>
    public class SC_TakeGiftByFriendPoint : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int gift_item_index;
        public int result_friendoint;
    }

    #endregion

    #region REQ-IR-009
    /// <summary>
    /// (MCO-1594)메시지 수신거부 설정 요청
    /// </summary>
    public class CS_ChangeReceiveMessageOption : CSPacket
    {
        public byte battle_message_enable;
        public byte friendpoint_message_enable;
        public byte show_profileimg_enable;
    }
    /// <summary>
    /// (MCO-1594)메시지 수신거부 설정 응답
    /// </summary>
    public class SC_ChangeReceiveMessageOption : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public byte result_battle_message_enable;
        public byte result_friendpoint_message_enable;
        public byte result_show_profileimg_enable;
    }

    #endregion

    #region REQ-IR-068
    /// <summary>
    /// (MCO-1941)일일 미션 보상 수령
    /// </summary>
    public class CS_TakeMissionReward : CSPacket
    {
    }

    /// <summary>
    /// (MCO-1941)일일 미션 보상 수령 응답
    /// </summary>
    public class SC_TakeMissionReward : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int remain_gold;
    }

    #endregion

    #region REQ-IR-069
    /// <summary>
    /// (MCO-1971)상자에 든 스킬 즉시 구매
    /// </summary>
    public class CS_BuyRandomSkill : CSPacket
    {
        /// <summary>
        /// Byte flag that marks a repeat purchase. The same field appears on CS_BuyRandomBox.
        /// </summary>
        public byte is_repurchase;
    }

    /// <summary>
    /// (MCO-1971)상자에 든 스킬 즉시 구매 응답
    /// </summary>
    public class SC_BuyRandomSkill : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int skill_index;
        public int remain_gold;
    }

    #endregion

    #region REQ-IR-070
    /// <summary>
    /// (MCO-1972)가챠 상자 구매
    /// </summary>
    public class CS_BuyRandomBox : CSPacket
    {
        public byte is_repurchase;
    }

    /// <summary>
    /// (MCO-1972)가챠 상자 구매
    /// </summary>
    public class SC_BuyRandomBox : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int item_index;
        public int remain_gold;
    }

    #endregion

    #region REQ-IR-071
    /// <summary>
    /// (MCO-1973)가챠 상자 열기
    /// </summary>
    public class CS_UseGachaBox : CSPacket
    {
        public int gachabox_index;
    }

    /// <summary>
    /// (MCO-1973)가챠 상자 열기
    /// </summary>
    public class SC_UseGachaBox : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public eItemType item_type;
        public int item_index;
        /// <summary>
        /// Quantity of item_index granted, read together with item_type.
        /// </summary>
        public int Item_qty;

    }

    #endregion

    #region REQ-IR-077
    /// <summary>
    /// (MCO-3322)가챠 상자 구매
    /// </summary>
    public class CS_BuyGachaBox : CSPacket
    {
        public int product_seq;
    }

    #endregion
}
