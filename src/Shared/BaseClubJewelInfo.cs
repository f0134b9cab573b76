namespace Shared
{
    public class BaseClubJewelInfo
    {
        public int index;                       // 클럽보석_고유반호
        public string name;                     // 이름
        public byte category;                   // 종류(1: 파워 보석, 2: 멘탈 보석, 3: 임팩트 보석, 4: 행운 보석)
        public byte grade;                      // 등급
        public string img;                      // 이미지
        public JewelAbility ability = new JewelAbility();
        public int sell_cost;                   // 판매 골드
        public int itemDrop_corse_index;        // 드랍코스고유번호
        public string description;              // 보석 설명
    }
}
