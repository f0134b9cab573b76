namespace Shared
{
    //캐릭터 애니메이션
    public enum eAnimation
    {
        //대기
        LOBBY_IDLE_1 = 0,    //따분함
        LOBBY_IDLE_2,		//졸림
        LOBBY_IDLE_3,		//웅크림 1
        LOBBY_IDLE_4,		//웅크림 2

        //스윙 준비
        SHOT_ENTER_1,		//기지개
        SHOT_ENTER_2,		//깊게 숨 들이쉼
        SHOT_ENTER_3,		//목 돌림

        //샷 대기(드라이버)
        SHOT_IDLE_DRIVE_1,	//샷 대기(드라이버)
        SHOT_IDLE_DRIVE_2,	//샷 대기(드라이버 - 대기)

        //샷 대기(퍼팅)
        SHOT_IDLE_PUTTING_1,//샷 대기(퍼팅 - 대기1)
        SHOT_IDLE_PUTTING_2,//샷 대기(퍼팅 - 대기2)

        //샷(드라이버)
        SHOT_DRIVE,          //드라이버
        SHOT_DRIVE_1,        //드라이버 1
        SHOT_DRIVE_2,        //드라이버 2

        //샷(퍼팅)
        SHOT_PUTTING_1,		//퍼팅 1
        SHOT_PUTTING_2,		//퍼팅 2
        SHOT_PUTTING_3,		//퍼팅 3

        //샷(어프로치)
        SHOT_APPROACH,        //어프로치
        SHOT_APPROACH_1,      //어프로치 1
        SHOT_APPROACH_2,      //어프로치 2

        //홀인
        SHOT_HOLE_IN,		//홀인
        SHOT_HOLE_IN_BAD,	//홀인 (실패)

        SHOT_MISS_1,		//오구미스(정신없이 공을 찾음)
        SHOT_MISS_2,		//오구미스(ㅎㅎㅎ)
        SHOT_MISS_3,		//오구미스(아이고)

        //공 쳤을 때
        SHOT_TURN,           //홈을 바라봄

        //기쁨표현
        CEREMONY_EAGLE_1,	//이글
        CEREMONY_EAGLE_2,	//이글2
        CEREMONY_EAGLE_3,	//이글3

        CEREMONY_BIRDIE_1,	//버디
        CEREMONY_BIRDIE_2,	//버디2
        CEREMONY_BIRDIE_3,	//버디3

        CEREMONY_PAR_1,		//파1
        CEREMONY_PAR_2,		//파2
        CEREMONY_PAR_3,		//파3

        //슬픔표현
        CEREMONY_BOGEY_1,	//보기
        CEREMONY_BOGEY_2,	//보기2
        CEREMONY_BOGEY_3,	//보기3

        CEREMONY_DOUBLE_BOGEY_1,		//더블보기
        CEREMONY_DOUBLE_BOGEY_2,		//더블보기2
        CEREMONY_DOUBLE_BOGEY_3,		//더블보기3

        //캐릭터 생성
        CHARACTER_CREATE_IDLE_1,	//생성 1
        CHARACTER_CREATE_IDLE_2,	//생성 2
        CHARACTER_CREATE_IDLE_3,	//생성 3
        CHARACTER_CREATE_IDLE_4,	//생성 4

        //스킬
        SKILL_WINDCONTROL, 	//바람조종
        SKILL_SAFETY, 		//세이프티
        SKILL_POWER, 		//파워
        SKILL_DIGDUG, 		//디그덕
        SKILL_BACKSPIN, 	//스핀
        SKILL_BOMB, 		//폭탄
        SKILL_LEFT_CURVE, 	//좌커브
        SKILL_RIGHT_CURVE, 	//우커브
        SKILL_BLACKHOLE, 	//블랙홀

        // PVP
        PVP_INTRO_1,        // PVP 대전 설정 모션1
        PVP_INTRO_2,        // PVP 대전 설정 모션2.
        PVP_INTRO_3,        // PVP 대전 설정 모션3.
        PVP_INTRO_4,        // PVP 대전 설정 모션4.
        PVP_INTRO_5,        // PVP 대전 설정 모션5.
        PVP_PODIUM_1,       // PVP 단상 모션1.
        PVP_PODIUM_2,       // PVP 단상 모션2.  미리보기 구장에서 사용됨.
        PVP_PODIUM_3,       // PVP 단상 모션3.

        // 추가된 애니메이션 : 퍼블리싱 버전에서 추가된 모션 데이터1
        CEREMONY_RESULT_1,  // 경기 결과 퍼포먼스 세레머니 동작1
        CEREMONY_RESULT_2,  // 경기 결과 퍼포먼스 세레머니 동작2
        CEREMONY_RESULT_3,  // 경기 결과 퍼포먼스 세레머니 동작3

        // 퍼블리싱 버전에서 추가된 모션 데이터2
        // 결과시 리액션 적용(SOCIAL, Interaction용임)
        SOCIAL_APPEARANCE,      // 사회경기 등장 모션.
        SOCIAL_LOSE,            // 사회경기 패배 모션.
        SOCIAL_WIN,             // 사회경기 승리 모션.
        SOCIAL_IDLE_1,          // 사회경기 대기 모션1.
        SOCIAL_IDLE_2,          // 사회경기 대기 모션2.
        SOCIAL_IDLE_3,          // 사회경기 대기 모션3.
        SOCIAL_GESTURE_1,       // 사회경기 제스쳐1.
        SOCIAL_GESTURE_2,       // 사회경기 제스쳐2.
        SOCIAL_GESTURE_3,       // 사회경기 제스쳐3.

        SOCIAL_REACTION,            // SOCIAL, Interaction용 게임내 리액션
        SOCIAL_REACTION_2,          // SOCIAL, Interaction용 게임내 리액션 2
        SOCIAL_INTERACTION_L1,      // 사회경기 상호동작(상대가 오른쪽에 위치) 모션1.
        SOCIAL_INTERACTION_L2,      // 사회경기 상호동작(상대가 오른쪽에 위치) 모션2.
        SOCIAL_INTERACTION_R1,      // 사회경기 상호동작(상대가 오른쪽에 위치) 모션1.
        SOCIAL_INTERACTION_R2,      // 사회경기 상호동작(상대가 오른쪽에 위치) 모션2.

        SKILL_ACTIVE_1,		// 액티브스킬1
        SKILL_ACTIVE_2,		// 액티브스킬2
        SKILL_ACTIVE_3,		// 액티브스킬3

        /// <summary>
        /// MAX is the number of animations and must stay last.
        /// </summary>
        MAX
    }


    public enum PVPMissionOperandType
    {
        /// <summary>
        /// Operands from RANK upward are bit values, but END follows DIST implicitly, so its value
        /// is 33.
        /// </summary>
        NONE = 0,
        MODE = 1,
        HOLE = 2,

        RANK = 4,
        RESULT = 8,
        SHOTBONUS = 16,

        DIST = 32,

        END,
    }

    public enum PVPMissionOperatorType
    {
        NONE = 0,
        EQUAL = 1,
        /// <summary>
        /// The operator values compare a mission operand with a target value.
        /// </summary>
        LESSSEQ = 2,
        GREATEQ = 3,
    }

    //클럽 밸런싱
    public enum eClubDetailType
    {
        DRIVER = 1,
        WOOD_3 = 2,
        WOOD_5 = 3,
        IRON_4 = 4,
        IRON_5 = 5,
        IRON_6 = 6,
        IRON_7 = 7,
        IRON_8 = 8,
        IRON_9 = 9,
        WEDGE_PITCHING = 10,
        WEDGE_APPROACH = 11,
        WEDGE_SAND = 12,
        WEDGE_LOB = 13,
        PUTT_LONG = 14,
        PUTT_SHORT = 15,
        /// <summary>
        /// MAX follows 15 implicitly, so its value is 16; club types start at 1.
        /// </summary>
        MAX
    };

    public enum eClubMaterialDrawType
    {
        ALL = 0,
        HEAD = 1,
        SHAFT = 2,
        GRIP = 3,
    }

    public enum eClubMaterialDrawEquipType
    {
        ALL = 0,
        WOOD = 1,
        IRON = 2,
        WEDGE = 3,
        PUTTER = 4
    }

    public enum eClubMaterialType
    {
        NONE = 0,
        HEAD = 1,
        SHAFT = 2,
        GRIP = 3
    }

    public enum eActiveSkill
    {
        NONE = 0,
        /// <summary>
        /// Skills are numbered from 501, with CHARGING and later added at 510 and above.
        /// </summary>
        SAFETY = 501,
        WIND = 502,
        DIGDUG = 503,
        RCURVE = 504,
        LCURVE = 505,
        POWER = 506,
        BOOM = 507,
        BACKSPIN = 508,
        BLACKHOLE = 509,

        CHARGING = 510,
        DPOWER = 511,

        SAFETY2 = 512,
        WIND2 = 513,
        SHOTZONEINC = 514,
        SLOWGAUGE = 515,
        GUIDEINC = 516,
        AREADEC = 517
    };

    public enum eCaddieAnimation
    {
        BASIC_1 = 0,
        BOGGY = 1,
        IDLE = 2,
        PAR = 3,
        FLY = 4,
        ENTER_1 = 5,
        START = 6,
        START_IDLE = 7
    };

    public enum eComparison
    {
        EQ = 0,
        UP,
        DOWN
    }

    public enum eAssetType
    {
        GEM = 0,
        GOLD,
        TEEPAG,
        STARPOINT,
        END
    }

    public enum eCharacter : int
    {
        /// <summary>
        /// NONE is 0, so named characters start at 1.
        /// </summary>
        NONE = 0,
        ARANG, // 독고아랑
        MALENA, // 새라 엠레인
        BONNIE, // 보니 스튜어트
        LINN, // 린
        MARU //마루
    }
    public enum eAbility
    {
        POWER,
        MENTAL,
        IMPACT,
        CONTROL,
        MAX
    }

    public enum eAbilityCompare
    {
        EQ = 0,
        UP,
        DOWN
    }

    public enum eBannerActionType
    {
        ACTION_OPEN_URL = 1,
        ACTION_FENRETO_EVENT
    }  //배너 테이블에서 연동되는 타입


    /// <summary>
    /// The order sets the numeric values, so a new store must be appended before MAX.
    /// </summary>
    public enum eBillingStoreType
    {
        ///< google 스토어
        googleplay = 0,
        ///< apple 스토어
        appstore,
        ///< skt 스토어
        tstore,
        ///< lg 스토어
        uplus,
        ///< kt 스토어
        olleh,
        ///< 360 스토어
        qihoo360,
        ///< 캐시런 서비스
        cayene,
        ///< 중국 이통사 fet
        fet,
        ///< talrobex
        talrobex,

        MAX
    };
    /// <summary>
    /// 결제 사용자 종류 열거형
    /// </summary>
    public enum eBillingUserType
    {
        fenreto       = 0,    ///< 자사 유저타입
    }
    /// <summary>
    /// 빌링 SDK 초기화 상태 에러 열거형
    /// </summary>
    public enum eBillingInitError
    {
        /// <summary>
        /// Both positive and negative codes mean errors; only 0 is success.
        /// </summary>
        SUCCESS         =  0,
        DBPROCESS_ERROR = -1,

        INIT_ERROR      = -9,   ///< 빌링 SDK 초기화 실패 에러코드

        PARAM_ERROR     = -8,   ///< 빌링 SDK 초기화 파라메타 에러(WRONG)
        /// <summary>
        /// This code is positive at 6, unlike the negative SDK errors.
        /// </summary>
        NOTREGIST_ERROR =  6,   ///< 게임서버 미등록
        
        NOTWORK_ERROR   =  100,   ///< 네트워크에서 응답이 없음 등등의 에러코드
    }

    /// <summary>
    /// 구매 확인 검증 상태 에러 열거형
    /// </summary>
    public enum eBillingVerifyError
    {
        //-1 이하
        SUCCESS                 =  0,	//< 성공

        ///<파라미터 길이 체크 실패
        ENCRYPTPARMLENGTH_ERROR = -6,	//< 결제승인 파라미터 길이 에러

        ///<결제시 사용자 토큰으로 생성한 키로 암호화 처리 실패
        ENCRYPT_ERROR           = -7,	//< 결제승인 암호화 에러

        ///<결제데이터 파라메타 에러
        PARAM_ERROR             = -8,	//< 결제승인 파라메타 에러(WRONG)

        ///<결제승인 실패
        VERIFY_ERROR            = -9	//< 결제승인 실패
    }

    /// <summary>
    /// 빌링 결제 타입
    /// </summary>
    public enum eBillingVerifyType
    {
        PU              = 0,    ///< 퍼블리셔 결제(구글, 애플, 킹 등)
        RM              = 1,    ///< 자사 결제
    }
    
    public enum eChargeTrophyTypeCode
    {
        NONE = 0,
        PURCHASE = 1,
        GIFTBOX_REWARD = 2,
        GAME_REWARD = 3,
    };

    public enum eCategoryShopPackage
    {
        PREMIUM = 0,
        COSTUME = 1,
        ENCHANT_STONE = 2,
        PACKAGE_NORMAL = 3,
        PACKAGE_GROUP = 4,
    };

    public enum eChannelingType
    {
        KAKAO_CHANNELING    = 1, // 카카오 채널링 로그인
    };

    public enum eChatMsgType
    {
        SYSTEM = 0,
        SELF,
        OTHER_USER
    }

    //우편 확인결과 리턴값
    public enum eCheckPacketSequence
    {
        SUCCESS = 1,
        GET_FAIL = 2,
        PARSE_FAIL = 3,
        SAME_SEQUENCE = 4,
    };

    //의상 보관함의 남은 횟수
    public enum eClothesBoxTicket
    {
        /// <summary>
        /// Ticket kinds use codes from 500, and MAX is 503.
        /// </summary>
        BUY_TICKET              = 500,     //구매 한 이용권 개수
        FREE_TICKET             = 501,    //자유 이용권
        RESET_TICKET            = 502,   //리셋 이용권
        MAX                     = 503
    };

    //의상 등급
    public enum eClothesGrade
    {
        /// <summary>
        /// MIN is -1 and MAX is 4 implicitly; the valid grades are 0 to 3.
        /// </summary>
        MIN         = -1,
        C_GRADE     = 0,
        B_GRADE     = 1,
        A_GRADE     = 2,
        S_GRADE     = 3,
        SS_GRADE    = 4,
        MAX
    };

    public enum RestrictCode
    {
        NONE,
        ETC,
        CURSE,
        ABUSE,
    };

    //의상 어트리뷰트(의상이 가지고 있는 파괴력같은 속성)
    public enum eClothesProperties
    {
        /// <summary>
        /// Each clothing part has three properties in a row: attribute, level and grade.
        /// </summary>
        CLOTH_UP_ATTRIBUTE, //의상 상의 어트리뷰트(ex 상의 파괴력 XXX 증가)
        CLOTH_UP_LEVEL, //의상 상의 레벨(클럽밸런싱에서 의상 속성값 증가)
        CLOTH_UP_GRADE,

        CLOTH_DOWN_ATTRIBUTE,
        CLOTH_DOWN_LEVEL,
        CLOTH_DOWN_GRADE,

        FOOT_ATTRIBUTE,
        FOOT_LEVEL,
        FOOT_GRADE,

        ACCESSORY_ATTRIBUTE,
        ACCESSORY_LEVEL,
        ACCESSORY_GRADE,

        CLOTHES_ALL_ATTRIBUTE,
        CLOTHES_ALL_LEVEL,
        CLOTHES_ALL_GRADE,

        FIELD_THEME,
        GEAR_SCORE,
        CLUB_SKIN_COUNT,
        PLAYER_LEVEL,
        PVP_GRADE,
    }
}
