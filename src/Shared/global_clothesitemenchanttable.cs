/*
 * Loads enchant level rows from Global_ClothesItemEnchant.txt and groups them by clothes kind
 * code, each group a list in file order. OnReload needs the context supplied by SetContext and
 * parses into a fresh static staging dictionary. Only after every row succeeds does it set
 * initialized and call ApplyTable to publish the result for the static getters. A failure sets
 * LastError and returns false, leaving the earlier published table in place.
 */
#pragma warning disable 1591

namespace Shared
{
	using System;
	using System.Collections.Generic;

	// 아이템 정보의 원본
	public class Global_ClothesItemEnchantInfo
	{
		/// <summary>
		/// clothes_kind_cd, clothes_grade_cd and enchant_level are bytes, so any of these columns
		/// outside 0 to 255 makes byte.Parse throw and fails the reload.
		/// </summary>
		public byte clothes_kind_cd;
		public byte clothes_grade_cd;
		public byte enchant_level;
		public int need_exp;
		public long accumulate_exp;	// '클라에서 레벨업전 누적 경험치' - '클라에서 레벨업전 현재 경험치'를 계산하기 위한 용도
		public int material_exp;
		public int material_add_cost;

		public Global_ClothesItemEnchantInfo()
		{
			clothes_kind_cd				= 0;
			clothes_grade_cd			= 0;
			enchant_level		= 0;
			need_exp			= 0;
			accumulate_exp		= 0;
			material_exp		= 0;
			material_add_cost	= 0;
		}
	}

    public class Global_ClothesItemEnchantTable : ThreadSafeSingleton<Global_ClothesItemEnchantTable>, IScriptTable 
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
			"Global_ClothesItemEnchant.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		/// <summary>
		/// Each list holds every row for one clothes kind in file order. Rows are not sorted or
		/// split by grade or level, so callers must pick entries out of the list themselves.
		/// </summary>
		static Dictionary<byte, List<Global_ClothesItemEnchantInfo>> m_Global_ClothesItemEnchantInfoDic = new Dictionary<byte,List<Global_ClothesItemEnchantInfo>>();
		static Dictionary<byte, List<Global_ClothesItemEnchantInfo>> m_Global_ClothesItemEnchantInfoDicMock = new Dictionary<byte,List<Global_ClothesItemEnchantInfo>>();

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
			lock(m_Global_ClothesItemEnchantInfoDic)
			{
				m_Global_ClothesItemEnchantInfoDic = m_Global_ClothesItemEnchantInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// Replaced rather than cleared, since after ApplyTable this field and the published
			// one point at the same dictionary.
			m_Global_ClothesItemEnchantInfoDicMock = new Dictionary<byte,List<Global_ClothesItemEnchantInfo>>();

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

					var	dataRow = new Global_ClothesItemEnchantInfo ();

					dataRow.clothes_kind_cd					= byte.Parse (info [index++]);
					dataRow.clothes_grade_cd				= byte.Parse (info [index++]);
					dataRow.enchant_level					= byte.Parse (info [index++]);
					dataRow.need_exp						= int.Parse (info [index++]);
					// accumulate_exp is read as a long, unlike the int experience columns around
					// it.
					dataRow.accumulate_exp					= long.Parse (info [index++]);
					dataRow.material_exp					= int.Parse (info [index++]);
					dataRow.material_add_cost				= int.Parse (info [index++]);

					// The list for a kind is created on its first row. Rows with the same grade
					// and level are both kept, side by side.
					if (!m_Global_ClothesItemEnchantInfoDicMock.ContainsKey (dataRow.clothes_kind_cd))
					{
						m_Global_ClothesItemEnchantInfoDicMock.Add (dataRow.clothes_kind_cd, new List<Global_ClothesItemEnchantInfo> ());
					}


					m_Global_ClothesItemEnchantInfoDicMock [dataRow.clothes_kind_cd].Add (dataRow);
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
		/// Returns the whole list for one clothes kind, or null when that kind has no rows.
		/// </summary>
		public static List<Global_ClothesItemEnchantInfo> GetItemInfo (byte index)
		{
			List<Global_ClothesItemEnchantInfo> res = null;
			if (m_Global_ClothesItemEnchantInfoDic.TryGetValue(index, out res))
			{
				return res;
			}

			return null;
		}

		public static Dictionary<byte, List<Global_ClothesItemEnchantInfo>> GetAllGlobal_ClothesItemEnchantInfos ()
		{
			return m_Global_ClothesItemEnchantInfoDic;
		}


    }

}

#pragma warning restore 1591
