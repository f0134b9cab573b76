using System;

namespace Shared
{
    /// <summary>
    /// 이벤트 배너 정보
    /// </summary>
    public class EventBannerInfo
    {
        public int m_BannerID;
        public byte m_DispOrder; // 표시 순서
        public eEventBannerButtonFlag m_ButtonFlag;
        /// <summary>
        /// The image location and the link both start as empty strings, never null, so string calls
        /// on them are fine even when nothing was set.
        /// </summary>
        public string m_CDNUri = string.Empty; // 배너 이미지
        public string m_Url = string.Empty; // 배너 링크
        public bool m_ShowTimer;
        public DateTime m_StartTime; // 배너 시작일
        public DateTime m_EndTime; // 배너 종료일
    }
}
