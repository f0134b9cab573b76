/*
 * Defines a ranking reward row and loads these rows from one tab-separated text source into a
 * static dictionary keyed by unique_key, using the same parse-then-swap reload as the other tour
 * tables. Rows that share a reward_index form one reward set. GetInfosFromRewardIndex collects a
 * set, and GetInfoFromCurrentRank picks the exact-rank row from it. IsMatchedRank on a row applies
 * that row's own rank test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shared
{
	public class Global_TourRankingReward_Info
	{
		public int unique_key;
		public int reward_index;
		public int ranking_type;
		public int ranking;
		public int ranking_range;
		public int reward_item_index;
		public int reward_item_qty;

		public Global_TourRankingReward_Info()
		{
			unique_key = 0;
			reward_index = 0;
			ranking_type = 0;
			ranking = 0;
			ranking_range = 0;
			reward_item_index = 0;
			reward_item_qty = 0;
		}

		/// <summary>
		/// Matches by ranking_type. Individual_Rank needs ranking to equal the rank, and type 1
		/// needs the rank to lie within ranking to ranking_range inclusive. Type 2 treats ranking
		/// as a percentage of current_participant. Any other type, and type 2 with zero
		/// participants, gives false.
		/// </summary>
		public bool IsMatchedRank(int current_rank, int current_participant = 0)
		{
			bool isMatched = false;
			switch (ranking_type)
			{
				case (int)eRankingType.Individual_Rank:
					isMatched = (ranking == current_rank);
					break;
				case 1:
					isMatched = (ranking <= current_rank && ranking_range >= current_rank);
					break;
				case 2:
					if (current_participant != 0)
					{
						// The product is rounded to one decimal and then truncated by the int
						// cast. For example, 45 participants at 10 give 4.5 and then 4, so ranks
						// above 41 match; 200 at 10 give 20, so ranks 181 to 200 match.
						int cut_rank = (int)Math.Round(current_participant * (ranking / 100f), 1);
						isMatched = (current_participant - cut_rank < current_rank);
					}
					break;
			}
			return isMatched;
		}
	}

	public class Global_TourRankingRewardTable : ThreadSafeSingleton<Global_TourRankingRewardTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		
		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		
		private readonly string[] sourceName = new string[]{"Global_TourRankingReward.txt"};
		public string[] SourceName{get {return sourceName; } }
		public bool IsInitialized() { return initialized;}
		public IScriptContext GetContext(){ return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }
		private static Dictionary<int, Global_TourRankingReward_Info> m_infoDic = new Dictionary<int, Global_TourRankingReward_Info>();
		private static Dictionary<int, Global_TourRankingReward_Info> m_infoDicMock = new Dictionary<int, Global_TourRankingReward_Info>();

		public Global_TourRankingRewardTable(){}

		public void ApplyTable()
		{
			lock(m_infoDic)
			{
				// After the swap, staging and live share one dictionary until OnReload allocates a
				// new staging one.
				m_infoDic = m_infoDicMock;
			}
		}
			
		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock = new Dictionary<int, Global_TourRankingReward_Info>();
			string[] data = null;
			if (!GetContext().LoadFile(sourceName, out data))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}
			
			int line = 0;
			try
			{ 
				string[] newLineSplitString = new string[] {"\r\n", "\n"};
				string[] lines = data[0].Split(newLineSplitString, System.StringSplitOptions.RemoveEmptyEntries);
				for (line = 0; line < lines.Length; ++line)
				{
					string[] values = lines[line].Split('\t');
					// Columns after the DATAROW tag are unique_key, reward_index, ranking_type,
					// ranking, ranking_range, reward_item_index, reward_item_qty; a repeated
					// unique_key keeps the first row.
					if(values[0].Equals("DATAROW")== false)	continue;
					int idx = 1;
					Global_TourRankingReward_Info info = new Global_TourRankingReward_Info();
					info.unique_key = System.Int32.Parse(values[idx++]);
					info.reward_index = System.Int32.Parse(values[idx++]);
					info.ranking_type = System.Int32.Parse(values[idx++]);
					info.ranking = System.Int32.Parse(values[idx++]);
					info.ranking_range = System.Int32.Parse(values[idx++]);
					info.reward_item_index = System.Int32.Parse(values[idx++]);
					info.reward_item_qty = System.Int32.Parse(values[idx++]);
					
					if (m_infoDicMock.ContainsKey(info.unique_key)) continue;
					m_infoDicMock.Add(info.unique_key, info);

				}
			}
			catch (System.Exception e)
			{
				// Any parse failure or missing column stops here with the line's 1-based position
				// among non-empty lines, and the live table is left unchanged.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, line + 1);
				return false;
			}
			initialized = true;
			ApplyTable();
			return initialized;
		}


		public static Global_TourRankingReward_Info GetInfo(int unique_key) 
		{
			Global_TourRankingReward_Info info = null;
			if (m_infoDic.TryGetValue(unique_key, out info))
			{
				return info;
			}
			return null;
		}

		public static List<Global_TourRankingReward_Info> GetInfosFromRewardIndex(int reward_index)
		{
			List<Global_TourRankingReward_Info> _infoList = null;

			// Copies the values first and scans them in dictionary order, so the result follows
			// that order.
			List<Global_TourRankingReward_Info> _allInfos = new List<Global_TourRankingReward_Info>(m_infoDic.Values);
			for (int i=0; i<_allInfos.Count; i++)
			{
				Global_TourRankingReward_Info _info = _allInfos [i];
				if(_info.reward_index == reward_index)
				{
					if(_infoList == null)
					{
						_infoList = new List<Global_TourRankingReward_Info>();
					}
					
					_infoList.Add(_info);
				}
			}
			
			// Null, not an empty list, when no row has the reward_index, so callers must check for
			// null.
			return _infoList;
		}

		public static Global_TourRankingReward_Info GetInfoFromCurrentRank(int reward_index, int current_rank)
		{
			Global_TourRankingReward_Info _retInfo = null;

			List<Global_TourRankingReward_Info> _infoList = GetInfosFromRewardIndex(reward_index);
			if (_infoList == null)
				return null;

			for (int i=0; i<_infoList.Count; i++)
			{
				Global_TourRankingReward_Info _info = _infoList[i];
				// Only Individual_Rank rows with an exact ranking are considered, so range and
				// percentage rows are never returned here; the first match wins.
				if(_info.ranking_type == (int)eRankingType.Individual_Rank &&
				   _info.ranking == current_rank)
				{
					_retInfo = _info;
					break;
				}
			}

			return _retInfo;
		}

		public static Dictionary<int, Global_TourRankingReward_Info> GetAllInfos() {
			return m_infoDic;
		}

	}
}
