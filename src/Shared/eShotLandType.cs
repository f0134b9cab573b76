/*
 * Landing areas from TEESHOT at 0; MAX is 5, their count.
 */
namespace Shared
{
    public enum eShotLandType
    {
        TEESHOT,
        FAIRWAY,
        ROUGH,
        BUNKER,
        GREEN,

        MAX
    }
}
