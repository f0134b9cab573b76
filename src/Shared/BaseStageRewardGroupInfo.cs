namespace Shared
{
    public class BaseStageRewardGroupInfo
    {
        public byte          group_index;                // 그룹번호
        public byte          count;                      // 횟수
        public eItemType     reward_item_type;        // 리워드 아이템 타입
        public int           reward_item_index;          // 보상 아이템 번호
        public byte          qty;                        // 개수
    }
}
