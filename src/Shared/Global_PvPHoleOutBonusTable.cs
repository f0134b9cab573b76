/*
 * Loads PvP hole-out bonus rows from one tab-separated file into a dictionary keyed by shot value,
 * and looks them up by the difference between shots taken and par. OnReload parses into a fresh
 * staging dictionary. ApplyTable makes that dictionary the live one that GetBonusByShotValue
 * reads, and it runs only when every row parses. A failed load or parse leaves the previous live
 * table in place. SetContext must be called before OnReload, which reads the file through that
 * context.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class Global_PvpHoleOutBonusTable : ThreadSafeSingleton<Global_PvpHoleOutBonusTable>, IScriptTable
    {
        protected bool initialized = false;

        /// <summary>
        /// Live table read by GetBonusByShotValue. It is static, so every instance shares it. Keys
        /// can be negative, since they are shot-minus-par values.
        /// </summary>
        private static Dictionary<int, Global_PvpHoleOutBonus> m_bonusDic = new Dictionary<int, Global_PvpHoleOutBonus>();
        private static Dictionary<int, Global_PvpHoleOutBonus> m_bonusDicMock = new Dictionary<int, Global_PvpHoleOutBonus>();

        // 계약된 IScriptTable 인터페이스 구현.
        #region IScriptTable Interface

        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = new string[] { "Global_PvpHoleOutBonus.txt" };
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
            lock (m_bonusDic)
            {
                // Points the live field at the staging dictionary. OnReload allocates a new
                // staging dictionary before parsing, so the dictionary readers hold is never
                // refilled in place.
                m_bonusDic = m_bonusDicMock;
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            m_bonusDicMock = new Dictionary<int, Global_PvpHoleOutBonus>();

            string[] rawData = null;
            // 로드
            if (false == this.GetContext().LoadFile(this.sourceName, out rawData))
            {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(this.LastError);
                return false;
            }

            // 파싱
            int lineIndex = 1;
            try
            {
                string[] lineDivision = { "\r\n", "\n" };
                string[] lineData = rawData[0].Split(lineDivision, StringSplitOptions.RemoveEmptyEntries);
                // Starting at 1 skips the first non-empty line. Only rows whose first column is
                // DATAROW are read.
                for (lineIndex = 1; lineIndex < lineData.Length; lineIndex++)
                {
                    string[] data = lineData[lineIndex].Split('\t');
                    if (false == data[0].Equals("DATAROW")) continue;

                    int index = 1;
                    Global_PvpHoleOutBonus info = new Global_PvpHoleOutBonus();
                    info.shot_value = int.Parse(data[index++]);
                    info.item_index = int.Parse(data[index++]);
                    info.item_qty = int.Parse(data[index++]);
                    // A repeated shot value makes Add throw, and the catch below turns that into a
                    // failed reload naming this line.
                    m_bonusDicMock.Add(info.shot_value, info);
                }
            }
            catch (Exception e)
            {
                this.LastError = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
                return false;
            }

            this.initialized = true;

            this.ApplyTable();
            return this.initialized;
        }

        #endregion IScriptTable Interface

        /// <summary>
        /// 타수에 따른 보상 구간 정보 가져오기
        /// </summary> 
        public Global_PvpHoleOutBonus GetBonusByShotValue(int par, int shot_count)
        {
            // Par 4 with 3 shots gives -1, and par 5 with 7 shots gives 2. Null comes back when no
            // row has that value.
            int shot_value = shot_count - par;
            Global_PvpHoleOutBonus bonusInfo = null;
            if (m_bonusDic.TryGetValue(shot_value, out bonusInfo))
            {
                return bonusInfo;
            }

            return null;
        }
    }
}
