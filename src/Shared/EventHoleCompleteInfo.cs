namespace Shared
{
    public class EventHoleCompleteInfo
    {
        public int m_EventHoleCompleteIndex; // 이벤트 고유번호
        public byte m_GameMode; // 게임모드
        public byte m_HoleNumber; // 홀 넘버
        public int m_CourseIndex; // 코스 인덱스

        /// <summary>
        /// Claim state is kept as a byte flag rather than a bool.
        /// </summary>
        public byte m_IsReceived;

        public byte m_ItemType;
        public int m_ItemIndex; // 지급되는 아이템
        public int m_ItemQty; // 개수
    }
}
