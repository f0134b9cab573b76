/*
 * Maps each clothes grade code, held as a byte, to one draw chance read from
 * Global_ClothesItemDrawChance.txt. OnReload fills the static staging dictionary and, only after
 * all rows parse, calls ApplyTable. ApplyTable publishes that dictionary and immediately gives
 * staging a new empty one. The static getters read only the published dictionary.
 */
#pragma warning disable 1591

namespace Shared
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class ClothesItemDrawChanceInfo
	{
		public byte clothesGradeCD;
		public int drawChance;

		public ClothesItemDrawChanceInfo()
		{
			clothesGradeCD = 0;
			drawChance = 0;
		}
	}

    public class Global_ClothesItemDrawChanceTable : ThreadSafeSingleton<Global_ClothesItemDrawChanceTable>, IScriptTable 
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
			"Global_ClothesItemDrawChance.txt"											,
		};
		public string[] SourceName
		{
			get 
			{
				return sourceName;
			}
		}

		/// <summary>
		/// Keyed by byte, so a grade code outside 0 to 255 makes byte.Parse throw, which fails the
		/// whole reload with the row number in LastError.
		/// </summary>
		static Dictionary<byte, ClothesItemDrawChanceInfo> m_clothesItemDrawChanceInfoDic = new Dictionary<byte, ClothesItemDrawChanceInfo>();
		static Dictionary<byte, ClothesItemDrawChanceInfo> m_clothesItemDrawChanceInfoDicMock = new Dictionary<byte, ClothesItemDrawChanceInfo>();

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
			lock(m_clothesItemDrawChanceInfoDic)
			{
				m_clothesItemDrawChanceInfoDic = m_clothesItemDrawChanceInfoDicMock;
				// Giving staging a fresh dictionary here keeps the Clear at the start of the next
				// OnReload from emptying the table that was just published.
				m_clothesItemDrawChanceInfoDicMock = new Dictionary<byte, ClothesItemDrawChanceInfo>();
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// Clear also drops rows left over from an earlier reload that failed partway.
			m_clothesItemDrawChanceInfoDicMock.Clear ();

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

                    var dataRow = new ClothesItemDrawChanceInfo();

					dataRow.clothesGradeCD = byte.Parse (info [index++]);
					dataRow.drawChance = int.Parse(info[index++]);

                    // The first row for a grade code wins; later duplicates are skipped without
                    // error.
                    if (m_clothesItemDrawChanceInfoDicMock.ContainsKey(dataRow.clothesGradeCD))
                        continue;
                    else
						m_clothesItemDrawChanceInfoDicMock.Add (dataRow.clothesGradeCD, dataRow);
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
		/// Returns null when the grade code has no row or nothing has been published yet.
		/// </summary>
		public static ClothesItemDrawChanceInfo GetClothesItemDrawChanceInfo (byte index)
		{
			ClothesItemDrawChanceInfo res = null;
			if (m_clothesItemDrawChanceInfoDic.TryGetValue(index, out res))
			{
				return res;
			}

			return null;
		}

		public static Dictionary<byte, ClothesItemDrawChanceInfo> GetAllClothesItemDrawChanceInfos ()
		{
			return m_clothesItemDrawChanceInfoDic;
		}


    }

}

#pragma warning restore 1591
