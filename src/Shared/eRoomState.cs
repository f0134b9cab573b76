/*
 * Room states; WAIT is zero, the default value.
 */
namespace Shared
{
    public enum eRoomState
    {
        WAIT,
        FULL,
        INGAME,
        EMPTY
    }
}
