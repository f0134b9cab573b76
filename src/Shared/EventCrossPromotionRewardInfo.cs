/*
    크로스 프로모션 이벤트 테이블 정보
*/
namespace Shared
{
    public class EventCrossPromotionRewardInfo
    {
        public string promotionCode;                       //프로모션코드
    }
}
