/*
 * Data types for tour scores and rankings: per-hole scores summed per step, and rank rows whose
 * rank_score holds two scores in one integer.
 */
using System.Collections.Generic;

namespace Shared
{
	public class Global_TourStep
	{
		public int rankScore;
		public List<Global_TourScore> scores = new List<Global_TourScore>();
		
		public int GetTotalShotCount ()
		{
			int cnt = 0;
			// Sums byte shot counts into an int, so the total does not wrap at 255.
			foreach (Global_TourScore score in scores)
				cnt += score.shotCount;
			return cnt;
		}
		
		public int GetTotalPoint ()
		{
			int point = 0;
			// Sums short points into an int, so the total is not limited to the short range.
			foreach (Global_TourScore score in scores)
				point += score.point;
			return point;
		}
	}

	public class Global_TourScore
	{
		public Global_TourScore()
		{
			mapId = 0;
			shotCount = 0;
			point = 0;
			shotResult = 0;
		}
		
		public int mapId;
		public byte shotCount;
		public short point;
		public int shotResult;
		
		public bool IsSame(Global_TourScore compareScore)
		{
			// Equality over all four fields; compareScore must not be null.
			if (mapId != compareScore.mapId)
				return false;
			if (shotCount != compareScore.shotCount)
				return false;
			if (point != compareScore.point)
				return false;
			if (shotResult != compareScore.shotResult)
				return false;
			return true;
		}
	}
	
	//랭킹용
	public class Global_FriendlyMatchRankData
	{
		public int rank;
		public int userCode;
		public string nickName;
		public string countryCode;
		public int curWin;
		public int totalPlayNum;
		public int score;
	}

	public class Global_TourRankData
	{
		public int rank;

		public int user_code;
		public string nick_name;
		public string country_code;

		public int rank_score;

		public static int get_shot_score(int rank_score)
		{
			// Decodes rank_score as (1000 - shot_score) * 100000 + game_score; e.g. 99012345 gives
			// 990 in the upper part, so shot_score is 10 and game_score is 12345.
			int shot_score = 1000 - (rank_score / 100000);
			return shot_score;
		}
		public static int get_game_score(int rank_score)
		{
			// Takes the lower five digits, so a game_score only round-trips for values 0 to 99999.
			int game_score = (rank_score % 100000);
			return game_score;
		}

		public int shot_score
		{
			get
			{
				return get_shot_score(rank_score);
			}
		}

		public int game_score
		{
			get
			{
				return get_game_score(rank_score);
			}
		}

		public Global_RankData prize_rank = new Global_RankData();

		public Global_TourRankData() : base()
		{
			rank = 0;
			user_code = 0;
			nick_name = string.Empty;
			country_code = string.Empty;
			rank_score = 0;
			prize_rank = new Global_RankData();
		}

	}
	
	public class ConfirmFriendlyData
	{
		public int confirmRank;
		public int bestScore;
	}
	
	public class BestFriendlyRankData
	{
		public int winGame;
		public int playGame;
	}
	
}
