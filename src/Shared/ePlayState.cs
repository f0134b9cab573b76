/*
 * Play states; NOT_IN_GAME is zero, the default value.
 */
namespace Shared
{
    public enum ePlayState
    {
        NOT_IN_GAME = 0,
        IN_GAME,
        WAITING_SHOT,
    }
}
