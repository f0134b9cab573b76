/*
 * Builds the challenge mode table from three tab-separated files: challenges, their levels, and
 * each level's bettings. OnReload passes each file's text with its position to Initialize, which
 * parses DATAROW rows into staging dictionaries. Levels are attached to their challenge and also
 * stored by index so that bettings can find them. Only when all three files parse are both staging
 * dictionaries swapped live together, and the getters read those live ones. The order of
 * sourceName matters, because each file's parents must already exist.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 챌린지 모드 테이블: 챌린지(라이센스 단위 index), 레벨(스텝 index), 레벨별 베팅.
    /// A level belongs to the challenge whose index is its step index rounded to the licence digit.
    /// </summary>
    public class Global_ChallengeTable : ThreadSafeSingleton<Global_ChallengeTable>, IScriptTable
    {
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_Challenge.txt", "Global_ChallengeLevel.txt", "Global_ChallengeBetting.txt" };

        /// <summary>
        /// Live challenges by licence index; SortedDictionary keeps them in ascending key order for
        /// GetAllChallengeInfo.
        /// </summary>
        private SortedDictionary<int, ChallengeInfo> m_challengeDic = new SortedDictionary<int, ChallengeInfo>();
        private SortedDictionary<int, ChallengeInfo> m_challengeDicMock = new SortedDictionary<int, ChallengeInfo>();
        /// <summary>
        /// Live levels by their own index; these are the same level objects that sit in their
        /// challenge's levelInfos.
        /// </summary>
        private Dictionary<int, ChallengeLevelInfo> m_levelDic = new Dictionary<int, ChallengeLevelInfo>();
        private Dictionary<int, ChallengeLevelInfo> m_levelDicMock = new Dictionary<int, ChallengeLevelInfo>();

        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }
        public string[] SourceName { get { return this.sourceName; } }

        public bool IsInitialized() { return this.initialized; }
        public IScriptContext GetContext() { return this.scriptContext; }
        public void SetContext(IScriptContext context) { this.scriptContext = context; }

        public void ApplyTable()
        {
            lock (this.m_challengeDic)
            {
                this.m_challengeDic = this.m_challengeDicMock;
                // Both swaps sit in one lock block, so challenges and levels from the same reload
                // are published together.
                this.m_levelDic = this.m_levelDicMock;
            }
        }

        public bool OnReload()
        {
            this.initialized = false;
            // Fresh staging dictionaries are made on each reload, because after a swap they are
            // shared with the live ones.
            this.m_challengeDicMock = new SortedDictionary<int, ChallengeInfo>();
            this.m_levelDicMock = new Dictionary<int, ChallengeLevelInfo>();

            string[] rawData = null;
            if (!this.GetContext().LoadFile(this.sourceName, out rawData))
            {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(this.LastError);
                return false;
            }

            // 챌린지 -> 레벨 -> 베팅 순서 (레벨은 챌린지에, 베팅은 레벨에 붙는다)
            string errorMsg = string.Empty;
            // The file position picks the parser in Initialize (0 for challenges, 1 for levels,
            // anything else for bettings), so rawData must follow sourceName order.
            for (int file = 0; file < rawData.Length; ++file)
            {
                if (!Initialize(file, rawData[file], ref errorMsg))
                {
                    // The error names the file that failed; files after it are not read and
                    // nothing is published.
                    this.LastError = string.Format("{0} {1}", this.sourceName[file], errorMsg);
                    return false;
                }
            }

            this.initialized = true;
            this.ApplyTable();
            return true;
        }

        /// <summary>
        /// Row 0 is a header; only DATAROW rows are read. A level or betting whose parent is missing
        /// fails the reload.
        /// </summary>
        private bool Initialize(int file, string tableRawData, ref string errorMsg)
        {
            int readLine = 1;
            try
            {
                string[] rows = tableRawData.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // readLine starts at 1 to skip the header row. The reported line number, readLine
                // + 1, counts only non-empty rows because blank ones were split away.
                for (readLine = 1; readLine < rows.Length; ++readLine)
                {
                    string[] cols = rows[readLine].Split('\t');
                    if (!cols[0].Equals("DATAROW")) { continue; }

                    int i = 1;
                    if (file == 0)
                    {
                        // DATAROW index name mainImg rewardImg
                        ChallengeInfo info = new ChallengeInfo();
                        info.index = int.Parse(cols[i++]);
                        info.name = cols[i++];
                        info.mainImg = cols[i++];
                        info.rewardImg = cols[i++];
                        // A repeated challenge index keeps the first row, whereas a repeated level
                        // index throws in Add below and fails the reload.
                        if (!m_challengeDicMock.ContainsKey(info.index)) m_challengeDicMock.Add(info.index, info);
                    }
                    else if (file == 1)
                    {
                        // DATAROW index level name recommendSkills(쉼표 구분)
                        ChallengeLevelInfo level = new ChallengeLevelInfo();
                        level.index = int.Parse(cols[i++]);
                        level.level = byte.Parse(cols[i++]);
                        level.name = cols[i++];
                        // Commas, spaces and quotes are all separators, so a cell like "101, 102"
                        // yields 101 and 102, and an empty cell yields no skills.
                        string[] skills = cols[i++].Split(new string[] { ",", " ", "\"" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < skills.Length; ++j) level.recommendSkills.Add(int.Parse(skills[j]));

                        int licence = GlobalStageModeData.transfer_gameidx(level.index, GlobalStageModeData.StageGameDigit.LICENSE);
                        m_challengeDicMock[licence].levelInfos.Add(level);
                        m_levelDicMock.Add(level.index, level);
                    }
                    else
                    {
                        // DATAROW bettingIndex levelIndex bettingItemIndex bettingItemQty bonusMultiple
                        ChallengeBettingInfo betting = new ChallengeBettingInfo();
                        betting.bettingIndex = int.Parse(cols[i++]);
                        int levelIndex = int.Parse(cols[i++]);
                        betting.bettingItemIndex = int.Parse(cols[i++]);
                        betting.bettingItemQty = int.Parse(cols[i++]);
                        betting.bonusMultiple = int.Parse(cols[i++]);
                        m_levelDicMock[levelIndex].bettings.Add(betting);
                    }
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, readLine + 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every challenge in index order.
        /// </summary>
        public List<ChallengeInfo> GetAllChallengeInfo()
        {
            // Returns a new list, so callers may reorder or trim it freely; the ChallengeInfo
            // objects in it are still the live ones.
            return new List<ChallengeInfo>(m_challengeDic.Values);
        }

        /// <summary>
        /// Null when no challenge has this licence index.
        /// </summary>
        public ChallengeInfo GetChallengeInfo(int licence_index)
        {
            ChallengeInfo info;
            m_challengeDic.TryGetValue(licence_index, out info);
            return info;
        }

        /// <summary>
        /// Null when the game (step) index is no challenge level.
        /// </summary>
        public ChallengeLevelInfo GetChallengeLevelInfo(int game_idx)
        {
            ChallengeLevelInfo info;
            m_levelDic.TryGetValue(game_idx, out info);
            return info;
        }
    }
}
