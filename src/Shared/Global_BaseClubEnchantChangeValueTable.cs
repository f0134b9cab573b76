/*
 * Loads per-item enchant change entries from a tab-separated file and groups them into a static
 * dictionary from item index to a list of entries in file order. OnReload builds the grouping in a
 * staging dictionary, and once every line parses, ApplyTable publishes it and starts a new staging
 * dictionary. A parse error keeps the published grouping and sets LastError. GetInfo returns a
 * whole group, GetEnchantInfo narrows a group to one enchant option, and GetAllInfos exposes the
 * published dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    public class Global_BaseClubEnchantChangeValueInfo
    {
        public int item_index;
        public int enchant_option_cd;
        public int change_option_cd;
        public float change_value;

        public Global_BaseClubEnchantChangeValueInfo()
        {
            item_index = 0;
            enchant_option_cd = 0;
            change_option_cd = 0;
            change_value = 0f;
        }

        /// <summary>
        /// Copies all four fields; since they are value types, the copy shares nothing with the
        /// source.
        /// </summary>
        public Global_BaseClubEnchantChangeValueInfo(Global_BaseClubEnchantChangeValueInfo info)
        {
            item_index = info.item_index;
            enchant_option_cd = info.enchant_option_cd;
            change_option_cd = info.change_option_cd;
            change_value = info.change_value;
        }
    }
    public class Global_BaseClubEnchantChangeValueTable : ThreadSafeSingleton<Global_BaseClubEnchantChangeValueTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_BaseClubEnchantChangeValue.txt" };

        public string LastError { get; set; }
        public string ClassName
        {
            get { return GetType().ToString(); }
        }
        public string[] SourceName
        {
            get
            {
                return sourceName;
            }
        }
        public bool IsInitialized() {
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
            lock (m_infoDic)
            {
                m_infoDic = m_infoDicMock;
                m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>>();
            }
        }
        public bool OnReload()
        {
            initialized = false;
            m_infoDicMock.Clear();

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            int line_index = 0;
            try
            {
                var newlineSeparator = new string[2] { "\r\n", "\n" };
                string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);

                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    // Row layout after DATAROW: item index, enchant option code, change option
                    // code, and change value read with invariant culture, so "0.5" means one half
                    // on any locale.
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    Global_BaseClubEnchantChangeValueInfo info = new Global_BaseClubEnchantChangeValueInfo();
                    info.item_index = int.Parse(token[index++]);
                    info.enchant_option_cd = int.Parse(token[index++]); 
                    info.change_option_cd = int.Parse(token[index++]);
                    info.change_value = float.Parse(token[index++], CultureInfo.InvariantCulture);

                    // Duplicates are not dropped: every row is appended to its item's list, so
                    // several rows may share one item index and enchant option.
                    if (!m_infoDicMock.ContainsKey(info.item_index))
                    { 
                        m_infoDicMock.Add(info.item_index, new List<Global_BaseClubEnchantChangeValueInfo>());
                    }

                    m_infoDicMock[info.item_index].Add(info);
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            // Always true here once the parse loop completes.
            return initialized;
        }

        /// <summary>
        /// Returns the list held by the published dictionary, or null for an unknown index.
        /// </summary>
        public static List<Global_BaseClubEnchantChangeValueInfo> GetInfo(int index)
        {
            List<Global_BaseClubEnchantChangeValueInfo> infos = null;
            if (m_infoDic.TryGetValue(index, out infos))
            {
                return infos;
            }
            return null;
        }

        /// <summary>
        /// Filters the item's group by enchant option in file order and returns a new list, empty
        /// when the item or option is unknown. E.g. if item 100 has rows with enchant codes 1, 2,
        /// 1, asking for code 1 returns the first and third entries.
        /// </summary>
        public static List<Global_BaseClubEnchantChangeValueInfo> GetEnchantInfo(int baseClubIndex, eEnchantBonusType enchantOpt)
        {
            List<Global_BaseClubEnchantChangeValueInfo> infos = new List<Global_BaseClubEnchantChangeValueInfo>();
            List<Global_BaseClubEnchantChangeValueInfo> baseClubinfos = GetInfo(baseClubIndex);

            if(baseClubinfos != null)
            {
                for(int i = 0; i < baseClubinfos.Count; i++)
                {
                    Global_BaseClubEnchantChangeValueInfo info = baseClubinfos[i];

                    // The enum is compared through its integer value, so the file's enchant option
                    // column must use the same numbering as eEnchantBonusType.
                    if(info.enchant_option_cd == (int)enchantOpt)
                    {
                        infos.Add(info);
                    }
                }
            }
            return infos;
        }
        public static Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>> GetAllInfos()
        {
            return m_infoDic;
        }

        static Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>> m_infoDic = new Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>>();
        static Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>> m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>>();
    }
}
