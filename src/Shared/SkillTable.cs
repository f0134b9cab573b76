/*
 * Loads skill definitions from the tab-separated skill sheet and answers lookups by index, at
 * random, or per character. OnReload fetches the file through the script context, and
 * InitializeSkill parses its DATAROW lines into the static staging dictionary and index list.
 * ApplyTable then makes them live and hands fresh staging objects back for the next reload.
 * IsAvailableSituation stands apart and decides from a fixed index list whether a skill is
 * allowed, given the green flag and the landing type.
 */
using System;
using System.Collections.Generic;

using Shared;
using System.Globalization;

namespace Shared
{
	public class BaseSkillInfo
	{
		public int index;
		public string name;
		public string img;
		public string desc;
		public eEnchantBonusType ability_type;
		public float ability_value;
		public byte usage_type_cd;
		public byte needSkillPoint;

		/// <summary>
		/// Indexed by CADDIE_SKILL_TYPE values, with one byte per type as read from the sheet.
		/// </summary>
		public byte[] usable = new byte[5];

		/// <summary>
		/// The parser here does not fill this list, so IsAbleFor is false for a parsed skill unless
		/// other code adds character indexes.
		/// </summary>
		public List<int> able_character_indexs = new List<int>();

		public BaseSkillInfo() {}
		
		public bool IsAbleFor (int character_idx)
		{
			return this.able_character_indexs.Contains(character_idx);
		}
	}
}

namespace Shared
{
	public class SkillTable : ThreadSafeSingleton<SkillTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		
		public string LastError { get; set; }
		
		public string ClassName { get { return this.GetType().ToString(); } }
		
		readonly string[] sourceName = { "Skill.txt" };
		public string[] SourceName { get { return this.sourceName; } }

		private static Dictionary<int /* index */, BaseSkillInfo> m_skillInfoDic = new Dictionary<int, BaseSkillInfo>();
		private static List<int> m_skillIndexList = new List<int>();
		
		private static Dictionary<int /* index */, BaseSkillInfo> m_skillInfoDicMock = new Dictionary<int, BaseSkillInfo>();
		private static List<int> m_skillIndexListMock = new List<int>();

		/// <summary>
		/// Skill indexes not listed always return false. Example: 501 with is_in_green false and
		/// BUNKER gives true, 501 on the green gives false, and 503 is true only on the green.
		/// </summary>
		public static bool IsAvailableSituation(int skill_index, bool is_in_green, eShotLandType shot_land_type)
		{
            bool isAvailable = false;
            switch (skill_index)
            {
                case 501:
                case 512:
                    if (!is_in_green &&
                        (shot_land_type == eShotLandType.BUNKER ||
                        shot_land_type == eShotLandType.ROUGH))
                        isAvailable = true;
                    break;
                case 502:
                case 504:
                case 505:
                case 506:
                case 507:
                case 508:
                case 509:
                case 510:
                case 511:
                case 513:
                    if (!is_in_green)
                        isAvailable = true;
                    break;
                case 503:
                    if (is_in_green)
                        isAvailable = true;
                    break;
            }
            return isAvailable;
		}
		
		public bool IsInitialized() { return this.initialized; }
		
		public IScriptContext GetContext() { return this.scriptContext; }
		
		public void SetContext(IScriptContext context) { this.scriptContext = context; }
		
		public void ApplyTable()
		{
			// Swapping in new staging objects right after publishing keeps the next reload from
			// writing into the dictionary and list that readers now use.
			lock (m_skillInfoDic)
			{
				m_skillInfoDic = m_skillInfoDicMock;
				m_skillInfoDicMock = new Dictionary<int, BaseSkillInfo>();
			}
			lock (m_skillIndexList)
			{
				m_skillIndexList = m_skillIndexListMock;
				m_skillIndexListMock = new List<int>();
			}
		}
		
		public bool OnReload()
		{
			this.initialized = false;
			// Clears what an earlier failed reload left behind; after a successful reload,
			// ApplyTable has already supplied empty objects.
			m_skillInfoDicMock.Clear();
			m_skillIndexListMock.Clear();

			string[] rawData;
			if (!this.GetContext().LoadFile(sourceName, out rawData))
			{
				this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
				this.GetContext().WriteLog(this.LastError);
				return false;
			}

			string errorMsg = string.Empty;
			// Only the first returned file is parsed. On failure the live tables keep their
			// previous contents because ApplyTable is not reached.
			if (!InitializeSkill (rawData[0], ref errorMsg))
			{
				this.LastError = errorMsg;
				return false;
			}

			this.initialized = true;
			ApplyTable();
			return true;
		}
		
