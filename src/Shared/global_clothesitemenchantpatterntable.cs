/*
 * Loads enchant pattern rows from Global_ClothesItemEnchantPattern.txt, each holding per-level
 * stat increases and accumulated totals, keyed by unique_key. OnReload needs the context supplied
 * by SetContext and fills a fresh static staging dictionary. Only when every row parses does it
 * call ApplyTable to publish that dictionary as m_infoDic. Lookups go either by raw key or by a
 * pattern index and a level combined into one key.
 */
#pragma warning disable 1591

namespace Shared
{
	using System;
	using System.Collections.Generic;

	// 아이템 정보의 원본
	public class Global_ClothesItemEnchantPatternInfo
	{
		/// <summary>
		/// unique_key is the dictionary key. The two-argument GetInfo finds a row only when its
		/// unique_key equals patten_Index * 100 + level; the pattern_index and clothes_lv fields
		/// are not consulted.
		/// </summary>
		public int unique_key;
		public int pattern_index;
		public int clothes_lv;
		public int inc_power;
		public int inc_mental;
		public int inc_impact;
		public int inc_control;
		/// <summary>
		/// The acc_ fields are taken from the file as given; nothing here sums the inc_ values.
		/// </summary>
		public int acc_inc_power;
		public int acc_inc_mental;
		public int acc_inc_impact;
		public int acc_inc_control;

		public Global_ClothesItemEnchantPatternInfo()
		{
			unique_key				= 0;
			pattern_index			= 0;
			clothes_lv			= 0;
			inc_power					= 0;
			inc_mental				= 0;
			inc_impact				= 0;
			inc_control				= 0;
			acc_inc_power				= 0;
			acc_inc_mental		= 0;
			acc_inc_impact	= 0;
			acc_inc_control	= 0;
		}
	}

    public class Global_ClothesItemEnchantPatternTable : ThreadSafeSingleton<Global_ClothesItemEnchantPatternTable>, IScriptTable 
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
			"Global_ClothesItemEnchantPattern.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		static Dictionary<int, Global_ClothesItemEnchantPatternInfo> m_infoDic = new Dictionary<int, Global_ClothesItemEnchantPatternInfo>();
		static Dictionary<int, Global_ClothesItemEnchantPatternInfo> m_infoDicMock = new Dictionary<int, Global_ClothesItemEnchantPatternInfo>();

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
			lock(m_infoDic)
			{
				m_infoDic = m_infoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// A new dictionary is required rather than a cleared one, because after ApplyTable
			// this field and m_infoDic share one object.
			m_infoDicMock = new Dictionary<int, Global_ClothesItemEnchantPatternInfo>();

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
					if (info[0].Equals("DATAROW") == false)
						continue;

					var	index = 1;

					var	dataRow = new Global_ClothesItemEnchantPatternInfo ();

					dataRow.unique_key					= int.Parse (info [index++]);
					dataRow.pattern_index					= int.Parse (info [index++]);
					dataRow.clothes_lv				= int.Parse (info [index++]);
					dataRow.inc_power						= int.Parse (info [index++]);
					dataRow.inc_mental					= int.Parse (info [index++]);
					dataRow.inc_impact					= int.Parse (info [index++]);
					dataRow.inc_control					= int.Parse (info [index++]);
					dataRow.acc_inc_power					= int.Parse (info [index++]);
					dataRow.acc_inc_mental			= int.Parse (info [index++]);
					dataRow.acc_inc_impact		= int.Parse (info [index++]);
					dataRow.acc_inc_control		= int.Parse (info [index++]);

					// Dictionary.Add throws on a repeated unique_key, so a duplicate fails the
					// whole reload and LastError names that row.
					m_infoDicMock.Add (dataRow.unique_key, dataRow);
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

		public static Global_ClothesItemEnchantPatternInfo GetInfo (int index)
		{
			Global_ClothesItemEnchantPatternInfo res = null;
			if (m_infoDic.TryGetValue(index, out res))
			{
				return res;
			}

			return null;
		}

		public static Global_ClothesItemEnchantPatternInfo GetInfo (int patten_Index, int level)
		{
			// For example, pattern 3 at level 7 gives key 307. Levels must stay within 0 to 99 for
			// the key to be unique: pattern 3 at level 105 gives 405, the same key as pattern 4 at
			// level 5.
			int key = patten_Index * 100 + level;
			Global_ClothesItemEnchantPatternInfo res = null;
			if (m_infoDic.TryGetValue(key, out res))
			{
				return res;
			}

			return null;
		}

		/// <summary>
		/// Returns the published dictionary itself. A later reload publishes a new object, so a
		/// caller holding this one keeps the old rows.
		/// </summary>
		public static Dictionary<int, Global_ClothesItemEnchantPatternInfo> GetAllInfos ()
		{
			return m_infoDic;
		}


    }

}

#pragma warning restore 1591
