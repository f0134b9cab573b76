/*
 * Loads a credits text file into two static results: a block of free text taken from between a
 * LEFT marker line and a RIGHT marker line, and an ordered list of key/value pairs from the
 * tab-separated lines after the RIGHT section. OnReload builds both into staging fields and calls
 * ApplyTable to publish them only when parsing finishes. On failure, the previously published text
 * and list stay as they were and LastError holds the reason.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class CreditTable : ThreadSafeSingleton<CreditTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Credit.txt" };

        public string LastError { get; set; }
        public string ClassName
        {
            get { return GetType().ToString(); }
        }
        public string[] SourceName
        {
            get
            {
                return sourceName;
            }
        }
        public bool IsInitialized() {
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
        public void ApplyTable()
        {
            lock (m_contents)
            {
                m_contents = m_contentsMock;
            }

            m_leftText = m_leftTextMock;
        }

        public bool OnReload()
        {
            initialized = false;           
            m_contentsMock = new List<KeyValuePair<string, string>>();
            m_leftTextMock = string.Empty;

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }
            
            var newlineSeparator = new string[2] { "\r\n", "\n" };
            string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);
            int line_index = 0;
            try
            {
                // Skips everything up to the first line beginning with LEFT; the increment after
                // the loop then steps over the marker line itself.
                while (!lines[line_index].StartsWith("LEFT"))
                {
                    if (line_index >= lines.Length)
                    {
                        LastError = "LEFT : line error";
                        return false;
                    }
                    line_index++;
                }
                line_index++;

                while (!lines[line_index].StartsWith("RIGHT"))
                {
                    if (line_index >= lines.Length)
                    {
                        LastError = "RIGHT : line error";
                        return false;
                    }

                    // Each line between the markers is appended with a trailing newline; blank
                    // lines were already removed by the split, so they never appear in the text.
                    m_leftTextMock += lines[line_index] + "\n";
                    line_index++;
                    continue;
                }

                // The first increment steps past the RIGHT line and the second skips the line
                // after it, so pairs start two lines below RIGHT.
                line_index++;
                line_index++;

                for (; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    // A line without a tab becomes a key with an empty value; with tabs, only the
                    // first two columns are kept, e.g. "A\tB\tC" yields (A, B).
                    if (token.Length == 1)
                        m_contentsMock.Add(new KeyValuePair<string, string>(token[0], string.Empty));
                    else
                        m_contentsMock.Add(new KeyValuePair<string, string>(token[0], token[1]));
                
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}��° ��)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;

        }

        public static string m_leftText = string.Empty;
        private static string m_leftTextMock = string.Empty;
        public static List<KeyValuePair<string, string>> m_contents = new List<KeyValuePair<string, string>>();
        public static List<KeyValuePair<string, string>> m_contentsMock = new List<KeyValuePair<string, string>>();
    }
}
