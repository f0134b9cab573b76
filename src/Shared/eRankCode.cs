/*
 * Rank grades from RANK_E at 1 up to RANK_S at 6; RANK_LIMIT is 7, one past the top rank.
 */
namespace Shared
{
    public enum eRankCode
    {
        RANK_UNDEFINED          = 0,
        RANK_E                  = 1,
        RANK_D                  = 2,
        RANK_C                  = 3,
        RANK_B                  = 4,
        RANK_A                  = 5,
        RANK_S                  = 6,
        RANK_LIMIT              = 7
    }
}
