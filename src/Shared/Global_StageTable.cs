/*
 * Builds the stage hierarchy from five tab-separated files. Themes hold licences, licences hold
 * steps and admission conditions, and steps hold missions. Reload parses the files in that fixed
 * order into a staging dictionary. Each later parser finds its parent through the lookup methods,
 * which read staging while m_reloading is set, by rounding the child index down: index/10000*10000
 * gives the theme, index/1000*1000 the licence, and index/10*10 the step. ApplyTable publishes the
 * staging dictionary and battle theme list only when all five parse. A missing parent makes a
 * lookup return null, and the exception that follows fails the reload at that line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Shared {
    public class Global_StageTable : ThreadSafeSingleton<Global_StageTable>, IScriptTable {
        protected bool initialized;
        protected IScriptContext scriptContext;
        /// <summary>
        /// Reload reads the loaded texts by position 0 to 4, matching this order. Each parser after
        /// the first needs the rows staged by the ones before it.
        /// </summary>
        private readonly string[] sourceName =
        {
            "Global_StageTheme.txt",
            "Global_StageLicence.txt",
            "Global_StageStep.txt",
            "Global_StageMission.txt",
            "Global_StageCondition.txt"
        };
        /// <summary>
        /// Live theme dictionary keyed by theme index. Only rows with validKey set become keys.
        /// </summary>
        private Dictionary<int, StageThemeInfo> m_stageInfoDic = new Dictionary<int, StageThemeInfo>();
        private Dictionary<int, StageThemeInfo> m_stageInfoDicMock = new Dictionary<int, StageThemeInfo>();
        /// <summary>
        /// Live list of theme indexes that GetRandomThemeIndex picks from.
        /// </summary>
        private List<int> m_battleThemeList = new List<int>();
        private List<int> m_battleThemeListMock = new List<int>();
        /// <summary>
        /// True only while OnReload parses into the staging collections.
        /// </summary>
        private bool m_reloading;

        public string LastError { get; set; }

        public string ClassName {
            get { return this.GetType().ToString(); }
        }

        public string[] SourceName {
            get { return this.sourceName; }
        }

        public bool IsInitialized() {
            return this.initialized;
        }

        public Global_StageTable() {

        }

        public IScriptContext GetContext() {
            return this.scriptContext;
        }

        public void SetContext(IScriptContext context) {
            this.scriptContext = context;
        }

        /// <summary>
        /// Swaps the staging references in, so after a reload the live and staging fields point at
        /// the same objects. The next OnReload allocates fresh staging collections, so what
        /// readers see is left untouched while it runs.
        /// </summary>
        public void ApplyTable() {
            lock (this.m_stageInfoDic) {
                this.m_stageInfoDic = this.m_stageInfoDicMock;
            }

            lock (this.m_battleThemeList) {
                this.m_battleThemeList = this.m_battleThemeListMock;
            }
        }

        /// <summary>
        /// During a reload the lookups read the staging dictionary, so later tables can find the
        /// themes, licences and steps loaded earlier in the same pass. Otherwise, and after a
        /// failed reload, they read the live one.
        /// </summary>
        private Dictionary<int, StageThemeInfo> GetSource() {
            return (this.m_reloading) ? this.m_stageInfoDicMock : this.m_stageInfoDic;
        }

        public bool OnReload() {
            // Set before Reload and cleared in finally, so lookups return to the live table even
            // if Reload throws, for example when fewer than five texts come back.
            this.m_reloading = true;
            try {
                return this.Reload();
            }
            finally {
                this.m_reloading = false;
            }
        }

        private bool Reload() {
            this.initialized = false;
            // Each reload gets new staging collections, so the objects ApplyTable last published
            // are never modified by a reload.
            this.m_stageInfoDicMock = new Dictionary<int, StageThemeInfo>();
            this.m_battleThemeListMock = new List<int>();

            string[] rawDataArray = null;
            if (!this.GetContext().LoadFile(this.sourceName, out rawDataArray)) {
                this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
                this.GetContext().WriteLog(this.LastError);
                return false;
            }

            // Each parser stops at its first bad row. The tables after it are then not parsed, and
            // nothing is published.
            string exceptionMsg = string.Empty;

            /// Theme Table
            if (!InitializeThemeInfo(rawDataArray[0], ref exceptionMsg)) {
                this.LastError = exceptionMsg;
                return false;
            }

            /// Licence Table 
            if (!InitializeLicenceInfo(rawDataArray[1], ref exceptionMsg)) {
                this.LastError = exceptionMsg;
                return false;
            }

            /// Step Table
            if (!InitializeStepInfo(rawDataArray[2], ref exceptionMsg)) {
                this.LastError = exceptionMsg;
                return false;
            }

            /// Mission Table 
            if (!InitializeMissionInfo(rawDataArray[3], ref exceptionMsg)) {
                this.LastError = exceptionMsg;
                return false;
            }

            /// Condition Table
            if (!InitializeConditionInfo(rawDataArray[4], ref exceptionMsg)) {
                this.LastError = exceptionMsg;
                return false;
            }

            this.initialized = true;
            this.ApplyTable();
            return true;
        }

        public bool InitializeThemeInfo(string tableRawData, ref string errorMsg) {
            int readLine = 1;
            try {
                string[] newline = new string[] { "\r\n", "\n" };
                string[] tableRows = tableRawData.Split(newline, StringSplitOptions.RemoveEmptyEntries);
                // Starting at 1 skips the first non-empty line of each stage file as a header.
                for (readLine = 1; readLine < tableRows.Length; ++readLine) {
                    string[] tableColumns = tableRows[readLine].Split('\t');

                    if(!tableColumns[0].Equals("DATAROW")) { continue; }

                    StageThemeInfo themeInfo = new StageThemeInfo();
                    int i = 1;
                    themeInfo.index = Int32.Parse(tableColumns[i++]);
                    themeInfo.name = tableColumns[i++];
                    themeInfo.name_key = tableColumns[i++];
                    themeInfo.desc_key = tableColumns[i++];
                    themeInfo.img = tableColumns[i++];
                    themeInfo.img_mini = tableColumns[i++];
                    themeInfo.backgroundImg = tableColumns[i++];
                    themeInfo.themeIcon = tableColumns[i++];
                    themeInfo.posX = Int32.Parse(tableColumns[i++]);
                    themeInfo.posY = Int32.Parse(tableColumns[i++]);
                    themeInfo.specificityDesc_key = tableColumns[i++];
                    // Only a value of exactly 1 makes a row a theme of its own. Any other byte
                    // makes it a supplement to a parent theme.
                    themeInfo.validKey = Byte.Parse(tableColumns[i++]) == 1 ? true : false;

                    // The four value columns that follow share this one ability type column. Each
                    // value becomes a one-entry list in slots 0 to 3.
                    eEnchantBonusType abilityType = (eEnchantBonusType)Int32.Parse(tableColumns[i++]);
                    ThemeAbilityList abilityList = new ThemeAbilityList();
                    ThemeAbility ability = new ThemeAbility();
                    ability.type = abilityType;
                    ability.value = Int32.Parse(tableColumns[i++]);
                    abilityList.list.Add(ability);
                    themeInfo.ability[0] = abilityList;

                    ThemeAbilityList abilityList1 = new ThemeAbilityList();
                    ThemeAbility ability1 = new ThemeAbility();
                    ability1.type = abilityType;
                    ability1.value = Int32.Parse(tableColumns[i++]);
                    abilityList1.list.Add(ability1);
                    themeInfo.ability[1] = abilityList1;
                    
                    ThemeAbilityList abilityList2 = new ThemeAbilityList();
                    ThemeAbility ability2 = new ThemeAbility();
                    ability2.type = abilityType;
                    ability2.value = Int32.Parse(tableColumns[i++]);
                    abilityList2.list.Add(ability2);
                    themeInfo.ability[2] = abilityList2;

                    ThemeAbilityList abilityList3 = new ThemeAbilityList();
                    ThemeAbility ability3 = new ThemeAbility();
                    ability3.type = abilityType;
                    ability3.value = Int32.Parse(tableColumns[i++]);
                    abilityList3.list.Add(ability3);
                    themeInfo.ability[3] = abilityList3;

                    themeInfo.themeLoadingImg = tableColumns[i++];

                    if (themeInfo.validKey) {
                        // A repeated valid theme index makes Add throw and fails the reload.
                        this.GetSource().Add(themeInfo.index, themeInfo);
                    }
                    else {
                        // A supplement row merges into the theme its index rounds down to, so
                        // 123456 adds to 120000. Slot j of the supplement is appended to slot j of
                        // the parent. The indexer throws when that parent is not staged yet, so
                        // parent rows must come earlier in the file.
                        int parentIndex = themeInfo.index / 10000 * 10000;
                        StageThemeInfo parent = this.GetSource()[parentIndex];
                        for (int j = 0; j < parent.ability.Count(); ++j) {
                            parent.ability[j].list.AddRange(themeInfo.ability[j].list);
                        }
                    }

                    // Battle themes are valid themes whose index lies strictly between 100000 and
                    // 900000, so those two values themselves are excluded.
                    if (themeInfo.validKey && themeInfo.index > 100000 && themeInfo.index < 900000) {
                        this.m_battleThemeListMock.Add(themeInfo.index);
                    }
                }
            }
            catch (Exception e) {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (readLine + 1));
                return false;
            }

            return true;
        }

        public bool InitializeLicenceInfo(string tableRawData, ref string errorMsg) {
            int readLine = 1;
            try {
                string[] newline = new string[] { "\r\n", "\n" };
                string[] tableRows = tableRawData.Split(newline, StringSplitOptions.RemoveEmptyEntries);
                for (readLine = 1; readLine < tableRows.Length; ++readLine) {
                    string[] tableColumns = tableRows[readLine].Split('\t');

                    if(!tableColumns[0].Equals("DATAROW")) { continue; }

                    StageLicenceInfo licenceInfo = new StageLicenceInfo();
                    int i = 1;
                    licenceInfo.index = Int32.Parse(tableColumns[i++]);
                    licenceInfo.goldReward = Int32.Parse(tableColumns[i++]);
                    licenceInfo.license_img = tableColumns[i++];
                    licenceInfo.pos_x = Int32.Parse(tableColumns[i++]);
                    licenceInfo.pos_y = Int32.Parse(tableColumns[i++]);
                    licenceInfo.difficulty = Byte.Parse(tableColumns[i++]);
                    licenceInfo.diff_x = Int32.Parse(tableColumns[i++]);
                    licenceInfo.diff_y = Int32.Parse(tableColumns[i++]);
                    licenceInfo.show_type = Byte.Parse(tableColumns[i++]);

                    // Licence 123000 belongs to theme 120000. If that theme is not staged,
                    // GetThemeInfo returns null and the Add below throws, failing the reload at
                    // this line.
                    int themeIndex = licenceInfo.index / 10000 * 10000;
                    StageThemeInfo themeInfo = this.GetThemeInfo(themeIndex);
                    // A repeated licence index within one theme makes Add throw.
                    themeInfo.licence.Add(licenceInfo.index, licenceInfo);
                }
            }
            catch (System.Exception e) {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (readLine + 1));
                return false;
            }

            return true;
        }

        public bool InitializeStepInfo(string tableRawData, ref string errorMsg) {
            int readLine = 1;
            try {
                string[] newline = new string[] { "\r\n", "\n" };
                // delimiter1 splits number lists. delimiter2 splits a bot column into its bot code
                // and its play-data part.
                string[] delimiter1 = new string[] { ",", " ", "\"" };
                string[] delimiter2 = new string[] { "-", "[", "]", "\"" };

                string[] tableRows = tableRawData.Split(newline, StringSplitOptions.RemoveEmptyEntries);

                // Matches one wind entry such as #1[3,-2/4,7]: a single-digit shot number, then a
                // direction list and a speed list separated by a slash.
                Regex regexWind = new Regex(@"#(?<num>\d)\[(?<dir>([+-]?\d)+(,[+-]?\d)*)/(?<speed>([+-]?\d)+(,[+-]?\d)*)\]");
                for (readLine = 1; readLine < tableRows.Length; ++readLine) {
                    string[] tableColumns = tableRows[readLine].Split('\t');
                    if(!tableColumns[0].Equals("DATAROW")) { continue; }

                    StageStepInfo stepInfo = new StageStepInfo();
                    int i = 1;
                    stepInfo.index = Int32.Parse(tableColumns[i++]);
                    stepInfo.vsMode = Byte.Parse(tableColumns[i++]);
                    // This flag, and the other flags below, are true only for the value 1.
                    stepInfo.isPromotion = Int32.Parse(tableColumns[i++]) == 1 ? true : false;

                    // Map indexes may be separated by commas, spaces or quotes. Their order is the
                    // order in which the wind columns are read below.
                    string[] mapIndex = tableColumns[i++].Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < mapIndex.Length; ++j) {
                        stepInfo.map.Add(Int32.Parse(mapIndex[j]));
                    }
                    stepInfo.desc = tableColumns[i++];
                    stepInfo.playToken = Byte.Parse(tableColumns[i++]);
                    stepInfo.isTutorial = Int32.Parse(tableColumns[i++]) == 1 ? true : false;
                    stepInfo.img = tableColumns[i++];
                    stepInfo.greenLv = (eGreenLevel)Int32.Parse(tableColumns[i++]);

                    //봇코드, 플레이데이터 index 읽기
                    for (int vsIdx = 0; vsIdx < stepInfo.vsMode; ++vsIdx) {
                        // Bot columns are read at i + vsIdx without moving i, one column per
                        // vsMode slot.
                        string[] StrbotcodeIndex = tableColumns[i + vsIdx].Split(delimiter2, StringSplitOptions.RemoveEmptyEntries);

                        // For 5[0,1,2] the tokens are 5 and 0,1,2, giving bot code 5 and play data
                        // 0, 1, 2. A bot code of 0 adds no named bot, but a botDataInfo entry is
                        // still added.
                        int botcode = Int32.Parse(StrbotcodeIndex[0]);
                        if (botcode > 0) { stepInfo.namedBotInfo.Add(botcode); }

                        string[] StrplaydataIndex = StrbotcodeIndex[1].Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
                        List<int> intplaydataIndex = new List<int>();
                        // A list starting with 0 means sequential loading. A lone 0 leaves the
                        // list empty, while a longer list needs at least one entry per map, so 0,3
                        // with three maps throws.
                        if (StrplaydataIndex[0].Equals("0")) //순서대로 로드인 경우
                        {
                            if (StrplaydataIndex.Length > 1 && StrplaydataIndex.Length < stepInfo.map.Count) {
                                throw new Exception("봇 플레이데이터 정보가 부족합니다!");
                            }

                            if (StrplaydataIndex.Length > 1) {
                                foreach (string datacode in StrplaydataIndex) {
                                    int intdatacode = Int32.Parse(datacode);
                                    intplaydataIndex.Add(intdatacode);
                                }
                            }
                        }
                        else //개별로드인 경우
                        {
                            // Any other first value means individual loading: every listed number
                            // is kept, with no length check against the maps.
                            foreach (string datacode in StrplaydataIndex) {
                                int intdatacode = Int32.Parse(datacode);
                                intplaydataIndex.Add(intdatacode);
                            }
                        }

                        StageBotLoadInfo botInfo = new StageBotLoadInfo();
                        botInfo.botCode = botcode;
                        botInfo.playDataSeq = intplaydataIndex;
                        stepInfo.botDataInfo.Add(botInfo);
                    }
                    // Skips a fixed block of three bot columns whatever vsMode is. The wind
                    // columns therefore always start three columns after greenLv.
                    i += 3;

                    // Wind data is parsed only when PACKET_CONFIG.m_IsClient is false. Otherwise
                    // winds stays empty and the wind columns are not read.
                    if(!GARVEDEX.PACKET_CONFIG.m_IsClient)
                    {
                        for (int k = 0; k < stepInfo.map.Count; ++k) {
                            // One wind column per map, in the order of stepInfo.map. Quotes are
                            // stripped before matching.
                            string windInfoStr = tableColumns[i++].Replace("\"", string.Empty);
                            MatchCollection matches = regexWind.Matches(windInfoStr);

                            // A column with no match fails the reload. Text between matches is
                            // ignored.
                            if (matches.Count == 0) {
                                throw new Exception("wind info is disaccord to pattern");
                            }

                            int mapindex = stepInfo.map[k];
                            List<StageWindInfo> stepwindInfo = new List<StageWindInfo>();
                            for (int l = 0; l < matches.Count; ++l) {
                                StageWindInfo windinfo = new StageWindInfo();
                                // For #1[3,-2/4,7] this gives shot 1, directions 3 and -2, minimum
                                // speed 4 and maximum speed 7. With a single speed, as in #2[1/5],
                                // winSpeedMax keeps the value StageWindInfo starts with.
                                windinfo.shotNum = Convert.ToByte(matches[l].Groups["num"].Value);

                                string[] dirStr = matches[l].Groups["dir"].Value.Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
                                for (int j = 0; j < dirStr.Length; ++j) {
                                    int dir = Convert.ToInt32(dirStr[j]);
                                    windinfo.winDir.Add(dir);
                                }

                                string[] speedStr = matches[l].Groups["speed"].Value.Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
                                windinfo.winSpeedMin = Convert.ToInt32(speedStr[0]);
                                if (speedStr.Length > 1) {
                                    windinfo.winSpeedMax = Convert.ToInt32(speedStr[1]);
                                }

                                stepwindInfo.Add(windinfo);
                            }

                            // A map index listed twice in one step makes Add throw and fails the
                            // reload.
                            stepInfo.winds.Add(mapindex, stepwindInfo);
                        }
                    }
                    
                    // A step attaches to the licence its index rounds down to by thousands, so
                    // 123456 goes to 123000. A missing licence gives null, and the Add then
                    // throws.
                    StageLicenceInfo licenceInfo = this.GetLicenceInfo(stepInfo.index / 1000 * 1000);
                    licenceInfo.step.Add(stepInfo.index, stepInfo);
                }
            }
            catch (System.Exception e) {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (readLine + 1));
                return false;
            }

            return true;
        }

        public bool InitializeMissionInfo(string tableRawData, ref string errorMsg) {
            int readLine = 1;
            try {
                string[] newline = new string[] { "\r\n", "\n" };
                string[] tableRows = tableRawData.Split(newline, StringSplitOptions.RemoveEmptyEntries);
                for (readLine = 1; readLine < tableRows.Length; ++readLine) {
                    string[] tableColumns = tableRows[readLine].Split('\t');

                    if(!tableColumns[0].Equals("DATAROW")) { continue; }

                    StageMissionInfo missionInfo = new StageMissionInfo();
                    int i = 1;
                    missionInfo.index = Int32.Parse(tableColumns[i++]);
                    missionInfo.mission = new List<StageMission>();
                    // Several missions can share one column, joined by plus signs.
                    string[] mission = tableColumns[i++].Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string m in mission) {
                        StageMission sm = new StageMission();
                        // Each piece is a code followed by up to three numbers, and unused args
                        // become 0. A code followed by [3/5] yields arg1 3, arg2 5 and arg3 0.
                        string[] divmission = m.Split(new char[] { '[', ']', '/', ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        sm.missionCode = (eStageMissionCode)Enum.Parse(typeof(eStageMissionCode), divmission[0]);

                        // More than four tokens matches none of these branches, so the args stay
                        // as StageMission sets them.
                        if (divmission.Length == 4) {
                            sm.arg1 = Int32.Parse(divmission[1]);
                            sm.arg2 = Int32.Parse(divmission[2]);
                            sm.arg3 = Int32.Parse(divmission[3]);
                        }
                        else if (divmission.Length == 3) {
                            sm.arg1 = Int32.Parse(divmission[1]);
                            sm.arg2 = Int32.Parse(divmission[2]);
                            sm.arg3 = 0;
                        }
                        else if (divmission.Length == 2) {
                            sm.arg1 = Int32.Parse(divmission[1]);
                            sm.arg2 = 0;
                            sm.arg3 = 0;
                        }
                        else if (divmission.Length == 1) {
                            sm.arg1 = 0;
                            sm.arg2 = 0;
                            sm.arg3 = 0;
                        }

                        missionInfo.mission.Add(sm);
                    }

                    missionInfo.is_Essential = Int32.Parse(tableColumns[i++]) == 1 ? true : false;
                    missionInfo.itemIndex = Int32.Parse(tableColumns[i++]);
                    missionInfo.itemIndexFemale = Int32.Parse(tableColumns[i++]);
                    missionInfo.itemQty = Int32.Parse(tableColumns[i++]);
                    missionInfo.level = Byte.Parse(tableColumns[i++]);
                    missionInfo.desc = tableColumns[i++];

                    // A mission attaches to the step its index rounds down to by tens, so 123457
                    // goes to 123450.
                    int stepIndex = missionInfo.index / 10 * 10;
                    StageStepInfo stepInfo = this.GetStepInfo(stepIndex);
                    stepInfo.mission.Add(missionInfo);
                }
            }
            catch (System.Exception e) {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (readLine + 1));
                return false;
            }

            return true;
        }

        public bool InitializeConditionInfo(string tableRawData, ref string errorMsg) {
            int readLine = 1;
            try {
                string[] newline = new string[] { "\r\n", "\n" };
                string[] tableRows = tableRawData.Split(newline, StringSplitOptions.RemoveEmptyEntries);
                for (readLine = 1; readLine < tableRows.Length; ++readLine) {
                    string[] tableColumns = tableRows[readLine].Split('\t');

                    if(!tableColumns[0].Equals("DATAROW")) { continue; }

                    StageAdmissionCondition conditionInfo = new StageAdmissionCondition();
                    int i = 1;
                    // A condition row names its licence directly, not by rounding. A licence that
                    // was not staged gives null, and the Add below then throws.
                    int licenceIndex = Int32.Parse(tableColumns[i++]);
                    StageLicenceInfo licenceInfo = this.GetLicenceInfo(licenceIndex);

                    conditionInfo.condition = (eStageCondition)Int32.Parse(tableColumns[i++]);
                    conditionInfo.conditionValue1 = Int32.Parse(tableColumns[i++]);
                    conditionInfo.conditionValue2 = Int32.Parse(tableColumns[i++]);

                    licenceInfo.condition.Add(conditionInfo);
                }
            }
            catch (System.Exception e) {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, (readLine + 1));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the live dictionary object, not staging, even while a reload runs.
        /// </summary>
        public Dictionary<int, StageThemeInfo> GetWholeInfo() {
            return this.m_stageInfoDic;
        }

        /// <summary>
        /// Returns null when the theme is absent.
        /// </summary>
        public StageThemeInfo GetThemeInfo(int index) {
            StageThemeInfo result;
            this.GetSource().TryGetValue(index, out result);
            return result;
        }

        /// <summary>
        /// Finds the theme by rounding down to tens of thousands, then the licence by the exact
        /// index, so 123000 checks theme 120000. Returns null if either one is missing.
        /// </summary>
        public StageLicenceInfo GetLicenceInfo(int index) {
            StageThemeInfo themeInfo;
            StageLicenceInfo result;
            int themeIndex = index / 10000 * 10000;
            this.GetSource().TryGetValue(themeIndex, out themeInfo);

            if (null == themeInfo) { return null; }

            themeInfo.licence.TryGetValue(index, out result);
            return result;
        }

        /// <summary>
        /// Three-level lookup: 123456 checks theme 120000, then licence 123000, then step 123456.
        /// Returns null at the first missing level.
        /// </summary>
        public StageStepInfo GetStepInfo(int index) {
            StageThemeInfo themeInfo;
            StageLicenceInfo licenceInfo;
            StageStepInfo result;
            
            int themeIndex = index / 10000 * 10000;
            int licenceIndex = index / 1000 * 1000;

            this.GetSource().TryGetValue(themeIndex, out themeInfo);

            if (null == themeInfo) { return null; }

            themeInfo.licence.TryGetValue(licenceIndex, out licenceInfo);

            if (null == licenceInfo) { return null; }

            licenceInfo.step.TryGetValue(index, out result);
            return result;
        }

        /// <summary>
        /// Counts live themes only, which are the rows with validKey set. Supplement rows are not
        /// counted.
        /// </summary>
        public int GetThemeCount() {
            return this.m_stageInfoDic.Count;
        }

        public int GetRandomThemeIndex() {
            // Picks a position from 0 up to, but not including, the count of the live battle list.
            int tempIndex = new ThreadSafeRandom().Next(0, this.m_battleThemeList.Count);
            if (tempIndex != -1) {
                return this.m_battleThemeList[tempIndex];
            }
            // Returned only when the random call yields -1.
            return 110000;
        }
    }
}
