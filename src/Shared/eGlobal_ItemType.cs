/*
 * Item kinds numbered from CLOTHES at 1 up to CLOTHE_PACK at 17, then GEM_STONE at 99.
 */
namespace Shared
{
    public enum eGlobal_ItemType
    {
        CLOTHES = 1,
        CLOTHES_DRAW,
        BASE_CLUB,
        CLUB_BAG,
        BALL,
        CLUB_MATERIAL,
        CLUB_MATERIAL_DRAW,
        BUFF,
        BEAUTY,
        CASH,
        GOLD,
        PLAY_TOKEN,

        EXP,
        STAR,
        ENCHANT_STONE,

        CLUB_SKIN,
        CLOTHE_PACK,

        GEM_STONE = 99,

        /// <summary>
        /// MAX is 100, one past GEM_STONE, not a count.
        /// </summary>
        MAX,
    }
}
