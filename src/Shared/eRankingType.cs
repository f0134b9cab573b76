namespace Shared
{
    /// <summary>
    /// ranking_type of a tour reward row: an exact rank (0), a rank range (1) or a percent of the
    /// participants (2).
    /// </summary>
    public enum eRankingType
    {
        Individual_Rank = 0,
        Range_Rank = 1,
        Percent_Rank = 2,
    }
}
