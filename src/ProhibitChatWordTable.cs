/*
 * Loads a newline-separated list of banned chat words and checks or masks text against it.
 * OnReload fills the staging list m_SourceWordsMock. Only when loading succeeds does ApplyTable
 * copy that list into m_SourceWords, which the static IsFound and GetFilteredString read, so a
 * failed reload leaves the previous live list in place. Matching is a case-insensitive substring
 * search, so a banned entry also matches inside longer words.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class ProhibitChatWordTable : ThreadSafeSingleton<ProhibitChatWordTable>, IScriptTable
{
    protected bool initialized;
    protected IScriptContext scriptContext;
    private readonly string[] sourceName = new string[] { "prohibitword_always_chat.txt" };
   
    #region 저장소
    /// <summary>
    /// Live word list read by the static query methods. ApplyTable replaces it as a whole rather
    /// than editing it in place.
    /// </summary>
    private static List<string> m_SourceWords = new List<string>();          
    /// <summary>
    /// Staging list that OnReload clears and refills. Queries see its contents only after
    /// ApplyTable copies them across.
    /// </summary>
    private static List<string> m_SourceWordsMock = new List<string>(); 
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
        lock (m_SourceWords)
        {
            // A new list is built from the staging copy, so the Clear at the start of the next
            // OnReload does not empty the list that queries are reading.
            m_SourceWords = new List<string>(m_SourceWordsMock);
        }
    }

    /// <summary>
    /// 데이터를 읽어들여 메타데이터에 저장한다
    /// </summary>
    public bool OnReload()
    {
        this.initialized = false;

        m_SourceWordsMock.Clear();

        // 파일 로드
        string[] srcData;
        if (!this.GetContext().LoadFile(this.sourceName, out srcData))
        {
            LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
            this.GetContext().WriteLog(LastError);
            return false;
        }

        int i = 0;
        try
        {
            string[] stringSeparators = new string[] { "\r\n", "\n" };
            // RemoveEmptyEntries drops blank lines, including a trailing newline, so each
            // remaining line becomes one entry. No header row is skipped in this table.
            string[] lines = srcData[0].Split(stringSeparators, System.StringSplitOptions.RemoveEmptyEntries);
            string word = string.Empty;

            for (i = 0; i < lines.Length; i++)
            {
                word = lines[i];
                m_SourceWordsMock.Add(word.ToLower());
            }
        }
        catch (System.Exception e)
        {
            // i + 1 is a one-based position among non-blank lines, so it can differ from the
            // file's own line number when the file has blank lines.
            LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
            return false;
        }

        this.initialized = true;
        this.ApplyTable();
        return true;
    }
    #endregion

    #region Public 기능 메소드
    public static bool IsFound(string word)
    {
        string source = word;

        for (int i = 0; i < m_SourceWords.Count; i++)
        {
            string value = m_SourceWords[i];
            if (value == string.Empty)
                continue;

            int idx = source.IndexOf(value, System.StringComparison.OrdinalIgnoreCase);
            bool isFind = idx >= 0;
            if (isFind == true)
            {
                return isFind;
            }
        }

        return false;
    }

    public static string GetFilteredString(string word)
    {
        string _return = word;

        for (int i = 0; i < m_SourceWords.Count; i++)
        {
            string value = m_SourceWords[i];
            if (value == string.Empty)
                continue;

            int idx = _return.IndexOf(value, System.StringComparison.OrdinalIgnoreCase);
            bool isFind = idx >= 0;
            if (isFind == true)
            {
                // Only the first match of each entry is masked. For example, "abcXYZ" with entry
                // "xyz" gives idx 3, removes three characters and inserts "**", giving "abc**".
                // Later entries then search this already-masked string.
                _return = _return.Remove(idx, value.Length);
                _return = _return.Insert(idx, "**");
            }
        }

        return _return;
    }
    #endregion
}
