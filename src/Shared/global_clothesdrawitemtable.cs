/*
 * Builds one Global_ClothesDrawItemInfo per item_index from Global_ClothesDrawItem.txt, folding
 * every row for that item into three parallel lists. OnReload needs the context supplied by
 * SetContext and parses into a static staging dictionary. On full success it sets initialized and
 * calls ApplyTable, which publishes the result as m_ItemInfoDic for the static getters. Any parse
 * failure returns false with LastError set and leaves the published table untouched.
 */
#pragma warning disable 1591

namespace Shared
{
	using System;
	using System.Collections.Generic;

	// 아이템 정보의 원본
	public class Global_ClothesDrawItemInfo
	{
		public int item_index;
		/// <summary>
		/// list_grade, list_default_level and list_get_rate are parallel: position i in each list
		/// comes from the same data row, in file order.
		/// </summary>
		public List<int> list_grade;
		public List<int> list_default_level;
		public List<int> list_get_rate;

		public Global_ClothesDrawItemInfo()
		{
			item_index					= 0;
			list_grade					= new List<int>();
			list_default_level			= new List<int>();
			list_get_rate				= new List<int>();
		}
	}

    public class Global_ClothesDrawItemTable : ThreadSafeSingleton<Global_ClothesDrawItemTable>, IScriptTable 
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
			"Global_ClothesDrawItem.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		static Dictionary<int, Global_ClothesDrawItemInfo> m_ItemInfoDic = new Dictionary<int, Global_ClothesDrawItemInfo>();
		static Dictionary<int, Global_ClothesDrawItemInfo> m_ItemInfoDicMock = new Dictionary<int, Global_ClothesDrawItemInfo>();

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

			// Replaced rather than cleared, since after ApplyTable this field and m_ItemInfoDic
			// share one dictionary.
			m_ItemInfoDicMock = new Dictionary<int, Global_ClothesDrawItemInfo>();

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
				// Only textData[0] is parsed. Empty lines are removed, so col and the reported row
				// number count non-empty lines.
				string[] rows		=	textData[0].Split(delim, StringSplitOptions.RemoveEmptyEntries);

				for(col=0; col < rows.Length; col++)
				{
					var	info	= rows[col].Split('\t');
					if (info[0].Equals("DATAROW") == false)
						continue;

					var	index = 1;

					var	dataRow = new Global_ClothesDrawItemInfo ();

					dataRow.item_index					= int.Parse (info [index++]);
					int _grade					= int.Parse (info [index++]);
					int _deafaultLevel			= int.Parse (info [index++]);
					int _getRate				= int.Parse (info [index++]);
				
					// Only the first row for an item_index supplies the stored object; later rows
					// only append their three values. For example, rows (5,1,1,100) and (5,2,3,50)
					// give list_grade [1,2], list_default_level [1,3] and list_get_rate [100,50].
					if (!m_ItemInfoDicMock.ContainsKey (dataRow.item_index))
					{
						m_ItemInfoDicMock.Add (dataRow.item_index, dataRow);
					}

					m_ItemInfoDicMock [dataRow.item_index].list_grade.Add (_grade);
					m_ItemInfoDicMock [dataRow.item_index].list_default_level.Add (_deafaultLevel);
					m_ItemInfoDicMock [dataRow.item_index].list_get_rate.Add (_getRate);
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
		/// Returns null for an unknown item_index. Otherwise it returns the stored object with all
		/// its accumulated lists.
		/// </summary>
		public static Global_ClothesDrawItemInfo GetItemInfo (int index)
		{
			Global_ClothesDrawItemInfo res = null;
			if (m_ItemInfoDic.TryGetValue(index, out res))
			{
				return res;
			}

			return null;
		}

		public static Dictionary<int, Global_ClothesDrawItemInfo> GetAllItemInfo ()
		{
			return m_ItemInfoDic;
		}


    }

}

#pragma warning restore 1591
