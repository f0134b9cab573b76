namespace Shared
{
    public class Global_BattleReward
    {
        /// <summary>
        /// The game index is a long, matching the long game IDs returned by
        /// IGameDataSource.CurrentGameID.
        /// </summary>
        public long seqGameID; // 게임INDEX
        public int prizeMoney; // 획득한 게임머니
    }
}
