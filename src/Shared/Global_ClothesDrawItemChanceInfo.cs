/*
 * Holds one draw-chance row: an item, its clothes grade code and its chance, all zero when
 * constructed.
 */
namespace Shared
{ 
    public class Global_ClothesDrawItemChanceInfo
    {
        public int item_index;
        public int clothes_grade_cd;
        public int draw_chance;


        public Global_ClothesDrawItemChanceInfo()
        {
            item_index       = 0;
            clothes_grade_cd = 0;
            draw_chance      = 0;
        }
    }
}
