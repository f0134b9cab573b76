/*
 * Parses the stage reward group sheet, passed in as text, into a static dictionary keyed by group
 * index, with one reward entry per group. Initialize must run before GetInfo, because the
 * dictionary is null until then. The class sits in the global namespace.
 */
using System;
using System.Collections.Generic;

using Shared;

#region StageRewardGroup
public class StageRewardGroupTable
{
	private static bool m_bInitialized = false;

	private static Dictionary<int /* index */, BaseStageRewardGroupInfo> m_itemInfoDic = null;
	
	public static bool Initialize(string tableRawData)
	{
		m_bInitialized = false;

		m_itemInfoDic = new Dictionary<int, BaseStageRewardGroupInfo>();

		string[] delimiter = { "\r\n", "\n" };
		string[] lineData = tableRawData.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
		try
		{
			for (int i = 0; i < lineData.Length; ++i)
			{
				string[] parsedData = lineData[i].Split('	');//탭으로 파싱
				if (!parsedData[0].Equals("DATAROW")) { continue; }
				int j = 1;
				BaseStageRewardGroupInfo info = new BaseStageRewardGroupInfo();
				// group_index is parsed as Byte, so only groups 0 to 255 can exist, and GetInfo
				// with any other int returns null.
				info.group_index = System.Byte.Parse(parsedData[j++]);
				info.count = System.Byte.Parse(parsedData[j++]);
				// Convert.ToString returns a string argument unchanged. Enum.Parse takes a member
				// name or a number and is case-sensitive.
				info.reward_item_type = (eItemType)Enum.Parse(typeof(eItemType), System.Convert.ToString(parsedData[j++]));
				info.reward_item_index = System.Int32.Parse(parsedData[j++]);
				info.qty = System.Byte.Parse(parsedData[j++]);

				// Only the first row of each group is kept; later rows with the same group index
				// are dropped.
				if(m_itemInfoDic.ContainsKey(info.group_index)) { continue; }

				m_itemInfoDic.Add(info.group_index, info);
			}

		}
		catch(System.Exception)
		{
			// On failure the dictionary keeps the rows parsed before the bad line, and
			// IsInitialized reports false.
			return false;
		}

		m_bInitialized = true;
		return true;
	}

	public static bool IsInitialized()
	{
		return m_bInitialized;
	}

	public static BaseStageRewardGroupInfo GetInfo(int index)
	{
		BaseStageRewardGroupInfo ret = null;
		if(m_itemInfoDic.TryGetValue(index, out ret)) 
		{ 
			return ret; 
		}	

		return null;
	}
}
#endregion
