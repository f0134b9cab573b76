/*
 * Loads each character's default equipment from a tab-separated file into a two-level map, from
 * character code to equip slot to item, and answers lookups by character. OnReload fills a fresh
 * staging map, and ApplyTable publishes it only after every row has parsed, so a failed reload
 * keeps the previous map live.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	public class CharacterDefaultEquipItemTable : ThreadSafeSingleton<CharacterDefaultEquipItemTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[]
		{
			"CharacterDefaultEquipItem.txt"
		};

		public string LastError { get; set; }

		public string ClassName
		{
			get { return GetType().ToString(); }
		}
		public string[] SourceName
		{
			get { return sourceName; }
		}

		public bool IsInitialized()
		{
			return initialized;
		}

		public IScriptContext GetContext()
		{
			return scriptContext;
		}

		public void SetContext(IScriptContext context)
		{
			scriptContext = context;
		}

		/// <summary>
		/// The outer key is the character code and the inner key is the equip slot. Only ApplyTable
		/// replaces this map, and the lookups read whichever map is current.
		/// </summary>
		private static Dictionary<int, Dictionary<eEquipType, CharacterDefaultEquipItem>> m_equipInfoDic = new Dictionary<int, Dictionary<eEquipType, CharacterDefaultEquipItem>>();	// key : character, value : equip item
		private static Dictionary<int, Dictionary<eEquipType, CharacterDefaultEquipItem>> m_equipInfoDicMock = new Dictionary<int, Dictionary<eEquipType, CharacterDefaultEquipItem>>();

		public void ApplyTable()
		{
			lock (m_equipInfoDic)
			{
				m_equipInfoDic = m_equipInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_equipInfoDicMock = new Dictionary<int, Dictionary<eEquipType, CharacterDefaultEquipItem>>();
			string[] scriptBufs = null;
			if (!GetContext().LoadFile(sourceName, out scriptBufs))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string[] delimiter = { "\r\n", "\n" };
			string[] rows = scriptBufs[0].Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for (i = 0; i < rows.Length; ++i)
				{
					string[] columns = rows[i].Split('\t');

					if (!columns[0].Equals("DATAROW"))
						continue;

					int columnIndex = 1;
					CharacterDefaultEquipItem item = new CharacterDefaultEquipItem();

					int character_code	= int.Parse(columns[columnIndex++]);
					// The slot column is parsed as a byte before the cast, so a value above 255
					// throws and fails the reload.
					item.equipCode		= (eEquipType)byte.Parse(columns[columnIndex++]);
					item.itemIndex		= int.Parse(columns[columnIndex++]);

					Dictionary<eEquipType, CharacterDefaultEquipItem> info = null;

					if (!m_equipInfoDicMock.TryGetValue(character_code, out info))
					{
						info = new Dictionary<eEquipType, CharacterDefaultEquipItem>();
						m_equipInfoDicMock.Add(character_code, info);
					}

					// Add throws on a second row with the same slot for one character. That also
					// fails the reload, and LastError reports the row's position.
					info.Add(item.equipCode, item);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, (i + 1));
				return false;
			}

			initialized = true;

			ApplyTable();

			return true;
		}

		public Dictionary<eEquipType, CharacterDefaultEquipItem> GetEquipTable(int charCode)
		{
			Dictionary<eEquipType, CharacterDefaultEquipItem> info = null;

			if (m_equipInfoDic.TryGetValue(charCode, out info))
			{
				// Returns the live inner dictionary itself, so changes made by the caller show up
				// in the table.
				return info;
			}

			return null;
		}

		public List<int> GetEquipIndex(int charCode)
		{
			Dictionary<eEquipType, CharacterDefaultEquipItem> info = null;

			if (m_equipInfoDic.TryGetValue(charCode, out info))
			{
				// Builds a new list of item indices in the inner dictionary's enumeration order.
				// An unknown character returns null rather than an empty list.
				List<int> indexList = new List<int>();

				foreach(CharacterDefaultEquipItem item in info.Values)
				{
					indexList.Add(item.itemIndex);
				}

				return indexList;
			}

			return null;
		}
	}
}
