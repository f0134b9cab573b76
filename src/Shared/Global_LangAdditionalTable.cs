/*
 * Loads one tab-separated text table into a string-keyed lookup and publishes it by swapping a
 * static dictionary. OnReload parses into the staging dictionary m_infoDicMock and calls
 * ApplyTable only after every row has parsed, so a failed reload leaves the live m_infoDic, and
 * what GetInfo returns, unchanged. SetContext must be called before OnReload, because loading goes
 * through GetContext().
 */
using System.Collections.Generic;

namespace Shared
{
	#region Global_LangAdditionalTable
	public class Global_LangAdditionalTable : ThreadSafeSingleton<Global_LangAdditionalTable>, IScriptTable
	{
		#region Singleton LifeCycle
        public Global_LangAdditionalTable() { }

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;

        private readonly string[] sourceName = { "Global_LangAdditional.txt", };
		#endregion

		static private Dictionary<string, Global_LangAdditionalInfo> m_infoDic = new Dictionary<string, Global_LangAdditionalInfo>();
		static private Dictionary<string, Global_LangAdditionalInfo> m_infoDicMock = new Dictionary<string, Global_LangAdditionalInfo>(); 
		
		#region IScriptTable implementations
		public string LastError { get; set; }

		public string ClassName		{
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

		public void ApplyTable()
		{
			lock( m_infoDic )
			{
				// Swaps the reference rather than copying, then gives the staging field a fresh
				// dictionary so the next reload does not touch the live one.
				m_infoDic = m_infoDicMock;
				m_infoDicMock = new Dictionary<string, Global_LangAdditionalInfo>();
			}
		}
        
		/// <summary>
		/// Returns false in two ways: the file cannot be loaded, which is also written to the log,
		/// or a row throws while being parsed, which is only recorded in LastError. initialized
		/// becomes true only after a complete pass.
		/// </summary>
		public bool OnReload()
		{
			initialized = false;

            m_infoDicMock.Clear();
            
			string[] tableRawData;
			if( false == GetContext().LoadFile(sourceName, out tableRawData) )
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string[] split = { "\r\n", "\n" };
			string[] lines = tableRawData[0].Split(split, System.StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for( ; i < lines.Length; ++i)
				{ 
					var items = lines[i].Split('\t');
					// Only rows whose first tab field is exactly DATAROW carry data; the next
					// three fields are key, korean and english, a row with fewer fields throws
					// IndexOutOfRangeException, and a repeated key keeps the first row and drops
					// later ones.
					if( false == items[0].Equals("DATAROW") )
						continue;

					int j = 1;
					Global_LangAdditionalInfo info = new Global_LangAdditionalInfo();

					//  { Global_LangAdditionalTable.cs
					info.key = items[j++];
					info.korean = items[j++];
					info.english = items[j++];
					//  }

					if (false == m_infoDicMock.ContainsKey(info.key))
						m_infoDicMock.Add(info.key, info);
				}
			}
			catch(System.Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
				return false;
			}
			
			initialized = true;

			ApplyTable();
			
			return initialized;
		}		
		#endregion

		/// <summary>
		/// Reads the live dictionary only and returns null for an unknown key; a null key throws
		/// from Dictionary.TryGetValue.
		/// </summary>
		public static Global_LangAdditionalInfo GetInfo(string key)
		{
			Global_LangAdditionalInfo info = null;
			if (m_infoDic.TryGetValue(key, out info))
				return info;
			return null;
		}
	}
	#endregion
}
