using System;
namespace Shared
{
    public class Global_BattleRecord
    {
        public int order;                   // 순서,    1: 지난주 배틀, 2: 지지난주 배틀, 3: 3번째 지지난주 배틀
        public long seqGameID;              // 게임아이디
        public byte gameType;                // 배틀 타입(1 : 파이널 배틀, 2 : 토탈 배틀, 3: 窮캚카트체?, 4: 스트로크 배틀)
        public byte holeCnt;                 // 진행한 홀 수 
        public byte gameRank;                // 게임 랭킹
        public int totalScore;              // 누적 스코어
        public byte totalShotCnt;            // 누적 샷카운트
        public bool takeEnable;             // true: 배틀 보상 수령 아이템이 있음, false: 배틀 보상 수령완료 or 배틀 보상이 없음
        public DateTime finishDT;           // 종료일시
        public BattleResultType battleResult;         // 전적(1:승, 2:패, 3:무, 4:나감)
    }
}
