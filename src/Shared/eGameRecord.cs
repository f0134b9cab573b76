/*
 * Holds only NONE, which is the zero value.
 */
namespace Shared
{
    public enum eGameRecord
    {
        NONE
    }
}
