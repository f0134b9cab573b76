/*
 * Holds tour mode play state and serves it through the IGameDataSource overrides. The current hole
 * is map_info[maplist_idx], exposed as map_id, and hole counts derive from map_info and
 * maplist_idx. Setting game_idx also sets the theme from Global_TourModeTable, so that table must
 * be loaded first.
 */
using System.Collections.Generic;

namespace Shared
{
	public class TourModeData : IGameDataSource
	{
		public Dictionary<string, Global_StageTheme> theme_progress = new Dictionary<string, Global_StageTheme>();

		public int aquired_star;
		public int aquired_license;
		public int reward_max;

		public System.DateTime reward_standard_time;

		private long m_game_seq = -1;
		private int m_theme_idx = -1;
		private int m_game_idx = -1;

		public List<int> map_info;
		/// <summary>
		/// 0-based position in map_info; CurrentHoleOrder reports it plus one and FinishHoleCount
		/// reports it as is.
		/// </summary>
		public int maplist_idx;					//테마 진행상황 인덱스(-1)

		public int challengeUserCode = -1;
		public GlobalMapInfo m_map_info;


		public Dictionary<int, Global_TourRankData> playerRankDict = new Dictionary<int, Global_TourRankData>();
		public List<Global_TourRankData> newTRDatasList = new List<Global_TourRankData>();

		public byte putting_succeed;
		public int acquiredGold;
		public int acquiredExp;

		public TourModeData() : base()
		{
		}

		public override int CurrentMapID()
		{
			return map_id;
		}

		public override GlobalMapInfo CurrentMapInfo()
		{
			// Looks the map up again on each call and caches the result in m_map_info.
			m_map_info = Global_MapTable.GetGlobalMapInfo(map_id);
			return m_map_info;
		}

		public override long CurrentGameID()
		{
			// Returns game_idx, not game_seq.
			return game_idx;
		}

		public override int GetThemeCode()
		{
			return m_theme_idx;
		}

		public override void SetThemeCode(int themeCode)
		{
			m_theme_idx = themeCode;
		}

		public override int GetThemeCodeIndex()
		{
			return 0;
		}

		public override void SetThemeCodeIndex(int index)
		{
		}

		public override List<int> GetMapIndices(int start, int end)
		{
			// An end of -1 means through the last entry; e.g. 5 maps with start 1 and end -1 give
			// GetRange(1, 4). Out-of-range values make GetRange throw.
			int cur_end = ((end == -1) ? map_info.Count : end);
			return map_info.GetRange(start, cur_end - start);
		}

		public override void SetMapIndices(List<int> mapIndices)
		{
		}

		public override int CurrentHoleOrder
		{
			get { return maplist_idx + 1; }
		}

		public override int TotalHoleCount
		{
			get
			{ 
				// -1 signals that no map list has been set.
				if (map_info == null)	return -1;

				return map_info.Count;
			}
		}

		public override int FinishHoleCount
		{
			get
			{
				return maplist_idx;
			}
			set
			{
			}
		}

		public StageThemeInfo GetStageThemeInfo()
		{
			// Null unless a theme code above 0 is set.
			if (m_theme_idx > 0)
			{
				StageThemeInfo stageThemeInfo = Global_StageTable.Instance.GetThemeInfo(m_theme_idx);

				return stageThemeInfo;
			}

			return null;
		}

		public long game_seq
		{
			get
			{
				return m_game_seq;
			}
			set
			{
				if (m_game_seq != value)
				{
					m_game_seq = value;
				}
			}
		}

		public int game_idx
		{
			get
			{
				return m_game_idx;
			}
			set
			{
				// Only a changed value triggers the lookup; if the index is not in the tour mode
				// table, the previous theme code is kept.
				if (m_game_idx != value)
				{
					m_game_idx = value;

					Global_TourMode_Info info = Global_TourModeTable.GetInfo(m_game_idx);
					if (info != null)
					{
						m_theme_idx = info.theme_code;
					}
				}
			}
		}

		public int map_id
		{
			get 
			{
				// 0 when the list is missing or maplist_idx falls outside it.
				if (map_info != null && maplist_idx >= 0 && maplist_idx < map_info.Count)
				{
					return map_info[maplist_idx];
				}
				return 0;
			}
		}
	}

}
