/*
 * Loads club set reward groups from one tab-separated sheet into a static dictionary keyed by
 * seq_reward_id. Initialize parses the sheet and sets m_bInitialized only on success; Get returns
 * null before initialization or for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
	public class ClubsetRewardGroupTable
	{
		private static bool m_bInitialized = false;

		private static Dictionary<int, ClubRewardGroupBase> m_dicGroupReward = null;

		public static bool Initialize(string tableRawData)
		{
			m_bInitialized = false;

			if (!Initialize_ClubsetRewardBase(tableRawData))
			{
				return false;
			}

			m_bInitialized = true;
			return m_bInitialized;
		}
		
		private static bool Initialize_ClubsetRewardBase(string tableRawData)
		{
			// A new dictionary is assigned before parsing, so a failure leaves the rows read so
			// far in place.
			m_dicGroupReward = new Dictionary<int, ClubRewardGroupBase>();
			
			string[] delimiterChar = { "\r\n", "\n" };
			var line = tableRawData.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);
			
			try
			{
				// Skips the first non-empty line, then reads only DATAROW rows; a repeated id
				// keeps its first row.
				for (int lineIndex = 1; lineIndex < line.Length; lineIndex++)
				{
					string[] s = line[lineIndex].Split('\t');
					if (!s[0].Equals("DATAROW"))
						continue;
					
					int i = 1;
					ClubRewardGroupBase item = new ClubRewardGroupBase();
					
					item.seq_reward_id = int.Parse(s[i++]);
					item.give_type_cd = byte.Parse(s[i++]);
					item.repeat_count = byte.Parse(s[i++]);
					// Probability uses the invariant culture, so the sheet's decimal separator
					// must be a dot.
					item.probablity = float.Parse(s[i++], CultureInfo.InvariantCulture);
					item.item_group_id = byte.Parse(s[i++]);
					item.discription = s[i++];

					if (!m_dicGroupReward.ContainsKey(item.seq_reward_id))
					{
						m_dicGroupReward.Add(item.seq_reward_id, item);
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			
			return true;
		}

		public static ClubRewardGroupBase Get(int index)
		{
            ClubRewardGroupBase item = null;

            if (m_dicGroupReward == null)
            {
                return null;
            }

            if (m_dicGroupReward.TryGetValue(index, out item))
			{
				return item;
			}

			return null;
		}
	}
}
