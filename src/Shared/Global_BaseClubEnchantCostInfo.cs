/*
 * Holds one enchant cost record: item index, option code, option level and needed enchant stones,
 * all defaulting to zero, with a copy constructor that copies all four fields.
 */
namespace Shared
{
    public class Global_BaseClubEnchantCostInfo
    {
        public int item_index;
        public int option_cd;
        public int option_lv;
        public int need_enchant_stone;

        public Global_BaseClubEnchantCostInfo()
        {
            item_index = 0;
            option_cd = 0;
            option_lv = 0;
            need_enchant_stone = 0;
        }

        public Global_BaseClubEnchantCostInfo(Global_BaseClubEnchantCostInfo info)
        {
            item_index = info.item_index;
            option_cd = info.option_cd;
            option_lv = info.option_lv;
            need_enchant_stone = info.need_enchant_stone;
        }
    }
}
