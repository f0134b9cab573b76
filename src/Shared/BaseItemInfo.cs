using System.Collections.Generic;

namespace Shared
{
    // 모든 뿌리가 되는 정보
    // 다른 정보들은 이 정보에서 파생된 형태로 구성됨
    // 주의 : 같은 타입의 아이템은 이곳 정보에 없음
	public class BaseItemInfo : AbilityHelper.IAbilitySource
    {
		public int index;                 // 고유번호
		public string name;	              // 이름
		public string img;		          // 이미지
        public string model_name;         // 모델이름
		public string description;        // 상세정보
		//-------------- 스텟보정 ----------------
		public byte power_bonus;                // 파워 보정 
		public byte mental_bonus;               // 멘탈 보정 
		public byte sense_bonus;                // 감각 보정 
        public byte lucky_bonus;                // 행운 보정 

		public System.Collections.Generic.List<AbilityHelper.AbilityValue> GetAbilities(AbilityHelper.IAbilityConfig settings)
		{
			return new System.Collections.Generic.List<AbilityHelper.AbilityValue>()
			{
				new AbilityHelper.AbilityStat(eAbility.POWER, power_bonus),
				new AbilityHelper.AbilityStat(eAbility.MENTAL, mental_bonus),
				new AbilityHelper.AbilityStat(eAbility.IMPACT, sense_bonus),
				new AbilityHelper.AbilityStat(eAbility.CONTROL, lucky_bonus)
			};
		}
    }
}
