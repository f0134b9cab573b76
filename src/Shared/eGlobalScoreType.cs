/*
 * Global score kinds, each with an explicit code from 0 to 11, so reordering the lines keeps their
 * values; MAX is 12, the count of kinds.
 */
namespace Shared
{
    public enum eGlobalScoreType
    {
        HOLE_IN            = 0,
        NICE_SHOT          = 1,
        PERFECT_SHOT       = 2,
        OB                 = 3,
        WATER_HAZARD       = 4,
        FAIRWAY            = 5,
        GREEN              = 6,
        APPROACH           = 7,
        CHIP_IN            = 8,
        LONG_PUTTING       = 9,
        FIRST_HOLE_OUT     = 10,
        ONGREEN            = 11,
        MAX                = 12,
    }
}
