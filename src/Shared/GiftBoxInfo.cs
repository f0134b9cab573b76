namespace Shared
{
    public class GiftBoxInfo
    {
		public int		index;									// 테이블 인덱스
		public string	name;									// 이름

		public float	daily_gift_prob;						// 일일선물
		public float	friendship_gift_prob;					// 친구초대선물
		public float	friendship_ball_prob;					// 캐릭터 초대선물
		public float	ninehole_gift_prob;						// 9홀 달성선물

		/// <summary>
		/// gift_prob starts with five entries and pvp_gift_prob with four; nothing here checks that
		/// any odds add up to 1.
		/// </summary>
		public float[]	gift_prob = new float[5];				// 기타
		public float[]	pvp_gift_prob = new float[4];			// PvP


		public eItemType gift_type;								// 보상 종류
		public int		item_index;						// 아이템 인덱스
		public int		gift_value;						// 보상 수량
    }
}
