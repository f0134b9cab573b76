using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 캐시 충전 하기 이벤트 정보
    /// </summary>
    public class EventInfoChargeCashInfo
    {
        public int m_DetailID;
        public string m_ProductName;
        public int m_ProgressCount;
        public int m_MaxProgressCount;
    }

    public class EventInfoChargeCash
    {
        /// <summary>
        /// One event holds several cash products, and each one tracks its own progress count
        /// against its own maximum.
        /// </summary>
        public int m_EventID; // 이벤트 고유번호
        public eEventType m_EventType; // 이벤트 종류
        /// <summary>
        /// Created empty so that callers can add entries or loop over it without checking for null
        /// first.
        /// </summary>
        public List<EventInfoChargeCashInfo> m_InfoList = new List<EventInfoChargeCashInfo>(); // 충전해야 하는 캐시 목록
        public DateTime m_StartTime; // 시작시간
        public DateTime m_EndTime; // 종료 시간
    }
}
