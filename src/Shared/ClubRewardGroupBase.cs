namespace Shared
{
    public class ClubRewardGroupBase
    {
        public int seq_reward_id;             // 리워드 아이디
                                              
        /// <summary>
        /// Weight out of 100 used when granting this reward.
        /// </summary>
        public byte give_type_cd;             // 부여 타입(100 에 대한 가중치)
        public byte repeat_count;             // 반복 회수
        public float probablity;              // 등장 가중치 
                                              
        public byte item_group_id;            // 그룹 Id

        public string discription;            // 보상 설명
    }


}
