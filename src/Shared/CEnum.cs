using UnityEngine;

namespace Shared
{
    /// <summary>
    /// Values are explicit and not contiguous (0, 99, 100), so code comparing these as integers
    /// must not assume a dense range or use a member count.
    /// </summary>
    public enum eUserType
    {
        NORMAL = 0,
        LOGABLE = 99,
        TESTER = 100
    }

    public enum eUserAttendanceType
    {
        NEWBIE = 0,
        NORMAL = 1,
        /// <summary>
        /// Implicitly 2, following NORMAL = 1.
        /// </summary>
        RETURN,
    }

    // 스테이지 스코어에 컬럼.
    public enum eStageScore
    {
        /// <summary>
        /// Members are implicitly 0 to 6 in declaration order, so reordering them changes the
        /// integer behind every column.
        /// </summary>
        SHOT_COUNT,
        POINT,
        DRIVE_DISTANCE,
        FAIRWAY_COUNT,
        GREEN_COUNT,
        PUTTING_COUNT,
        PERFECT_COUNT,
    };

    public enum eStageMissionCode
    {
        /// <summary>
        /// Values are explicit, with a gap from 44 to 97. OVER_DOUBLE_PAR and SCORE sit just below
        /// MAX, so MAX is an upper bound on the codes rather than a count of them.
        /// </summary>
        NONE                = 0,

        RESULT              = 1,    // 결과가 param0[종류] 라면 성공
        RESULT_UPPER        = 2,    // 결과가 param0[종류] 보다 높으면 성공    없행은 300 , 1타 는 200...
        RESULT_CONTINUE     = 3,    // param0[횟수]번 연속으로 결과가 param0[종류] 이면 성공
        PUTTING_CONTINUE    = 4,    // param0[횟수]번 연속 2퍼트 이상이면 성공
        PUTTING_UPPER       = 5,    // param0[미터]미터 이상 퍼팅후 아이언 샷(파퍼트 기준 숏퍼트1, 1퍼트6. 파3이 파4 이상)
        PUTTING_LIMIT       = 6,    // param0[퍼팅수]이하 퍼팅후 아이언 샷
        SHOT_TO_WHERE       = 7,    // param0[종류]로 날려보내기
        SKILL               = 8,    // param0[종류]스킬 사용시 성공
        NO_SKILL            = 9,    // param0[종류]외 스킬, param1[카운트,0이면 사용하면 바로 실패]
        TARGET              = 10,   // 타겟 param0[종류][param1,param2, param3...]
        SCORE_UPPER         = 11,   // 타수가 param0 보다 높으면 성공
        NICESHOT_UPPER      = 12,   // 나이스샷 param0 이상
        NICESHOT_CONTINUE   = 13,   // 나이스샷 param0 연속 param1번
        STEP_BY             = 14,   // 보폭 param0[미터 이상]
        COIN_ALL            = 15,   // 모든 코인 2등급 이하
        COIN_UPPER          = 16,   // param0[회]번이상 3코인 이상
        COIN_THIS           = 17,   // 한번의 스코어에 shot2, putt4, over6 코인 param0 이하
        COIN_NOTTHIS        = 18,   // param0, param1 는 지정 되지 않은 코인

        COIN_MUST           = 19,   // param0코인을 param1[회]번 이상 획득
        TIME_LIMIT          = 20,   // param0[초] 이상 해당경기 안에 해당항목

        SHOT_TYPE           = 21,   // 어떤 종류의 샷 으로 볼이 착지하면 성공 param0   0 : 드라이빙 1.페어웨이 2에이프로치 3.칩인 4.퍼팅
        SHOT_TYPE_MUST      = 22,   // 어떤 종류의 샷 으로 볼이 착지하면 성공 param0   0 : 드라이빙 1.페어웨이 2에이프로치 3.칩인 4.퍼팅
        SHOT_TYPE_LIMIT     = 23,   // param0 종류의 샷을 param1[회] 이하
        SHOT_TYPE_COUNT     = 24,   // 어떤 종류의 샷 으로 볼이 착지하면 성공 param0   0 : 드라이빙 1.페어웨이 2에이프로치 3.칩인 4.퍼팅
        SHOT_TYPE_LOWER     = 25,   // 어떤 종류의 샷의 리절트가 이렬이면 성공 param0   0 : 드라이빙 1.페어웨이 2에이프로치 3.칩인 4.퍼팅
        CHECK_OBJECT_SHOT   = 26,   // 오브젝트 맞추면 성공 param0 블록갯수, param1 종류?

