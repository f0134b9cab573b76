/*
 * Reads item sell prices from one tab-separated file into a dictionary keyed by item index, which
 * the static GetSellItemInfo serves. OnReload clears and refills a shared staging dictionary. On
 * success ApplyTable publishes it as the live table and gives staging a new empty dictionary. A
 * failed load or parse keeps the previous live table. SetContext must be called before OnReload.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// One sell-price row, with both fields starting at 0.
    /// </summary>
    public class SellItemInfo
    {
        public int itemIndex;
        public int sellGold;

        public SellItemInfo()
        {
            itemIndex = 0;
            sellGold = 0;
        }
    }

    public class Global_SellItemTable : ThreadSafeSingleton<Global_SellItemTable>, IScriptTable
    {
        protected bool initialized = false;

        private static Dictionary<int, SellItemInfo> m_sellItemInfoDic = new Dictionary<int, SellItemInfo>();
        private static Dictionary<int, SellItemInfo> m_sellItemInfoDicMock = new Dictionary<int, SellItemInfo>();

        #region IScriptTable Interface

        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = new string[] { "Global_SellItem.txt" };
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
            lock (m_sellItemInfoDic)
            {
                m_sellItemInfoDic = m_sellItemInfoDicMock;
                // Staging gets a new dictionary after the swap, so the Clear in the next reload
                // cannot empty the table that is now live.
                m_sellItemInfoDicMock = new Dictionary<int, SellItemInfo>();
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            // Clear drops rows left behind by an earlier reload that failed partway.
            m_sellItemInfoDicMock.Clear();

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
                // Starting at 0 means no line is skipped by position; the DATAROW test alone
                // decides which lines are rows.
                for (lineIndex = 0; lineIndex < lineData.Length; lineIndex++)
                {
                    string[] data = lineData[lineIndex].Split('\t');
                    if (false == data[0].Equals("DATAROW")) continue;

                    int index = 1;
                    SellItemInfo info = new SellItemInfo();
                    info.itemIndex = int.Parse(data[index++]);
                    info.sellGold = int.Parse(data[index++]);

                    // A repeated item index keeps the first row and ignores later ones instead of
                    // failing the reload.
                    if (m_sellItemInfoDicMock.ContainsKey(info.itemIndex)) continue;
                    m_sellItemInfoDicMock.Add(info.itemIndex, info);
                }
            }
            catch (Exception e)
            {
                // The line number is 1-based among non-empty lines, since the split removed blank
                // lines.
                this.LastError = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
                return false;
            }

            this.initialized = true;

            this.ApplyTable();

            return this.initialized;
        }

        #endregion IScriptTable Interface

        /// <summary>
        /// Static, and reads only the live dictionary. Returns null for an index that no row
        /// supplied.
        /// </summary>
        public static SellItemInfo GetSellItemInfo(int index)
        {
            SellItemInfo value = null;
            if (m_sellItemInfoDic.TryGetValue(index, out value))
            {
                return value;
            }
            return null;
        }
    }
}
