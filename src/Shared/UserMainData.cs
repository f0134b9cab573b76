using System.Collections.Generic;

namespace Shared
{
    public class UserMainData
    {
        /// <summary>
        /// Every part is created up front so a fresh UserMainData never hands out null sub-objects.
        /// </summary>
        public UserInfo user_info = new UserInfo();
        public CharacterInstanceDetail character_info = new CharacterInstanceDetail();
        /// <summary>
        /// The int key is the passive slot index, and the list can hold more than one entry per
        /// key.
        /// </summary>
        public List<KeyValueT2<int, PassiveSlotInfo>> m_passiveSlotInfo = new List<KeyValueT2<int, PassiveSlotInfo>>();  // int : slot index
        public GameSettings game_settings = new GameSettings();
        public int ranking_clear_remain_time;

        // 뉴마크 정보
        public byte new_flag_match; // T:대전매칭 뉴마크
        /// <summary>
        /// Each new-mark flag is a byte rather than a bool.
        /// </summary>
        public byte new_flag_event; // E:이벤트 뉴마크
        public byte new_flag_message; // M:우편함 뉴마크
        public byte new_flag_shop; // S:상점 팩 뉴마크
        public byte sale_flag_shop; // S:상점 판매 뉴마크
        public byte current_hole_number; // 주간 리그 현재 진행중인 홀 번호
    }
}
