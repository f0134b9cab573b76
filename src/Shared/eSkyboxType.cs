/*
 * Sky boxes 0 to 2, then SKY_GRAVEYARD at 4; MAX is 5.
 */
namespace Shared
{
    public enum eSkyboxType
    {
        SKY_ISLAND = 0,
        SKY_WESTERN,
        SKY_SNOW,
        SKY_GRAVEYARD = 4,

        MAX
    };
}
