/*
 * Loads a tab-separated table that maps each item index to a list of grade codes paired with
 * rates. OnReload fetches the file through the script context and parses only rows tagged DATAROW
 * into a static staging dictionary. Rows sharing an item index append to the same entry. Only
 * after a full parse does ApplyTable make the staged dictionary live. The static lookups read only
 * the live dictionary, so a failed reload leaves the previous data in place.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class Global_ClothesPackItemGradeInfo
    {
        public int item_index;
        /// <summary>
        /// grade_cd and get_rate are parallel: position k in one belongs with position k in the
        /// other, in file row order.
        /// </summary>
        public List<int> grade_cd;
        public List<int> get_rate;

        public Global_ClothesPackItemGradeInfo()
        {
            item_index = 0;
            grade_cd = new List<int>();
            get_rate = new List<int>();
        }
    }

    public class Global_ClothesPackItemGradeTable : ThreadSafeSingleton<Global_ClothesPackItemGradeTable>, IScriptTable
    {
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_ClothesPackItemGrade.txt" };

        /// <summary>
        /// The live dictionary is static and therefore shared by every instance. m_ItemInfoDicMock
        /// is the staging copy that OnReload fills.
        /// </summary>
        private static Dictionary<int, Global_ClothesPackItemGradeInfo> m_ItemInfoDic = new Dictionary<int, Global_ClothesPackItemGradeInfo>();
        private static Dictionary<int, Global_ClothesPackItemGradeInfo> m_ItemInfoDicMock = new Dictionary<int, Global_ClothesPackItemGradeInfo>();

        #region override interface
        public string LastError { get; set; }

        public string ClassName
        {
            get { return this.GetType().ToString(); }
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
        #endregion

        public void ApplyTable()
        {
            // Replaces the live reference as a whole and starts a fresh staging dictionary, so
            // lookups never read a dictionary that is still being filled.
            lock (m_ItemInfoDic)
            {
                m_ItemInfoDic = m_ItemInfoDicMock;
                m_ItemInfoDicMock = new Dictionary<int, Global_ClothesPackItemGradeInfo>();
            }
        }

        public bool OnReload()
        {
            initialized = false;

            m_ItemInfoDicMock.Clear();

            string[] tableRawDatas;
            if (GetContext().LoadFile(sourceName, out tableRawDatas) == false)
            {
                LastError = String.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            string[] splitter = new string[] { "\r\n", "\n" };


            int i = 0;

            try
            {
                // Only the first loaded source is parsed. Empty lines are dropped, so i counts
                // non-empty lines.
                string[] token = tableRawDatas[0].Split(splitter, StringSplitOptions.RemoveEmptyEntries);



                for (i = 0; i < token.Length; ++i)
                {
                    string[] words = token[i].Split('\t');

                    if (words[0].Equals("DATAROW") == false)
                        continue;

                    int pos = 1;
                    Global_ClothesPackItemGradeInfo info = new Global_ClothesPackItemGradeInfo();

                    info.item_index = int.Parse(words[pos++]);

                    int tempGradeCd = int.Parse(words[pos++]);
                    int tempGetRate = int.Parse(words[pos++]);

                    // The first row for an index creates the entry. That row and every later row
                    // with the same index add one grade/rate pair to it.
                    if (!m_ItemInfoDicMock.ContainsKey(info.item_index))
                    {
                        m_ItemInfoDicMock.Add(info.item_index, info);
                    }

                    m_ItemInfoDicMock[info.item_index].grade_cd.Add(tempGradeCd);
                    m_ItemInfoDicMock[info.item_index].get_rate.Add(tempGetRate);
                }
            }
            catch (Exception e)
            {
                // The reported line number is i + 1 among non-empty lines. The live table is
                // untouched and initialized stays false; unlike a load failure, this path does not
                // write to the log.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            initialized = true;
            ApplyTable();

            return true;
        }

        public static Global_ClothesPackItemGradeInfo GetItemInfo(int index)
        {
            Global_ClothesPackItemGradeInfo gacha = null;

            if (m_ItemInfoDic.TryGetValue(index, out gacha))
            {
                return gacha;
            }

            return null;
        }

        /// <summary>
        /// Returns the live dictionary itself. A later reload swaps in a new dictionary and leaves
        /// this one unchanged, so a held reference keeps the old data.
        /// </summary>
        public static Dictionary<int, Global_ClothesPackItemGradeInfo> GetAllItemInfo()
        {
            return m_ItemInfoDic;
        }
    }
}
