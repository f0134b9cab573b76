using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 가격 할인 패키지 이벤트 정보
    /// </summary>
    public class EventInfoPackageInfo
    {
        public int m_DetailID;
        public string m_ProductName;
    }

    public class EventInfoPackage
    {
        public int m_EventID; // 이벤트 고유번호
        public eEventType m_EventType; // 이벤트 종류
        /// <summary>
        /// Created empty so that an event with no package products still loops over nothing instead
        /// of failing on null.
        /// </summary>
        public List<EventInfoPackageInfo> m_InfoList = new List<EventInfoPackageInfo>(); // 패키지 상품 목록
        public DateTime m_StartTime; // 시작시간
        public DateTime m_EndTime; // 종료 시간
        /// <summary>
        /// This is stored as an int flag rather than a bool, so check how a sender encodes it
        /// before you compare it to 1.
        /// </summary>
        public int m_IsRepeat; // 반복여부
    }
}
