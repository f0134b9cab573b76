/*
 * Holds a stage reward's name, description and image, plus the byte group_index it is filed under.
 */
namespace Shared
{
    public class BaseStageRewardInfo
    {
        public int index;                       // 스테이지리워드
        public string name;                     // 이름
        public string desc;                     // 설명
        public string item_img;                 // 이미지
        public byte group_index;
    }
}
