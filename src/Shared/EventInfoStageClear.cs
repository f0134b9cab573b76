using System;

namespace Shared
{
    public class EventInfoStageClear
    {
        public int m_EventID;                    // 이벤트아이디
        public eEventType m_EventType;           // 이벤트 종류
        public DateTime m_StartTime;             // 시작시간
        public DateTime m_EndTime;               // 종료시간
        public int m_StageIndex;                 // 스테이지 인덱스  
        public eHoleResultType m_GoalResult;       // 목표홀결과            
        public int m_ItemIndex;                  // 보상아이템 인덱스
        public int m_ItemQty;                    // 보상아이템 수량                    
    }
}
