using UnityEngine;

namespace Shared
{
	public enum eClubModelType
	{
		/// <summary>
		/// There is no value 0, so MAX = 6 is not the count of model types.
		/// </summary>
		WOOD = 1,
		IRON = 2,
		WEDGE = 3,
		PUTTER = 4,
		CLUB_MAT = 5,
		MAX = 6,
	}
	// 클럽 등급
	public enum eClubPassiveGrade
	{
		BRONZE = 0, 
		SILVER = 1,
		GOLD = 2,
		PLATINUM = 3,
		DIAMOND = 4,
		UNIQUE = 5,
		CHAMP = 6,
		MASTER = 7,
		LEGEND = 8,
		/// <summary>
		/// The grades rise contiguously from 0, so MAX equals the number of grades.
		/// </summary>
		MAX = 9,
	}


	// 클럽장착 가능여부
	public enum eClubUsableType
	{
		UNUSABLE = 0,                // 사용불가    
		USABLE = 1,                // 사용가능
		/// <summary>
		/// From 2 onward every value is usable; only the penalty and flip-card conditions differ.
		/// </summary>
		USABLE_NORECOMMEND = 2,                // 사용가능 - 행동 불가 플립카드 없음
		USABLE_HASPANELTY_NORECOMMEND = 3,                // 패널티 존재 - 행동 불가 플립카드 없음
		USABLE_HASPANELTY_RECOMMEND = 4,                // 패널티 존재 - 행동 불가 플립카드 존재
		MAX = 5,
	}
}
