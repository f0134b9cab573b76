/*
 * Mission progress states; NONE is zero, then PROGRESS, CLEAR and FAIL at 1 to 3.
 */
namespace Shared
{
    public enum eMissionProgressState
    {
        NONE            = 0,
        PROGRESS        = 1,
        CLEAR           = 2,
        FAIL            = 3
    }
}
