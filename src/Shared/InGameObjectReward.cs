/*
 *  인게임 오브젝트 습득하여 수령하는 경우 리턴하는 정보
 *  GAMEDATA_RP_SndReq_InGameObjGetting
 * */
namespace Shared
{
    public class InGameObjectReward
    {
        /// <summary>
        /// Kind of reward granted; SKILL_POINT takes the value 2, right after GOLD.
        /// </summary>
        public enum eIngameObjectRewardType : int
        {
            UNDEFINED = 0,
            GOLD = 1,
            SKILL_POINT,
        }

        public byte req_object_id;
        public eErrorCode error_code;
        public eIngameObjectRewardType reward_type = InGameObjectReward.eIngameObjectRewardType.UNDEFINED;
        public int reward_value;    // reward_type 열거형에 해당하는 값

        /// <summary>
        /// Leaves reward_type UNDEFINED and reward_value 0.
        /// </summary>
        public InGameObjectReward()
        {
        }

        /// <summary>
        /// Sets only type and value; req_object_id and error_code keep their defaults.
        /// </summary>
        public InGameObjectReward(eIngameObjectRewardType type, int value)
        {
            reward_type = type;
            reward_value = value;
        }
    }
}
