/*
 * Ball object polarity values; NONE is zero, the default for an unset field.
 */
namespace Shared
{
    public enum eFlyingObject_BallType
    {
        NONE,
        POSITIVE,
        NEGATIVE
    }
}
