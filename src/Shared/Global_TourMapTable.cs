/*
 * Loads the tour map table from one tab-separated text source into a static dictionary keyed by
 * unique_key, and answers lookups on it. OnReload parses into a staging dictionary, and ApplyTable
 * swaps it in only after the whole file has parsed, so a failed reload leaves the live data
 * untouched. GetMapList and GetMaxHole scan the live dictionary by map pattern.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shared
{
	public class Global_TourMapTable : ThreadSafeSingleton<Global_TourMapTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		
		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		
		private readonly string[] sourceName = new string[]{"Global_TourMap.txt"};
		public string[] SourceName{get {return sourceName; } }
		public bool IsInitialized() { return initialized;}
		public IScriptContext GetContext(){ return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }
		private static Dictionary<int, Global_TourMap_Info> m_infoDic = new Dictionary<int, Global_TourMap_Info>();
		/// <summary>
		/// Staging dictionary that OnReload fills; both static fields are shared by every instance.
		/// </summary>
		private static Dictionary<int, Global_TourMap_Info> m_infoDicMock = new Dictionary<int, Global_TourMap_Info>();

		public Global_TourMapTable(){}

		public void ApplyTable()
		{
			lock(m_infoDic)
			{
				// After the swap the staging field gets a fresh dictionary, which is why OnReload
				// can Clear it without emptying the live table.
				m_infoDic = m_infoDicMock;
				m_infoDicMock = new Dictionary<int, Global_TourMap_Info>();
			}
		}
			
		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock.Clear();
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
				// Only the first loaded source is parsed, and blank lines are dropped.
				string[] lines = data[0].Split(newLineSplitString, System.StringSplitOptions.RemoveEmptyEntries);
				for (line = 0; line < lines.Length; ++line)
				{
					string[] values = lines[line].Split('\t');
					// Only DATAROW lines are read; the columns after the tag are unique_key,
					// map_pattern, hole, hole_no, map.
					if(values[0].Equals("DATAROW")== false)	continue;
					int idx = 1;
					Global_TourMap_Info info = new Global_TourMap_Info();
					info.unique_key = System.Int32.Parse(values[idx++]);
					info.map_pattern = System.Int32.Parse(values[idx++]);
					info.hole = System.Int32.Parse(values[idx++]);
					info.hole_no = System.Int32.Parse(values[idx++]);
					info.map = System.Int32.Parse(values[idx++]);
					
					// A repeated unique_key keeps the first row.
					if (m_infoDicMock.ContainsKey(info.unique_key)) continue;
					m_infoDicMock.Add(info.unique_key, info);

				}
			}
			catch (System.Exception e)
			{
				// A bad number or a missing column aborts before ApplyTable, so the live table
				// stays as it was; the line number counts non-empty lines from 1.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, line + 1);
				return false;
			}
			initialized = true;
			ApplyTable();
			return initialized;
		}


		public static Global_TourMap_Info GetInfo(int unique_key) 
		{
			Global_TourMap_Info info = null;
			if (m_infoDic.TryGetValue(unique_key, out info))
			{
				return info;
			}
			return null;
		}

		public static List<int> GetMapList(int map_pattern)
		{
			List<int> mapList = new List<int> ();
			// Expects hole_no 1, 2, 3 in the order the dictionary enumerates, and stops once hole
			// maps are collected; any row met out of order is skipped. For example, rows
			// enumerated with hole_no 2, 1, 3 and hole 3 yield only the map of hole 1.
			int cur_hole = 1;
			foreach (KeyValuePair<int, Global_TourMap_Info> _pair in m_infoDic)
			{
				if(_pair.Value.map_pattern == map_pattern)
				{
					if(_pair.Value.hole_no == cur_hole)
					{
						mapList.Add(_pair.Value.map);

						cur_hole++;
						if(cur_hole > _pair.Value.hole)
							break;
					}
				}
			}
			return mapList;
		}

		public static int GetMaxHole(int map_pattern)
		{
			// Returns hole from the first row of the pattern that is enumerated, or 0 when no row
			// has the pattern.
			foreach (KeyValuePair<int, Global_TourMap_Info> _pair in m_infoDic)
			{
				if(_pair.Value.map_pattern == map_pattern)
				{
					return _pair.Value.hole;
				}
			}
			return 0;
		}

		public static Dictionary<int, Global_TourMap_Info> GetAllInfos() {
			// Hands out the live dictionary itself, not a copy.
			return m_infoDic;
		}

	}
}
