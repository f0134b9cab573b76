/*
 * Loads a tab-separated table that gives each item index a clothes amount. OnReload fetches the
 * file through the script context and parses DATAROW rows into a static staging dictionary.
 * ApplyTable then swaps that dictionary in as the live one. GetItemInfo and GetAllItemInfo read
 * only the live dictionary, so if parsing throws, the previous table stays in use and OnReload
 * returns false with the error in LastError.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class Global_ClothesPackItemInfo
    {
        public int item_index;
        public int clothes_amount;

        public Global_ClothesPackItemInfo()
        {
            item_index = 0;
            clothes_amount = 0;
        }
    }

    public class Global_ClothesPackItemTable : ThreadSafeSingleton<Global_ClothesPackItemTable>, IScriptTable
    {
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_ClothesPackItem.txt" };

        /// <summary>
        /// Static, so every instance shares the same live and staging data.
        /// </summary>
        private static Dictionary<int, Global_ClothesPackItemInfo> m_ItemInfoDic = new Dictionary<int, Global_ClothesPackItemInfo>();
        private static Dictionary<int, Global_ClothesPackItemInfo> m_ItemInfoDicMock = new Dictionary<int, Global_ClothesPackItemInfo>();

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
            lock (m_ItemInfoDic)
            {
                // Swaps references instead of copying entries; the old live dictionary is left as
                // it was for anyone still holding it.
                m_ItemInfoDic = m_ItemInfoDicMock;
                m_ItemInfoDicMock = new Dictionary<int, Global_ClothesPackItemInfo>();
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
                string[] token = tableRawDatas[0].Split(splitter, StringSplitOptions.RemoveEmptyEntries);



                for (i = 0; i < token.Length; ++i)
                {
                    string[] words = token[i].Split('\t');

                    if (words[0].Equals("DATAROW") == false)
                        continue;

                    int pos = 1;
                    Global_ClothesPackItemInfo info = new Global_ClothesPackItemInfo();

                    // Columns after the DATAROW tag are item index, then clothes amount. A missing
                    // column throws IndexOutOfRangeException and a non-numeric one throws
                    // FormatException, and either aborts the whole reload.
                    info.item_index = int.Parse(words[pos++]);
                    info.clothes_amount = int.Parse(words[pos++]);

                    // When an index repeats, the first row wins and later rows are silently
                    // ignored.
                    if (!m_ItemInfoDicMock.ContainsKey(info.item_index))
                    {
                        m_ItemInfoDicMock.Add(info.item_index, info);
                    }
                }
            }
            catch (Exception e)
            {
                // i + 1 is the position among non-empty lines, because blank lines were removed by
                // the split.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        /// <summary>
        /// Returns null for an index not present in the live table.
        /// </summary>
        public static Global_ClothesPackItemInfo GetItemInfo(int index)
        {
            Global_ClothesPackItemInfo gacha = null;

            if (m_ItemInfoDic.TryGetValue(index, out gacha))
            {
                return gacha;
            }

            return null;
        }

        public static Dictionary<int, Global_ClothesPackItemInfo> GetAllItemInfo()
        {
            return m_ItemInfoDic;
        }
    }
}
