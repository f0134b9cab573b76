/*
 * Builds a static lookup of equipment item definitions keyed by item index from two tab-separated
 * files: the second file lists which character indexes may equip each item, and the first supplies
 * the item columns. OnReload reads the character file first into a temporary map, then parses item
 * rows into a staging dictionary and attaches each item's character list. ApplyTable then
 * publishes the staging dictionary and gives the next reload a fresh one. A parse error in either
 * file stops the reload with LastError set and keeps the previously published items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// Equipment fields layered on BaseItemInfo; equipable_character_indexs is replaced by the list
    /// built during OnReload.
    /// </summary>
    public class BaseEquipItemInfo : BaseItemInfo
    {
        public List<int> equipable_character_indexs = new List<int>();
        public string option_description;
        public eEquipItemGrade item_grade;
        public eEquipType equip_type;
        public byte exp_gauge_enhance;
        public byte gold_enhance;
        public int lotto_info_index;
        
        /// <summary>
        /// A character can equip the item only if its index appears in the list taken from the
        /// character file.
        /// </summary>
        public bool IsEquipableFor(int character_idx)
        {
            return equipable_character_indexs.Contains(character_idx);
        }
    }
    public class EquipItemTable : ThreadSafeSingleton<EquipItemTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        /// <summary>
        /// Order matters: contents[0] is read as item rows and contents[1] as character rows.
        /// </summary>
        private readonly string[] sourceName = { "EquipItem.txt", "CharacterEquipItem.txt" };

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
        /// <summary>
        /// After the swap the staging field holds a new empty dictionary, so the Clear at the start
        /// of the next OnReload never touches the published one.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_itemInfoDic)
            {
                m_itemInfoDic = m_itemInfoDicMock;
                m_itemInfoDicMock = new Dictionary<int, BaseEquipItemInfo>();
            }
        }
        public bool OnReload()
        {
            m_itemInfoDicMock.Clear();

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            var newlineSeparator = new string[2] { "\r\n", "\n" };
            string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);
            string[] lines_character_equip = contents[1].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);

            // Maps item index to every character index listed for it; e.g. rows (DATAROW, 7, 1)
            // and (DATAROW, 7, 3) give item 7 the list [1, 3].
            Dictionary<int, List<int>> equipable_character_indexs_table = new Dictionary<int, List<int>>();

            int line_index = 0;
            try
            {
                for (line_index = 0; line_index < lines_character_equip.Length; line_index++)
                {
                    string[] token = lines_character_equip[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    int item_index = int.Parse(token[index++]);
                    int character_index = int.Parse(token[index++]);
                    if (!equipable_character_indexs_table.ContainsKey(item_index))
                    {
                        equipable_character_indexs_table.Add(item_index, new List<int>());
                    }
                    equipable_character_indexs_table[item_index].Add(character_index);
                }
            }
            catch (Exception e)
            {
                // Line numbers here refer to the character file; in the item loop below they refer
                // to the item file.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }
            try
            {
                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    BaseEquipItemInfo info = new BaseEquipItemInfo();
                    info.index = int.Parse(token[index++]);
                    // An item row is parsed and stored only when the character file names at least
                    // one character for that index; otherwise the row is skipped and its remaining
                    // columns are never checked. The info receives the same list instance held by
                    // the temporary map.
                    if (equipable_character_indexs_table.TryGetValue(info.index, out info.equipable_character_indexs))
                    {
                        info.name = token[index++];
                        info.img = token[index++];
                        info.model_name = token[index++];
                        info.description = token[index++];
                        info.option_description = token[index++];
                        info.item_grade = (eEquipItemGrade)(int.Parse(token[index++]));
                        info.equip_type = (eEquipType)(int.Parse(token[index++]));
                        // The four stat bonuses and the two enhance values are bytes, so each of
                        // those columns must be 0 to 255 or the reload fails.
                        info.power_bonus = byte.Parse(token[index++]);
                        info.mental_bonus = byte.Parse(token[index++]);
                        info.sense_bonus = byte.Parse(token[index++]);
                        info.lucky_bonus = byte.Parse(token[index++]);
                        info.gold_enhance = byte.Parse(token[index++]);
                        info.exp_gauge_enhance = byte.Parse(token[index++]);
                        info.lotto_info_index = int.Parse(token[index++]);
                        // Duplicate item indexes keep the first row.
                        if (m_itemInfoDicMock.ContainsKey(info.index)) continue;
                        m_itemInfoDicMock.Add(info.index, info);
                    }
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        static Dictionary<int, BaseEquipItemInfo> m_itemInfoDic = new Dictionary<int, BaseEquipItemInfo>();
        static Dictionary<int, BaseEquipItemInfo> m_itemInfoDicMock = new Dictionary<int, BaseEquipItemInfo>();

        public static BaseEquipItemInfo GetInfo(int index)
        {
            BaseEquipItemInfo info = null;
            if (m_itemInfoDic.TryGetValue(index, out info))
            {
                return info;
            }
            return null;
        }

        public static Dictionary<int, BaseEquipItemInfo> GetAllInfos()
        {
            return m_itemInfoDic;
        }

        /// <summary>
        /// Picks a position below the item count and walks the dictionary's enumeration to it with
        /// ElementAtOrDefault, so the cost grows with the table size.
        /// </summary>
        public static BaseEquipItemInfo GetRandomInfo()
        {
            ThreadSafeRandom rand = new ThreadSafeRandom();
            int index = rand.Next(m_itemInfoDic.Count);
            return m_itemInfoDic.ElementAtOrDefault(index).Value;
        }

    }
}
