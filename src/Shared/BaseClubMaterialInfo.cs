namespace Shared
{
    public class BaseClubMaterialInfo
    {
        public int index;                       // 클럽소재_고유번호
        public string name;                     // 이름
        public byte category;                   // 종류 (1: 파워 소재, 2: 멘탈 소재, 3: 임팩트 소재, 4: 행운 소재)
        public string img;                      // 이미지
        public int sell_cost;                   // 판매골드
        public int itemDrop_corse_index;        // 드랍코스고유번호
        public string description;              // 소재 설명
    }
}
