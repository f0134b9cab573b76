/*
 * Holds one one-time event's setup and progress: id, name, description, popup and event types,
 * accept and end times, and a goal count against the current progress count.
 */
using System;

/*
    웹 이벤트(일회성 이벤트) 정보 구조
*/
namespace Shared
{
    /// <summary>
    /// 이벤트 정보
    /// </summary>
    public class EventInfo
    {
        public int m_EventIdx;
        public string m_EventName = string.Empty;
        public string m_EventDescription = string.Empty;
        public eEventPopupShowType m_EventPopupShowType;
        public eEventType m_EventType;
        public DateTime m_AcceptTime;
        public DateTime m_EndTime;
        public int m_GoalCount;
        public int m_ProgressCount;                 // 진행현황
    }
}
