using System;
using Shared;

namespace Shared
{
    /// <summary>
    /// Plain data holder for one shop product; fields are filled by the caller.
    /// </summary>
    public class BaseShopProduct
    {
        public int product_seq;                   // 상품 시퀀스
        public eShopProductCategory category_main;        // 메인 카테고리
        public eShopProductCategorySub category_sub;    // 서브 카테고리
        public Int16 display_order;     // 진열 순서
        public string product_name;     // 상품 명
        public int product_item_index;    // 아이템 번호
        public Int16 req_level;           // 필요 레벨
        public int sales_count;  // 판매량
        public bool new_flag;            // New정보
        public Int16 sales_flag;
        public int deduct_gold;
        public int deduct_trophy;
        public int deduct_item;
        public int deduct_limit_trophy;

        public BaseShopProduct()
        {

        }
    }
}
