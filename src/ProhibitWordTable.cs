/*
 * Holds two banned-word lists, a main list and a partial list, and queries them with a
 * case-insensitive substring search. OnReload fills two staging lists, with srcData[0] feeding the
 * main list and srcData[1] the partial list. Only when both parse does ApplyTable copy them into
 * the live public lists that IsFound and IsFoundPartial read. A failure at any step returns false
 * and leaves the live lists as they were.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class ProhibitWordTable : ThreadSafeSingleton<ProhibitWordTable>, IScriptTable
{
    protected bool initialized;
    protected IScriptContext scriptContext;
    private readonly string[] sourceName = new string[] { "prohibitword_always.txt", "prohibitword_partial.txt" };
   
    #region 저장소
    /// <summary>
    /// Live main list. It is public and static, so other code can read it directly, and ApplyTable
    /// replaces the reference rather than editing the list.
    /// </summary>
    public static List<string> m_SourceWords = new List<string>();
	
    public static List<string> m_PartialWorlds = new List<string>();        // 부분 단어(부분 단어가 포함되어 있으면 필터링)

    /// <summary>
    /// Staging copies filled by OnReload. Their contents reach the live lists only through
    /// ApplyTable.
    /// </summary>
    public static List<string> m_SourceWordsMock = new List<string>(); 
	
    public static List<string> m_PartialWorldsMock = new List<string>(); 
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
        // Each live list is rebuilt as a fresh copy, so the Clear at the start of the next
        // OnReload leaves the data that queries are using untouched.
        lock (m_SourceWords)
        {
            m_SourceWords = new List<string>(m_SourceWordsMock);
        }
        lock (m_PartialWorlds)
        {
            m_PartialWorlds = new List<string>(m_PartialWorldsMock);
        }
    }

    /// <summary>
    /// 데이터를 읽어들여 메타데이터에 저장한다
    /// </summary>
    public bool OnReload()
    {
        this.initialized = false;

        // Both staging lists are cleared together, so a reload never mixes new entries with
        // entries from an earlier load.
        m_SourceWordsMock.Clear();
		m_PartialWorldsMock.Clear();

        // 파일 로드
        string[] srcData;
        if (!this.GetContext().LoadFile(this.sourceName, out srcData))
        {
            LastError = string.Format("{0} - GetContext().LoadFile() Failed", this.ClassName);
            this.GetContext().WriteLog(LastError);
            return false;
        }

		// Splitting on both separators handles Windows and Unix line endings. RemoveEmptyEntries
		// drops blank lines, so each remaining line is one word.
		string[] stringSeparators = new string[] { "\r\n", "\n" };

        int i = 0;
        try
        {
            string[] lines = srcData[0].Split(stringSeparators, System.StringSplitOptions.RemoveEmptyEntries);
            for (i = 0; i < lines.Length; i++)
            {
                string value = lines[i];
                // Entries are kept exactly as written. Case is handled at query time by
                // OrdinalIgnoreCase.
                m_SourceWordsMock.Add(value);
            }
        }
        catch (System.Exception e)
        {
            LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
            return false;
        }

        // The partial list is parsed only after the main list succeeds. Because i is reused, a
        // line number reported from here counts lines of the second text.
        try
        {
            string[] partial_lines = srcData[1].Split(stringSeparators, System.StringSplitOptions.RemoveEmptyEntries);
            for (i = 0; i < partial_lines.Length; i++)
            {
                string value = partial_lines[i];
                m_PartialWorldsMock.Add(value);
            }
        }
        catch (System.Exception e)
        {
            LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
            return false;
        }

        this.initialized = true;
        this.ApplyTable();
        return true;
    }
    #endregion

    #region Public 기능 메소드
    /// <summary>
    /// Returns true on the first entry found anywhere inside word. For example, the entry "abc"
    /// matches "xABCy".
    /// </summary>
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

    /// <summary>
    /// Runs the same search as IsFound but over the partial list, returning true as soon as any
    /// entry appears in word.
    /// </summary>
    public static bool IsFoundPartial(string word)
    {
        string source = word;

        for (int i = 0; i < m_PartialWorlds.Count; i++)
        {
            string value = m_PartialWorlds[i];
            if (value == string.Empty)
                continue;

            int idx = source.IndexOf(value, System.StringComparison.OrdinalIgnoreCase);
            if (idx >= 0)
            {
                return true;
            }
        }

        return false;
    }

    #endregion
}
