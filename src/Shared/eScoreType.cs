/*
 * Score kinds with fixed codes 0 to 11; MAX is 12, the number of kinds before it.
 */
namespace Shared
{
    public enum eScoreType
    {
        HOLE_IN         = 0,
        DRIVE           = 1,
        APPROACH        = 2,
        CHIP_IN         = 3,
        LONG_PUTTING    = 4,
        NICESHOT        = 5,
        GOODSHOT        = 6,
        CONT_UNDERPAR   = 7,
        LEVEL_BONUS     = 8,
        MORE_THEN_PAR   = 9,
        MISSION_BONUS   = 10,
        SP_BONUS        = 11,
        MAX
    }
}
