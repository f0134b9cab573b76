/*
 * Loads basic item definitions (index, name, type, consume type and equip position) from one
 * tab-separated table into a dictionary keyed by item index. OnReload needs SetContext first. It
 * parses into a fresh staging dictionary and swaps it in through ApplyTable only when every row
 * parses. GetItemInfo reads the live dictionary and returns null for unknown indexes.
 */
using System;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_Item.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	// 아이템 정보
	public class ItemInfo
	{
		public int item_index;
		public string item_name;
		public int item_type_cd;
		public byte consume_type_cd;
		public byte equip_position_cd;

		/// <summary>
		/// The defaults give an empty name rather than null and zero for every code.
		/// </summary>
		public ItemInfo()
		{
			item_index = 0;
			item_name = string.Empty;
			item_type_cd = 0;
			consume_type_cd = 0;
			equip_position_cd = 0;
		}
	}

	public class Global_ItemTable : ThreadSafeSingleton<Global_ItemTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;
		private static Dictionary<int, ItemInfo> m_itemInfoDic = new Dictionary<int, ItemInfo>();
		private static Dictionary<int, ItemInfo> m_itemInfoDicMock = new Dictionary<int, ItemInfo>();

		//////////////////////////////////////////////////////////////////////////

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		// 스크립트 소스파일 정보
		//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
		private readonly string[] sourceName = { "Global_Item.txt" };
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_itemInfoDic)
			{
				m_itemInfoDic = m_itemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_itemInfoDicMock = new Dictionary<int, ItemInfo>();

			string[] strTable = null;
			if (GetContext().LoadFile(sourceName, out strTable) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;
			try
			{
				string separateString = "\r\n";
				string[] rawRecords = strTable[0].Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);
				// Starts at 0; only rows tagged DATAROW in field 0 are parsed, and the rest are
				// skipped.
				for (i = 0; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');
					if (rawFields[0] != "DATAROW")
						continue;

					int col = 1;
					ItemInfo data = new ItemInfo();

					data.item_index = int.Parse(rawFields[col++]);
					data.item_name = rawFields[col++];
					data.item_type_cd = int.Parse(rawFields[col++]);
					// byte.Parse limits both codes to 0–255; a value such as 256 throws and fails
					// the load.
					data.consume_type_cd = byte.Parse(rawFields[col++]);
					data.equip_position_cd = byte.Parse(rawFields[col++]);

					// A repeated item index keeps the first row and skips later ones without an
					// error.
					if (m_itemInfoDicMock.ContainsKey(data.item_index))
						continue;

					m_itemInfoDicMock.Add(data.item_index, data);
				}
			}
			catch (Exception e)
			{
				// i + 1 counts non-empty lines from 1, because blank lines were dropped by the
				// split.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			// This is always true here, since every failure path returns earlier.
			return initialized;
		}

		//////////////////////////////////////////////////////////////////////////
		public static ItemInfo GetItemInfo(int index)
		{
			ItemInfo data = null;
			if (m_itemInfoDic.TryGetValue(index, out data))
			{
				return data;
			}

			return null;
		}
	}
}
