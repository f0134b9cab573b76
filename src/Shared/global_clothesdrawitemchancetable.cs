/*
 * Loads tab-separated rows from Global_ClothesDrawItemChance.txt into lists keyed by item_index
 * and publishes them to static lookups. SetContext must be called first, because OnReload asks the
 * context to load the file. OnReload parses into the staging dictionary m_ItemInfoDicMock. Only
 * after every row succeeds does it call ApplyTable, which swaps that dictionary in as
 * m_ItemInfoDic. The static getters read only the published dictionary, so a failed reload leaves
 * the previous data visible while IsInitialized reports false.
 */
#pragma warning disable 1591

namespace Shared
{
	using System;
	using System.Collections.Generic;

    public class Global_ClothesDrawItemChanceTable : ThreadSafeSingleton<Global_ClothesDrawItemChanceTable>, IScriptTable 
    {
		protected bool				initialized	= false;
		protected IScriptContext	scriptContext	= null;

		public string LastError
		{
			get;
			set;
		}
		public string ClassName
		{
			get
			{
				return this.GetType().ToString();
			}
		}
		private readonly string[] 	sourceName	={
			"Global_ClothesDrawItemChance.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		/// <summary>
		/// Both dictionaries are static and shared by every instance. After ApplyTable they refer
		/// to the same object until the next OnReload builds a fresh staging one.
		/// </summary>
		static Dictionary<int, List<Global_ClothesDrawItemChanceInfo>> m_ItemInfoDic = new Dictionary<int,List<Global_ClothesDrawItemChanceInfo>>();
		static Dictionary<int, List<Global_ClothesDrawItemChanceInfo>> m_ItemInfoDicMock = new Dictionary<int,List<Global_ClothesDrawItemChanceInfo>>();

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

		public void ApplyTable()
		{
			lock(m_ItemInfoDic)
			{
				m_ItemInfoDic = m_ItemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// A new dictionary is needed rather than Clear, because after the last ApplyTable the
			// staging and published fields share one object, and clearing it would empty the live
			// table.
			m_ItemInfoDicMock = new Dictionary<int,List<Global_ClothesDrawItemChanceInfo>>();

			string[] textData = null;
			if (GetContext().LoadFile(sourceName, out textData) == false) {
				LastError = string.Format ("{0} - GetContext().LoadFile() Failed", ClassName); 
				GetContext().WriteLog (LastError); 
				return false;
			}

			string[] delim		= { "\r\n", "\n" };

			int col			= 0;

			try
			{
				// Only textData[0] is parsed. Empty lines are dropped, so col, and the row number
				// written into LastError, counts non-empty lines only.
				string[] rows		=	textData[0].Split(delim, StringSplitOptions.RemoveEmptyEntries);

				for(col=0; col < rows.Length; col++)
				{
					var	info	= rows[col].Split('\t');
					if (info[0].Equals("DATAROW") == false)
						continue;

					var	index = 1;

					var	dataRow = new Global_ClothesDrawItemChanceInfo ();

					dataRow.item_index					= int.Parse (info [index++]);
					dataRow.clothes_grade_cd	= int.Parse (info [index++]);
					dataRow.draw_chance					= int.Parse (info [index++]);

					// Rows sharing an item_index are kept in one list in file order. For example,
					// two rows for item 7 with grades 2 and 3 give a two-element list.
					if (!m_ItemInfoDicMock.ContainsKey (dataRow.item_index))
					{
						m_ItemInfoDicMock.Add (dataRow.item_index, new List<Global_ClothesDrawItemChanceInfo> ());
					}


					m_ItemInfoDicMock [dataRow.item_index].Add (dataRow);
				}
			}
			catch(Exception e)
			{
				LastError	= string.Format("{0} ({1}번째 줄)", e.Message, col+1);
				return false;
			}

			initialized	= true;

			ApplyTable ();
			
			return true;
		}

		/// <summary>
		/// Returns null for an unknown item_index or before the first successful reload, since the
		/// initial published dictionary is empty.
		/// </summary>
		public static List<Global_ClothesDrawItemChanceInfo> GetItemInfo (int index)
		{
			List<Global_ClothesDrawItemChanceInfo> res = null;
			if (m_ItemInfoDic.TryGetValue(index, out res))
			{
				return res;
			}

			return null;
		}

		public static Dictionary<int, List<Global_ClothesDrawItemChanceInfo>> GetAllItemInfo ()
		{
			return m_ItemInfoDic;
		}


    }

}

#pragma warning restore 1591
