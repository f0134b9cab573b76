/*
 * Log destinations: ALL at 0, DB at 1, FILE at 2.
 */
namespace Shared
{
    public enum eLogLocation
    {
        ALL     = 0,
        DB      = 1,
        FILE    = 2
    }
}
