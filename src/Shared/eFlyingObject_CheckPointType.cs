/*
 * Kinds of check point, numbered from BALL at zero, which is also the default value.
 */
namespace Shared
{
    public enum eFlyingObject_CheckPointType
    {
        BALL,
        HORIZON,
        VERTICAL,
        VERTICAL_90,
    }
}
