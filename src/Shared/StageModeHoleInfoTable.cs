/*
 * Parses the stage-mode hole sheet, passed in as text, into a static dictionary keyed by stage
 * index and read through GetInfo. Initialize must run before GetInfo, because the dictionary is
 * null until then.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	public class StageModeHoleInfo
	{
		public int stageIndex;
		public StageModeType stageType;
		public bool needFriendRecommend;
		public int rewardGiftBoxIndex;
		
		public StageModeHoleInfo() {}
	}
}

namespace Shared
{
	public class StageModeHoleInfoTable
	{
		private static bool m_bInitialized = false;

		private static Dictionary<int /* stageIndex */, StageModeHoleInfo> m_infoDic = null;

		public static bool Initialize(string tableRawData)
		{
			m_bInitialized = false;

			m_infoDic = new Dictionary<int, StageModeHoleInfo>();

			string[] delimiter = { "\r\n", "\n" };
			string[] lineData = tableRawData.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
			try
			{
				// Starting at 2 skips the first two non-empty lines. Data begins at column 0, and
				// rows whose first column is empty are skipped.
				for (int i = 2; i < lineData.Length; ++i)
				{
					string[] parsedData = lineData[i].Split('	');//탭으로 파싱
					
					if (parsedData[0].Equals(string.Empty)) 
					{ 
						continue;
					}
					
					int j = 0;
					StageModeHoleInfo info = new StageModeHoleInfo();
					info.stageIndex = int.Parse(parsedData[j++]);
					info.stageType = (StageModeType)(int.Parse(parsedData[j++]));
					// Only the value 1 gives true.
					info.needFriendRecommend = (int.Parse(parsedData[j++]) == 1);
					info.rewardGiftBoxIndex = int.Parse(parsedData[j++]);

					// When a stage index repeats, the first row is kept.
					if(m_infoDic.ContainsKey(info.stageIndex)) { continue; }

					m_infoDic.Add(info.stageIndex, info);
				}

			}
			catch(Exception)
			{
				// On failure the dictionary keeps the rows parsed before the bad line,
				// IsInitialized reports false, and no error text is kept.
				return false;
			}

			m_bInitialized = true;
			return true;
		}

		public static bool IsInitialized()
		{
			return m_bInitialized;
		}

		public static StageModeHoleInfo GetInfo(int index)
		{
			StageModeHoleInfo ret = null;
			if(m_infoDic.TryGetValue(index, out ret)) 
			{ 
				return ret; 
			}	
			
			return null;
		}
	}
}
