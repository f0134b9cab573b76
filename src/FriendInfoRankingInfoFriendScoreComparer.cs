using System.Collections.Generic;
using Shared;

/// <summary>
/// Orders the friend ranking (own entry included) for the given mode: PVP by rank point, pro by
/// the current contest round's best record, amateur and stage by the stage's best record. Higher
/// comes first, and entries with no record for the round or stage go after those with one.
/// </summary>
public class FriendInfoRankingInfoFriendScoreComparer : IComparer<FriendInfo>
{
	eGameMode m_gameMode;
	int m_stage_num;

	public FriendInfoRankingInfoFriendScoreComparer(eGameMode gameMode, int stage_num)
	{
		m_gameMode = gameMode;
		m_stage_num = stage_num;
	}

	public int Compare(FriendInfo f1, FriendInfo f2)
	{
		if (m_gameMode == eGameMode.PvpModeGame)
			return f2.rankPoint.CompareTo(f1.rankPoint);

		BaseScoreInfo s1 = GetScore(f1);
		BaseScoreInfo s2 = GetScore(f2);
		if (s1 == null && s2 == null)
			return 0;
		if (s1 == null)
			return 1;
		if (s2 == null)
			return -1;
		return s2.best_record.CompareTo(s1.best_record);
	}

	BaseScoreInfo GetScore(FriendInfo info)
	{
		BaseScoreInfo score = null;
		switch (m_gameMode)
		{
			case eGameMode.ProModeGame:
				if (CommonDataCenter.m_ProModeData != null)
					info.curr_pro_score_info.TryGetValue(CommonDataCenter.m_ProModeData.contest_round_no.ToString(), out score);
				break;
			case eGameMode.AmaModeGame:
				info.curr_ama_score_info.TryGetValue(m_stage_num.ToString(), out score);
				break;
			default:
				score = info.stage_score_info.Find(x => x.theme_code == m_stage_num);
				break;
		}
		return score;
	}
}
