/*
 * Parses a tab-separated text table into a static map from stage number to AmaModeScriptInfo. Each
 * stage entry is created on first use, and narrations are appended beneath it. Initialize must run
 * before GetInfo, since the map is null until then.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	public class AmaModeScriptTable
	{
		static Dictionary<byte, AmaModeScriptInfo> m_scriptDic = null;
		static bool m_bInitialized;

		private static AmaModeScriptInfo GetScript(byte _hole_num)
		{
			AmaModeScriptInfo _info = GetInfo(_hole_num);
			if (_info == null)
			{
				_info = new AmaModeScriptInfo(_hole_num);
				m_scriptDic.Add(_hole_num, _info);				
			}
			
			return _info;
		}

		public static bool Initialize(string tableRawData)
		{
			m_bInitialized = false;
			m_scriptDic = new Dictionary<byte, AmaModeScriptInfo>();

			string[] delimiter = { "\r\n", "\n" };
			string[] rows = tableRawData.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

			try
			{
				// Starts at row 1 to skip the header row; empty lines were already removed by the
				// split.
				for (int index = 1; index < rows.Length; ++index)
				{
					string[] columns = rows[index].Split('\t');

					if (columns[0].Equals(string.Empty))
						continue;

					int i = 0;
					// Columns are stage number, sequence and message. A number above 255, a
					// non-number or a missing column throws, and Initialize returns false with the
					// map left partly filled.
					byte _hole_num = byte.Parse(columns[i++]);
					int _seqence = int.Parse(columns[i++]);

					AmaModeScriptInfo _info = GetScript(_hole_num);
					AmaModeScriptInfo.Narration _narration = _info.NewNarration(_seqence);
					_narration.message = columns[i++];
				}
			}
			catch (Exception excep)
			{
				return false;			
			}

			m_bInitialized = true;
			return true;

		}

		public static bool IsInitialized()
		{
			return m_bInitialized;
		}

		public static AmaModeScriptInfo GetInfo(byte stage_hole_number)
		{
			if (m_scriptDic.ContainsKey(stage_hole_number))
			{
				return m_scriptDic[stage_hole_number];
			}

			return null;
		}
	}
}
