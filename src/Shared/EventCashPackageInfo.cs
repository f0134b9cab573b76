using System;

namespace Shared
{
    public class EventCashPackageInfo
    {
        public int m_EventCashPackageIndex; // 이벤트 고유번호
        public string m_EventCashProductName; // 이벤트 패키지 이름
        public int m_Cash; // 패키지 가격
        public DateTime m_StartTime; // 시작 시간
        public DateTime m_EndTime; // 종료시간
        /// <summary>
        /// Controls how the event popup is shown for this cash package.
        /// </summary>
        public eEventPopupShowType m_EventPopupShowType;
    }
}
