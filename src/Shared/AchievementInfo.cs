/*
 * Holds the UI form of one mission, shared by all three tabs. Two factories build it from table
 * rows: MakeFromGameMission for daily or weekly entries and MakeFromProgressMission for progress
 * entries. Two Override methods then copy the user's progress count and cleared and rewarded flags
 * from server data. Each Override applies only when the mission type group and id match, and
 * returns false otherwise, leaving the record unchanged.
 */
using System;

using GARVEDEX;

namespace Shared
{
    public class AchievementInfo
    {
        #region Information
        /// <summary>
        /// Stays -1 until a factory sets it: game missions use mission_key and progress missions
        /// use seq. The Override methods compare it with seqMissionID.
        /// </summary>
        public int            id               = -1;
        public eMissionType   type;
        
        public string         title            = String.Empty;
        public string         description      = String.Empty;
        /// <summary>
        /// Defaults to 1 before a table row sets it.
        /// </summary>
        public int            goalCount        = 1;

        public int            progressCount;
        public bool           isCleared;
        public bool           isRewarded;

        public string         iconName         = String.Empty;

        public int            rewardItemIndex;
        public int            rewardItemQty;

        /// <summary>
        /// Only progress missions set this, so game missions keep 0. The panel sorts progress
        /// missions by it.
        /// </summary>
        public int            dispPriority;
        #endregion

        #region DAILY / WEEKLY
        /// <summary>
        /// DAILY / WEEKLY
        /// </summary>
        static public AchievementInfo MakeFromGameMission(Global_GameMission baseInfo, bool isDailyMission)
        {
            // Returns null for a null row, and the panel checks the result before calling an
            // Override method.
            if (baseInfo == null)
                return null;

            AchievementInfo achievementInfo = new AchievementInfo();

            if (isDailyMission)
                achievementInfo.type            = eMissionType.DAILY;
            else
                achievementInfo.type            = eMissionType.WEEKLY;


            achievementInfo.id              = baseInfo.mission_key;
            achievementInfo.title           = baseInfo.mission_name;
            achievementInfo.description     = baseInfo.mission_desc;
            achievementInfo.goalCount       = baseInfo.goal_count;

            achievementInfo.iconName        = baseInfo.icon_name;

            achievementInfo.rewardItemIndex = baseInfo.item_index;
            achievementInfo.rewardItemQty   = baseInfo.give_qty;

            return achievementInfo;
        }
        public bool OverrideFromDailyData(MissionDailyUserData userData)
        {
            // Any positive integer flag becomes true: isCleared 2 gives true and 0 gives false.
            // Both daily and weekly entries pass the type check.
            if (type != eMissionType.PROGRESS && id == userData.seqMissionID)
            {
                this.progressCount        = userData.progressCount;
                this.isCleared            = userData.isCleared  > 0 ? true : false;
                this.isRewarded           = userData.isRewarded > 0 ? true : false;
                return true;
            }
            return false;
        }
        #endregion

        #region PROGRESS
        /// <summary>
        /// PROGRESS
        /// </summary>
        static public AchievementInfo MakeFromProgressMission(ProgressMissionBase baseInfo)
        {
            // Returns null for a null row. Otherwise the new object's dispPriority comes from the
            // row, unlike game missions.
            if (baseInfo == null)
                return null;

            return new AchievementInfo
            {
                type             = eMissionType.PROGRESS,

                id               = baseInfo.seq,
                title            = baseInfo.name,
                description      = baseInfo.name_detail,
                goalCount        = baseInfo.goalCount,

                iconName         = baseInfo.icon_name,

                rewardItemIndex  = baseInfo.rewardItemIdx,
                rewardItemQty    = baseInfo.rewardItemQty,

                dispPriority     = baseInfo.dispPriority
            };
        }
        public bool OverrideFromProgressData(MissionProgressUserData userData)
        {
            // Applies only to PROGRESS entries. Flags are converted the same way as in
            // OverrideFromDailyData.
            if (type == eMissionType.PROGRESS && id == userData.seqMissionID)
            {
                this.progressCount        = userData.progressCount;
                this.isCleared            = userData.isCleared  > 0 ? true : false;
                this.isRewarded           = userData.isRewarded > 0 ? true : false;
                return true;
            }
            return false;
        }
        #endregion
    }
}
