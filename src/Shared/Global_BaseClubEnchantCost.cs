/*
 * Loads a tab-separated table of rows keyed by item_index into a static map of lists. OnReload
 * reads the text through the script context, parses DATAROW rows into a staging map, and on
 * success calls ApplyTable, which swaps the staging reference into the live map read by GetInfo
 * and GetAllInfos. A load or parse failure sets LastError and returns false before the swap, so
 * readers keep the previous data.
 */
using System.Collections.Generic;

namespace Shared
{
	// Global_BaseClubEnchantCostInfo: one copy, in Global_BaseClubEnchantCostInfo.cs.

	public class Global_BaseClubEnchantCostTable : ThreadSafeSingleton<Global_BaseClubEnchantCostTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		private readonly string[] sourceName = { "Global_BaseClubEnchantCost.txt" };
		public string[] SourceName { get { return this.sourceName; } }

		public bool IsInitialized() { return this.initialized; }
		public IScriptContext GetContext() { return this.scriptContext; }
		public void SetContext(IScriptContext context) { this.scriptContext = context; }

		private static Dictionary<int /*item_index*/, List<Global_BaseClubEnchantCostInfo>> m_infoDic = new Dictionary<int, List<Global_BaseClubEnchantCostInfo>>();
		private static Dictionary<int /*item_index*/, List<Global_BaseClubEnchantCostInfo>> m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantCostInfo>>();
		
		public void ApplyTable()
		{
			lock(m_infoDic)
			{
				m_infoDic = m_infoDicMock;
			}
		}
		
		public bool OnReload()
		{
			this.initialized = false;
			// A fresh staging map is used so rows from an earlier load never reach the live map.
			m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantCostInfo>>();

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
				// Only the first loaded text is used, matching the single source name; blank lines
				// are dropped, so i counts non-blank rows.
				string[] rows = lines[0].Split(sep, System.StringSplitOptions.RemoveEmptyEntries);

				for(i = 0; i < rows.Length; ++i)
				{
					char[] sep2 = { '\t' };
					string[] cols = rows[i].Split(sep2);

					if(!cols[0].Equals("DATAROW"))
						continue;

					// Columns 1 to 4 are item_index, option_cd, option_lv and need_enchant_stone;
					// a short row or a non-numeric cell throws and ends the load.
					int j = 1;
					Global_BaseClubEnchantCostInfo v = new Global_BaseClubEnchantCostInfo();
					v.item_index = int.Parse(cols[j++]);
					v.option_cd = int.Parse(cols[j++]);
					v.option_lv = int.Parse(cols[j++]);
					v.need_enchant_stone = int.Parse(cols[j++]);

					// Rows sharing an item_index accumulate in one list in file order.
					if(!m_infoDicMock.ContainsKey(v.item_index))
					{
						m_infoDicMock.Add(v.item_index, new List<Global_BaseClubEnchantCostInfo>());
					}
					m_infoDicMock[v.item_index].Add(v);

				}
			}
			catch (System.Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i+1);
				return false;
			}

			this.initialized = true;
			ApplyTable();
			return this.initialized;
		}

		public static List<Global_BaseClubEnchantCostInfo> GetInfo(int index)
		{
			List<Global_BaseClubEnchantCostInfo> ret = null;	

			// Returns the live list itself, or null for an unknown index.
			if(m_infoDic.TryGetValue(index, out ret))
				return ret;

			return null;
		}

		public static Dictionary<int, List<Global_BaseClubEnchantCostInfo>> GetAllInfos()
		{
			return m_infoDic;
		}

	}
}
