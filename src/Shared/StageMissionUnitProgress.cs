using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 스테이지 미션 하나에 대한 정보
    /// </summary>
    public class StageMissionUnitProgress
    {
        public int  id;                         // 고유번호. => 지금 사용하지 않음 index 로 대체. 차후 연장성을 위해 그대로 남겨둠.        
        public bool isEssential;                // 반드시 필요 미션
        public bool isClear;                    // 달성 했는지 여부        
        public byte star;                       // 획득 별. 필수미션이면 영향을 주지 않는다.

        // 하위 클리어 조건 리스트
        public List<StageMissionMinUnitProgress> missions = new List<StageMissionMinUnitProgress>();
    }
    /// <summary>
    /// Progress of a single condition; progressCnt accumulates toward that condition's arguments.
    /// </summary>
    public class StageMissionMinUnitProgress
    {
        public bool   isClear;              // 달성 했는지 여부
        public int    progressCnt;          // 진행도 합
        public StageMission mission = null; // 미션정보
    }
}
