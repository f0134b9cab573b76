/*
 * Loads lucky box weights from Global_ClothesItemLuckyBox.txt, one entry per item grade, into
 * static lookups. OnReload needs the context supplied by SetContext and parses into a fresh
 * staging dictionary. Only after every row parses does it call ApplyTable to publish that
 * dictionary as m_InfoDic. The getters read only the published dictionary, so a failed reload
 * leaves the previous data visible.
 */
#pragma warning disable 1591

namespace Shared
{
	using System;
	using System.Collections.Generic;

	// 아이템 정보의 원본
	public class Global_ClothesItemLuckyBoxInfo
	{
		public int item_grade;
		public int list_up_weight;
		/// <summary>
		/// acc_list_up_weight and acc_get_weight are read straight from the file; nothing here
		/// derives them from the plain weights.
		/// </summary>
		public int acc_list_up_weight;
		public int get_weight;
		public int acc_get_weight;

        public Global_ClothesItemLuckyBoxInfo()
		{
			item_grade					= 0;
			list_up_weight				= 0;
			acc_list_up_weight			= 0;
			get_weight					= 0;
			acc_get_weight				= 0;
		}
	}

    public class Global_ClothesItemLuckyBoxTable : ThreadSafeSingleton<Global_ClothesItemLuckyBoxTable>, IScriptTable 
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
			"Global_ClothesItemLuckyBox.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		static Dictionary<int, Global_ClothesItemLuckyBoxInfo> m_InfoDic = new Dictionary<int, Global_ClothesItemLuckyBoxInfo>();
		static Dictionary<int, Global_ClothesItemLuckyBoxInfo> m_InfoDicMock = new Dictionary<int, Global_ClothesItemLuckyBoxInfo>();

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
			lock(m_InfoDic)
			{
				m_InfoDic = m_InfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// A new dictionary is needed because after ApplyTable the staging and published fields
			// share one object.
			m_InfoDicMock = new Dictionary<int, Global_ClothesItemLuckyBoxInfo>();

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
				string[] rows		=	textData[0].Split(delim, StringSplitOptions.RemoveEmptyEntries);

				for(col=0; col < rows.Length; col++)
				{
					var	info	= rows[col].Split('\t');
					// Rows whose first column is not DATAROW are skipped. A DATAROW row with fewer
					// than six columns throws and fails the reload.
					if (info[0].Equals("DATAROW") == false)
						continue;

					var	index = 1;

					var	dataRow = new Global_ClothesItemLuckyBoxInfo ();

					dataRow.item_grade					= int.Parse (info [index++]);
					dataRow.list_up_weight				= int.Parse (info [index++]);
					dataRow.acc_list_up_weight			= int.Parse (info [index++]);
					dataRow.get_weight					= int.Parse (info [index++]);
					dataRow.acc_get_weight				= int.Parse (info [index++]);

					// The first row for a grade wins; later rows with the same item_grade are
					// skipped without error.
					if (m_InfoDicMock.ContainsKey(dataRow.item_grade))
						continue;

					m_InfoDicMock.Add (dataRow.item_grade, dataRow);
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
		/// Returns null for a grade with no row or before the first successful reload.
		/// </summary>
		public static Global_ClothesItemLuckyBoxInfo GetInfo (int key)
		{
			Global_ClothesItemLuckyBoxInfo res = null;
			if (m_InfoDic.TryGetValue(key, out res))
			{
				return res;
			}

			return null;
		}

		public static Dictionary<int, Global_ClothesItemLuckyBoxInfo> GetAllItemInfo ()
		{
			return m_InfoDic;
		}


    }

}

#pragma warning restore 1591
