using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// 유저별 게임 결과를 저장
	/// </summary>
	public class UserGameResult
	{
		// 유저 정보
		public int m_UserCode;
		public int m_Dbid;
		public int m_UserExp;
		public string m_UserNick;
		public string m_UserProfileImgUrl;

		// 유저의 홀별 기록
		public List<int> m_HoleNums = new List<int>();
		public List<int> m_HoleScores = new List<int>();
		public List<int> m_HoleShotCounts = new List<int>();
		public int m_PlayHoleCount;
		public int m_SlotNumber;

		// 유저의 게임 기록
		public int m_SumShot;
		public int m_SumScore;
		public long m_GameID;
		public int m_Rank;
		public int m_PrizeMoney;
		public int m_succesiveWinCnt;
		public bool m_IsBot = false;

		public BattleResultType m_BattleResultType;

		/// <summary>
		/// Starts at int.MaxValue until a playing time is recorded.
		/// </summary>
		public int m_TotalPlayingTimeSecs = int.MaxValue;

		/// <summary>
		/// Three entries by default; DeepCopy keeps whatever length the source array has.
		/// </summary>
		public int[] m_PlayStatistics = new int[3];								// 통계 기록
		public int[] m_Consecutive = new int[2];
		public AbilityHelper.AbilityData m_AbilityData = new AbilityHelper.AbilityData();

		public UserGameResult() { }

		/// <summary>
		/// 객체 복사 함수
		/// </summary>
		public UserGameResult DeepCopy()
		{
			// Lists and the statistics and consecutive arrays are rebuilt, so the copy can change them without
			// touching this result; the strings and the ability data are shared.
			return new UserGameResult() 
			{
				m_UserCode = this.m_UserCode,
				m_Dbid = this.m_Dbid,
				m_UserExp = this.m_UserExp,
				m_UserNick = this.m_UserNick,
				m_UserProfileImgUrl = this.m_UserProfileImgUrl,

				m_PlayHoleCount = this.m_PlayHoleCount,
				m_SlotNumber = this.m_SlotNumber,

				m_SumShot = this.m_SumShot,
				m_SumScore = this.m_SumScore,
				m_GameID = this.m_GameID,
				m_Rank = this.m_Rank,
				m_PrizeMoney = this.m_PrizeMoney,
				m_succesiveWinCnt = this.m_succesiveWinCnt,
				m_BattleResultType = this.m_BattleResultType,
				m_HoleNums = new List<int>(this.m_HoleNums),
				m_HoleScores = new List<int>(this.m_HoleScores),
				m_HoleShotCounts = new List<int>(this.m_HoleShotCounts),
				m_PlayStatistics = (new List<int>( this.m_PlayStatistics)).ToArray(),
				m_Consecutive = (new List<int>( this.m_Consecutive)).ToArray(),
				m_AbilityData = this.m_AbilityData,
				m_TotalPlayingTimeSecs = this.m_TotalPlayingTimeSecs,
				m_IsBot = this.m_IsBot,
			};
		}
	}
}
