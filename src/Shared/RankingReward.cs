namespace Shared
{
    /// <summary>
    /// 최종 랭킹순 보상 기준
    /// </summary>
    public class RankingReward : BaseReward
    {
        /// <summary>
        /// Matches the BaseReward default of COUNT, 0 and 0.
        /// </summary>
        public RankingReward() : base(eItemType.COUNT, 0, 0)
        { }

        public RankingReward(eItemType type, int index, int value) : base(type, index, value)
        { }
    }
}
