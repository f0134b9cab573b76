using System;

namespace Shared
{
    public class EventChargeInfo
    {
        public int m_EventIdx;
        public string m_EventName = string.Empty;
        public string m_EventDescription = string.Empty;
        public string m_PayProductName; // 지급되는 아이템
        public int m_Cash; // 충전 캐시
        /// <summary>
        /// This event uses an accept time rather than a start time, which is the same naming as the
        /// cross-promotion event.
        /// </summary>
        public DateTime m_AcceptTime; // 시작 시간
        public DateTime m_EndTime; // 종료시간
        public int m_MaxProgressCount; // 최대 진도
        public int m_ProgressCount; // 현재 진도
    }
}