		/// <summary>
		/// Writes only into the static staging fields, so the parsed rows stay invisible to readers
		/// until ApplyTable runs.
		/// </summary>
		public static bool InitializeSkill(string tableRawData, ref string errorMsg)
		{
			string[] delimiter = { "\r\n", "\n" };
			string[] lineData = tableRawData.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for (i = 0; i < lineData.Length; ++i)
				{
					string[] parsedData = lineData[i].Split('	');//탭으로 파싱
					if (!parsedData[0].Equals("DATAROW")) { continue; }
					int j = 1;
					BaseSkillInfo info = new BaseSkillInfo();
					// The index is parsed as Int16, so any value outside -32768 to 32767 fails the
					// whole parse.
					info.index = System.Int16.Parse(parsedData[j++]);
					info.name = parsedData[j++];
					info.img = parsedData[j++];
					info.desc = parsedData[j++];
					j++;	// 활동쿨타임
					// Enum.Parse accepts either a member name or its numeric value, and it is
					// case-sensitive.
					info.ability_type = (eEnchantBonusType)Enum.Parse(typeof(eEnchantBonusType), parsedData[j++]);
					// The invariant culture makes "1.5" parse the same way whatever the server's
					// locale.
					info.ability_value = float.Parse(parsedData[j++], CultureInfo.InvariantCulture);
					info.usage_type_cd = System.Byte.Parse(parsedData[j++]);
					info.usable[(int)(CADDIE_SKILL_TYPE.DRIVE)] = System.Byte.Parse(parsedData[j++]);
					info.usable[(int)(CADDIE_SKILL_TYPE.APROACH)] = System.Byte.Parse(parsedData[j++]);
					info.usable[(int)(CADDIE_SKILL_TYPE.PUTTING)] = System.Byte.Parse(parsedData[j++]);
					info.usable[(int)(CADDIE_SKILL_TYPE.OBSTACLE)] = System.Byte.Parse(parsedData[j++]);
					info.usable[(int)(CADDIE_SKILL_TYPE.ARROBAT)] = System.Byte.Parse(parsedData[j++]);
					info.needSkillPoint = System.Byte.Parse(parsedData[j++]);

					// When an index repeats, the first row is kept.
					if(m_skillInfoDicMock.ContainsKey(info.index)) { continue; }

					m_skillInfoDicMock.Add(info.index, info);
				}

				// The index list mirrors the staging dictionary's keys in the dictionary's
				// enumeration order.
				foreach(var kvp in m_skillInfoDicMock)
				{
					m_skillIndexListMock.Add(kvp.Key);
				}
			}
			catch(Exception ex)
			{
				// Reports the 1-based position among non-empty lines, which differs from the
				// file's line number when blank lines exist.
				errorMsg = string.Format("{0} ({1}번째 줄)", ex.Message, i+1);
				return false;
			}
			
			return true;
		}

		public static BaseSkillInfo GetInfo(int index)
		{
			BaseSkillInfo ret = null;
			if(m_skillInfoDic.TryGetValue(index, out ret)) 
			{ 
				return ret; 
			}
			return null;
		}

		public static Dictionary<int, BaseSkillInfo> GetAllInfos()
		{
			return m_skillInfoDic;
		}

        public static BaseSkillInfo GetRandomInfo()
        {
            // Copying the field to a local keeps the scan on one dictionary even if ApplyTable
            // swaps the field meanwhile. On an empty table Next(0) is 0, the loop never runs, and
            // null comes back.
            Dictionary<int, BaseSkillInfo> dic = m_skillInfoDic;
            int rand = new ThreadSafeRandom().Next(dic.Count);

            System.Int32 index = 0;
            foreach (KeyValuePair<int, BaseSkillInfo> entry in dic)
            {
                if (index == rand)
                {
                    return entry.Value;
                }
                index++;
            }
            return null;
        }
		
		public static List<BaseSkillInfo> GetList_CharacterSkill(int character_index)
		{
			List<BaseSkillInfo> list = new List<BaseSkillInfo>();
			
			// ApplyTable swaps the list and the dictionary separately, so these locals may come
			// from different loads; the TryGetValue check skips indexes the dictionary lacks.
			List<int> indexList = m_skillIndexList;
			Dictionary<int, BaseSkillInfo> dic = m_skillInfoDic;
			for(int i = 0; i < indexList.Count; ++i)
			{
				int index = indexList[i];
				BaseSkillInfo info;
				if(!dic.TryGetValue(index, out info)) { continue; }
				if(info.IsAbleFor(character_index))
				{
					list.Add(info);
				}
			}
			
			return list;
		}
	}
}
