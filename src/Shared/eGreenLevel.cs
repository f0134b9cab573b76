/*
 * Green difficulty from EASY at 0 to VERYHARD at 3.
 */
namespace Shared
{
    public enum eGreenLevel
    {
        EASY,
        NORMAL,
        HARD,
        VERYHARD,
    }
}
