using System;

namespace Shared
{
    /// <summary>
    /// 특정 상점 할인 이벤트 정보
    /// </summary>
    public class EventInfoTicketSale
    {
        public int m_EventID; // 이벤트 고유번호
        /// <summary>
        /// Only two values are described here: 0 for a single general sale and 1 for a targeted
        /// sale over several items.
        /// </summary>
        public eEventType m_EventType; //0: 일반(한개), 1: 타겟대상(여러개)
        public DateTime m_StartTime; // 시작시간
        public DateTime m_EndTime; // 종료 시간
        public int m_SalePercent; // 할인
        public int m_TargetMode; // 타겟모드
    }
}
