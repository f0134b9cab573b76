/*
 * Gift box kinds from GOLD at 1 to PICKCADDIE at 6; MAX is 7.
 */
namespace Shared
{
    public enum eGiftBoxType
    {
        GOLD        = 1,
        SKILL,
        TROPHY,
        CADDIE,
        EXP,
        PICKCADDIE,

        MAX,
    }
}
