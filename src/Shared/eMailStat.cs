/*
 * Mail states 0 to 3, then EXPIRED set apart at 10.
 */
namespace Shared
{
    public enum eMailStat
    {
        RECEIVED        = 0,
        ACCEPTABLE      = 1,
        RESERVED        = 2,
        WITHDRAW        = 3,

        EXPIRED         = 10,
    }
}