        SHOT_COUNT          = 27,   // 샷을 param 이하만에               (param0, param1)  퍼팅 제외
        DISTANCE_UPPER      = 28,   // 홀까지의 거리가 param0 이상으로 낼 떄 (param0, param1) 퍼팅 제외
        DISTANCE_MUST       = 29,   // 홀까지의 거리가 [ param0 ~ param1 ] 사이일 떄          퍼팅 제외
        DISTANCE_SUM        = 30,   // param0[회] 보다 많을 때 5번 이내에 홀클록리운드의 퍼터를 쳤을때 액면가 +5 +4
        NO_SKILL_ONE        = 31,   // param0번 동안 스킬 미사용

        COMPLETE_STEP       = 32,   // 한번 이상 지형을 돌아 홀에 리절트
        PERFECTSHOT_UPPER   = 33,   // 나이스샷 param0 이상
        ITEM_USE            = 34,   // 캐디 선물 사용시

        RESULT_SUM_UPPER    = 35,   // 어떤 종류의 샷의 리절트의 합이 param0 이상   
        RESULT_TYPE_UPPER   = 36,   // param0 종류이상 라운드중에

        SKILL_BALL          = 37,   // 스킬 어떤 스킬로 시전 사용시
        CLUB                = 38,   // 클럽의 어택포인트가 param0 이상

        TUTORIAL            = 39,   // 튜토리얼 스테이지 클리어

        WIN                 = 40,   // 경쟁전 승리
        LOSE                = 41,   // 경쟁전 패배
        RANK_IN             = 42,   // 등수 4이내
        EQUIP               = 43,   // 클럽 부분 커네더라.
        OVER_DOUBLE_PAR     = 98,   // 더블보기 이상
        SCORE               = 99,   // 타수가 param0 이하만에
        DISTANCE_COMPARE    = 44,   // 도전 모드: 거리 비교
        /// <summary>
        /// MAX is 100, not the number of defined codes.
        /// </summary>
        MAX                 = 100,
    };

    public enum eStageRewardType
    {
        GOLD = 0,
        TROPHY,
        BALL,
    };

    // 홀 결과 코드.
    public enum eStagePuttingState
    {
        NONE = 0,
        NOT_EXIST,
        EXIST,
        CONTINUE,
        END,
    };

    /// <summary>
    /// The eight directions step around in order from FRONT through RIGHT, BACK and LEFT, so
    /// adjacent values are neighbouring directions. MAX is 8, which gives the number of directions
    /// and can serve as a modulo for wrapping.
    /// </summary>
    public enum eWindDir
    {
        FRONT = 0,
        FRONT_RIGHT,
        RIGHT,
        BACK_RIGHT,
        BACK,
        BACK_LEFT,
        LEFT,
        FRONT_LEFT,
        MAX,
    };

