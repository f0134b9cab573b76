/*
 * Loads per-bonus-type increase and decrease values from one tab-separated table into a dictionary
 * keyed by eEnchantBonusType. OnReload needs SetContext first and parses into the staging
 * dictionary. Only if every row parses does ApplyTable swap it in, and GetVars reads the
 * swapped-in dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_InGameStatVars.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	public class InGameStatVars
	{
		public eEnchantBonusType bonus_type;
		public float inc_value;
		public float dec_value;
	}

	public class Global_InGameStatVarsTable : ThreadSafeSingleton<Global_InGameStatVarsTable>, IScriptTable
	{
		protected bool initialized;
		protected IScriptContext scriptContext;
		private static Dictionary<eEnchantBonusType, InGameStatVars> m_statsInfo = new Dictionary<eEnchantBonusType, InGameStatVars>();
		private static Dictionary<eEnchantBonusType, InGameStatVars> m_statsInfoDicMock = new Dictionary<eEnchantBonusType, InGameStatVars>();

		//////////////////////////////////////////////////////////////////////////

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }

		// 스크립트 소스파일 정보
		//  - 스트링배열사이즈 1이면 싱글파일, 2이상이면 MULTI 파일 로딩으로 처리함
		private readonly string[] sourceName = { "Global_InGameStatVars.txt" };
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock(m_statsInfo)
			{
				m_statsInfo = m_statsInfoDicMock;
				// Gives staging a new dictionary right after the swap, so the Clear in OnReload
				// never empties the live one.
				m_statsInfoDicMock = new Dictionary<eEnchantBonusType, InGameStatVars>();
			}
		}

		public bool OnReload()
		{
			initialized = false;
			// Clearing reuses the staging object; after a failed load it still holds the partial
			// rows, and this drops them.
			m_statsInfoDicMock.Clear();

			string[] strTable = null;
			if (GetContext().LoadFile(sourceName, out strTable) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string separateString = "\r\n";
			string[] rawRecords = strTable[0].Split(new String[] { separateString, "\n" }, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;
			try
			{
				// Starts at 0, and the DATAROW tag is the only filter for non-data rows.
				for (i = 0; i < rawRecords.Length; ++i)
				{
					string[] rawFields = rawRecords[i].Split('\t');
					if (rawFields[0] != "DATAROW")
						continue;

					// Field 1 is skipped; the bonus type is read from field 2 and its two values
					// from fields 3 and 4.
					int col = 2;
					InGameStatVars data = new InGameStatVars();
					eEnchantBonusType key = (eEnchantBonusType) System.Convert.ToInt32(rawFields[col++]);
					data.bonus_type = key;
					// InvariantCulture means "0.5" parses as one half whatever the machine's
					// locale.
					data.inc_value = System.Convert.ToSingle(rawFields[col++], CultureInfo.InvariantCulture);
					data.dec_value = System.Convert.ToSingle(rawFields[col++], CultureInfo.InvariantCulture);
					
					if (m_statsInfoDicMock.ContainsKey(key) == true)
					{
						// A repeated bonus type fails the whole load, and the message names the
						// key.
						throw new Exception("중복된 키값의 데이터가 이미 있습니다. 키값: " + key);
					}

					m_statsInfoDicMock.Add(key, data);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

		//////////////////////////////////////////////////////////////////////////
		public static InGameStatVars GetVars(eEnchantBonusType type)
		{
			InGameStatVars value = null;
			// Returns null for a bonus type that has no row.
			if (m_statsInfo.TryGetValue(type, out value))
			{
				return value;
			}
			return null;
		}
	}
}
