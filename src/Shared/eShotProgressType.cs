/*
 * Shot progress steps in order, from READY_TO_TEESHOT at 0.
 */
namespace Shared
{
    public enum eShotProgressType
    {
        READY_TO_TEESHOT,
        DO_SHOT,
        READY_TO_NEXT_SHOT
    }
}
