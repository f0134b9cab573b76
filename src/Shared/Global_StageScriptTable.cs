/*
 * Loads stage dialogue lines from one tab-separated file and groups them by step index. Each step
 * holds its lines keyed by sequence number. OnReload loads the file into a fresh staging
 * dictionary. Initialize parses the rows into it through AddScriptList and
 * GlobalStageStepScript.AddScript. ApplyTable swaps staging in as the live table once parsing
 * succeeds. GetScriptList reads only the live table, so after a failed reload the previous scripts
 * are still served.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// One line of stage script. seq, character and imgType are bytes, so a value above 255 fails
    /// parsing and with it the reload.
    /// </summary>
    public class GlobalStageUnitScript
    {
        public int stepIndex = 0;
        public byte seq = 0;
        public string localStrSeq;
        public byte character = 0;
        public byte imgType = 0;
        public string str;

        public GlobalStageUnitScript()
        {
        }
    }

    public class GlobalStageStepScript
    {
        public int stepIndex = 0;

        /// <summary>
        /// Lines of one step keyed by seq. Because seq is a byte, a step holds at most 256 lines.
        /// </summary>
        public Dictionary<byte, GlobalStageUnitScript> script = new Dictionary<byte, GlobalStageUnitScript>();

        public GlobalStageStepScript()
        {
        }

        public void AddScript(GlobalStageUnitScript value)
        {
            // A repeated seq within a step keeps the first line and drops later ones without an
            // error.
            if (false == script.ContainsKey(value.seq)) script.Add(value.seq, value);
        }
    }

    public class Global_StageScriptTable : ThreadSafeSingleton<Global_StageScriptTable>, IScriptTable
    {
        protected bool initialized = false;

        private static Dictionary<int, GlobalStageStepScript> m_scriptDic = new Dictionary<int, GlobalStageStepScript>();
        private static Dictionary<int, GlobalStageStepScript> m_scriptDicMock = new Dictionary<int, GlobalStageStepScript>();
        #region IScriptTable Interface

        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = new string[] { "Global_StageScript.txt" };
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
            lock (m_scriptDic)
            {
                // OnReload allocates a new staging dictionary before each parse, so the dictionary
                // published here is never refilled in place.
                m_scriptDic = m_scriptDicMock;
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            m_scriptDicMock = new Dictionary<int, GlobalStageStepScript>();

            string[] rawData = null;
            // 로드
            if (false == this.GetContext().LoadFile(this.sourceName, out rawData))
            {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(this.LastError);
                return false;
            }

            string errorMsg = string.Empty;
            if (false == Initialize(rawData[0], ref errorMsg))
            {
                this.LastError = errorMsg;
                return false;
            }

            this.initialized = true;

            this.ApplyTable();
            return true;
        }

        private static bool Initialize(string tableRawData, ref string errorMsg)
        {
            int lineIndex = 1;
            try
            {
                string[] lineDivision = { "\r\n", "\n" };
                string[] lineData = tableRawData.Split(lineDivision, StringSplitOptions.RemoveEmptyEntries);
                // Starting at 1 skips the first non-empty line as a header.
                for (lineIndex = 1; lineIndex < lineData.Length; lineIndex++)
                {
                    string[] data = lineData[lineIndex].Split('\t');
                    if (false == data[0].Equals("DATAROW")) continue;

                    GlobalStageUnitScript value = new GlobalStageUnitScript();
                    int index = 1;
                    value.stepIndex = int.Parse(data[index++]);
                    value.seq = byte.Parse(data[index++]);
                    value.localStrSeq = data[index++];
                    value.character = byte.Parse(data[index++]);
                    value.imgType = byte.Parse(data[index++]);
                    value.str = data[index++];

                    GlobalStageStepScript scriptList;
                    // TryGetValue leaves scriptList null for a step not yet seen. The new step is
                    // registered in staging before its first line is added.
                    m_scriptDicMock.TryGetValue(value.stepIndex, out scriptList);
                    if (null == scriptList)
                    {
                        scriptList = new GlobalStageStepScript();
                        scriptList.stepIndex = value.stepIndex;
                        AddScriptList(scriptList);
                    }                    
                    scriptList.AddScript(value);
                }
            }
            catch (Exception e)
            {
                // The line number is 1-based among non-empty lines.
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (lineIndex + 1));
                return false;
            }

            return true;
        }

        #endregion IScriptTable Interface

        /// <summary>
        /// Returns null for an unknown step. Reads the live dictionary, never staging.
        /// </summary>
        public static GlobalStageStepScript GetScriptList(int stepIndex)
        {
            GlobalStageStepScript scriptList;
            m_scriptDic.TryGetValue(stepIndex, out scriptList);
            return scriptList;
        }

        /// <summary>
        /// Writes into the staging dictionary, and a step index already present is left as is.
        /// After a successful reload, staging and live are the same object, so a call made then
        /// changes what GetScriptList sees at once.
        /// </summary>
        public static void AddScriptList(GlobalStageStepScript scriptList)
        {
            if (false == m_scriptDicMock.ContainsKey(scriptList.stepIndex)) m_scriptDicMock.Add(scriptList.stepIndex, scriptList);
        }
    }
}
