/*
 * Loads entrance fees and battle rewards from two text files into static dictionaries keyed by
 * BattleFeeKey and BattleRewardKey. OnReload fetches both files through the script context and
 * fills fresh staging maps, first with Initialize_BattleFeeInfo and then with
 * InitializeBattleReward. Only after both succeed does it call ApplyTable to swap the staging maps
 * into the live ones. GetFeeValue and GetRewardValue read the live maps and return the default
 * struct for a missing key. Parse failures set LastError and leave the live maps unchanged.
 */
using System.Collections.Generic;

namespace Shared
{
    class Global_BattleFeeRewardTable : ThreadSafeSingleton<Global_BattleFeeRewardTable>, IScriptTable
    {
        protected bool initialized;
        protected IScriptContext scriptContext;

        public string LastError { get; set; }
        public string ClassName { get { return GetType().ToString(); } }

        /// <summary>
        /// This order fixes which loaded text is which: lines[0] holds fees and lines[1] holds
        /// rewards.
        /// </summary>
        private readonly string[] sourceName = { "Global_BattleEntranceFee.txt", "Global_BattleReward.txt" };
        public string[] SourceName { get { return this.sourceName; } }

        public bool IsInitialized() { return this.initialized; }
        public IScriptContext GetContext() { return this.scriptContext; }
        public void SetContext(IScriptContext context) { this.scriptContext = context; }

        private static Dictionary<BattleFeeKey, BattleFeeValue> m_feeDic = new Dictionary<BattleFeeKey, BattleFeeValue>();
        private static Dictionary<BattleFeeKey, BattleFeeValue> m_feeDicMock = new Dictionary<BattleFeeKey, BattleFeeValue>();
        
        private static Dictionary<BattleRewardKey, BattleRewardValue> m_rewardDic = new Dictionary<BattleRewardKey, BattleRewardValue>();
        private static Dictionary<BattleRewardKey, BattleRewardValue> m_rewardDicMock = new Dictionary<BattleRewardKey, BattleRewardValue>();

        public void ApplyTable()
        {
            // The two swaps use separate locks, so a reader between them can see new fees with old
            // rewards.
            lock (m_feeDic)
            {
                m_feeDic = m_feeDicMock;
            }
            lock(m_rewardDic)
            {
                m_rewardDic = m_rewardDicMock;
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            m_feeDicMock = new Dictionary<BattleFeeKey, BattleFeeValue>();
            m_rewardDicMock = new Dictionary<BattleRewardKey, BattleRewardValue>();

            string[] lines;
            if (!GetContext().LoadFile(sourceName, out lines))
            {
                LastError = string.Format("{0} - {1}", ClassName, "GetContext().LoadFile() Failed");
                GetContext().WriteLog(LastError);
                return false;
            }

            string errMsg = string.Empty;
            // A fee failure returns before rewards are parsed, and the partly filled staging maps
            // are never applied.
            if (!Initialize_BattleFeeInfo(lines[0], ref errMsg))
            {
                LastError = errMsg;
                return false;
            }

            if (!InitializeBattleReward(lines[1], ref errMsg))
            {
                LastError = errMsg;
                return false;
            }

            this.initialized = true;
            ApplyTable();
            
            return true;
        }

        public bool Initialize_BattleFeeInfo(string tableRawData, ref string errorMsg)
        {
            string[] sep = { "\r\n", "\n" };
            string[] rows = tableRawData.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
            // i is declared outside the try so the catch can report the 1-based index of the
            // failing non-blank row.
            int i = 0;
            try
            {
                for (i = 0; i < rows.Length; ++i)
                {
                    char[] sep2 = { '\t' };
                    string[] cols = rows[i].Split(sep2);

                    if (!cols[0].Equals("DATAROW"))
                        continue;

                    int j = 1;
                    BattleFeeKey key = new BattleFeeKey();
                    BattleFeeValue val = new BattleFeeValue();
                    // Columns 1 to 4 are mode, hole, gold fee and tee-peg fee; the cast accepts
                    // any integer, whether or not it is a named member.
                    key.mode = (BattleGameType)(int.Parse(cols[j++]));
                    key.hole = int.Parse(cols[j++]);
                    val.goldFee = int.Parse(cols[j++]);
                    val.teePegFee = int.Parse(cols[j++]);
                    
                    // For a duplicate key the first row wins and later ones are silently skipped;
                    // Valid is not checked while loading.
                    if(!m_feeDicMock.ContainsKey(key))
                    {
                        m_feeDicMock.Add(key, val);
                    }
                }
            }
            catch(System.Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            return true;
        }

        public bool InitializeBattleReward(string tableRawData, ref string errorMsg)
        {
            string[] sep = { "\r\n", "\n" };
            string[] rows = tableRawData.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            try
            {
                for (i = 0; i < rows.Length; ++i)
                {
                    char[] sep2 = { '\t' };
                    string[] cols = rows[i].Split(sep2);

                    if (!cols[0].Equals("DATAROW"))
                        continue;

                    int j = 1;
                    BattleRewardKey key = new BattleRewardKey();
                    BattleRewardValue val = new BattleRewardValue();
                    key.mode = (BattleGameType)int.Parse(cols[j++]);
                    key.hole = int.Parse(cols[j++]);
                    // Reward columns are mode, hole, rank and prize; a SOCIAL row keeps whatever
                    // hole and rank the file gives, and lookups must match them exactly.
                    key.rank = int.Parse(cols[j++]);
                    val.prizeMoney = int.Parse(cols[j++]);

                    if (!m_rewardDicMock.ContainsKey(key))
                    {
                        m_rewardDicMock.Add(key, val);
                    }
                }
            }
            catch(System.Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This instance method reads the static live map; the initial new value is overwritten by
        /// TryGetValue in either case.
        /// </summary>
        public BattleFeeValue GetFeeValue(BattleFeeKey key)
        {
            BattleFeeValue ret = new BattleFeeValue();
            if (m_feeDic.TryGetValue(key, out ret))
            {
                return ret;
            }

            // The default is (0, 0), whose Valid is false, so callers can tell a missing fee
            // apart.
            return default(BattleFeeValue);
        }

        public BattleRewardValue GetRewardValue(BattleRewardKey key)
        {
            BattleRewardValue ret = new BattleRewardValue();
            if(m_rewardDic.TryGetValue(key, out ret))
            {
                return ret;
            }

            // The default prize is 0, which Valid accepts, so a missing reward looks the same as a
            // zero prize.
            return default(BattleRewardValue);
        }
    }

}
