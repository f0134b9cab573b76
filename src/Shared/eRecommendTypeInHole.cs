/*
 * Recommendation kinds coded 1 and 2; zero names no member.
 */
namespace Shared
{
    public enum eRecommendTypeInHole
    {
        RECOMMEND_EQUIP_ITEM = 1,
        RECOMMEND_CONSUMING_ITEM = 2,
    }
}
