/*
    상품 정보 구조
*/
namespace Shared
{
    public class ProductInfo
    {
        public int   m_ItemIndex;                   // 아이템 번호
        public int   m_ItemQty;                     // 아이템 개수
        /// <summary>
        /// 0 means the product cannot be sent as a gift, 1 means it can.
        /// </summary>
        public byte  m_Present;                     // 선물필요여부 (0: 선물불가, 1: 선물가능)
    }
}
