/*
 * Loads ball item definitions from a tab-separated file into a static dictionary keyed by item
 * index and answers lookups by index. OnReload parses each DATAROW line into a staging dictionary,
 * and when all lines parse, ApplyTable publishes it and leaves a new empty dictionary for the next
 * reload. A parse error leaves the published items in place and sets LastError.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    public class Global_BallItemInfo
    {
        public int item_index;
        public byte ball_option_cd;
        public float ball_option_value;
        public int max_durability;
        public string item_img;
        public string item_model;

        /// <summary>
        /// Every field is overwritten by OnReload, so these defaults only matter for instances
        /// built elsewhere.
        /// </summary>
        public Global_BallItemInfo()
        {
            item_index = 0;
            ball_option_cd = 0;
            ball_option_value = 0;
            max_durability = 0;
            item_img = string.Empty;
            item_model = string.Empty;
        }
    }
    public class Global_BallItemTable : ThreadSafeSingleton<Global_BallItemTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_BallItem.txt" };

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
        /// Because the staging field is replaced here, the Clear at the start of OnReload works on
        /// a dictionary no reader holds.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_itemInfoDic)
            {
                m_itemInfoDic = m_itemInfoDicMock;
                m_itemInfoDicMock = new Dictionary<int, Global_BallItemInfo>();
            }
        }
        public bool OnReload()
        {
            initialized = false;
            m_itemInfoDicMock.Clear();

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
                    // Row layout after DATAROW: item index, option code as a byte, option value
                    // read with invariant culture, max durability, image, model.
                    string[] token = lines[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    Global_BallItemInfo info = new Global_BallItemInfo();
                    info.item_index = int.Parse(token[index++]);
                    info.ball_option_cd = byte.Parse(token[index++]);
                    info.ball_option_value =float.Parse(token[index++], CultureInfo.InvariantCulture);
                    info.max_durability = int.Parse(token[index++]);
                    info.item_img = token[index++];
                    info.item_model = token[index++];

                    // The first row for an item index wins; later duplicates are still parsed
                    // before being discarded, so a bad value in one can fail the reload.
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
            // initialized is true at this point, so a completed parse returns true.
            return initialized;
        }

        static Dictionary<int, Global_BallItemInfo> m_itemInfoDic = new Dictionary<int, Global_BallItemInfo>();
        static Dictionary<int, Global_BallItemInfo> m_itemInfoDicMock = new Dictionary<int, Global_BallItemInfo>();

        /// <summary>
        /// Null for an unknown index.
        /// </summary>
        public static Global_BallItemInfo GetItemInfo(int index){
            Global_BallItemInfo info = null;
            if(m_itemInfoDic.TryGetValue(index, out info)){
                return info;
            }
            return null;
        }

        /// <summary>
        /// Returns the published dictionary itself; a later reload replaces the reference rather
        /// than changing this instance.
        /// </summary>
        public static Dictionary<int, Global_BallItemInfo> GetAllInfos()
        {
            return m_itemInfoDic;
        }
    }

}
