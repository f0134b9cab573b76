using System;

namespace BelmeLia
{

     //1게임 시작(hole 선택 후 스톤샷까지)
    public class LOG_GAME_GAMESTART : LOG_HEADER
    {
        /// <summary>
        /// Every GAME record shares this field name, so GAMESTART, HOLEEND and GAMEEND of one round
        /// can be matched on its value.
        /// </summary>
        public long PlayKey;                  //플레이 키
        public string PlayMode;                  //현재 진행 모드(GREEN_CHALLENGE, GLOBAL_OB, CHAMPIONSHIP)
        public int Stage;                  //플레이 스테이지
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급		  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                  //누적 플레이 수
        public int EquipSkin;                  //장착 스킨 정보
        public string AutoPlay;                  //AUTO 플레이 여부(ON, OFF)
        /// <summary>
        /// The Use fields record what starting this round cost. The My fields record the balances
        /// after that cost.
        /// </summary>
        public int UseTee;                  //사용 티 수량
        public int UseGold;                  //사용 골드 수량
        public int UseCash;                  //사용 캐쉬 수량
        public int MyTee;                  //현재 보유 티
        public int MyGold;                  //현재 보유 골드
        public int MyCash;                  //현재 보유 캐시
    }

    //게임종료-스코어계산(결과 표시 화면 보여줄때)
    public class LOG_GAME_GAMEEND : LOG_HEADER
    {
        public long PlayKey;                  //플레이 키
        public string PlayMode;                  //현재 진행 모드(GREEN_CHALLENGE, GLOBAL_OB, CHAMPIONSHIP)
        public int Stage;                  //플레이 스테이지
        public string Result;                  //게임 결과(CLEAR, FAIL)
        public string AutoPlay;                  //AUTO 플레이 여부(ON, OFF)
        /// <summary>
        /// Measured in seconds from game start to game end.
        /// </summary>
        public int Playtime; 	            //플레이 타임    Playtime(단위 초, gamestart-gameend)
        public int GameRank;                  //TotalScore(4위미만의 경우 수치 0)ㅌ
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급	  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int EquipSkin;                  //장착 스킨 정보
        public string UseSkillList;                  //사용 스킬 리스트
        public string UesItmeList;                  //사용 아이템 리스트
        public string GetItemIDX;                  //획득 아이템 정보
        public int UseGold;                  //사용 골드 수량
        public int UseCash;                  //사용 캐쉬 수량
        public int GetGold;                  //획득 골드
        public int GetCash;                  //획득 캐쉬
        public int GetTee;                  //획득 티
        public int GetStoneLv1;                  //획득 업그레이드 재료 아이템Lv1
        public int MyTee;                  //현재 보유 티
        public int MyGold;                  //현재 보유 골드
        public int MyCash;                  //현재 보유 캐시
        public int MyStoneLv1;                  //현재 보유 업그레이드 재료 아이템Lv1
        /// <summary>
        /// These two count only the current mode. TotalPlayCnt below counts across all modes.
        /// </summary>
        public int ModeTeeUsage;                  //에디션 모드 사용 티 수량 (V2 - 모드 별 플레이 정보 분할)
        public int ModePlayCnt;                //에디션 모드 판수 (V2 - 모드 별 플레이 정보 분할)
        public int TotalPlayCnt;                  //누적 플레이 수
        public string FirstClear;                  //최초 클리어 여부
        public string FirstFail;                  //최초 실패 여부
        public string Abilities;                  //착용 중인 어빌리티(Shape+Virtual) 
        public string Stat;                  //착용 중인 아이템들의 스탯 합산(Shape+Virtual cm로)
        /// <summary>
        /// Mission clears are also sent one by one as LOG_MISSION_MISSION records.
        /// </summary>
        public string ClearMission;                  //판을 종료하면서 클리어한 미션
    }


    //게임 홀별 종료
    public class LOG_GAME_HOLEEND : LOG_HEADER
    {
        public long PlayKey;                  //플레이 키
        public int Order;                  //홀순서
        public int DriveClubIdx;                  //드라이브샷 클럽 (iron 0주요 클럽만 1-wood 2-utility 3-iron 4-wedge 5 - putter)
        public int DriveClubGearScore;                  //드라이브에서 사용한 클럽의 기어 점수(Skin Index)
        public int DriveMaxDistance;                  //드라이브샷 최대 비거리
        /// <summary>
        /// The recorded distance is taken before the later adjustment. It can therefore differ from
        /// the distance the player was shown.
        /// </summary>
        public int DriveRecordDistance;                  //드라이브샷 기록 비거리(20160526 수치보정 전에 측정한 비거리)
        public int PenaltyCnt;                  //벌타 횟수
        public int PuttingCnt;                  //퍼팅을 시작하게된 SHOT 수
        public string UseBuffItemCnt;                  //사용 버프 아이템 개수
        /// <summary>
        /// Counted from game start, not from the start of the hole. If hole 1 ends at 40 s and hole
        /// 2 at 95 s, the second record holds 95, not 55.
        /// </summary>
        public int Playtime;                  //HOLE 소요 시간(단위초)(gamestart - holeend)
        public int TotalPlayCnt;                  //누적 플레이 수
        public int Stage;                  //플레이 스테이지
        public string HoleResult;                  //HOLE 결과(I=HOLE IN, F=FAIL)
        public string PlayMode;                  //현재 진행 모드(GREEN_CHALLENGE, GLOBAL_OB, CHAMPIONSHIP)
    }
}
