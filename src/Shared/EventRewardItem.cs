namespace Shared
{
    public class EventRewardItem
    {
        public eGlobal_ItemType m_ItemType;                // 아이템 종류
        public int m_ItemQty;                               // 아이템 개수
    }
}
