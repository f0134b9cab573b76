/*
    이벤트 보상 정보 구조
*/
namespace Shared
{
    public class EventRewardInfo
    {                                                       

        public int m_EventIdx;                              // 이벤트인덱스(단순 참조 사항)
        public int m_ItemBoxIdx;                            // 보상인덱스
    }
}
