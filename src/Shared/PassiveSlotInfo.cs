using System.Collections.Generic;

namespace Shared
{
	public class PassiveSlotInfo : AbilityHelper.IAbilitySource
	{
		public int             slot_index;            // 슬롯 번호
		/// <summary>
		/// A negative item_index means no item is held in this slot.
		/// </summary>
		public int             item_index;            // 아이템 번호. 음수이면 미보유.
		public bool             slot_checked;          // true : 슬롯 활성화.  false : 슬롯 비활성화
		public bool            slot_used;             // true : 사용중인 슬롯    
													  
		public PassiveSlotInfo()                      
		{
		}

		/// <summary>
		/// Always returns null, so callers must handle a null ability list.
		/// </summary>
		public System.Collections.Generic.List<AbilityHelper.AbilityValue> GetAbilities(AbilityHelper.IAbilityConfig settings)
		{
			return null;
		}
	}
}