    //전체기록
    public enum eTotalRecordType
    {
        /// <summary>
        /// Records are implicitly 0 to 19, and MAX is 20. Adding a record before MAX shifts every
        /// later value.
        /// </summary>
        MAX_SCORE = 0,                      // 최다 타수
        MIN_SHOT_SCORE,                     // 최소 타 라운드 기록
        MIN_SHOT_SCORE_UNDERPAR,            // 언더파 최소 타 라운드 기록
        MAX_TEESHOT_DISTANCE,               // 오픈후 최대 티샷 거리
        MAX_APPROACH_DISTANCE,              // 오픈후 최대 아프로치 샷 거리
        MAX_CHIPIN_DISTANCE,
        MAX_PUTTING_DISTANCE,               // 오픈후 최대 퍼팅 거리
        NICESHOT_COUNT,                     // 오픈후 최대 나이스샷 갯수
        MAX_CHAIN_UNDERPAR_COUNT,           // 오픈후 최대 연속 언더파 기록
        HOLEINONE_COUNT,                    // 홀인원
        ALBATROSS_COUNT,                    // 알바트로스
        EAGLE_COUNT,						// 이글
        BIRDIE_COUNT,						// 버디
        PAR_COUNT,							// 파
        BOGEY_COUNT,						// 보키
        DOUBLEBOGEY_COUNT,					// 더블보키
        TRIPLEBOGEY_COUNT,					// 트리플보키
        OVERTRIPLE_COUNT,					// 4보키 이상
        GIVEUP_COUNT,                       // 포기
        TOTAL_ROUND_COUNT,                  // 총 라운드
        MAX,
    };

    public enum eTicketType
    {
        UNDEFINED = 0,
        CADDIE_NORMAL,
        CADDIE_SPECIAL,
    };

