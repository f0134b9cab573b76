/*
 * ALL is zero; MAN is 1 and WOMAN 2.
 */
namespace Shared
{
    public enum eGlobal_Gender
    {
        ALL = 0,
        MAN,
        WOMAN,
    }
}
