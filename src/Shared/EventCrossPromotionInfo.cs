using System;

namespace Shared
{
    public class EventCrossPromotionInfo
    {
        public int m_PromotionIdx; //이벤트 인덱스
        public ePromotionType promotionType; // 프로모션 타입 (홀, 십조각)
        /// <summary>
        /// Only meaningful when the promotion type is the hole promotion.
        /// </summary>
        public int promotionHoleNumber; // 프로모션 홀번호 (홀 프로모션일 경우)
        public string m_PromotionName = string.Empty; //이벤트 이름
        public string m_PromotionDescription = string.Empty; // 이벤트 설명
        public DateTime m_AcceptTime; // 시작 시간
        public DateTime m_EndTime; // 종료 시간    
    }
}
