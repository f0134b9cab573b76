/*
 * Target kinds for flying objects, numbered in order; NONE at zero is the default.
 */
namespace Shared
{
    public enum eFlyingObject_TargetType
    {
        NONE,
        HORIZON,
        VERTICAL,
        STOPON,
        CONTINUE,
        CONTINUE_ENDHOLE,
    }
}
