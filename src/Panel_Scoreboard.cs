/*
 * Builds display rows from one of three sources: a stage shot result packet, the room's user list
 * for PVP or AI, or past game records. Each hole value is strokes minus par, and -999 marks a hole
 * with no score. SetHolePars fills the par labels and returns pars indexed like the map list, so
 * scores can be placed by IndexOf. SetRows pushes rows into UserRanks in order, hides unused lines
 * and starts the reveal on the first line, and ProductionEnd chains it down the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;
using GARVEDEX;

/// <summary>
/// 스코어보드 패널(InGame_Scoreboard3 / InGame_Scoreboard9): 홀별 파와 유저별 홀 스코어(파 대비 타수),
/// 합계와 점수를 보여준다. 스테이지에서는 미션 진행도 같이 보여준다.
/// 닫히면(OnClick_Next) 인게임 상태가 다음으로 넘어간다 (스테이지의 마지막 홀이면 스테이지 결과로).
/// </summary>
public class Panel_Scoreboard : MonoBehaviour
{
	public UILabel[] label_HolePars;				// 홀별 파, 마지막 칸은 파 합계
	public Scoreboard_UserRank[] UserRanks;		// 순위별 줄
	public Scoreboard_MissionInfo MissionInfo;	// 스테이지 미션 (없을 수 있음)
	bool isGameEnd;								// 스테이지의 마지막 홀: 닫히면 스테이지 결과로

	/// <summary>
	/// pars follows the map order; total adds only scored holes, and point adds the scores.
	/// </summary>
	class Row
	{
		public string nickname;
		public int[] pars;
		public int total;
		public int point;
		public bool isSelf;
		public bool isGiveUp;
	}

	// 스테이지: 서버가 준 스텝 기록으로 내 줄 하나와 미션 진행을 보여준다
	public void SetData(SC_StageModeShotResult packet)
	{
		List<int> maps = CommonDataCenter.Provider.GetMapIndices(0, -1);
		int[] holePars = SetHolePars(maps);

		isGameEnd = packet != null && packet.isGameEnd == 1;
		Row row = new Row();
		row.nickname = CommonDataCenter.m_userInfo.gameNick;
		row.pars = new int[maps.Count];
		row.isSelf = true;
		for (int i = 0; i < row.pars.Length; i++)
			row.pars[i] = -999;

		if (packet != null)
		{
			for (int i = 0; i < packet.globalScore.scores.Count; i++)
			{
				Global_StageScore score = packet.globalScore.scores[i];
				int hole = maps.IndexOf(score.mapId);
				// Scores for maps outside this list or with zero shots are skipped and stay -999;
				// otherwise par 4 with 5 shots stores +1.
				if (hole < 0 || score.shotCount == 0)
					continue;
				row.pars[hole] = score.shotCount - holePars[hole];
				row.total += row.pars[hole];
				row.point += score.point;
			}

			if (MissionInfo != null)
			{
				// The mission panel is shown only when the packet carries mission progress.
				MissionInfo.gameObject.SetActive(packet.missionProgress != null);
				if (packet.missionProgress != null)
					MissionInfo.InitMissionInfo(CommonDataCenter.m_GlobalStageModeData.step_idx, packet.missionProgress);
			}
		}

		SetRows(new List<Row> { row }, CommonDataCenter.Provider.CurrentHoleOrder - 1);	// 방금 끝난 홀 (다음 홀로는 나간 뒤에 넘어간다)
	}

	// PVP, AI 대전: 방의 유저 목록(홀별 타수 count, 점수 score)으로 보여준다
	public void SetData()
	{
		if (MissionInfo != null)
			MissionInfo.gameObject.SetActive(false);

		List<int> maps = CommonDataCenter.Provider.GetMapIndices(0, -1);
		int[] holePars = SetHolePars(maps);

		// Copied so that sorting does not reorder the shared user list; SetRows then numbers ranks
		// 1, 2, … by position.
		List<PVPUserInfoUI_Item> list = new List<PVPUserInfoUI_Item>(
			CommonDataCenter.GameModeGlobal == eGameModeGlobal.AI ? CommonDataCenter.m_AIUserInfoList : CommonDataCenter.m_PVPUserInfoUI_ItemList);
		list.Sort(new PVPUserInfoUI_Score_Comparer());

		List<Row> rows = new List<Row>();
		for (int i = 0; i < list.Count; i++)
		{
			PVPUserInfoUI_Item info = list[i];
			Row row = new Row();
			row.nickname = info.userNickname;
			row.isSelf = info.userCode == PacketManager.Instance.userCode.Get();
			row.isGiveUp = info.is_give_up;
			row.pars = new int[holePars.Length];
			for (int j = 0; j < row.pars.Length; j++)
			{
				// Holes past the end of the count list are treated as 0 shots and shown as -999;
				// e.g. 3 shots on par 3 gives 0.
				int count = j < info.count.Count ? info.count[j] : 0;
				row.pars[j] = count > 0 ? count - holePars[j] : -999;
				if (count > 0)
					row.total += row.pars[j];
			}
			for (int j = 0; j < info.score.Count; j++)
				row.point += info.score[j];
			rows.Add(row);
		}

		SetRows(rows, CommonDataCenter.Provider.FinishHoleCount);	// 방금 끝난 홀 (FinishHoleCount는 이 홀 전에 끝난 홀 수)
	}

	// 지난 경기 기록: 홀(맵)별 유저 기록을 유저별 줄로 모은다
	public void SetData(int themeCode, List<int> mapIDs, Dictionary<string, List<Global_GameRecord>> records, PlayerRecordStatistics statistics)
	{
		if (MissionInfo != null)
			MissionInfo.gameObject.SetActive(false);

		int[] holePars = SetHolePars(mapIDs);

		Dictionary<string, Row> rowDic = new Dictionary<string, Row>();
		List<Row> rows = new List<Row>();
		List<byte> ranks = new List<byte>();
		int keyOrder = 0;
		foreach (KeyValuePair<string, List<Global_GameRecord>> kv in records)
		{
			int mapId;
			// The key is parsed as a map id. If that fails or the id is not in mapIDs, the key's
			// position in enumeration is used, e.g. the third key becomes hole 2; keys past the
			// last hole are dropped.
			int hole = int.TryParse(kv.Key, out mapId) && mapIDs.IndexOf(mapId) >= 0 ? mapIDs.IndexOf(mapId) : keyOrder;
			keyOrder++;
			if (hole >= holePars.Length)
				continue;

			for (int i = 0; i < kv.Value.Count; i++)
			{
				Global_GameRecord record = kv.Value[i];
				Row row;
				// Records are merged into one row per nickname across holes; the first record sets
				// isSelf and the starting rank.
				if (!rowDic.TryGetValue(record.nickName, out row))
				{
					row = new Row();
					row.nickname = record.nickName;
					row.isSelf = record.myData != 0;
					row.pars = new int[holePars.Length];
					for (int j = 0; j < row.pars.Length; j++)
						row.pars[j] = -999;
					rowDic.Add(record.nickName, row);
					rows.Add(row);
					ranks.Add(record.gameRank);
				}
				// A record's own par wins, and 0 falls back to the map table's par.
				int par = record.holePar != 0 ? record.holePar : holePars[hole];
				row.pars[hole] = record.shotInHole - par;
				row.total += row.pars[hole];
				row.point += record.scoreInHole;
				// ranks stays parallel to rows by index, and a rank of 0 never replaces the stored
				// one.
				if (record.gameRank != 0)
					ranks[rows.IndexOf(row)] = record.gameRank;
			}
		}

		// 기록의 순위(gameRank) 순으로
		List<Row> sorted = new List<Row>(rows);
		sorted.Sort((a, b) => ranks[rows.IndexOf(a)].CompareTo(ranks[rows.IndexOf(b)]));
		// -1 tells SetRows not to mark a current hole.
		SetRows(sorted, -1);
	}

	public void OnClick_Next()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		// Set only by the stage SetData on the stage's last hole, so closing there raises
		// GameManager.isNeedToShowResult before the panel hides.
		if (isGameEnd)
			GameManager.isNeedToShowResult = true;
		gameObject.SetActive(false);
	}

	int[] SetHolePars(List<int> maps)
	{
		int[] pars = new int[maps.Count];
		int total = 0;
		for (int i = 0; i < maps.Count; i++)
		{
			GlobalMapInfo map = Global_MapTable.GetGlobalMapInfo(maps[i]);
			// An unknown map gets par 0, so its hole value equals the raw stroke count.
			pars[i] = map != null ? map.par : 0;
			total += pars[i];
		}

		if (label_HolePars != null && label_HolePars.Length > 0)
		{
			// Labels past the map count show "-", and the last label holds the sum, e.g. pars 4, 3
			// and 5 give "12".
			for (int i = 0; i < label_HolePars.Length - 1; i++)
				label_HolePars[i].text = i < pars.Length ? pars[i].ToString() : "-";
			label_HolePars[label_HolePars.Length - 1].text = total.ToString();
		}
		return pars;
	}

	void SetRows(List<Row> rows, int currentHole)
	{
		for (int i = 0; i < UserRanks.Length; i++)
		{
			if (i >= rows.Count)
			{
				UserRanks[i].gameObject.SetActive(false);
				continue;
			}
			Row row = rows[i];
			UserRanks[i].gameObject.SetActive(true);
			UserRanks[i].SetData(i + 1, row.nickname, row.pars, row.total, row.point, row.isSelf, row.isGiveUp);
			UserRanks[i].IsMeEffectActive(row.isSelf);
			// A negative hole skips CurrentSetting.
			if (currentHole >= 0)
				UserRanks[i].CurrentSetting(currentHole);
		}
		// The reveal chain restarts from the first line every time rows are set.
		productionRow = 0;
		if (rows.Count > 0 && UserRanks.Length > 0)
			UserRanks[0].ProductionStart();
	}

	// 줄 연출이 끝나면 Scoreboard_UserRank가 SendMessage로 알린다: 다음 줄 연출을 시작한다
	int productionRow;
	void ProductionEnd()
	{
		productionRow++;
		if (productionRow < UserRanks.Length && UserRanks[productionRow].gameObject.activeSelf)
			UserRanks[productionRow].ProductionStart();
	}
}
