/*
 * Loads update notice entries keyed by their index from a tab-separated file and serves them one
 * at a time or as a list. OnReload builds a new staging dictionary, InitializeUpdateNotice fills
 * it from DATAROW rows, and ApplyTable publishes it by reference as the live dictionary the static
 * getters read. Both dictionaries are static and shared by every instance, and a load or parse
 * failure leaves the previously published notices in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared {
    /// <summary>
    /// One parsed notice row. imgX and imgY are read as integers, and isShow is read from a text
    /// column that is 0 or something else.
    /// </summary>
    public class Global_UpdateNoticeInfo {
        public int index;
        public int label_index;
        public int effect_index;
        public string imgName;
        public int imgX;
        public int imgY;
        public bool isShow;
    }
}

public class Global_UpdateNoticeTable : Shared.ThreadSafeSingleton<Global_UpdateNoticeTable>, Shared.IScriptTable {
    protected bool initialized;
    protected Shared.IScriptContext scriptContext;
    private readonly string[] sourceName = { "Global_UpdateNotice.txt" };
    protected static Dictionary<int, Shared.Global_UpdateNoticeInfo> m_updateNoticeDic = new Dictionary<int, Shared.Global_UpdateNoticeInfo>();
    protected static Dictionary<int, Shared.Global_UpdateNoticeInfo> m_updateNoticeDicMock = new Dictionary<int, Shared.Global_UpdateNoticeInfo>();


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
        lock (m_updateNoticeDic) {
            // Swaps the reference with no copy. This works because OnReload always allocates a new
            // staging dictionary instead of clearing this one.
            m_updateNoticeDic = m_updateNoticeDicMock;
        }
    }

    public bool OnReload() {
        this.initialized = false;
        // The live dictionary stays in use. Lookups keep finding the previous notices until a
        // reload succeeds.
        m_updateNoticeDicMock = new Dictionary<int, Shared.Global_UpdateNoticeInfo>();
        string[] rawDataArray = null;
        if (!this.GetContext().LoadFile(this.sourceName, out rawDataArray)) {
            this.LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
            this.GetContext().WriteLog(this.LastError);
            return false;
        }

        string exceptionMsg = string.Empty;

        /// Global_UpdateNotice Table
        if (!InitializeUpdateNotice(rawDataArray[0], ref exceptionMsg)) {
            // Returns before ApplyTable, so a partly filled staging dictionary is never published.
            this.LastError = exceptionMsg;
            return false;
        }

        this.initialized = true;
        this.ApplyTable();
        return true;
    }



    /// <summary>
    /// Parses non-empty rows from the second one on, so the first non-empty row is never read, and
    /// keeps only rows marked DATAROW. After the marker, each row needs index, label index, effect
    /// index, image name, x, y and the show flag. A parse error or short row stops the load and
    /// puts the 1-based row number into errorMsg.
    /// </summary>
    static bool InitializeUpdateNotice(string tableRawData, ref string errorMsg) {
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
                Shared.Global_UpdateNoticeInfo updateInfo = new Shared.Global_UpdateNoticeInfo();
                updateInfo.index = Int32.Parse(tableColumns[i++]);
                updateInfo.label_index = Int32.Parse(tableColumns[i++]);
                updateInfo.effect_index = Int32.Parse(tableColumns[i++]);
                updateInfo.imgName = tableColumns[i++];
                updateInfo.imgX = Int32.Parse(tableColumns[i++]);
                updateInfo.imgY = Int32.Parse(tableColumns[i++]);
                // Only the exact text 0 gives false; anything else, including 00 or an empty
                // column, gives true.
                updateInfo.isShow = tableColumns[i++].CompareTo("0") == 0 ? false : true;
                // Dictionary.Add throws on a repeated index, so a duplicate fails the whole reload
                // instead of being skipped.
                m_updateNoticeDicMock.Add(updateInfo.index, updateInfo);
            }
        } catch (System.Exception e) {
            errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, readLine + 1);
            return false;
        }

        return true;

    }




    public static Shared.Global_UpdateNoticeInfo GetUpdateNoticeInfo(int index) {
        Shared.Global_UpdateNoticeInfo info;
        // Returns null when no notice has this index.
        if (m_updateNoticeDic.TryGetValue(index, out info)) {
            return info;
        } else {
            return null;
        }
    }



    public static List< Shared.Global_UpdateNoticeInfo > GetUpdateNoticeAllInfo() {
        // Builds a new list on each call, so changing the list does not touch the table, though
        // the info objects are shared; the order is whatever order the dictionary enumerates.
        return m_updateNoticeDic.Values.ToList();
    }


}
