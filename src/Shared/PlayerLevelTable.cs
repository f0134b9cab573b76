/*
 * Loads per-level experience requirements and stat bonuses for levels 1 to 50 and answers level
 * and cumulative-stat queries. OnReload allocates fresh staging arrays and parses DATAROW lines
 * into required experience and per-level bonuses. It then builds running totals, so each level's
 * entry holds the sum of bonuses from level 1 up to that level. Only after that does ApplyTable
 * point the live arrays at the staging ones, so a failed load keeps the previous arrays. The
 * static getters read only the live arrays.
 */
using System;

namespace Shared
{
    public class PlayerLevelTable : ThreadSafeSingleton<PlayerLevelTable>, IScriptTable
    {
        protected bool initialized;

        protected IScriptContext scriptContext;

        private readonly string[] sourceName = new string[] { "PlayerLevel.txt" };

        #region 저장소
        private static readonly int MAX_LEVEL = 50;
        /// <summary>
        /// Each array has MAX_LEVEL + 1 slots so that a level number is its own index. Slot 0 is
        /// never filled from the file and stays 0.
        /// </summary>
        private static int[] m_NeedExp = new int[MAX_LEVEL + 1];                                        // 레벨별 요구 경험치
        private static byte[,] m_BonusStat = new byte[MAX_LEVEL + 1,(int)eAbility.MAX];                 // 레벨별 획득 능력치
        /// <summary>
        /// Row L holds, for each ability, the sum of rows 1 through L of m_BonusStat.
        /// </summary>
        private static byte[,] m_BonusStatSum = new byte[MAX_LEVEL + 1,(int)eAbility.MAX];              // 레벨별 획득한 누적 능력치

        private static int[] m_NeedExpMock = new int[MAX_LEVEL + 1];
        private static byte[,] m_BonusStatMock = new byte[MAX_LEVEL + 1, (int)eAbility.MAX];
        private static byte[,] m_BonusStatSumMock = new byte[MAX_LEVEL + 1, (int)eAbility.MAX];
        #endregion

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
            // References are swapped rather than copied. This works because OnReload allocates new
            // staging arrays before filling them.
            lock (m_NeedExp)
            {
                m_NeedExp = m_NeedExpMock;
            }
            lock (m_BonusStat)
            {
                m_BonusStat = m_BonusStatMock;
            }
            lock (m_BonusStatSum)
            {
                m_BonusStatSum = m_BonusStatSumMock;
            }
        }

        /// <summary>
        /// 데이터 최대 레벨값
        /// </summary>
        public static int MaxLevel
        {
            get
            {
                return MAX_LEVEL;
            }
        }

        /// <summary>
        /// 데이터를 읽어들여 메타데이터에 저장한다
        /// </summary>
        public bool OnReload()
        {
            this.initialized = false;

            // New arrays are allocated rather than cleared, so arrays already published by
            // ApplyTable are not changed during parsing.
            m_NeedExpMock = new int[MAX_LEVEL + 1];
            m_BonusStatMock = new byte[MAX_LEVEL + 1, (int)eAbility.MAX];
            m_BonusStatSumMock = new byte[MAX_LEVEL + 1, (int)eAbility.MAX];

            // 파일 로드
            string[] srcData;
            if (!this.GetContext().LoadFile(this.sourceName, out srcData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(LastError);
                return false;
            }

            // 행단위 분리
            string[] stringSeparators = new string[] { "\r\n", "\n" };
            string[] lines = srcData[0].Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            // 유효성 체크
            int i = 2;
            // Parsing starts at the third non-blank line. The i + 1 in the error message is that
            // one-based position among non-blank lines.
            try
            {
                // 요구 경험치/획득 능력치
                // 1행 : 컬럼 설명
                // 2행 : 빈 행
                // 3행 : 기본값 행
                for (i = 2; i < lines.Length; i++)
                {
                    string[] values = lines[i].Split('\t');
                    // Only DATAROW rows are read. A level missing from the file keeps 0 experience
                    // and 0 bonuses, and a repeated level overwrites the earlier row.
                    if (!values[0].Equals("DATAROW"))
                        continue;

                    int c = 1;
                    int level = int.Parse(values[c++]);
                    // Levels outside 1..MAX_LEVEL are skipped without an error.
                    if (level < 1 || level > MAX_LEVEL)
                        continue;

                    // 요구 경험치
                    m_NeedExpMock[level] = int.Parse(values[c++]);

                    // 레벨별 획득 능력치
                    m_BonusStatMock[level, (int)eAbility.POWER] = byte.Parse(values[c++]);
                    // Columns must follow the order level, exp, Power, Mental, Impact,
                    // Control. Each stat must parse as a byte, 0..255.
                    m_BonusStatMock[level, (int)eAbility.MENTAL] = byte.Parse(values[c++]);
                    m_BonusStatMock[level, (int)eAbility.IMPACT] = byte.Parse(values[c++]);
                    m_BonusStatMock[level, (int)eAbility.CONTROL] = byte.Parse(values[c++]);
                }
            }
            catch(Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            // 이후 레벨의 누적 획득 능력치 저장
            for (i = 1; i <= MAX_LEVEL; i++)
            {
                // Builds a running sum per ability. For example, POWER bonuses of 2, 3 and 1 at
                // levels 1 to 3 give totals of 2, 5 and 6. The sum is cast to byte, so totals must
                // stay within 0..255 to be stored as computed.
                m_BonusStatSumMock[i, (int)eAbility.POWER] = (byte)(m_BonusStatSumMock[i - 1, (int)eAbility.POWER] + m_BonusStatMock[i, (int)eAbility.POWER]);
                m_BonusStatSumMock[i, (int)eAbility.MENTAL] = (byte)(m_BonusStatSumMock[i - 1, (int)eAbility.MENTAL] + m_BonusStatMock[i, (int)eAbility.MENTAL]);
                m_BonusStatSumMock[i, (int)eAbility.IMPACT] = (byte)(m_BonusStatSumMock[i - 1, (int)eAbility.IMPACT] + m_BonusStatMock[i, (int)eAbility.IMPACT]);
                m_BonusStatSumMock[i, (int)eAbility.CONTROL] = (byte)(m_BonusStatSumMock[i - 1, (int)eAbility.CONTROL] + m_BonusStatMock[i, (int)eAbility.CONTROL]);
            }

            this.initialized = true;
            this.ApplyTable();
            return true;
        }
        #endregion

        public static int GetNeedExp_ByLevel(int level)
        {
            // Levels outside 1..MAX_LEVEL return 0 instead of indexing the array.
            if (level < 1 || level > MAX_LEVEL)
                return 0;

            return m_NeedExp[level];
        }

        /// <summary>
        /// Returns the level just below the first level whose requirement exceeds current_exp. For
        /// example, with level 2 needing 100 and level 3 needing 300, an input of 150 gives 2 and
        /// 50 gives 1. The scan relies on requirements rising with level. Experience at or above
        /// every requirement gives MAX_LEVEL.
        /// </summary>
        public static int CalcLevel(int current_exp)
        {
            for(int level = 2; level <= MAX_LEVEL; level++)
            {
                if (m_NeedExp[level] > current_exp)
                    return level - 1;
            }

            return MAX_LEVEL;
        }


        /// <summary>
        /// Returns the cumulative bonus through the given level, not the bonus gained at that level
        /// alone.
        /// </summary>
        public static byte GetTotalStat_ByLevel(int level, eAbility abil_type)
        {
            if (level < 1 || level > MAX_LEVEL)
                return 0;

            return m_BonusStatSum[level, (int)abil_type];
        }
    }
}
