/*
 * Loads the buff item table from one tab-separated file into a static dictionary keyed by index
 * and answers lookups from it. OnReload parses into the build dictionary. Only if every DATAROW
 * line parses does ApplyTable swap it in as the live table and give the build field a new empty
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    public class BuffItemInfo
    {
        /// <summary>
        /// Key of the table; when an index repeats, the first row is kept.
        /// </summary>
        public int  index;
        public string name;
        public string name_key;
        public byte optionCD;
        public float optionValue;
        public string imgName;
        public string desc_key;
        public bool isExposed; // 노출 여부
    }

    public class Global_BuffItemTable : ThreadSafeSingleton<Global_BuffItemTable>, IScriptTable
    {
        protected bool initialized = false;
        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }
        private readonly string[] sourceName = { "Global_BuffItem.txt" };
        protected IScriptContext scriptContext = null; 
        public string[] SourceName { get { return sourceName; } }

        static Dictionary<int, BuffItemInfo> m_buffItemInfoDic = new Dictionary<int, BuffItemInfo>();
        static Dictionary<int, BuffItemInfo> m_buffItemInfoDicMock = new Dictionary<int, BuffItemInfo>();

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
        
        /// <summary>
        /// Swapping the reference, rather than copying, gives readers either the old or the new
        /// table as a whole; the fresh build dictionary stops the next reload from writing into the
        /// live one.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_buffItemInfoDic)
            {
                m_buffItemInfoDic = m_buffItemInfoDicMock;
                m_buffItemInfoDicMock = new Dictionary<int, BuffItemInfo>();
            }
        }
        
        public bool OnReload()
        {
            initialized = false;
            // Clear drops rows left by an earlier reload that failed partway, because a failure
            // returns before ApplyTable.
            m_buffItemInfoDicMock.Clear();

            string[] rawData;
            if (GetContext().LoadFile(sourceName, out rawData) == false)
            {
                LastError = String.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            int row = 0;

            try
            {
                string[] stringSeparators = new string[] { "\r\n", "\n" };
                // Only rawData[0] is read, matching the single source name; blank lines are
                // removed, so row + 1 counts non-empty lines.
                string[] lines = rawData[0].Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

                for (row = 0; row < lines.Length; row++)
                {
                    string[] words = lines[row].Split('\t');
                    if (words[0].Equals("DATAROW") == false)
                        continue;
                    int col = 1;

                    BuffItemInfo info = new BuffItemInfo();
                    info.index = int.Parse(words[col++]);
                    info.name = words[col++];
                    info.name_key = words[col++];
                    // optionCD and the exposure flag parse as byte, so a value above 255 or below
                    // 0 throws and fails the whole load with this row's number.
                    info.optionCD = byte.Parse(words[col++]);
                    info.optionValue = float.Parse(words[col++], CultureInfo.InvariantCulture);
                    info.imgName = words[col++];
                    info.desc_key = words[col++];
                    // Any nonzero byte, for example 1 or 2, means exposed.
                    info.isExposed = (byte.Parse(words[col++]) == 0) ? false : true;

                    if (m_buffItemInfoDicMock.ContainsKey(info.index)) // 이미 있는 정보
                    {
                        continue;
                    }

                    m_buffItemInfoDicMock.Add(info.index, info);
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, row + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return initialized; 
        }

        public static BuffItemInfo GetBuffItemInfo(int index)
        {
            BuffItemInfo info = null;

            if (m_buffItemInfoDic.TryGetValue(index, out info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Returns the live dictionary object; after the next successful reload, lookups no longer
        /// use it.
        /// </summary>
        public static Dictionary<int, BuffItemInfo> GetWholeBuffItemInfo()
        { 
            return m_buffItemInfoDic;
        }
    }
}
