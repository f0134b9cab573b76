/*
 * Loads the unlock script table, which maps each level to one script text, from a tab-separated
 * file obtained through the script context. OnReload parses DATAROW rows into a freshly created
 * staging dictionary, and ApplyTable publishes it as the live dictionary that GetInfo and
 * GetInfoAll read. Both dictionaries are static and shared by every instance, and the live one
 * changes only when a whole reload succeeds.
 */
using System;
using System.Collections.Generic;

namespace Shared {
    public class UnlockScriptInfo {
        public int level;
        public string script;

        /// <summary>
        /// Defaults that stay in place until a parsed row fills both fields.
        /// </summary>
        public UnlockScriptInfo() {
            this.level      = 0;
            this.script     = string.Empty;
        }
    }

    public class Global_UnlockScriptTable 
        : ThreadSafeSingleton<Global_UnlockScriptTable>, IScriptTable
    {
        protected bool initialized;
        protected IScriptContext scriptContext;
        private readonly string[] sourceName =
        {
            "Global_UnlockScript.txt"
        };

        static Dictionary<int, UnlockScriptInfo> m_infoDic = new Dictionary<int, UnlockScriptInfo>();
        static Dictionary<int, UnlockScriptInfo> m_infoDicMock = new Dictionary<int, UnlockScriptInfo>();

        public string LastError { get; set; }

        public string ClassName {
            get { return this.GetType().ToString(); }
        }

        public string[] SourceName {
            get { return this.sourceName; }
        }

#region IScriptTable Function
        public bool IsInitialized() {
            return this.initialized;
        }

        public IScriptContext GetContext() {
            return this.scriptContext;
        }

        public void SetContext(IScriptContext context) {
            this.scriptContext = context;
        }

        public void ApplyTable() {
            lock (m_infoDicMock) {
                // Hands over the staging dictionary by reference without copying. This works
                // because OnReload creates a new staging dictionary instead of clearing the old
                // one.
                m_infoDic = m_infoDicMock;
            }
        }

        public bool OnReload() {
            this.initialized = false;
            // Uses a new dictionary rather than Clear, so the dictionary published by the last
            // ApplyTable is left untouched while this reload runs.
            m_infoDicMock = new Dictionary<int, UnlockScriptInfo>();

            string[] refDataArray = null;
            if (!GetContext().LoadFile(this.sourceName, out refDataArray)) {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                GetContext().WriteLog(this.LastError);
                return false;
            }

            int readLine = 0;

            try {
                string[] newline         = new string[] { "\r\n", "\n" };
                string[] tableRows       = refDataArray[0].Split(newline, StringSplitOptions.RemoveEmptyEntries);

                // Starts at index 0, so the first non-empty row is also checked for the DATAROW
                // marker.
                for (readLine = 0; readLine < tableRows.Length; ++readLine)
                {
                    string[]	tableColumns	= tableRows[readLine].Split('\t');

                    // DATAROW
                    if (false == tableColumns[0].Equals("DATAROW"))
                        continue;

                    int		i = 1;				// tableColumns index

                    UnlockScriptInfo info                          = new UnlockScriptInfo();
                    // A row needs the columns DATAROW, level and script; a non-integer level or a
                    // missing column throws and fails the reload.
                    info.level                                                  = Int32.Parse(tableColumns[i++]);
                    info.script                                                 = tableColumns[i++];

                    // When a level appears twice, the first row wins and later ones are skipped
                    // without error.
                    if (m_infoDicMock.ContainsKey(info.level))
                        continue;
                    m_infoDicMock.Add(info.level, info);
                }
            } catch (System.Exception e) {
                // The row number is 1-based among the non-empty rows; this failure is stored in
                // LastError but not logged.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, readLine + 1);
                return false;
            }

            initialized = true;
            this.ApplyTable();
            return this.initialized;
        }

        public static UnlockScriptInfo GetInfo(int key) {
            UnlockScriptInfo result = null;
            // Returns null for a level that is not in the table.
            if (m_infoDic.TryGetValue(key, out result))
            {
                return result;
            }
            return null;
        }

        public static Dictionary<int, UnlockScriptInfo> GetInfoAll() {
            // Returns the live dictionary object. A later reload replaces it instead of changing
            // it, so a reference held from before keeps the older table.
            return m_infoDic;
        }

        #endregion
    }
}
