/*
 * Resource groups from Character at 0; MAX is 10, their count.
 */
namespace Shared
{
    public enum eResourceGroup
    {
        Character	= 0,
        Costume,
        Ground,
        Club,
        Bag,
        Ball,
        Image,
        Caddie,
        Sound,
        CharacterAni,

        MAX
    }
}
