using System;

/*
    이벤트 기본 정보
*/
namespace Shared
{
    /// <summary>
    /// 이벤트 기본 정보
    /// </summary>
    public class EventInfoBase
    {
        public int m_EventID;                    // 이벤트아이디
        public eEventType m_EventType;           // 이벤트 종류
        public DateTime m_StartTime;             // 시작시간
        public DateTime m_EndTime;               // 종료시간
        public byte m_HotVisible;                // 핫 이벤트 여부
        public int m_MaxProgressCount;           // 최대 진행도
        public string m_ProductName = string.Empty;// 상품명
        public string m_WebUrl = string.Empty;   // 웹페이지 링크
    }
}
