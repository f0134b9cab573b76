/*
 * Loads base club rows from one tab-separated file into a dictionary keyed by item index. OnReload
 * fills a staging dictionary through Global_BaseClubItemInfo.Parse and swaps it live with
 * ApplyTable only when every row parsed. The static getters read the live dictionary, and the
 * inventory uses them to attach static data to owned clubs.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// Loads Global_BaseClubItem.txt keyed by item index; the first row for an index wins.
    /// </summary>
    public class Global_BaseClubItemTable : ThreadSafeSingleton<Global_BaseClubItemTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_BaseClubItem.txt" };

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
            lock (m_itemInfoDic)
            {
                m_itemInfoDic = m_itemInfoDicMock;
            }
        }
        public bool OnReload()
        {
            initialized = false;
            // A new staging dictionary is made on every reload: after a swap both fields point at
            // the same one, so filling it again would change the live table.
            m_itemInfoDicMock = new Dictionary<int, Global_BaseClubItemInfo>();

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
                // Blank lines are removed first, so line_index + 1 in an error counts non-empty
                // lines only.
                string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);

                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    // Parse starts at column 1, the first column after the DATAROW marker.
                    Global_BaseClubItemInfo info = Global_BaseClubItemInfo.Parse(token, 1);

                    // Without this check Dictionary.Add would throw on a repeated index and fail
                    // the whole reload.
                    if (m_itemInfoDicMock.ContainsKey(info.item_index)) continue;
                    m_itemInfoDicMock.Add(info.item_index, info);
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return initialized;
        }

        static Dictionary<int, Global_BaseClubItemInfo> m_itemInfoDic = new Dictionary<int, Global_BaseClubItemInfo>();
        static Dictionary<int, Global_BaseClubItemInfo> m_itemInfoDicMock = new Dictionary<int, Global_BaseClubItemInfo>();

        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public static Global_BaseClubItemInfo GetGlobalBaseClubItemInfo(int index)
        {
            Global_BaseClubItemInfo info = null;
            if (m_itemInfoDic.TryGetValue(index, out info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Returns the live dictionary itself, not a copy; a later reload swaps in a new one, so a
        /// held reference keeps the old data.
        /// </summary>
        public static Dictionary<int, Global_BaseClubItemInfo> GetAllInfos()
        {
            return m_itemInfoDic;
        }
    }
}
