using UnityEngine;

namespace Shared
{
	// 아이템 기본 등급
	public enum eEquipItemGrade
	{
		UNDEFINED = 0,

		NORMAL = 1,
		EVENT = 2,
		PREMIUM = 3,
		EPIC = 4,
	}

	public enum eEquipType
	{
		/// <summary>
		/// A value of 0 means no slot, so a zero-initialised field never names a real slot.
		/// </summary>
		UNDEFINED = 0,

		CLOTH = 1,
		CLOTH_UP = 2,
		CLOTH_DOWN = 3,
		HAND = 4,
		FOOT = 5,
		HEAD = 6,
		FACE = 7,
		GLASSES = 8,
		CLUBBAG = 9,
		/// <summary>
		/// Values 10 to 14 make up the club-slot equipment group.
		/// </summary>
		CLUB = 10,              // 클럽슬롯 장비 : 클럽
		BALL = 11,              // 클럽슬롯 장비 : 볼
		SKIN = 12,              // 클럽슬롯 장비 : 스킨
		BODY = 13,              // 클럽슬롯 장비 : 바디
		CLUBSKIN = 14,              // 클럽슬롯 장비 : 클럽스킨
		MAX = 15
	}
}
