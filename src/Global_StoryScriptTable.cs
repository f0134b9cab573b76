/*
 * Loads the story script table from a tab-separated text file and serves its rows grouped by show
 * type and index. OnReload asks the script context for the file, and InitializeStoryScript parses
 * every DATAROW row into a staging dictionary keyed by StoryScriptKey. ApplyTable then publishes a
 * copy of that staging dictionary as the live one that GetStoryScript and GetAllStoryScript read.
 * Both dictionaries are static, so every instance shares them, and the live table is replaced only
 * after a whole reload succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Value key for the table. Two keys are equal when showType and Index match, so a key a caller
/// builds fresh finds the entry stored under an equal key.
/// </summary>
public class StoryScriptKey {
    public eStoryScriptShowType showType;
    public int Index;

    public override bool Equals(object obj) {
        return this.showType == ((StoryScriptKey)obj).showType && this.Index == ((StoryScriptKey)obj).Index;
    }

    public override int GetHashCode() {
        // Shifts both parts left by eight bits and ORs them, so keys that are equal under Equals
        // get the same hash; for example, show type 1 with index 2 gives 256 | 512 = 768.
        return (((int)this.showType) << 8) | (this.Index) << 8;
    }

    /// <summary>
    /// Orders by showType first and compares Index only when the show types match; for example,
    /// type 1 with index 9 is less than type 2 with index 0.
    /// </summary>
    public static bool operator <(StoryScriptKey lhs, StoryScriptKey rhs) {
        if (lhs.showType < rhs.showType) return true;
        if (lhs.showType == rhs.showType && lhs.Index < rhs.Index) return true;
        return false;
    }

    public static bool operator >(StoryScriptKey lhs, StoryScriptKey rhs) {
        if (lhs.showType > rhs.showType) return true;
        if (lhs.showType == rhs.showType && lhs.Index > rhs.Index) return true;
        return false;
    }

    public static bool operator ==(StoryScriptKey lhs, StoryScriptKey rhs) {
        return lhs.showType == rhs.showType && lhs.Index == rhs.Index;
    }

    public static bool operator !=(StoryScriptKey lhs, StoryScriptKey rhs) {
        return lhs.showType != rhs.showType || lhs.Index != rhs.Index;
    }
}

public class StoryScript {
    /// <summary>
    /// Holds the same show type and index as the dictionary key that this row's list is stored
    /// under.
    /// </summary>
    public StoryScriptKey key;
    public int seq;                        //진행순서 'show_type + index + seq' 조합으로 복수의 스토리 분기별 스콜립트 처리
        public eStoryScriptDrawType drawType;       //Text 캐릭이미지 오른쪽 wide 캐릭이미지 왼쪽 왼쪽wide
        public string characterName;                //캐릭터명(Text인 경우 공백)
        public string description;                  //텍스트 고유키 또는 캐릭이미지
        public string ImgName;                      //캐릭 이미지명
        public bool isFlip;                         //캐릭터 이미지 좌우반전 true or false
        public eStoryScriptAnimationType animationType;          //캐릭터 이미지 애니메이션 유무
        public string animationName;                //캐릭터 이미지 애니메이션 종류
        public bool isVibration;                    //진동여부 true or false
}

public class Global_StoryScriptTable : Shared.ThreadSafeSingleton<Global_StoryScriptTable>, Shared.IScriptTable {
    protected bool initialized;
    protected Shared.IScriptContext scriptContext;
    private readonly string[] sourceName = { "Global_StoryScript.txt" };
    /// <summary>
    /// Live table read by the static getters; each key maps to every row that shares that show type
    /// and index.
    /// </summary>
    protected static Dictionary<StoryScriptKey, List<StoryScript>> m_storyScriptDic = new Dictionary<StoryScriptKey, List<StoryScript>>();
    /// <summary>
    /// Staging table that InitializeStoryScript fills during a reload and that ApplyTable copies
    /// into the live table.
    /// </summary>
    protected static Dictionary<StoryScriptKey, List<StoryScript>> m_storyScriptDicMock = new Dictionary<StoryScriptKey, List<StoryScript>>();
    private static StringBuilder sb = new StringBuilder();
    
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

    public Shared.IScriptContext GetContext() {
        return this.scriptContext;
    }

    public void SetContext(Shared.IScriptContext context) {
        this.scriptContext = context;
    }

    public void ApplyTable() {
        lock (m_storyScriptDic) {
            // Copies the staging dictionary instead of taking it by reference, because the next
            // OnReload clears the staging dictionary in place; the row lists inside are the same
            // objects in both.
            m_storyScriptDic = new Dictionary<StoryScriptKey, List<StoryScript>>(m_storyScriptDicMock);
        }
    }

    public bool OnReload() {
        this.initialized = false;
        // The live dictionary stays in use until the reload succeeds; ApplyTable then hands
        // readers a copy of the staging dictionary.
        m_storyScriptDicMock.Clear();
        string[] rawDataArray = null;
        // A failure to load the file is both stored and logged, while a parse failure below only
        // sets LastError.
        if (!this.GetContext().LoadFile(this.sourceName, out rawDataArray)) {
            this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
            this.GetContext().WriteLog(this.LastError);
            return false;
        }

        string exceptionMsg = string.Empty;

        /// Message Table
        if (!InitializeStoryScript(rawDataArray[0], ref exceptionMsg)) {
            // Returns before ApplyTable, so the live table keeps its previous contents even if the
            // staging dictionary now holds the rows parsed before the bad one.
            this.LastError = exceptionMsg;
            return false;
        }

        this.initialized = true;
        this.ApplyTable();
        return true;
    }

    public bool OnReload(string localTableDir) {
        return false;
    }

    private bool LoadFile(string dir, out string tableRowData) {
        tableRowData = string.Empty;
        return false;
    }


    /// <summary>
    /// Splits the text into non-empty rows on CRLF or LF and parses from the second row on, so the
    /// first non-empty row is never read. Only rows whose first tab-separated column is DATAROW are
    /// used, and each needs eleven more columns in this order: show type, index, seq, draw type,
    /// character name, description, image name, flip, animation type, animation name and vibration.
    /// A parse error or short row is caught, reported with its row number, and makes the method
    /// return false.
    /// </summary>
    static bool InitializeStoryScript(string tableRawData, ref string errorMsg) {
        string[] newline = new string[] { "\r\n", "\n" };
        string[] tableRows = tableRawData.Split(newline, StringSplitOptions.RemoveEmptyEntries);

        int readLine = 1;
        try {
            for (readLine = 1; readLine < tableRows.Length; ++readLine) {
                string[] tableColumns = tableRows[readLine].Split('\t');

                if (tableColumns[0].Equals("DATAROW") == false) {
                    continue;
                }

                int i = 1;
                StoryScriptKey storyScriptKey = new StoryScriptKey();
                // Enum.Parse accepts a member name or a numeric value; an unrecognized name throws
                // and fails the load.
                storyScriptKey.showType = (eStoryScriptShowType)System.Enum.Parse(typeof(eStoryScriptShowType), tableColumns[i++]);
                storyScriptKey.Index = System.Int32.Parse(tableColumns[i++]);

                // Rows that share a show type and index are appended to one list in file order;
                // seq is stored, but the list is not sorted by it.
                if (!m_storyScriptDicMock.ContainsKey(storyScriptKey)) {
                    m_storyScriptDicMock.Add(storyScriptKey, new List<StoryScript>());
                }

                StoryScript storyScript = new StoryScript();
                storyScript.key = storyScriptKey;
                storyScript.seq = System.Int32.Parse(tableColumns[i++]);
                storyScript.drawType = (eStoryScriptDrawType)System.Enum.Parse(typeof(eStoryScriptDrawType), tableColumns[i++]);
                storyScript.characterName = tableColumns[i++];
                storyScript.description = tableColumns[i++];
                storyScript.ImgName = tableColumns[i++];
                // Any nonzero integer counts as true, and a non-numeric value throws; isVibration
                // below is read the same way.
                storyScript.isFlip = System.Int32.Parse(tableColumns[i++]) == 0 ? false : true;
                storyScript.animationType = (eStoryScriptAnimationType)System.Enum.Parse(typeof(eStoryScriptAnimationType), tableColumns[i++]);
                storyScript.animationName = tableColumns[i++];
                storyScript.isVibration = System.Int32.Parse(tableColumns[i++]) == 0 ? false : true;

                m_storyScriptDicMock[storyScriptKey].Add(storyScript);
            }
        } catch (System.Exception e) {
            // readLine + 1 turns the zero-based index into a 1-based count of non-empty rows; for
            // example, a failure in tableRows[3] is reported as row 4.
            errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, readLine + 1);
            return false;
        }

        return true;

    }


    public static List<StoryScript> GetStoryScript(StoryScriptKey key) {
        // Returns the stored list itself, not a copy, or null when no row used this show type and
        // index.
        if (m_storyScriptDic.ContainsKey(key)) {
            return m_storyScriptDic[key];
        } else {
            return null;
        }
    }

    public static Dictionary<StoryScriptKey, List<StoryScript>> GetAllStoryScript() {

        // Returns the live dictionary object. A later reload replaces it with a new copy, so a
        // reference held from before keeps showing the older table.
        return m_storyScriptDic;
    }


    public static bool SaveTable(string dir) {
        return false;
    }
}
