/*
 * Builds the map lookup from five tab-separated tables and publishes it by swapping a static
 * dictionary. OnReload parses constant rows and option rows into the staging dictionaries
 * m_metaDic and m_optionDic. Global_Map rows then join one of each into a GlobalMapInfo stored in
 * m_mapDicMock, and putting and step-by rows are attached to those staged maps. ApplyTable makes
 * m_mapDicMock live and empties the two staging dictionaries only when all five tables parse. The
 * static getters read m_mapDic, so they keep returning the previous data when a reload fails, and
 * SetContext must be called before OnReload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Shared
{
    #region GlobalMapInfo
    /// <summary>
    /// Joined record for one map: index comes from the map row, the constant and option fields are
    /// copied in by InitializeConstantData and InitializeOptionData, and puttingInfo and stepByInfo
    /// stay null for a map that has no such rows, so readers must check for null.
    /// </summary>
    public class GlobalMapInfo
    {
        //GlobalMap
        public int index;

        //GlobalMapConstant
        public int constantIndex;
        public int themeCode;
        public byte par;
        public string modelName;
        public string minimapImg;
        public int teeshotX;
        public int teeshotY;
        public int holeX;
        public int holeY;
        public int skyBox;
        public string greenMapImg;
        public int greenMapHoleX;
        public int greenMapHoleY;
        public byte greenMapPower;
        public int distance;
        public eFieldLevel fieldLevel;

        public float centerX;
        public float centerZ;
        public float radius;

        public eGreenLevel descPvpGreenLv;

        //GlobalMapOption
        public int optionIndex;
        public float startX;
        public float startY;
        public eStageMissionCode missionCode;
        public byte excludeBattleMap;
        public byte introSkip;

        //PuttingInfo
        public Dictionary<int, StageModeCoursePutting> puttingInfo;

        //StepByInfo
        public Dictionary<int, StageModeCourseStepBy> stepByInfo;

        /// <summary>
        /// Copies each field of one constant row; the strings are shared references. Several maps
        /// can be built from the same constant row, and constantIndex keeps the link for the
        /// reverse lookup in GetGlobalMapInfoByMetaIdnex.
        /// </summary>
        public void InitializeConstantData(GlobalMapConstantInfo meta)
        {
            this.constantIndex = meta.index;
            this.themeCode = meta.themeCode;
            this.par = meta.par;
            this.modelName = meta.modelName;
            this.minimapImg = meta.minimapImg;
            this.teeshotX = meta.teeshotX;
            this.teeshotY = meta.teeshotY;
            this.holeX = meta.holeX;
            this.holeY = meta.holeY;
            this.skyBox = meta.skyBox;
            this.greenMapImg = meta.greenMapImg;
            this.greenMapHoleX = meta.greenMapHoleX;
            this.greenMapHoleY = meta.greenMapHoleY;
            this.greenMapPower = meta.greenMapPower;
            this.distance = meta.distance;
            this.fieldLevel = meta.fieldLevel;
            this.centerX = meta.centerX;
            this.centerZ = meta.centerZ;
            this.radius = meta.radius;
            this.descPvpGreenLv = meta.descPvpGreenLv;
        }

        /// <summary>
        /// Copies the option row's fields; optionIndex records which option row the map was built
        /// from.
        /// </summary>
        public void InitializeOptionData(GlobalMapOptionInfo option)
        {
            this.optionIndex = option.index;
            this.startX = option.startX;
            this.startY = option.startY;
            this.missionCode = option.missionCode;
            this.excludeBattleMap = option.excludeBattleMap;
            this.introSkip = option.introSkip;
        }
    }

    /// <summary>
    /// One constant row parsed by Initialize_MapConstantInfo and keyed by its index in m_metaDic.
    /// </summary>
    public class GlobalMapConstantInfo
    {
        public int index;
        public int themeCode;
        public byte par;
        public string modelName;
        public string minimapImg;
        public int teeshotX;
        public int teeshotY;
        public int holeX;
        public int holeY;
        public int skyBox;
        public string greenMapImg;
        public int greenMapHoleX;
        public int greenMapHoleY;
        public byte greenMapPower;
        public int distance;
        public eFieldLevel fieldLevel;

        public float centerX;
        public float centerZ;
        public float radius;

        public eGreenLevel descPvpGreenLv;
    }

    /// <summary>
    /// One option row parsed by Initialize_MapOptionInfo and keyed by its index in m_optionDic.
    /// </summary>
    public class GlobalMapOptionInfo
    {
        public int index;
        public float startX;
        public float startY;
        public eStageMissionCode missionCode;
        public byte excludeBattleMap;
        public byte introSkip;
    }
    #endregion

    #region Global_MapTable
    public class Global_MapTable : ThreadSafeSingleton<Global_MapTable>, IScriptTable
    {
        #region Singleton LifeCycle
        public Global_MapTable() { }

        protected bool initialized = false;
        protected IScriptContext scriptContext = null;

        /// <summary>
        /// The order matters: OnReload reads tableRawData[0] to [4] as constant, option, map,
        /// putting and step-by text, so reordering these names changes which parser receives which
        /// text.
        /// </summary>
        private readonly string[] sourceName = { "Global_MapConstantData.txt", "Global_MapOptionData.txt", "Global_Map.txt", "Global_PuttingInfo.txt", "Global_StepbyInfo.txt", };
        #endregion

        /// <summary>
        /// m_mapDic is the live lookup read by the static getters; m_mapDicMock is where OnReload
        /// builds the next one.
        /// </summary>
        static private Dictionary<int, GlobalMapInfo> m_mapDic = new Dictionary<int, GlobalMapInfo>();
        static private Dictionary<int, GlobalMapInfo> m_mapDicMock = new Dictionary<int, GlobalMapInfo>();
        /// <summary>
        /// Staging-only lookups: they are filled during OnReload so Initialize_MapInfo can join by
        /// index, and ApplyTable empties them again after a successful reload.
        /// </summary>
        static private Dictionary<int, GlobalMapConstantInfo> m_metaDic = new Dictionary<int, GlobalMapConstantInfo>();
        static private Dictionary<int, GlobalMapOptionInfo> m_optionDic = new Dictionary<int, GlobalMapOptionInfo>();

        #region IScriptTable implementations
        public string LastError { get; set; }

        public string ClassName
        {
            get { return GetType().ToString(); }
        }

        public string[] SourceName
        {
            get { return sourceName; }
        }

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
        /// The swap is a single reference assignment, so a reader sees either the old or the new
        /// dictionary. The constant and option rows are no longer needed once they are copied into
        /// each GlobalMapInfo, hence the Clear calls.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_mapDic)
            {
                // Reference swap; later reloads build into a fresh m_mapDicMock, separate from the
                // live dictionary.
                m_mapDic = m_mapDicMock;
                m_mapDicMock = new Dictionary<int, GlobalMapInfo>();
            }
            m_metaDic.Clear();
            m_optionDic.Clear();
        }

        /// <summary>
        /// The five parsers must run in this order: Initialize_MapInfo looks up rows built by the
        /// first two, and the putting and step-by parsers attach to maps already in m_mapDicMock.
        /// On the first failure the method sets LastError and returns false, leaves initialized
        /// false and never calls ApplyTable, so the live m_mapDic is kept; leftovers in the staging
        /// dictionaries are cleared at the next reload.
        /// </summary>
        public bool OnReload()
        {
            initialized = false;

            // Clearing first stops rows left over from an earlier failed reload from causing
            // duplicate-key errors in Add.
            m_metaDic.Clear();
            m_optionDic.Clear();
            m_mapDicMock.Clear();

            // load raw datas
            string[] tableRawData;
            if (false == GetContext().LoadFile(this.sourceName, out tableRawData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            // All five calls share errorMessage, but each parser writes it only on failure, and
            // the method returns at the first failure.
            string errorMessage = string.Empty;
            if (false == Initialize_MapConstantInfo(tableRawData[0], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            if (false == Initialize_MapOptionInfo(tableRawData[1], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            if (false == Initialize_MapInfo(tableRawData[2], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            if (false == Initialize_Putting(tableRawData[3], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            if (false == Initialize_StepBy(tableRawData[4], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            initialized = true;

            ApplyTable();

            return true;
        }

        /// <summary>
        /// Each non-empty line is split on tabs and used only if its first field is DATAROW; the
        /// next twenty fields are read in order. A missing field, a malformed number, a value above
        /// 255 for par or greenMapPower, or a repeated index makes Parse or Add throw, and the
        /// catch turns that into false with a line number.
        /// </summary>
        private static bool Initialize_MapConstantInfo(string tableRawData, ref string errorMsg)
        {
            string[] split = { "\r\n", "\n" };
            string[] lines = tableRawData.Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            try
            {
                for (i = 0; i < lines.Length; ++i)
                {
                    var items = lines[i].Split('\t');
                    if (false == items[0].Equals("DATAROW"))
                        continue;

                    int j = 1;

                    // { Global_MapTable.cs
                    GlobalMapConstantInfo meta = new GlobalMapConstantInfo();
                    meta.index = int.Parse(items[j++]);
                    meta.themeCode = int.Parse(items[j++]);
                    meta.par = byte.Parse(items[j++]);
                    meta.modelName = items[j++];
                    meta.minimapImg = items[j++];
                    meta.teeshotX = int.Parse(items[j++]);
                    meta.teeshotY = int.Parse(items[j++]);
                    meta.holeX = int.Parse(items[j++]);
                    meta.holeY = int.Parse(items[j++]);
                    meta.skyBox = int.Parse(items[j++]);
                    meta.greenMapImg = items[j++];
                    meta.greenMapHoleX = int.Parse(items[j++]);
                    meta.greenMapHoleY = int.Parse(items[j++]);
                    meta.greenMapPower = byte.Parse(items[j++]);
                    meta.distance = int.Parse(items[j++]);
                    // The enum fields are parsed as integers and cast without a range check, so a
                    // number with no matching enum member is still accepted.
                    meta.fieldLevel = (eFieldLevel)int.Parse(items[j++]);
                    // Floats use the invariant culture so that a dot is the decimal separator
                    // whatever the host culture is; the integer fields above use the current
                    // culture.
                    meta.centerX = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    meta.centerZ = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    meta.radius = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    meta.descPvpGreenLv = (eGreenLevel)int.Parse(items[j++]);
                    //}

                    m_metaDic.Add(meta.index, meta);
                }
            }
            catch (System.Exception ex)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same line handling as Initialize_MapConstantInfo and reads six fields per
        /// DATAROW; a repeated index throws from Add and fails the load.
        /// </summary>
        private static bool Initialize_MapOptionInfo(string tableRawData, ref string errorMsg)
        {
            string[] split = { "\r\n", "\n" };
            string[] lines = tableRawData.Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            int pk = 0;
            try
            {
                for (i = 0; i < lines.Length; ++i)
                {
                    var items = lines[i].Split('\t');
                    if (false == items[0].Equals("DATAROW"))
                        continue;

                    int j = 1;

                    // { Global_MapTable.cs
                    GlobalMapOptionInfo option = new GlobalMapOptionInfo();
                    option.index = int.Parse(items[j++]);
                    pk = option.index;
                    option.startX = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    option.startY = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    // Enum.Parse accepts a member name (case-sensitive) or a numeric string. An
                    // unknown name throws and fails the whole reload, while an undefined number is
                    // accepted.
                    option.missionCode = (eStageMissionCode)Enum.Parse(typeof(eStageMissionCode), items[j++]);
                    option.excludeBattleMap = byte.Parse(items[j++]);
                    option.introSkip = byte.Parse(items[j++]);
                    //}

                    m_optionDic.Add(option.index, option);
                }
            }
            catch (System.Exception ex)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each DATAROW gives the map's own index, a constant index and an option index, and the
        /// referenced rows are copied into a new GlobalMapInfo. For example, fields 101, 7 and 3
        /// build map 101 from constant row 7 and option row 3. The indexers throw
        /// KeyNotFoundException when a referenced row is missing, and a repeated map index throws
        /// from Add; either one fails the load.
        /// </summary>
        private static bool Initialize_MapInfo(string tableRawData, ref string errorMsg)
        {
            string[] split = { "\r\n", "\n" };
            string[] lines = tableRawData.Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            try
            {
                for (i = 0; i < lines.Length; ++i)
                {
                    var items = lines[i].Split('\t');
                    if (false == items[0].Equals("DATAROW"))
                        continue;

                    int j = 1;

                    // { Global_MapTable.cs
                    int pk_index = int.Parse(items[j++]);
                    int meta_index = int.Parse(items[j++]);
                    int option_index = int.Parse(items[j++]);

                    // GlobalMap, GlobalMapConstant, GlobalMapOption 합치기

                    GlobalMapInfo info = new GlobalMapInfo();
                    info.index = pk_index;

                    GlobalMapConstantInfo meta = m_metaDic[meta_index]; // GlobalMapConstant 가져오기
                    info.InitializeConstantData(meta);

                    GlobalMapOptionInfo option = m_optionDic[option_index]; // GlobalMapOption 가져오기
                    info.InitializeOptionData(option);
                    //}

                    m_mapDicMock.Add(pk_index, info);
                }
            }
            catch (System.Exception ex)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attaches putting rows to maps already staged by Initialize_MapInfo, so it must run after
        /// that method. Rows that name an unknown map index are skipped without error. Within one
        /// map putting_number is the key, so two rows with the same number throw and fail the load.
        /// </summary>
        private static bool Initialize_Putting(string tableRawData, ref string errorMsg)
        {
            string[] split = { "\r\n", "\n" };
            string[] lines = tableRawData.Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            try
            {
                for (i = 0; i < lines.Length; ++i)
                {
                    var items = lines[i].Split('\t');
                    if (false == items[0].Equals("DATAROW"))
                        continue;

                    int j = 1;

                    // { Global_MapTable.cs
                    int map_index = int.Parse(items[j++]);

                    StageModeCoursePutting pt = new StageModeCoursePutting();
                    pt.hole_sub_number = int.Parse(items[j++]);
                    pt.putting_number = byte.Parse(items[j++]);
                    pt.startPosX = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    pt.startPosZ = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    // Only the exact lowercase text true sets the flag; True, 1 or any other value
                    // reads as false.
                    pt.is_consecutively = items[j++].Equals("true") ? true : false;
                    //}

                    GlobalMapInfo info;
                    if (m_mapDicMock.TryGetValue(map_index, out info))
                    {
                        // The dictionary is created on the first row for a map, so maps without
                        // putting rows keep puttingInfo null.
                        if (info.puttingInfo == null)
                            info.puttingInfo = new Dictionary<int, StageModeCoursePutting>();

                        info.puttingInfo.Add(pt.putting_number, pt);
                    }
                }
            }
            catch (System.Exception ex)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same pattern as Initialize_Putting for step-by rows: unknown map indexes are
        /// skipped, stepByInfo is created on first use, and a repeated step_number within one map
        /// throws and fails the load.
        /// </summary>
        private static bool Initialize_StepBy(string tableRawData, ref string errorMsg)
        {
            string[] split = { "\r\n", "\n" };
            string[] lines = tableRawData.Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            try
            {
                for (i = 0; i < lines.Length; ++i)
                {
                    var items = lines[i].Split('\t');
                    if (false == items[0].Equals("DATAROW"))
                        continue;

                    int j = 1;

                    // { Global_MapTable.cs
                    int map_index = int.Parse(items[j++]);

                    StageModeCourseStepBy sb = new StageModeCourseStepBy();
                    // byte.Parse limits step_number to 0 through 255; the value is then widened to
                    // the int dictionary key.
                    sb.step_number = byte.Parse(items[j++]);
                    sb.startPosX = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    sb.startPosZ = float.Parse(items[j++], CultureInfo.InvariantCulture);
                    //}

                    GlobalMapInfo info;
                    if (m_mapDicMock.TryGetValue(map_index, out info))
                    {
                        if (info.stepByInfo == null)
                            info.stepByInfo = new Dictionary<int, StageModeCourseStepBy>();

                        info.stepByInfo.Add(sb.step_number, sb);
                    }
                }
            }
            catch (System.Exception ex)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
                return false;
            }

            return true;
        }
        #endregion
        //================================================================================
        /// <summary>
        /// 게임 맵 정보를 가져온다.
        /// </summary>
        /// <param name="index">행의 index라는 열의 값</param>
        public static GlobalMapInfo GetGlobalMapInfo(int index)
        {
            GlobalMapInfo info = null;
            // Reads the live dictionary and returns null when the index is unknown.
            m_mapDic.TryGetValue(index, out info);
            return info;
        }

        /// <summary>
        /// 게임 맵 메타 정보를 가져온다.
        /// </summary>
        /// <param name="index">행의 index라는 열의 값</param>
        public static GlobalMapConstantInfo GetGlobalMetaInfo(int index)
        {
            // m_metaDic is a staging table that ApplyTable empties after each successful reload.
            // Entries are found here only between parsing and ApplyTable, or after a reload that
            // failed at a later step.
            GlobalMapConstantInfo info = null;
            m_metaDic.TryGetValue(index, out info);
            return info;
        }

        /// <summary>
        /// 게임 맵 메타 정보를 가져온다.
        /// </summary>
        /// <param name="metaIndex">행의 index라는 열의 값</param>
        public static GlobalMapInfo GetGlobalMapInfoByMetaIdnex(int metaIndex)
        {
            GlobalMapInfo info = null;
            // Scans a copy of the live values in order. The first map whose constantIndex matches
            // wins, in the dictionary's enumeration order, and null comes back when none matches;
            // because several maps can share a constant row, this returns only one of them.
            List<GlobalMapInfo> values = m_mapDic.Values.ToList();
            for (int i = 0; i < values.Count(); ++i)
            {
                if (values[i].constantIndex == metaIndex)
                {
                    info = values[i];
                    break;
                }
            }

            return info;
        }

        /// <summary>
        /// 원본 자료를 가져온다.
        /// </summary>
        public static Dictionary<int, GlobalMapInfo> GetContainer()
        {
            // Returns the live dictionary object itself: writes through it change what the getters
            // see. After the next successful reload the caller still holds the old dictionary,
            // because ApplyTable replaces the field instead of refilling it.
            return m_mapDic;
        }

        /// <summary>
        /// 전체 dic 중 gameMapIndices에 해당하는 인덱스의 값들만 리스트로 모아 배열을 반환한다.
        /// </summary>
        public static int[] GetMapPars(List<int> gameMapIndices)
        {
            // The result lines up with the input by position, and unknown indices keep the default
            // 0. For example, indices 101 and 999, where only 101 exists with par 4, give {4, 0}.
            int[] parInfo = new int[gameMapIndices.Count];

            for (int i = 0; i < gameMapIndices.Count; ++i)
            {
                GlobalMapInfo info = GetGlobalMapInfo(gameMapIndices[i]);
                if (info != null)
                    parInfo[i] = info.par;
            }

            return parInfo;
        }

        /// <summary>
        /// 전체 dic 중 gameMapIndices에 해당하는 인덱스의 값들만 리스트로 모아 배열을 반환한다.
        /// </summary>
        public static int[] GetMapDistance(List<int> gameMapIndices)
        {
            // Uses the same alignment as GetMapPars: a missing map yields distance 0 at its
            // position.
            int[] distInfo = new int[gameMapIndices.Count];

            for (int i = 0; i < gameMapIndices.Count; ++i)
            {
                GlobalMapInfo info = GetGlobalMapInfo(gameMapIndices[i]);
                if (info != null)
                    distInfo[i] = info.distance;
            }

            return distInfo;
        }

        /// <summary>
        /// 전체 dic 중 gameMapIndices에 해당하는 인덱스의 값들만 모아 배열을 반환한다.
        /// </summary>
        public static GlobalMapInfo[] GetMaps(List<int> gameMapIndices)
        {
            // Positions for unknown indices stay null, so callers must check each element.
            GlobalMapInfo[] mapInfo = new GlobalMapInfo[gameMapIndices.Count];

            for (int i = 0; i < gameMapIndices.Count; ++i)
            {
                GlobalMapInfo info = GetGlobalMapInfo(gameMapIndices[i]);
                if (info != null)
                    mapInfo[i] = info;
            }

            return mapInfo;
        }

        /// <summary>
        /// 전체 dic 중 gameMapIndices에 해당하는 인덱스의 메타 인덱스 값들을 리스트로 모아 반환한다.
        /// </summary>
        public static List<int> GetMapIDs(List<int> gameMapIndices)
        {
            // Returns constant indices aligned with the input; an unknown map gives 0 at its
            // position.
            int[] mapIDs = new int[gameMapIndices.Count];

            for (int i = 0; i < gameMapIndices.Count; ++i)
            {
                GlobalMapInfo info = GetGlobalMapInfo(gameMapIndices[i]);
                if (info != null)
                    mapIDs[i] = info.constantIndex;
            }

            return new List<int>(mapIDs);
        }
    }
    #endregion
}
