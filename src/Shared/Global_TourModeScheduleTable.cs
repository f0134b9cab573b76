/*
 * Loads tour schedules, each a tour_index with open and close times, from one tab-separated text
 * source into a static dictionary keyed by tour_index. OnReload builds a new staging dictionary
 * each time. ApplyTable points the live field at it only after a full parse, so a failed parse
 * leaves the live table as it was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shared
{
	/// <summary>
	/// One schedule row; both times stay DateTime.MinValue until parsed.
	/// </summary>
	public class Global_TourModeSchedule_Info
	{
		public int tour_index;
		public DateTime open_time;
		public DateTime close_time;

		public Global_TourModeSchedule_Info()
		{
			tour_index = 0;
			open_time = new DateTime();
			close_time = new DateTime();
		}
	}

	public class Global_TourModeScheduleTable : ThreadSafeSingleton<Global_TourModeScheduleTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		
		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		
		private readonly string[] sourceName = new string[]{"Global_TourModeSchedule.txt"};
		public string[] SourceName{get {return sourceName; } }
		public bool IsInitialized() { return initialized;}
		public IScriptContext GetContext(){ return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }
		private static Dictionary<int, Global_TourModeSchedule_Info> m_infoDic = new Dictionary<int, Global_TourModeSchedule_Info>();
		private static Dictionary<int, Global_TourModeSchedule_Info> m_infoDicMock = new Dictionary<int, Global_TourModeSchedule_Info>();

		public Global_TourModeScheduleTable(){}

		public void ApplyTable()
		{
			// Locks the old live dictionary while switching the reference; staging and live then
			// share one object until the next OnReload replaces the staging field.
			lock(m_infoDic)
			{
				m_infoDic = m_infoDicMock;
			}
		}
			
		public bool OnReload()
		{
			initialized = false;
			// A new dictionary rather than Clear, because after ApplyTable the staging field still
			// refers to the live table.
			m_infoDicMock = new Dictionary<int, Global_TourModeSchedule_Info>();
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
					// Columns after the DATAROW tag are tour_index, open_time, close_time; a
					// repeated tour_index keeps the first row.
					if(values[0].Equals("DATAROW")== false)	continue;
					int idx = 1;
					Global_TourModeSchedule_Info info = new Global_TourModeSchedule_Info();
					info.tour_index = System.Int32.Parse(values[idx++]);
					// DateTime.Parse follows the current culture's date format, and a value it
					// cannot read aborts the whole reload.
					info.open_time = System.DateTime.Parse(values[idx++]);
					info.close_time = System.DateTime.Parse(values[idx++]);
					
					if (m_infoDicMock.ContainsKey(info.tour_index)) continue;
					m_infoDicMock.Add(info.tour_index, info);

				}
			}
			catch (System.Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, line + 1);
				return false;
			}
			initialized = true;
			ApplyTable();
			return initialized;
		}


		public static Global_TourModeSchedule_Info GetInfo(int index) 
		{
			Global_TourModeSchedule_Info info = null;
			if (m_infoDic.TryGetValue(index, out info))
			{
				return info;
			}
			// Null when no schedule has that index.
			return null;
		}

		public static Dictionary<int, Global_TourModeSchedule_Info> GetAllInfos() {
			return m_infoDic;
		}

	}
}
