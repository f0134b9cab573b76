/*
 * Holds mission data of two kinds, daily and cumulative. Records of user progress sit beside
 * display info built from table rows by MakeFrom. A display object is created first, then
 * OverrideData copies user state into it, but only when the user record's mission ID matches. The
 * return value tells the caller whether that copy happened.
 */
namespace Shared
{
	#region 일일 미션
	public class MissionDailyUserData
	{
		public int		seqMissionID;
		public int		progressCount;
		public byte		isCleared;
		public byte		isRewarded;
	}

	/// <summary>
	/// Display data for one daily mission, combining table text and reward fields with the user's
	/// state.
	/// </summary>
	public class MissionDailyInfo
	{
		public int		seqMissionID;
		public string	missionName				= string.Empty;
		public string	missionDescription		= string.Empty;

		public int		goalCount;
		public eItemType	rewardItemType;
		public int		rewardItemIndex;
		public int		rewardItemQty;

		public int		progressCount;
		public short	isCleared;
		public short	isRewarded;

		/// <summary>
		/// Returns null for null input. Both name and description take the same content text,
		/// goalCount is fixed at 1, and the reward fields, progress and flags stay at their
		/// defaults until set elsewhere.
		/// </summary>
		public static MissionDailyInfo MakeFrom( Global_PVPMission baseInfo )
		{
			if( baseInfo == null ) return null;
		
			MissionDailyInfo newInfo = new MissionDailyInfo();
			
			newInfo.seqMissionID = baseInfo.seq_mission_id;
			newInfo.missionName = baseInfo.content;
			newInfo.missionDescription = baseInfo.content;
			newInfo.goalCount = 1;
			
			return newInfo;
		}

		/// <summary>
		/// Copies only the cleared and rewarded flags; progressCount is left as it was. On a
		/// mismatch nothing changes and false is returned. A null userData throws.
		/// </summary>
		public bool OverrideData( MissionDailyUserData userData )
		{
			bool ismatched = this.seqMissionID == userData.seqMissionID;
			if( ismatched )
			{
				this.isCleared = userData.isCleared;
				this.isRewarded = userData.isRewarded;
			}
			return ismatched;
		}
	}
	#endregion

	#region 누적 미션
	public class MissionProgressUserData
	{
		public int		seqMissionID;		// StatMissionTable 참조
		
		public int		progressCount;		// 현재카운트
		
		public int		missionType;		// 그룹 ID
		public byte		missionStep;		// 그룹에 함유된 마일스톤(스텝) 순번
		public byte		missionStepMax;		// 미션 전체 스텝 수, 참조용 데이타

		public byte		isCleared;
		public byte		isRewarded;

		public virtual int	GetHashCode() {
			int hash = 18;
			int prime = 23;
			
			int returnHash = hash;
			
			returnHash = hash + prime * seqMissionID.GetHashCode();
			returnHash = hash + prime * progressCount.GetHashCode();
			returnHash = hash + prime * missionType.GetHashCode();
			returnHash = hash + prime * missionStep.GetHashCode();
			returnHash = hash + prime * missionStepMax.GetHashCode();
			returnHash = hash + prime * isCleared.GetHashCode();
			returnHash = hash + prime * isRewarded.GetHashCode();
			return returnHash;
			
		}
	}
	
	/// <summary>
	/// One table row describing a cumulative mission step, its goal and its reward.
	/// </summary>
	public class ProgressMissionBase
	{
		public int		seq;
		public int		mission_group;
		public int		mission_type;
		public string	name;
		public string	name_detail;
		public int		step;
		public int		goalCount;
		public string	icon_name;
		public int		rewardID;
		public int		rewardItemIdx;
		public int		rewardItemQty;
		public char		archievement;
		public string	achievementID;
		public int		dispPriority;
	}
	
	/// <summary>
	/// Pairs a cumulative mission's table row, kept in meta, with the user's progress state.
	/// </summary>
	public class ProgressMissionInfo
	{
		public ProgressMissionBase	meta;

		public int		seqMissionID;
		public int		missionType;
		public byte		missionStep;
		
		public int		progressCount;

		public byte		isCleared;
		public byte		isRewarded;
		
		/// <summary>
		/// Keeps a reference to the given row, not a copy, and takes seqMissionID from its seq.
		/// Type, step, progress and flags stay 0 until OverrideData matches.
		/// </summary>
		public static ProgressMissionInfo MakeFrom( ProgressMissionBase baseInfo )
		{
			if( baseInfo == null ) return null;
			
			ProgressMissionInfo newInfo = new ProgressMissionInfo();
			newInfo.meta = baseInfo;
			newInfo.seqMissionID = newInfo.meta.seq;
			return newInfo;
		}
		
		/// <summary>
		/// Matches against meta.seq, so meta must be set, as MakeFrom does. On a match it copies
		/// type, step, progress and both flags; missionStepMax is not copied.
		/// </summary>
		public bool OverrideData( MissionProgressUserData userData )
		{
			bool isMatched = this.meta.seq == userData.seqMissionID;
			if( isMatched )
			{
				this.missionType = userData.missionType;
				this.missionStep = userData.missionStep;
				this.progressCount = userData.progressCount;
				this.isCleared = userData.isCleared;
				this.isRewarded = userData.isRewarded;
			}
			return isMatched;
		}
	}
	#endregion
}
