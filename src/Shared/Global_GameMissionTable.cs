/*
 * Loads daily and weekly mission definitions from two tab-separated tables read in one LoadFile
 * call: the first text is daily and the second is weekly, following the order of sourceName.
 * OnReload builds fresh staging dictionaries and parses daily first, then weekly. Only when both
 * parse does ApplyTable swap both into the live dictionaries, keyed by mission_key. If either
 * table fails, the method returns false with LastError set, and the live dictionaries read by the
 * two static lookups keep their previous contents.
 */
using System;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_DailyMission.txt, Global_WeeklyMission.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	/// <summary>
	/// SetContext must be called before OnReload, since every load step goes through GetContext().
	/// </summary>
	class Global_GameMissionTable : ThreadSafeSingleton<Global_GameMissionTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		private static Dictionary<int, Global_GameMission> m_dailyMissionDic = new Dictionary<int, Global_GameMission>();
		private static Dictionary<int, Global_GameMission> m_dailyMissionDicMock = new Dictionary<int, Global_GameMission>();

		private static Dictionary<int, Global_GameMission> m_weeklyMissionDic = new Dictionary<int, Global_GameMission>();
		private static Dictionary<int, Global_GameMission> m_weeklyMissionDicMock = new Dictionary<int, Global_GameMission>();

		//////////////////////////////////////////////////////////////////////////

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		// 스크립트 소스파일 정보
		//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
		private readonly string[] sourceName = { "Global_DailyMission.txt", "Global_WeeklyMission.txt" };
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		/// <summary>
		/// After the swap the live and Mock fields reference the same dictionary until the next
		/// OnReload stages into a fresh Mock dictionary.
		/// </summary>
		public void ApplyTable()
		{
			lock(m_dailyMissionDic)
			{
				m_dailyMissionDic = m_dailyMissionDicMock;
			}

			lock (m_weeklyMissionDic)
			{
				m_weeklyMissionDic = m_weeklyMissionDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			// Fresh staging dictionaries keep a failed or partial parse away from the data the
			// lookups are reading.
			m_dailyMissionDicMock = new Dictionary<int, Global_GameMission>();
			m_weeklyMissionDicMock = new Dictionary<int, Global_GameMission>();

			string[] strTable = null;
			if (GetContext().LoadFile(sourceName, out strTable) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string errMsg = string.Empty;
			// Daily parsing runs first; a failure there returns before the weekly table is parsed,
			// so errMsg holds only one table's error.
			if (Initialize_DailyMission(strTable[0], ref errMsg) == false)
			{
				LastError = errMsg;
				return false;
			}

			if (Initialize_WeeklyMission(strTable[1], ref errMsg) == false)
			{
				LastError = errMsg;
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

		private bool Initialize_DailyMission(string tableRawData, ref string errorMsg)
		{
			int i = 1;
			try
			{
				string separateString = "\r\n";
				string[] rawRecords = tableRawData.Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);
				// Starts at 1 to skip the header record, and ignores any row whose first field is
				// not DATAROW.
				for(i = 1; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');
					if(rawFields[0] != "DATAROW")
						continue;

					// Field 1 is skipped, and the twelve values occupy fields 2 to 13, so a row
					// needs at least 14 fields or the indexing throws and the load fails.
					int col = 2;
					Global_GameMission data = new Global_GameMission();
					data.mission_group = int.Parse(rawFields[col++]);
					data.mission_type = int.Parse(rawFields[col++]);
					data.mission_key = int.Parse(rawFields[col++]);
					data.pickup_group_id = int.Parse(rawFields[col++]);
					data.group_order = int.Parse(rawFields[col++]);
					data.mission_name = rawFields[col++];
					data.mission_desc = rawFields[col++];
					data.goal_count = int.Parse(rawFields[col++]);
					data.item_index = int.Parse(rawFields[col++]);
					data.give_qty = int.Parse(rawFields[col++]);
					data.usage = int.Parse(rawFields[col++]);
					data.icon_name = rawFields[col++];

					// Add throws on a repeated mission_key, which the catch reports as a failed
					// load instead of overwriting the earlier mission.
					m_dailyMissionDicMock.Add(data.mission_key, data);
				}
			}
			catch(Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Uses the same column layout and rules as the daily parser, but fills the weekly staging
		/// dictionary.
		/// </summary>
		private bool Initialize_WeeklyMission(string tableRawData, ref string errorMsg)
		{
			int i = 1;
			try
			{
				string separateString = "\r\n";
				string[] rawRecords = tableRawData.Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);
				for (i = 1; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');
					if (rawFields[0] != "DATAROW")
						continue;

					int col = 2;
					Global_GameMission data = new Global_GameMission();
					data.mission_group = int.Parse(rawFields[col++]);
					data.mission_type = int.Parse(rawFields[col++]);
					data.mission_key = int.Parse(rawFields[col++]);
					data.pickup_group_id = int.Parse(rawFields[col++]);
					data.group_order = int.Parse(rawFields[col++]);
					data.mission_name = rawFields[col++];
					data.mission_desc = rawFields[col++];
					data.goal_count = int.Parse(rawFields[col++]);
					data.item_index = int.Parse(rawFields[col++]);
					data.give_qty = int.Parse(rawFields[col++]);
					data.usage = int.Parse(rawFields[col++]);
					data.icon_name = rawFields[col++];

					m_weeklyMissionDicMock.Add(data.mission_key, data);
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			return true;
		}

		//////////////////////////////////////////////////////////////////////////
		public static Global_GameMission GetDMInfoFromMissionID(int id)
		{
			Global_GameMission data;
			// Looks up the live daily dictionary by mission_key and returns null when the key is
			// absent.
			if(m_dailyMissionDic.TryGetValue(id, out data))
			{
				return data;
			}

			return null;
		}
		//////////////////////////////////////////////////////////////////////////
		public static Global_GameMission GetWMInfoFromMissionID(int id)
		{
			Global_GameMission data;
			// Does the same lookup against the live weekly dictionary.
			if (m_weeklyMissionDic.TryGetValue(id, out data))
			{
				return data;
			}

			return null;
		}
	}
}
