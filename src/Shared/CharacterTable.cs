/*
 * Loads the character sheet into a lookup keyed by character index and exposes it through static
 * getters. OnReload parses the first loaded file into the staging dictionary, and only when every
 * row parses does ApplyTable make it live. A failed load leaves the previously live dictionary in
 * place.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	public class CharacterTable : ThreadSafeSingleton<CharacterTable>, IScriptTable
	{
		protected bool initialized = false;
		
		private static Dictionary<int, BaseCharacterInfo> m_CharacterDic = new Dictionary<int, BaseCharacterInfo>();
		private static Dictionary<int, BaseCharacterInfo> m_CharacterDicMock = new Dictionary<int, BaseCharacterInfo>();
		
		private readonly string[] sourceName = new string[]{"Character.txt"};
		#region [인터페이스]
		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		protected IScriptContext scriptContext;
		public bool IsInitialized()
		{
			return initialized;
		}
		
		public IScriptContext GetContext()
		{
			return scriptContext;
		}
		
		public void SetContext( IScriptContext context )
		{
			scriptContext = context;
		}
		#endregion
		
		public void ApplyTable()
		{
			// The lock is taken on the dictionary that is live before the swap, so it guards only
			// this exchange; Get and GetAllInfos read the field without locking.
			lock (m_CharacterDic)
			{
				// After this assignment the Mock field gets a fresh dictionary, so the next
				// OnReload parses into it without touching the live data.
				m_CharacterDic = m_CharacterDicMock;
				m_CharacterDicMock = new Dictionary<int, BaseCharacterInfo>();
			}
		}
		
		public bool OnReload()
		{
			initialized = false;
			
			// Clearing the staging dictionary drops rows left by an earlier failed parse.
			m_CharacterDicMock.Clear();
			
			string[] tableRawData;
			if( !GetContext().LoadFile( sourceName, out tableRawData ) )
			{
				LastError = string.Format( "{0} - GetContext().LoadFile() Failed", ClassName );
				GetContext().WriteLog( LastError );
				return false;
			}
			
			string[] delimiterChar = { "\r\n", "\n" };
			// Only the first returned file is parsed; lines split on CRLF or LF with blank lines
			// dropped, so lineIndex counts non-empty lines.
			var line = tableRawData[0].Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);
			
			int lineIndex = 0;
			try
			{
				for (lineIndex = 0; lineIndex < line.Length; lineIndex++)
				{
					string[] s = line[lineIndex].Split('\t');
					// Rows whose first tab-separated column is not DATAROW, such as headers, are
					// skipped; data columns start at column 1.
					if (!s[0].Equals("DATAROW"))
						continue;
					
					int i = 1;
					BaseCharacterInfo info = new BaseCharacterInfo();
					info.index = Int32.Parse(s[i++]);
					info.name = s[i++];
					info.list_image = s[i++];
					info.image = s[i++];
					info.model_name = s[i++];
					
					info.stat_desc = s[i++];
					info.character_desc = s[i++];
					
					info.gender = byte.Parse(s[i++]);
					info.base_power = byte.Parse(s[i++]);
					info.base_mental = byte.Parse(s[i++]);
					info.base_sense = byte.Parse(s[i++]);
					info.base_lucky = byte.Parse(s[i++]);
					info.default_equip_cloth_up = Int32.Parse(s[i++]);
					info.default_equip_cloth_down = Int32.Parse(s[i++]);
					info.default_equip_foot = Int32.Parse(s[i++]);
					info.default_equip_head = Int32.Parse(s[i++]);
					
					// When an index repeats, the first row wins and later ones are ignored.
					if (m_CharacterDicMock.ContainsKey(info.index))
					{
						continue;
					}
					
					m_CharacterDicMock.Add(info.index, info);
				}
				
			}
			catch (Exception e)
			{
				// The reported row is lineIndex + 1, a 1-based position among non-empty lines,
				// e.g. the third non-empty line reports 3; a row with too few columns fails here
				// with an index out of range.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
				return false;
			}
			
			initialized = true;
			ApplyTable();
			return true;
		}
		
		public static BaseCharacterInfo Get(int index)
		{
			BaseCharacterInfo c_info = null;
			if (m_CharacterDic.TryGetValue(index, out c_info))
			{
				return c_info;
			}
			
			return null;
		}
		
		public static Dictionary<int, BaseCharacterInfo> GetAllInfos()
		{
			return m_CharacterDic;
		}
	}
}
