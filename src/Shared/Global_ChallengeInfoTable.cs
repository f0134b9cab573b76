/*
 * Plain data holders describing challenges. A challenge holds its levels, and each level holds
 * recommended skill indexes and betting choices; a separate type holds recharge costs. None of
 * these types load or check data themselves.
 */
using System.Collections.Generic;

namespace Shared
{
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
        /// <summary>
        /// Lists start empty rather than null, so a new instance can be filled with Add straight
        /// away.
        /// </summary>
        public List<ChallengeLevelInfo> levelInfos = new List<ChallengeLevelInfo>();
    }

    public class ChallengeLevelInfo
    {
        public int index;                       // 스텝(게임) index
        public byte level;
        public string name;
        public List<int> recommendSkills = new List<int>();
        public List<ChallengeBettingInfo> bettings = new List<ChallengeBettingInfo>();
    }

    /// <summary>
    /// One betting choice of a challenge level: bettingItemQty of bettingItemIndex for a reward
    /// multiplied by bonusMultiple.
    /// </summary>
    public class ChallengeBettingInfo
    {
        public int bettingIndex;
        public int bettingItemIndex;
        public int bettingItemQty;
        public int bonusMultiple;
    }
}
