/*
 * Payment kinds coded 1 to 3; UNDEFINED is zero and MAX is 4.
 */
namespace Shared
{
    public enum ePaymentType
    {
        UNDEFINED = 0,
        GOLD        = 1,
        TROPHY      = 2,
        TICKET      = 3,
        MAX
    };
}
