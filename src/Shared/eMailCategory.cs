/*
 * Mail categories coded 0 to 3; MAX is 4, their count.
 */
namespace Shared
{
    public enum eMailCategory
    {
        PICK_TICKET     = 0,
        TEE             = 1,
        GIFT            = 2,
        NOTICE          = 3,
        MAX,
    }
}
