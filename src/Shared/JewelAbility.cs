namespace Shared
{
    public class JewelAbility
    {
        public eEnchantBonusType type;        // 적용 고유능력치 종류
        public float value;                     // 적용 능력치값(1:1)
    }

    public class ClubMaterial
    {
        public int material_index;    //소재 아이템 고유번호
        public string material_name;  //소재 아이템 이름
        public eItemType material_type;  //소재 아이템 타입
        public int material_count;    //소재 아이템 개수
    }

    public class ItemTypeIndex
    {
        public eItemType item_type_cd;  //아이템 타입
        public int item_index;          //아이템 고유번호
    }
}
