/*
 * Keeps static mission state for the current stage step: the step's mission list, the last
 * reported progress list, the mission most recently turned clear, the longest shot distance and a
 * pausable time limit. InitMissionInfo loads the missions only in game mode 0, and resets the
 * stored progress on the first shot of the first map. UpdateMissionProgress compares each new
 * progress list with the stored one, flags the first mission that turned clear, then replaces the
 * stored entries. The display helpers read that stored list to build progress strings and
 * percentages. Clear resets the state.
 */
using Shared;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


// 홀이 종료될때마다 progress를 업데이트한다.
// shot마다 업데이트할 사항은 distance 정도밖에 없다
public class MissionDataCenter : MonoBehaviour
{
	/// <summary>
	/// Missions of the current step. InitMissionInfo replaces this list and Clear empties it.
	/// </summary>
	static private List<StageMissionInfo> mission = new List<StageMissionInfo>();
	/// <summary>
	/// Progress as of the last UpdateMissionProgress call. Every read helper looks units up in this
	/// list.
	/// </summary>
	static private StageMissionProgressList pre_mission_progress = new StageMissionProgressList();

	
	static private StageMissionInfo UpdatedMission = new StageMissionInfo();
	static private int rank = 0;
	static private int maxDistance = 0;

	static public bool isUpdatedMissionProgress { get; set; }

	static string strFormatShotMissionProgress = "({0} / {1})";
	static string strComplete = "(Complete)";
	static string strNotComplete = "(InComplete)";
	/// <summary>
	/// Default formats. SetLocalizeStringFormat replaces all six with localized ones when missions
	/// are initialized.
	/// </summary>
	static string strFormatDistance = "({0}" + CommonDataCenter.DistanceUnit.ToString() + ")";
	static string strFormatRank = "({0}등)";
	static string strFormatRecored = "({0}회)";

	
	static public void InitMissionInfo(int stepIndex)
	{
		// Only game mode 0 loads missions. Other modes keep the previous list.
		if (CommonDataCenter.GameModeGlobal != 0)
		{
			return;
		}

		StageStepInfo stepinfo = Global_StageTable.Instance.GetStepInfo(stepIndex);
		if (stepinfo == null)
		{
			return;
		}

		SetLocalizeStringFormat();

		mission = stepinfo.mission;

		maxDistance = 0;
		rank = 0;

		// The stored progress is re-initialized only at the very start (first map, first shot), so
		// progress carries over across later holes.
		if (CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0 && CommonDataCenter.m_progressHoleScore.shot_number == 1)
		{
			pre_mission_progress.Init(stepIndex);
		}		
	}

	static void SetLocalizeStringFormat()
	{
		strFormatShotMissionProgress = Localization.Get("MISSION_DATACENTER_PROGRESS");
		strComplete = Localization.Get("MISSION_DATACENTER_COMPLETE");
		strNotComplete = Localization.Get("MISSION_DATACENTER_INCOMPLETE");
		strFormatDistance = Localization.Get("MISSION_DATACENTER_DISTANCE");
		strFormatRank = Localization.Get("MISSION_DATACENTER_RANK");
		strFormatRecored = Localization.Get("MISSION_DATACENTER_RECORED");
	}

	/// <summary>
	/// Records the first mission, in list order, whose unit went from not clear to clear. A mission
	/// missing from either list counts as unchanged. When nothing changed, UpdatedMission keeps its
	/// old value.
	/// </summary>
	static public void UpdateMissionProgress(StageMissionProgressList mission_progress)
	{
		isUpdatedMissionProgress = false;		//홀이 바뀌면 mission UI를 초기화 시킬 것이다.

		for (int i = 0; i < mission.Count; ++i)
		{
			StageMissionInfo mission_info = mission[i];
			StageMissionUnitProgress mission_progress_unit = FindMissionProgressUnit(mission_progress, mission_info);
			StageMissionUnitProgress pre_mission_progress_unit = FindMissionProgressUnit(pre_mission_progress, mission_info);

			bool isClear = isMissionClear(mission_progress_unit, pre_mission_progress_unit);

			if (!isClear)
			{
				isUpdatedMissionProgress = true;
				UpdatedMission = mission_info;
				break;
			}
		}


		// The copy happens after the comparison, so the next call compares against this call's
		// list.
		CopyMissionProgress(mission_progress);
	}

