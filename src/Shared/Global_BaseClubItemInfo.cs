/*
 * Holds one base club row with its shot values, a copy constructor, and Parse, which turns the
 * tab-split columns of a DATAROW line into a new instance. The table loader calls Parse with the
 * column after the DATAROW marker and stores the result by item_index.
 */
namespace Shared
{
    /// <summary>
    /// Base club item row of Global_BaseClubItem.txt: club kind, the shot values the club gives
    /// (before enchant), and image and model names.
    /// </summary>
    public class Global_BaseClubItemInfo
    {
        /// <summary>
        /// Key under which the table stores this row.
        /// </summary>
        public int item_index;
        public byte club_kind_cd;                       // eClubModelType
        public byte club_detail_kind_cd;                // eClubDetailType, ClubListTable index
        public float driving_distance;                  // 비거리
        public float power_gauge_speed;                 // 파워 게이지 속도
        public float landing_modify_factor;             // 착지 구역
        public float nice_shot_zone_area_init;          // 나이스샷 구역
        public float rough_bunker_penalty_decrease;     // 러프/벙커 페널티 감소(%)
        public float putting_guide_length;              // 퍼팅 가이드 길이
        public float auto_putting_length;               // 자동 퍼팅 길이
        /// <summary>
        /// Both names start empty, so a default-constructed info never holds null names.
        /// </summary>
        public string image_file_name = string.Empty;
        public string model_file_name = string.Empty;

        public Global_BaseClubItemInfo()
        {
        }

        /// <summary>
        /// Copies every field one by one into the new instance, so later assignments to either
        /// object's fields do not show in the other.
        /// </summary>
        public Global_BaseClubItemInfo(Global_BaseClubItemInfo other)
        {
            item_index = other.item_index;
            club_kind_cd = other.club_kind_cd;
            club_detail_kind_cd = other.club_detail_kind_cd;
            driving_distance = other.driving_distance;
            power_gauge_speed = other.power_gauge_speed;
            landing_modify_factor = other.landing_modify_factor;
            nice_shot_zone_area_init = other.nice_shot_zone_area_init;
            rough_bunker_penalty_decrease = other.rough_bunker_penalty_decrease;
            putting_guide_length = other.putting_guide_length;
            auto_putting_length = other.auto_putting_length;
            image_file_name = other.image_file_name;
            model_file_name = other.model_file_name;
        }

        // Columns in file order, starting after DATAROW.
        public static Global_BaseClubItemInfo Parse(string[] token, int index)
        {
            Global_BaseClubItemInfo info = new Global_BaseClubItemInfo();
            // Reads twelve consecutive columns starting at index. Too few columns throw
            // IndexOutOfRangeException and a bad number throws FormatException; both are left to
            // the caller.
            info.item_index = int.Parse(token[index++]);
            info.club_kind_cd = byte.Parse(token[index++]);
            info.club_detail_kind_cd = byte.Parse(token[index++]);
            // InvariantCulture makes the dot the decimal separator whatever the device culture, so
            // a value such as 1.5 is read the same way on a system that uses a comma for decimals.
            info.driving_distance = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.power_gauge_speed = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.landing_modify_factor = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.nice_shot_zone_area_init = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.rough_bunker_penalty_decrease = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.putting_guide_length = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.auto_putting_length = float.Parse(token[index++], System.Globalization.CultureInfo.InvariantCulture);
            info.image_file_name = token[index++];
            info.model_file_name = token[index++];
            return info;
        }
    }
}
