using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// Costs for recharging challenge attempts.
    /// </summary>
    public class ChallengeRechargeCost
    {
        public int rechargeCount;
        public byte challegeCount;
        public int costItemIndex;
        public int costItemQty;
    }

    public class ChallengeInfo
    {
        public int index;
        public string name;
        public string mainImg;
        public string rewardImg;
        public List<ChallengeLevelInfo> levelInfos = new List<ChallengeLevelInfo>();
    }
}
