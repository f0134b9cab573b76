/*
 * Gauge speeds from VERY_SLOW at 0 to FASTEST at 4; MAX is 5.
 */
namespace Shared
{
    public enum eGaugeSpeedType
    {
        VERY_SLOW,
        SLOW,
        NORMAL,
        FAST,
        FASTEST,
        MAX,
    }
}
