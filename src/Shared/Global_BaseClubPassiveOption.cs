/*
 * Loads the passive-option table into a static map from item_index to lists of rows. OnReload
 * parses DATAROW rows from the loaded text into a staging map, and on success ApplyTable hands
 * that map to GetInfo and GetAllInfos. Here the staging map is cleared in OnReload and replaced in
 * ApplyTable, so those two steps depend on each other.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
	public class Global_BaseClubPassiveOptionInfo
	{
		public int item_index;
		public int club_lv_lowest;
		public int club_lv_highest;
		public int option_cd;
		public float option_value;
		
		public Global_BaseClubPassiveOptionInfo()
		{
			this.item_index = 0;
			this.club_lv_lowest = 0;
			this.club_lv_highest = 0;
			this.option_cd = 0;
			this.option_value = 0;
			
		}
		
		/// <summary>
		/// Copies all five fields, each a value type, so the copy shares nothing with the source.
		/// </summary>
		public Global_BaseClubPassiveOptionInfo(Global_BaseClubPassiveOptionInfo info)
		{
			this.item_index = info.item_index;
			this.club_lv_lowest = info.club_lv_lowest;
			this.club_lv_highest = info.club_lv_highest;
			this.option_cd = info.option_cd;
			this.option_value = info.option_value;
			
		}
	}

	public class Global_BaseClubPassiveOptionTable : ThreadSafeSingleton<Global_BaseClubPassiveOptionTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		private readonly string[] sourceName = { "Global_BaseClubPassiveOption.txt" };
		public string[] SourceName { get { return this.sourceName; } }

		public bool IsInitialized() { return this.initialized; }
		public IScriptContext GetContext() { return this.scriptContext; }
		public void SetContext(IScriptContext context) { this.scriptContext = context; }

		private static Dictionary<int /*item_index*/, List<Global_BaseClubPassiveOptionInfo>> m_infoDic = new Dictionary<int, List<Global_BaseClubPassiveOptionInfo>>();
		private static Dictionary<int /*item_index*/, List<Global_BaseClubPassiveOptionInfo>> m_infoDicMock = new Dictionary<int, List<Global_BaseClubPassiveOptionInfo>>();
		
		public void ApplyTable()
		{
			lock(m_infoDic)
			{
				// Swapping the reference hands the staging dictionary itself to readers, and a
				// fresh staging dictionary is created for the next reload.
				m_infoDic = m_infoDicMock;
				// Without this new map, the Clear at the start of the next OnReload would empty
				// the dictionary that readers are using.
				m_infoDicMock = new Dictionary<int, List<Global_BaseClubPassiveOptionInfo>>();
			}
		}
		
		public bool OnReload()
		{
			this.initialized = false;
			// After a successful load this map is already fresh; after a failed one, this drops
			// the partial rows it left behind.
			m_infoDicMock.Clear();

			string[] lines;
			if (!GetContext().LoadFile(sourceName, out lines))
			{
				LastError = string.Format("{0} - {1}", ClassName, "GetContext().LoadFile() Failed");
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;
			try
			{
				string[] sep = { "\r\n", "\n" };
				string[] rows = lines[0].Split(sep, System.StringSplitOptions.RemoveEmptyEntries);

				for(i = 0; i < rows.Length; ++i)
				{
					char[] sep2 = { '\t' };
					string[] cols = rows[i].Split(sep2);

					if(!cols[0].Equals("DATAROW"))
						continue;

					int j = 1;
					Global_BaseClubPassiveOptionInfo v = new Global_BaseClubPassiveOptionInfo();
					v.item_index = int.Parse(cols[j++]);
					v.club_lv_lowest = int.Parse(cols[j++]);
					v.club_lv_highest = int.Parse(cols[j++]);
					v.option_cd = int.Parse(cols[j++]);
					// InvariantCulture makes "1.5" parse as one and a half, whatever the machine's
					// locale.
					v.option_value = float.Parse(cols[j++], CultureInfo.InvariantCulture);

					if(!m_infoDicMock.ContainsKey(v.item_index))
					{
						m_infoDicMock.Add(v.item_index, new List<Global_BaseClubPassiveOptionInfo>());
					}
					m_infoDicMock[v.item_index].Add(v);

				}
			}
			catch (System.Exception e)
			{
				// The reported row is 1-based among non-blank rows, and unlike the load failure
				// above, it is not written to the log.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i+1);
				return false;
			}

			this.initialized = true;
			ApplyTable();
			return this.initialized;
		}

		public static List<Global_BaseClubPassiveOptionInfo> GetInfo(int index)
		{
			List<Global_BaseClubPassiveOptionInfo> ret = null;	

			if(m_infoDic.TryGetValue(index, out ret))
				return ret;

			return null;
		}

		public static Dictionary<int, List<Global_BaseClubPassiveOptionInfo>> GetAllInfos()
		{
			// Callers get the live dictionary, and after the next swap they keep holding the old
			// one.
			return m_infoDic;
		}

	}
}
