/*
 * Sorts integer item indices into categories by inclusive numeric ranges. GetType maps an index to
 * an eIndexType band, and ToItemType, IsItem and IsEquipable read meaning from that band.
 * GetCostumeType and GetBeautyType split the 5000–29999 indices into equipment slots. An index
 * outside every band falls to a fallback value: ETC from GetType, MAX from the slot methods.
 */
namespace Shared
{
	public static class IndexSystem
	{
		public enum eIndexType
		{
			CONSUMING = 0,
			SKILL = 1,
			CHRACTER = 2,
			BALL = 3,
			CADDIE = 4,
			CLUBSET = 12,
			EQUIP = 5,
			ETC = 6,
			BASECLUB = 7,
			HEAD = 8,
			SHAFT = 9,
			GRIP = 10,
			CLUBBAG = 11,
			/// <summary>
			/// BEAUTY has the same value as CLUBSET (12), so the two members compare equal, and a
			/// 5000–9999 index from GetType also equals BEAUTY.
			/// </summary>
			BEAUTY = 12,
			MATERIALTICKET = 13
		}

		/// <summary>
		/// Ranges are tested in ascending order. Indices below 100, 400–2999, 4000–4999 and 90000
		/// upward fall through to ETC. For example, 45000 fails every earlier test and returns
		/// BASECLUB. CADDIE is never returned.
		/// </summary>
		public static eIndexType GetType(int item_index)
		{
			if (item_index >= 100 && item_index <= 199)
			{
				return eIndexType.CONSUMING;
			}

			if (item_index >= 200 && item_index <= 299)
			{
				return eIndexType.SKILL;
			}

			if (item_index >= 300 && item_index <= 399)
			{
				return eIndexType.MATERIALTICKET;
			}

			if (item_index >= 3000 && item_index <= 3999)
			{
				return eIndexType.CHRACTER;
			}

			if (item_index >= 5000 && item_index <= 9999)
			{
				return eIndexType.CLUBSET;
			}
			
			if (item_index >= 10000 && item_index <= 29999)
			{
				return eIndexType.EQUIP;
			}

			if (item_index >= 30000 && item_index <= 39999)
			{
				return eIndexType.BALL;
			}

			if (item_index >= 40000 && item_index <= 49999)
			{
				return eIndexType.BASECLUB;
			}

			if (item_index >= 50000 && item_index <= 59999)
			{
				return eIndexType.HEAD;
			}

			if (item_index >= 60000 && item_index <= 69999)
			{
				return eIndexType.SHAFT;
			}

			if (item_index >= 70000 && item_index <= 79999)
			{
				return eIndexType.GRIP;
			}

			if (item_index >= 80000 && item_index <= 89999)
			{
				return eIndexType.CLUBBAG;
			}

			return eIndexType.ETC;
		}

		/// <summary>
		/// Splits the ranges that GetType calls CLUBSET (5000–9999) and EQUIP (10000–29999) into
		/// slots. The two EQUIP blocks repeat the same 2000-wide layout offset by 10000, so 12500
		/// and 22500 both give CLOTH_UP. Indices outside 5000–29999 give MAX.
		/// </summary>
		public static eEquipType GetCostumeType(int item_index)
		{
			if (item_index >= 5000 && item_index <= 6999)
			{
				return eEquipType.HEAD;
			}

			if (item_index >= 7000 && item_index <= 7999)
			{
				return eEquipType.FACE;
			}

			if (item_index >= 8000 && item_index <= 8999)
			{
				return eEquipType.SKIN;
			}

			if (item_index >= 9000 && item_index <= 9999)
			{
				return eEquipType.BODY;
			}

			if (item_index >= 10000 && item_index <= 11999 ||
				item_index >= 20000 && item_index <= 21999)
			{
				return eEquipType.CLOTH;
			}

			if (item_index >= 12000 && item_index <= 13999 ||
				item_index >= 22000 && item_index <= 23999)
			{
				return eEquipType.CLOTH_UP;
			}

			if (item_index >= 14000 && item_index <= 15999 ||
				item_index >= 24000 && item_index <= 25999)
			{
				return eEquipType.CLOTH_DOWN;
			}

			if (item_index >= 16000 && item_index <= 17999 ||
				item_index >= 26000 && item_index <= 27999)
			{
				return eEquipType.HAND;
			}

			if (item_index >= 18000 && item_index <= 19999 ||
				item_index >= 28000 && item_index <= 29999)
			{
				return eEquipType.FOOT;
			}

			return eEquipType.MAX;
		}

		/// <summary>
		/// Uses the same four bands as the start of GetCostumeType, so clothing indices return MAX
		/// here.
		/// </summary>
		public static eEquipType GetBeautyType(int item_index)
		{
			if (item_index >= 5000 && item_index <= 6999)
			{
				return eEquipType.HEAD;
			}
			else if (item_index >= 7000 && item_index <= 7999)
			{
				return eEquipType.FACE;
			}
			else if (item_index >= 8000 && item_index <= 8999)
			{
				return eEquipType.SKIN;
			}
			else if (item_index >= 9000 && item_index <= 9999)
			{
				return eEquipType.BODY;
			}
			else
			{
				return eEquipType.MAX;
			}
		}

		/// <summary>
		/// Only six index types have a matching eItemType. The rest, such as BASECLUB, HEAD,
		/// CLUBSET and MATERIALTICKET, map to ETC.
		/// </summary>
		public static eItemType ToItemType(eIndexType index_type)
		{
			switch (index_type)
			{
			case eIndexType.CONSUMING:		return eItemType.COMSUMABLE;
			case eIndexType.EQUIP:			return eItemType.EQUIP;
			case eIndexType.BALL:			return eItemType.BALL;
			case eIndexType.CADDIE:			return eItemType.CADDIE;
			case eIndexType.SKILL:			return eItemType.SKILL;
			case eIndexType.CHRACTER:		return eItemType.CHARACTER;
			}

			return eItemType.ETC;
		}

		/// <summary>
		/// CLUBSET, CLUBBAG, MATERIALTICKET and ETC return false, and BEAUTY does too because it
		/// equals CLUBSET.
		/// </summary>
		public static bool IsItem(eIndexType index_type)
		{
			switch (index_type)
			{
			case eIndexType.CONSUMING:
			case eIndexType.SKILL:
			case eIndexType.CHRACTER:
			case eIndexType.BALL:
			case eIndexType.CADDIE:
			case eIndexType.EQUIP:
			case eIndexType.BASECLUB:
			case eIndexType.HEAD:
			case eIndexType.SHAFT:
			case eIndexType.GRIP:
				return true;
			}

			return false;
		}

		// 장착 가능한 인덱스 타입인가?
		public static bool IsEquipable(eIndexType index_type)
		{
			switch (index_type)
			{
			case eIndexType.BALL:
			case eIndexType.EQUIP:
			case eIndexType.BASECLUB:
				return true;
			}

			return false;
		}
	}
}
