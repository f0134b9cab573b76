/*
 * Play types numbered from 1, so zero, the default value, names no member.
 */
namespace Shared
{
    public enum eGamePlayType
    {
        SINGLE_PLAY = 1,
        TRAINING = 2,
        MATCH = 3
    }
}
