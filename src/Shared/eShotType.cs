/*
 * Shot grades: NONE 0, then NORMALSHOT to PERFECTSHOT at 1 to 3.
 */
namespace Shared
{
    public enum eShotType
    {
        NONE			= 0,
        NORMALSHOT		= 1,
        NICESHOT		= 2,
        PERFECTSHOT		= 3,
        MAX
    }
}
