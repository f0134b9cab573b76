/*
 * Loads loading-screen tips from a tab-separated table and serves them either by list position or
 * by their index column. OnReload parses rows into m_TipListMock. Only on success does ApplyTable
 * copy that list into m_TipList, which the static getters read, so a failed load leaves the
 * previous tips live.
 */
using System;using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// One tip row, holding its index column and display text. isShow is false only when the row's
    /// third column is exactly "0".
    /// </summary>
    public class CTip
    {
        public int index;
        public string TipText;
        public bool isShow;
    }
    
    public class LoadingTipTable : ThreadSafeSingleton<LoadingTipTable>, IScriptTable
    {
        protected bool initialized;

        protected IScriptContext scriptContext;

        private readonly string[] sourceName = new string[] { "LoadingTip.txt" };
        private static List<CTip> m_TipList = new List<CTip>();
        private static List<CTip> m_TipListMock = new List<CTip>();

        #region IScriptTable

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
            lock (m_TipList)
            {
                // Copying the staging list keeps the live list intact when the next OnReload
                // clears m_TipListMock.
                m_TipList = new List<CTip>(m_TipListMock);
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            m_TipListMock.Clear();


            string[] arrString;
            if (!this.GetContext().LoadFile(this.sourceName, out arrString))
            {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(this.LastError);
                return false;
            }

            string[] stringSeparators = new string[] { "\r\n", "\n" };
            string[] lines = arrString[0].Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            // Parsing starts at the third non-blank line, so the first two non-blank lines are
            // treated as headers.
            int i = 2;
            try
            {
                for (i = 2; i < lines.Length; i++)
                {
                    string[] values = lines[i].Split('\t');
                    // Rows with an empty first column are skipped. Every other row needs at least
                    // three columns and a numeric first column, or parsing throws and the reload
                    // fails.
                    if (values[0].Equals(string.Empty))
                        continue;

                    int c = 0;
                    CTip sTip = new CTip();

                    sTip.index = int.Parse(values[c++]);
                    sTip.TipText = values[c++];
                    sTip.isShow = values[c++] == "0" ? false : true;

                    m_TipListMock.Add(sTip);
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            this.initialized = true;
            this.ApplyTable();
            return true;
        }

        #endregion

        /// <summary>
        /// Looks up a tip by its position in load order, not by the index column. Positions outside
        /// 0..Count-1 return null.
        /// </summary>
        public static CTip GetTip(int index)
        {
            if (index < 0 || index >= m_TipList.Count)
                return null;

            return m_TipList[index];
        }

        /// <summary>
        /// Searches by the index column and returns the first tip whose index matches, or null when
        /// none does.
        /// </summary>
        public static CTip FindTip(int index)
        {
            return m_TipList.Find(x => x.index == index);
        }

        /// <summary>
        /// Counts loaded rows, which matches the highest index column only when the indexes are
        /// contiguous from 0.
        /// </summary>
        public static int GetTipMaxCount()
        {
            return m_TipList.Count;
        }
    }
}
