/*
 * Orders PVPUserInfoUI_Item entries for PVP scoreboards, where a negative result places f1 ahead
 * of f2. Every comparison first sends players who gave up to the end, ordered among themselves by
 * slot, and uses slot number as the final tie breaker. Compare, FriendlyScoreboardCompare,
 * FriendlyShotCompare and ShotCompare differ in the score rule between those two steps. Each reads
 * hole progress and pars from CommonDataCenter at call time.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

internal class PVPUserInfoUI_Score_Comparer : IComparer<PVPUserInfoUI_Item>
{
    static int CompareSlot(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
    {
        if (f1.slotNum < f2.slotNum)
            return -1;
        if (f1.slotNum > f2.slotNum)
            return 1;
        return 0;
    }

    static int ComparePlayingTime(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
    {
        if (f1.m_TotalPlayingTimeSecs < f2.m_TotalPlayingTimeSecs)
            return -1;
        if (f1.m_TotalPlayingTimeSecs > f2.m_TotalPlayingTimeSecs)
            return 1;
        return 0;
    }

    /// <summary>
    /// Holes finished plus the one in progress, capped at the course length: 2 finished of 3 gives
    /// 3, and 3 finished of 3 also gives 3.
    /// </summary>
    static int CurrentHoleCount()
    {
        return Mathf.Min(CommonDataCenter.Provider.FinishHoleCount + 1, CommonDataCenter.Provider.TotalHoleCount);
    }

    static int[] CurrentMapPars()
    {
        List<int> map_indices = CommonDataCenter.Provider.GetMapIndices(0, -1);
        return Global_MapTable.GetMapPars(map_indices);
    }

    public int Compare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
    {
        if (f1.is_give_up)
            return f2.is_give_up ? CompareSlot(f1, f2) : 1;
        if (f2.is_give_up)
            return -1;

        GlobalMapInfo map_info = CommonDataCenter.m_GameDataProvider.CurrentMapInfo();
        if (map_info == null)
            return -1;

        int par = map_info.par;
        int hole_count = CurrentHoleCount();

        // Sums strokes over par using the same par for every hole. With par 4 and two holes,
        // counts 4,5 give +1 and 3,4 give -1, so diff is 2 and f1 sorts after f2.
        int diff = 0;
        for (int i = 0; i < hole_count; i++)
            diff += f1.count[i] - par;
        for (int i = 0; i < hole_count; i++)
            diff -= f2.count[i] - par;

        if (diff != 0)
            return diff;

        int point1 = f1.GetPointResult(hole_count);
        int point2 = f2.GetPointResult(hole_count);
        // Reversed so the higher point result comes first.
        if (point1 != point2)
            return point2.CompareTo(point1);

        return CompareSlot(f1, f2);
    }

    public int FriendlyScoreboardCompare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
    {
        if (f1.is_give_up)
            return f2.is_give_up ? CompareSlot(f1, f2) : 1;
        if (f2.is_give_up)
            return -1;

        // Unlike Compare, each hole uses its own par and each player is counted over their own
        // playHoleCount.
        int[] pars = CurrentMapPars();

        int over1 = 0;
        int over2 = 0;
        for (int i = 0; i < f1.playHoleCount; i++)
            over1 += f1.count[i] - pars[i];
        for (int i = 0; i < f2.playHoleCount; i++)
            over2 += f2.count[i] - pars[i];

        if (over1 < over2)
            return -1;
        if (over1 > over2)
            return 1;

        int total1 = f1.GetTotalScore();
        int total2 = f2.GetTotalScore();
        if (total1 != total2)
            return total2.CompareTo(total1);

        // With equal scores, the player who has played more holes comes first, then the one with
        // less total playing time.
        if (f1.playHoleCount > f2.playHoleCount)
            return -1;
        if (f1.playHoleCount < f2.playHoleCount)
            return 1;

        int time_result = ComparePlayingTime(f1, f2);
        if (time_result != 0)
            return time_result;

        return CompareSlot(f1, f2);
    }

    public int FriendlyShotCompare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
    {
        if (f1.is_give_up)
            return f2.is_give_up ? CompareSlot(f1, f2) : 1;
        if (f2.is_give_up)
            return -1;

        int[] pars = CurrentMapPars();
        // Zero-based index of the current hole, one less than CurrentHoleCount.
        int hole = CurrentHoleCount() - 1;

        // Strokes over par on that hole are compared only when both players have a result for it;
        // otherwise the stored hole score alone decides.
        if (f1.playHoleCount > hole && f2.playHoleCount > hole)
        {
            int over1 = f1.count[hole] - pars[hole];
            int over2 = f2.count[hole] - pars[hole];
            if (over1 < over2)
                return -1;
            if (over1 > over2)
                return 1;

            int hole_score1 = f1.score[hole];
            int hole_score2 = f2.score[hole];
            if (hole_score1 != hole_score2)
                return hole_score2.CompareTo(hole_score1);

            int time_result = ComparePlayingTime(f1, f2);
            if (time_result != 0)
                return time_result;

            return CompareSlot(f1, f2);
        }

        int score1 = f1.score[hole];
        int score2 = f2.score[hole];
        if (score1 != score2)
            return score2.CompareTo(score1);

        return CompareSlot(f1, f2);
    }

    public int ShotCompare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
    {
        if (f1.is_give_up)
            return f2.is_give_up ? CompareSlot(f1, f2) : 1;
        if (f2.is_give_up)
            return -1;

        // Counts each player's queued shot results whose holenum matches the current one-based
        // hole, capped at m_ShotCount - 1; with m_ShotCount 3 and four matching results, the count
        // used is 2.
        int hole_number = CommonDataCenter.Provider.FinishHoleCount + 1;
        int max_shot = CommonDataCenter.m_PVPModeData.m_ShotCount - 1;

        int shots1 = 0;
        for (int i = 0; i < f1.shotResultNotifyQueue.Count; i++)
        {
            if (f1.shotResultNotifyQueue[i].holenum == hole_number)
                shots1++;
        }

        int shots2 = 0;
        for (int i = 0; i < f2.shotResultNotifyQueue.Count; i++)
        {
            if (f2.shotResultNotifyQueue[i].holenum == hole_number)
                shots2++;
        }

        if (max_shot < shots1)
            shots1 = max_shot;
        if (max_shot < shots2)
            shots2 = max_shot;

        int point1 = f1.GetShotPoint(hole_number, shots1);
        int point2 = f2.GetShotPoint(hole_number, shots2);
        if (point1 != point2)
            return point2.CompareTo(point1);

        // Playing time breaks ties only in SOCIAL battles; other types fall straight to slot
        // order.
        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            int time_result = ComparePlayingTime(f1, f2);
            if (time_result != 0)
                return time_result;
        }

        return CompareSlot(f1, f2);
    }
}