	static StageMissionUnitProgress FindMissionProgressUnit(StageMissionProgressList mission_progress, StageMissionInfo mission_info)
	{
		for (int i = 0; i < mission_progress.missions.Count; ++i)
		{
			StageMissionUnitProgress progress_unit = mission_progress.missions[i];
			// Units match missions when the unit id equals the mission index. The first match
			// wins, and null means no unit was found.
			if (progress_unit.id == mission_info.index)
			{
				return progress_unit;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns false only when a unit was not clear before and is clear now. Every other case,
	/// including a missing unit, returns true.
	/// </summary>
	static bool isMissionClear(StageMissionUnitProgress curProgressUnit, StageMissionUnitProgress preProgressUnit)
	{
		if (curProgressUnit == null)
		{
			return true;
		}

		if (preProgressUnit == null)
		{
			return true;
		}

		//이전엔 불가였는데 현재 클리어라면
		if (preProgressUnit.isClear == false && curProgressUnit.isClear == true)
		{
			return false;
		}

		return true;
	}

	static private void CopyMissionProgress(StageMissionProgressList mission_progress)
	{
		// The stored list receives the same unit references as the given list; no clones are made.
		pre_mission_progress.missions.Clear();

		for (int i = 0; i < mission_progress.missions.Count; ++i)
		{
			StageMissionUnitProgress mission_progress_unit = mission_progress.missions[i];
			pre_mission_progress.missions.Add(mission_progress_unit);
		}
	}

	static public void UpdateMaxDistance()
	{
		// Horizontal distance from the shot start to the ball, truncated to an int. Only the
		// largest value since the last reset is kept.
		int dist = (int)NSUtils.GetDistance2D(Ball.GetBallPos(), GameManager.shot_start_pos);
		if (maxDistance < dist)
		{
			maxDistance = dist;
		}
	}

	static public string GetMissionProgressString(StageMissionInfo mission_info)
	{
		StageMissionUnitProgress mission_progress_unit = FindMissionProgressUnit(pre_mission_progress, mission_info);		
		// A cleared unit shows the complete text whatever its code is.
		if (mission_progress_unit.isClear)
		{
			return strComplete;
		}

		if(mission_progress_unit.missions.Count > 0)
		{
			// Only the first sub-condition's code picks the format. A unit with no sub-conditions,
			// or a code not listed below, yields an empty string.
			eStageMissionCode code = mission_progress_unit.missions[0].mission.missionCode;
			
			switch (code)
			{
				case eStageMissionCode.RESULT:
				case eStageMissionCode.RESULT_UPPER:
				case eStageMissionCode.RESULT_CONTINUE:
				case eStageMissionCode.PUTTING_CONTINUE:
				case eStageMissionCode.PUTTING_UPPER:
				case eStageMissionCode.PUTTING_LIMIT:
				case eStageMissionCode.NICESHOT_UPPER:
				case eStageMissionCode.NICESHOT_CONTINUE:
				case eStageMissionCode.COIN_ALL:
				case eStageMissionCode.COIN_UPPER:
				case eStageMissionCode.COIN_THIS:
				case eStageMissionCode.PERFECTSHOT_UPPER:
				case eStageMissionCode.ITEM_USE:
				case eStageMissionCode.SKILL_BALL:
				case eStageMissionCode.CLUB:
					return GetShotMissionProgress(mission_progress_unit);

				case eStageMissionCode.SHOT_TO_WHERE:
				case eStageMissionCode.SKILL:
				case eStageMissionCode.NO_SKILL:
				case eStageMissionCode.TARGET:				
				case eStageMissionCode.COIN_NOTTHIS:
				case eStageMissionCode.COIN_MUST:
				case eStageMissionCode.SHOT_TYPE:
				case eStageMissionCode.SHOT_TYPE_MUST:
				case eStageMissionCode.SHOT_TYPE_LIMIT:
				case eStageMissionCode.SHOT_TYPE_LOWER:
				case eStageMissionCode.CHECK_OBJECT_SHOT:
				case eStageMissionCode.SHOT_COUNT:
				case eStageMissionCode.COMPLETE_STEP:
				case eStageMissionCode.WIN:
				case eStageMissionCode.EQUIP:
					return GetShotMissionProgress(mission_progress_unit);

				case eStageMissionCode.DISTANCE_UPPER:
				case eStageMissionCode.DISTANCE_MUST:
				case eStageMissionCode.DISTANCE_SUM:
					// Distance missions show the longest shot distance rather than per-condition
					// counts.
					return GetDistanceMissionProgress();

				case eStageMissionCode.RANK_IN:
					return GetRankMissionProgress();

				case eStageMissionCode.RESULT_SUM_UPPER:
				case eStageMissionCode.RESULT_TYPE_UPPER:
					return GetShotMissionProgress(mission_progress_unit);
			}
		}		
		return string.Empty;
	}

	/// <summary>
	/// Appends one formatted pair per sub-condition. With 1 of 3 and 0 of 1, the default format
	/// gives (1 / 3)(0 / 1).
	/// </summary>
	static string GetShotMissionProgress(StageMissionUnitProgress missionProgressUnit)
	{
		StringBuilder builder = new StringBuilder();
		for(int i=0; i<missionProgressUnit.missions.Count; ++i)
		{
			int progress = 0;
			int target = 0;

			StageMissionMinUnitProgress mission_progress = missionProgressUnit.missions[i];
			progress = mission_progress.progressCnt;
			target = MissionTargetNum(mission_progress.mission);
			builder.AppendFormat(strFormatShotMissionProgress, progress, target);
		}

		return builder.ToString();
	}

	/// <summary>
	/// Which argument holds the target depends on the code. For example, a COIN_UPPER mission with
	/// arg3 5 has a target of 5, and codes outside the first three groups have a target of 1.
	/// </summary>
	static public int MissionTargetNum(StageMission mission)
	{
		eStageMissionCode code = mission.missionCode;
		int arg1 = mission.arg1;
		int arg2 = mission.arg2;
		int arg3 = mission.arg3;
		switch (code)
		{
			case eStageMissionCode.RESULT:
			case eStageMissionCode.RESULT_UPPER:
			case eStageMissionCode.SCORE_UPPER:
			case eStageMissionCode.NICESHOT_UPPER:
			case eStageMissionCode.PERFECTSHOT_UPPER:
			case eStageMissionCode.RESULT_SUM_UPPER:
			case eStageMissionCode.RANK_IN:
				return arg1;

			case eStageMissionCode.PUTTING_CONTINUE:
			case eStageMissionCode.PUTTING_UPPER:
			case eStageMissionCode.PUTTING_LIMIT:
			case eStageMissionCode.SHOT_TYPE_LOWER:
			case eStageMissionCode.ITEM_USE:
			case eStageMissionCode.RESULT_TYPE_UPPER:
			case eStageMissionCode.SKILL_BALL:
				return arg2;

			case eStageMissionCode.COIN_UPPER:
			case eStageMissionCode.COIN_THIS:
				return arg3;

			case eStageMissionCode.SKILL:
			case eStageMissionCode.NO_SKILL:
			case eStageMissionCode.TARGET:
			case eStageMissionCode.COIN_ALL:						
			case eStageMissionCode.COIN_NOTTHIS:
			case eStageMissionCode.COIN_MUST:
			case eStageMissionCode.SHOT_TYPE:
			case eStageMissionCode.SHOT_TYPE_MUST:
			case eStageMissionCode.SHOT_TYPE_LIMIT:
			case eStageMissionCode.CHECK_OBJECT_SHOT:
			case eStageMissionCode.DISTANCE_UPPER:
			case eStageMissionCode.DISTANCE_MUST:
			case eStageMissionCode.COMPLETE_STEP:
				return 1;				

			default:
				return 1;
		}
	}

	static string GetCompleteMissionProgress(StageMissionUnitProgress missionProgressUnit)
	{
		if (missionProgressUnit.isClear)
		{
			return strComplete;
		}
		else
		{
			return strNotComplete;
		}
	}

	static string GetDistanceMissionProgress()
	{
		return string.Format(strFormatDistance, maxDistance);
	}

	static string GetRankMissionProgress()
	{		
		UpdateRank();
		return string.Format(strFormatRank, rank);
	}

	static void UpdateRank()
	{
		// Runs only in versus mode, and only when a bot list exists for the current map index.
		if (CommonDataCenter.m_GlobalStageModeData.isVSMode && CommonDataCenter.m_GlobalStageModeData.maplist_idx < CommonDataCenter.m_BotDataList.Count)
		{
			List<RoomUserInfo> bot_list = CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx];
			List<RoomUserInfo> rank_list = new List<RoomUserInfo>(bot_list);
			// Orders by sumshotcount descending, breaking ties by sumscore ascending.
			rank_list.Sort((info1, info2) =>
			{
				if (info2.sumshotcount.CompareTo(info1.sumshotcount) == 0)
				{
					return info1.sumscore.CompareTo(info2.sumscore);
				}

				return info2.sumshotcount.CompareTo(info1.sumshotcount);
			});
		}
	}

	static string GetRecordMissionProgress(StageMissionUnitProgress missionProgressUnit)
	{
		int shot_count = 0;
		for (int i = 0; i < missionProgressUnit.missions.Count; ++i)
		{
			StageMissionMinUnitProgress mission_progress = missionProgressUnit.missions[i];
			shot_count += mission_progress.progressCnt;
		}

		return string.Format(strFormatRecored, shot_count);
	}

	/// <summary>
	/// Sums progress and target over all sub-conditions before dividing, so 2 of 3 plus 1 of 1
	/// gives 3/4 = 0.75. The result is clamped to 0..1.
	/// </summary>
	static public float GetMissionProgressPercent(StageMissionInfo mission_info)
	{
		StageMissionUnitProgress progress_unit = FindMissionProgressUnit(pre_mission_progress, mission_info);

		int progress = 0;
		int target = 0;
		for (int i = 0; i < progress_unit.missions.Count; ++i)
		{
			StageMissionMinUnitProgress mission_progress = progress_unit.missions[i];
			progress += mission_progress.progressCnt;
			target += MissionTargetNum(mission_progress.mission);
		}

		return Mathf.Clamp01((float)progress / target);
	}

	/// <summary>
	/// Finds the mission by index in the current list and returns its localized description, or an
	/// empty string when there is no match.
	/// </summary>
	static public string GetMissionDesc(int mission_index)
	{
		for (int i = 0; i < mission.Count; ++i)
		{
			StageMissionInfo mission_info = mission[i];
			if (mission_info.index == mission_index)
			{
				return Localization.Get(mission_info.desc);
			}
		}

		return string.Empty;
	}

	static public StageMissionInfo GetUpdatedMission()
	{
		return UpdatedMission;
	}

	static public StageMissionUnitProgress GetMissionUnitProgress(StageMissionInfo mission_info)
	{
		return FindMissionProgressUnit(pre_mission_progress, mission_info);
	}

	static public StageMissionProgressList GetMissionProgressList()
	{
		return pre_mission_progress;
	}

	static public void Clear()
	{
		mission = new List<StageMissionInfo>();

		//State가 None이 될 때 초기화 해야할 것들 초기화
		pre_mission_progress.Init(CommonDataCenter.m_GlobalStageModeData.game_idx);
		// Resets the flag and counters as well, so the next step starts from zero.
		isUpdatedMissionProgress = false;
		rank = 0;
		maxDistance = 0;
	}

	#region 도전 모드 : 필수 미션과 제한 시간
	// 시간은 100ns 틱 (DateTime.Ticks) 단위. 멈춘 동안은 흐르지 않는다.
	static long limitTick = 0;
	/// <summary>
	/// startTick moves forward by each paused span when CheckTime runs. stopTick holds the moment
	/// the clock was paused.
	/// </summary>
	static long startTick = 0;
	static long stopTick = 0;
	static public bool isTimeStop { get; private set; }

	// 첫 번째 필수 미션 (없으면 null)
	static public StageMissionInfo GetCurrentEssentialMission()
	{
		for (int i = 0; i < mission.Count; ++i)
		{
			if (mission[i].is_Essential)
				return mission[i];
		}
		return null;
	}

	// 미션의 하위 조건 중 code 인 것의 진행 (없으면 null)
	static public StageMissionMinUnitProgress GetMissionMinUnitProgress(StageMissionInfo mission_info, eStageMissionCode code)
	{
		// Returns the first sub-condition with the given code, or null when the mission, its unit
		// or its sub-condition list is missing.
		if (mission_info == null)
			return null;
		StageMissionUnitProgress unit = GetMissionUnitProgress(mission_info);
		if (unit == null || unit.missions == null)
			return null;
		for (int i = 0; i < unit.missions.Count; ++i)
		{
			if (unit.missions[i].mission != null && unit.missions[i].mission.missionCode == code)
				return unit.missions[i];
		}
		return null;
	}

	/// <summary>
	/// Searches every sub-condition of every mission in the current step.
	/// </summary>
	static public bool isExistMission(eStageMissionCode code)
	{
		for (int i = 0; i < mission.Count; ++i)
		{
			if (mission[i].mission == null)
				continue;
			for (int j = 0; j < mission[i].mission.Count; ++j)
			{
				if (mission[i].mission[j].missionCode == code)
					return true;
			}
		}
		return false;
	}

	// 제한 시간을 정하고 지금부터 잰다
	static public void SetLimitTick(long tick)
	{
		// Restarts the clock and clears any pause. The limit is in ticks, so 30 seconds is
		// 300,000,000.
		limitTick = tick;
		startTick = System.DateTime.UtcNow.Ticks;
		isTimeStop = false;
	}

	static public long GetLimitTick()
	{
		return limitTick;
	}

	static public long GetRemainTick()
	{
		// While paused, elapsed time is counted only up to stopTick. For example, a 10s limit
		// paused 4s after the start shows 6s remaining until CheckTime runs. The result is never
		// below 0.
		long now = isTimeStop ? stopTick : System.DateTime.UtcNow.Ticks;
		long remain = limitTick - (now - startTick);
		return remain > 0 ? remain : 0;
	}

	static public void StopTime()
	{
		// A second stop is ignored so that the first pause moment is kept.
		if (isTimeStop)
			return;
		stopTick = System.DateTime.UtcNow.Ticks;
		isTimeStop = true;
	}

	// 멈춘 시간만큼 시작을 미루고 다시 잰다
	static public void CheckTime()
	{
		if (!isTimeStop)
			return;
		// Moving the start later by the pause length leaves elapsed time unchanged: a 2s pause
		// moves startTick by 20,000,000 ticks.
		startTick += System.DateTime.UtcNow.Ticks - stopTick;
		isTimeStop = false;
	}

	// 남은 시간이 다 되면 시계를 멈춘다
	static public void TimeOver()
	{
		StopTime();
	}
	#endregion
}
