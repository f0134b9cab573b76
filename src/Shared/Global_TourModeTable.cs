/*
 * Defines a tour mode row and loads the tour mode table from one tab-separated text source into a
 * static dictionary keyed by tour_index. Rows are parsed into a new staging dictionary, and the
 * live field is repointed only after every row has parsed. TourModeData reads theme_code from here
 * when its game_idx changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shared
{
	public class Global_TourMode_Info
	{
		public int tour_index;
		public int grade_range_min;
		public int grade_range_max;
		public int is_use;
		public int theme_code;
		public int map_pattern;
		public int consume_tee;
		public int enter_cost;
		public int max_enter_num;
		public int reward_index;
		public string tour_name = string.Empty;

		public Global_TourMode_Info()
		{
			tour_index = 0;
			grade_range_min = 0;
			grade_range_max = 0;
			is_use = 0;
			theme_code = 0;
			map_pattern = 0;
			tour_name = string.Empty;
			consume_tee = 0;
			enter_cost = 0;
			max_enter_num = 0;
			reward_index = 0;
		}
	}

	public class Global_TourModeTable : ThreadSafeSingleton<Global_TourModeTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		
		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		
		private readonly string[] sourceName = new string[]{"Global_TourMode.txt"};
		public string[] SourceName{get {return sourceName; } }
		public bool IsInitialized() { return initialized;}
		public IScriptContext GetContext(){ return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }
		private static Dictionary<int, Global_TourMode_Info> m_infoDic = new Dictionary<int, Global_TourMode_Info>();
		private static Dictionary<int, Global_TourMode_Info> m_infoDicMock = new Dictionary<int, Global_TourMode_Info>();

		public Global_TourModeTable(){}

		public void ApplyTable()
		{
			lock(m_infoDic)
			{
				// Staging and live share one dictionary after this; OnReload allocates a fresh
				// staging dictionary, so the live one is not modified.
				m_infoDic = m_infoDicMock;
			}
		}
			
		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock = new Dictionary<int, Global_TourMode_Info>();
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
					// Columns after the DATAROW tag are tour_index, grade_range_min,
					// grade_range_max, is_use, theme_code, map_pattern, tour_name, consume_tee,
					// enter_cost, max_enter_num, reward_index; tour_name sits seventh, unlike the
					// field order.
					if(values[0].Equals("DATAROW")== false)	continue;
					int idx = 1;
					Global_TourMode_Info info = new Global_TourMode_Info();
					info.tour_index = System.Int32.Parse(values[idx++]);
					info.grade_range_min = System.Int32.Parse(values[idx++]);
					info.grade_range_max = System.Int32.Parse(values[idx++]);
					info.is_use = System.Int32.Parse(values[idx++]);
					info.theme_code = System.Int32.Parse(values[idx++]);
					info.map_pattern = System.Int32.Parse(values[idx++]);
                    // tour_name is taken as the raw cell text; every other column must parse as an
                    // integer.
                    info.tour_name = values[idx++];
                    info.consume_tee = Int32.Parse(values[idx++]);
                    info.enter_cost = Int32.Parse(values[idx++]);
                    info.max_enter_num = Int32.Parse(values[idx++]);
                    info.reward_index = Int32.Parse(values[idx++]);
					
					// A repeated tour_index keeps the first row.
					if (m_infoDicMock.ContainsKey(info.tour_index)) continue;
					m_infoDicMock.Add(info.tour_index, info);

				}
			}
			catch (System.Exception e)
			{
				// On any failure LastError gets the message and the line's 1-based position among
				// non-empty lines, and the live table is left unchanged.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, line + 1);
				return false;
			}
			initialized = true;
			ApplyTable();
			return initialized;
		}


		/// <summary>
		/// Null when no tour mode has that index.
		/// </summary>
		public static Global_TourMode_Info GetInfo(int index) 
		{
			Global_TourMode_Info info = null;
			if (m_infoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Dictionary<int, Global_TourMode_Info> GetAllInfos() {
			// Returns the live dictionary itself, not a copy.
			return m_infoDic;
		}

	}
}
