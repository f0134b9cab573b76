/*
 * Loads skill levels from one tab-separated file and groups them by skill index. Each key maps to
 * a list with one entry per row that has that index, in file order. OnReload clears the shared
 * staging dictionary and parses each DATAROW line into it. Only when all rows parse does
 * ApplyTable make staging live and give staging a fresh dictionary. GetInfo and GetAllInfos read
 * the live dictionary, and a failed load or parse keeps the previous one. SetContext must be
 * called before OnReload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    /// <summary>
    /// One row of the skill file, one per skill level. The constructor resets the same defaults the
    /// field initializers set.
    /// </summary>
    public class Global_SkillInfo
    {
        public int skill_index = 0;
        public int skill_lv = 0;
        public int option_cd = 0;//잭도 enum(Data\Global_SkillEnum.txt참조)
        public float option_value = 0f;
        public int need_cost = 0;
        public int enchant_success_rate = 0;
        public int condition = 0;
        public string skill_name = string.Empty;
        public string skill_effect = string.Empty;
        public string skill_icon = string.Empty;

        public Global_SkillInfo()
        {
            skill_index = 0;
            skill_lv = 0;
            option_cd = 0;
            option_value = 0;
            need_cost = 0;
            enchant_success_rate = 0;
            condition = 0;
            skill_name = string.Empty;
            skill_effect = string.Empty;
            skill_icon = string.Empty;
        }
    }

    public class Global_SkillTable : ThreadSafeSingleton<Global_SkillTable>, IScriptTable
    {
        protected bool initialized = false;

        /// <summary>
        /// Live map from skill index to its level rows. It is static and shared by every instance.
        /// </summary>
        private static Dictionary<int, List<Global_SkillInfo>> m_infoDic = new Dictionary<int, List<Global_SkillInfo>>();
        private static Dictionary<int, List<Global_SkillInfo>> m_infoDicMock = new Dictionary<int, List<Global_SkillInfo>>();

        #region IScriptTable Interface

        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = new string[] { "Global_Skill.txt" };
        public string[] SourceName { get { return sourceName; } }

        public bool IsInitialized()
        {
            return this.initialized;
        }

        public IScriptContext GetContext()
        {
            return this.scriptContext;
        }

        public void SetContext(IScriptContext context)
        {
            this.scriptContext = context;
        }

        public void ApplyTable()
        {
            lock (m_infoDic)
            {
                m_infoDic = m_infoDicMock;
                // A fresh staging dictionary keeps the next reload's Clear from emptying the lists
                // that are now live.
                m_infoDicMock = new Dictionary<int, List<Global_SkillInfo>>();
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            // Drops anything left over from a reload that failed partway.
            m_infoDicMock.Clear();

            string[] rawData = null;
            // 로드
            if (false == this.GetContext().LoadFile(this.sourceName, out rawData))
            {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(this.LastError);
                return false;
            }

            // 파싱
            int lineIndex = 0;
            try
            {
                string[] lineDivision = { "\r\n", "\n" };
                string[] lineData = rawData[0].Split(lineDivision, StringSplitOptions.RemoveEmptyEntries);
                // Starting at 0 checks every line; only DATAROW lines are read.
                for (lineIndex = 0; lineIndex < lineData.Length; lineIndex++)
                {
                    string[] data = lineData[lineIndex].Split('\t');
                    if (false == data[0].Equals("DATAROW")) continue;

                    int index = 1;
                    Global_SkillInfo value = new Global_SkillInfo();
                    value.skill_index = int.Parse(data[index++]);
                    value.skill_lv = int.Parse(data[index++]);
                    value.option_cd = int.Parse(data[index++]);
                    // The invariant culture makes the decimal separator a period whatever the
                    // process locale, so 0.5 parses the same on every machine.
                    value.option_value = float.Parse(data[index++], CultureInfo.InvariantCulture);
                    value.need_cost = int.Parse(data[index++]);
                    value.enchant_success_rate = int.Parse(data[index++]);
                    value.condition = int.Parse(data[index++]);
                    value.skill_name = data[index++];
                    value.skill_effect = data[index++];
                    value.skill_icon = data[index++];

                    // Rows are not deduplicated, so two rows with the same skill index and level
                    // both land in the list. List position follows file order, not skill_lv.
                    if (false == m_infoDicMock.ContainsKey(value.skill_index)) m_infoDicMock.Add(value.skill_index, new List<Global_SkillInfo>());
                    m_infoDicMock[value.skill_index].Add(value);
                }
            }
            catch (Exception e)
            {
                this.LastError = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
                return false;
            }

            this.initialized = true;

            this.ApplyTable();
            return this.initialized;
        }

        #endregion IScriptTable Interface

        /// <summary>
        /// Returns the live list itself, not a copy, or null when the skill index is absent.
        /// </summary>
        public static List<Global_SkillInfo> GetInfo(int index)
        {
            List<Global_SkillInfo> value = null;
            if (m_infoDic.TryGetValue(index, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Returns the live dictionary object. A caller that keeps it still sees the old data after
        /// a later reload replaces the field.
        /// </summary>
        public static Dictionary<int, List<Global_SkillInfo>> GetAllInfos()
        {
            return m_infoDic;
        }
    }
}