    public enum eWealthPointDetail
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named member. A default or zero value cast to this
        /// type matches none of them.
        /// </summary>
        GOLD = 1,
        TROPHY = 2,
        FRIEND_POINT = 3,
        EXP = 4,
    };

    public enum eWealthCode
    {
        UNDEFINED = 0,
        CHARACTER,
        ITEMS,
        POINTS,
        TICKETS,
    };

    /// <summary>
    /// Each group starts at an explicit base and the following members count up from it. For
    /// example, NORMAL is 11, PASSIVE 12 and RANDOMBOX 13. Adding a member after the end of a group
    /// can collide with the next group's base once it passes 9 entries.
    /// </summary>
    public enum eUsageTypeCode                          // 원장 데이터 트랜잭션 타입 코드.
    {
        // 일반 액션.
        UNDEFINED = 0,

        // 구매.
        PURCHASE = 10,

        // 사용.
        NORMAL,
        PASSIVE,
        RANDOMBOX,

        // 환전.
        EXCHANGE = 30,
        EXCHANGE_GOLD,
        EXCHANGE_TOKEN_BALL,
        EXCHANGE_FRIENDPOINT,

        // 뽑기.
        LOTTO = 40,
        EQUIP_LOTTO,
        FRIENDPOINT_LOTTO,

        // 수집.
        LEVELUP = 50,
        CADDIE_LEVELUP,

        // 수집품 강화.
        ENCHANT = 60,
        ENCHANT_CLUBSET,

        // SIZE.
        COUNT,
    };

    public enum eThemeCondition
    {
        NONE = 0,
        THEME_CLEAR = 1,
        LICENCE_CLEAR = 2,
        STAR = 3,
    }

    public enum eThemeLevel
    {
        /// <summary>
        /// Values 0 to 3 are explicit, and MAX is 4, the number of levels.
        /// </summary>
        LICENCE_1 = 0,
        LICENCE_2 = 1,
        LICENCE_3 = 2,
        BATTLE = 3,
        MAX = 4,
    }

    public enum eTotalHelpCategory
    {
        NONE = 0,
        GAMEPLAY,
        STAT,
        COSTUME,
        CLUB,
        TERM,
        ETC,
        FEEDBACK,
        MAX,
    }

    public enum eTutorial
    {
        /// <summary>
        /// Steps are implicitly numbered: TUTORIAL_RESULT_OB is 21, the hole results run from 22 to
        /// 32, TEESHOT1 to TEESHOT4 are 33 to 36, MINIMAP is 37 and MAX is 38. Inserting a step
        /// shifts every later value.
        /// </summary>
        TUTORIAL_HOLE_INFO = 0,
        TUTORIAL_HOLECUP_POS,
        TUTORIAL_LANDING_POS,
        TUTORIAL_SHOT_READY,
        TUTORIAL_SHOT,							// "샷 가이드 입니다."
        TUTORIAL_NICE_SHOT,						// 나이스샷 전용
        TUTORIAL_WIND,							// "바람세기 표시"
        TUTORIAL_PUTTING,						// "퍼팅모드 입니다."
        TUTORIAL_LUCKY,							// "행운의 삼각형 입니다."
        TUTORIAL_MAP,							// "지도 버튼 설명"
        TUTORIAL_MAP_ZOOM,						// 지도는 사용시에만 전용
        TUTORIAL_MAP_ROTATE,					// 지도는 사용시에만 전용
        TUTORIAL_ROTATE,						// "회전 슬라이더 설명" 클럽을 많이 얻었을때 중반 에 나온다.
        TUTORIAL_ITEM_SLOT,						// "아이템 슬롯 설명"
        TUTORIAL_CLUB_SELECT,					// "클럽 선택 창" 항목이 많이 설명
        TUTORIAL_SKILL,							// "스킬 샷 입니다." 초반 용 드라이버와 비용이 같다.
        TUTORIAL_RESULT_FAIRWAY,
        TUTORIAL_RESULT_GREEN,
        TUTORIAL_RESULT_ROUGH,
        TUTORIAL_RESULT_BUNKER,
        TUTORIAL_RESULT_WATER_HAZARD,
        TUTORIAL_RESULT_OB,             // 여기까지 셀 이벤트

        TUTORIAL_HRESULT_HOLEINONE,		// 홀인원
        TUTORIAL_HRESULT_ALBATROSS,		// 알바트로스
        TUTORIAL_HRESULT_EAGLE,			// 이글
        TUTORIAL_HRESULT_BIRDIE,		// 버디
        TUTORIAL_HRESULT_PAR,			// 파
        TUTORIAL_HRESULT_BOGEY,			// 보기
        TUTORIAL_HRESULT_DBOGEY,		// 더블 보기
        TUTORIAL_HRESULT_TBOGEY,		// 트리플  보기
        TUTORIAL_HRESULT_P4,			// 4보기 이상전용
        TUTORIAL_HRESULT_P5,			// 5보기 이상전용클리어 스코어 밑에 있을 때 사용 못하게...
        TUTORIAL_HRESULT_GIVEUP,		// 포기

        TUTORIAL_TEESHOT1,				// 증거리 티샷 사용시 풀파 초과 하이브 안에 홀인원 치면 뜨는 메세지
        TUTORIAL_TEESHOT2,				// 증거리 티샷 사용시 풀파 초과 하이브 안에 홀인원 치면 뜨는 메세지
        TUTORIAL_TEESHOT3,				// 증거리 티샷 사용시 풀파 초과 하이브 안에 홀인원 치면 뜨는 메세지
        TUTORIAL_TEESHOT4,				// 증거리 티샷 사용시 풀파 초과 하이브 안에 홀인원 치면 뜨는 메세지

        TUTORIAL_MINIMAP,				// 미니 지도

        MAX,
    }

    // 화면 전환에 관련된 코드.
    public enum eTransitSceneType
    {
        NONE = 0,                   // 없음, 이것을 넣어두면 S_ 접두어인 이벤트가 전송되지 않는다.
        GO_ON_PROMODE,              // 본격 골프 게임[스테이지] 진행.
        GO_ON_AMAMODE,              // 본격 골프 게임[배틀] 진행.
        GO_ON_STAGEMODE,            // 본격 골프 게임 매칭 진행.
        GO_ON_PVPMODE,              // 본격 골프 게임[PVP배틀] 진행.
        /// <summary>
        /// MAIN_LOBBY restarts at 11, so 5 to 10 are unused. CHARACTER_CREATE is 12, MAIN_TUTORIAL
        /// 13 and MAX 14, which is not a count of the members.
        /// </summary>
        MAIN_LOBBY = 11,		    // 마트 로비.
        CHARACTER_CREATE,           // 캐릭터 생성 화면.
        MAIN_TUTORIAL,              // 튜토리얼 화면.
        MAX                         // 수량.
    }
}
