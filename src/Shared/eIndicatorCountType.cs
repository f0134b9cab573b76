/*
 * Indicator counters with fixed codes 0 to 9; MAX is 10, the number of counters before it.
 */
namespace Shared
{
    public enum eIndicatorCountType
    {
        NICESHOT            = 0,
        GOODSHOT            = 1,
        COMMONSHOT          = 2,
        FAIRWAY             = 3,
        ROUGH               = 4,
        BUNKER              = 5,
        WATER_HAZARD        = 6,
        OB                  = 7,
        GREEN               = 8,
        HOLE_IN             = 9,
        MAX
    }
}
