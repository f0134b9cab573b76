/*
 * Loads per-hole reward amounts from a tab-separated table and looks them up by reward type, par
 * and hole result. OnReload parses DATAROW lines into a staging dictionary keyed by type * 1000 +
 * par. On success, ApplyTable points the live dictionary at that staging dictionary. The next
 * OnReload allocates a new staging dictionary, so a later reload does not disturb the live one.
 * GetReward and GetRewardCheck build the same key to read the live dictionary.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class HoleRewardTable : ThreadSafeSingleton<HoleRewardTable>, IScriptTable
    {
        protected bool initialized;

        protected IScriptContext scriptContext;

        private readonly string[] sourceName = new string[] {"HoleReward.txt",};
        /// <summary>
        /// Each value holds eleven reward amounts indexed by eHoleResultType. For example, type 2
        /// with par 4 gives key 2004. Keys stay unique only while par is below 1000.
        /// </summary>
        private static Dictionary<int, int[]> m_rewardDic = new Dictionary<int, int[]>();            // key(데이터영역 + Par수로 구성) value(각 Eagle, Birdie, Par, Bogey, SixPoint 결과에 대한 루비량)
        private static Dictionary<int, int[]> m_rewardDicMock = new Dictionary<int, int[]>();        // '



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
            lock (m_rewardDic)
            {
                // The staging dictionary is handed over by reference. No copy is needed because
                // OnReload starts from a new dictionary each time.
                m_rewardDic = m_rewardDicMock;
            }
        }

		/// <summary>
		/// 데이터를 읽어들여 메타데이터에 저장한다
		/// </summary>
		public bool OnReload()
        {
            this.initialized = false;
            m_rewardDicMock = new Dictionary<int, int[]>();

            string[] srcData;
            if (!this.GetContext().LoadFile(this.sourceName, out srcData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(LastError);
                return false;
            }

            string[] stringSeparators = new string[] { "\r\n", "\n" };
            string[] lines = srcData[0].Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            // i starts at 1, so the first non-blank line is treated as a header and never parsed.
            int i = 1;
            try
            {
                for (i = 1; i < lines.Length; i++)
                {
                    string[] values = lines[i].Split('\t');
                    // Rows whose first column is not DATAROW are ignored, so other rows can sit
                    // anywhere below the header.
                    if (!values[0].Equals("DATAROW"))
                        continue;

					const int extendLength = 11;
                    int column = 1;
                    int[] extendValues = new int[extendLength];

                    eHoleRewardType type = (eHoleRewardType)int.Parse(values[column++]);                // 타입 구분(일반, 프로, 인피니티)
                    int par = int.Parse(values[column++]);                                              // 해당 홀 수
                    // Exactly eleven reward columns follow type and par, and an empty cell stores
                    // 0. A row with fewer columns throws while indexing values, and the catch
                    // turns that into LastError and a false result.
                    for (int j = 0; j <= extendLength - 1; j++)
                    {
                        if (values[column].Equals(string.Empty))
                        {
                            extendValues[j] = 0;
                            column++;
                            continue;
                        }

                        extendValues[j] = int.Parse(values[column++]);
                    }

                    // When the same type and par appear twice, the first row wins and later rows
                    // are skipped.
                    if (m_rewardDicMock.ContainsKey(((int)type * 1000) + par))
                    {
                        continue;
                    }

                    m_rewardDicMock.Add(((int)type * 1000) + par, extendValues);                        // 중복 key 값 넘어간다
                }
            }
            catch (Exception e)
            {
                // The reported number is i + 1, a one-based count among non-blank lines.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            this.initialized = true;
            this.ApplyTable();
            return true;
        }

        #endregion

        public static int GetReward(eHoleRewardType reward_type, int hole_par, eHoleResultType hole_result)
        {
            int[] reward = null;
            if (m_rewardDic.TryGetValue((int)reward_type * 1000 + hole_par, out reward) == false)           // 홀 타입(일반, 프로, 인프) + 홀 수
            {
                reward = null;
            }

            if (reward == null)
                return 0;

            // The integer value of hole_result selects one of the eleven columns, so it has to lie
            // in 0..10. A type and par with no row returns 0 before this point.
            return reward[(int)hole_result];                                                                // 홀 결과 타입
        }

        /// <summary>
        /// Reports only whether a reward row exists for the type and par. hole_result does not
        /// affect the answer.
        /// </summary>
        public static bool GetRewardCheck(eHoleRewardType reward_type, int hole_par, eHoleResultType hole_result)
        {
            int[] reward = null;
            if (m_rewardDic.TryGetValue((int)reward_type * 1000 + hole_par, out reward) == false)
            {
                reward = null;
            }

            if (reward == null)
                return false;

            return true;
        }
    }
}
