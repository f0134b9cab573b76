/*
 * Loads named constants from a tab-separated text file into three static lookups, one each for
 * int, float and string values, and serves them through static getters. OnReload needs a context
 * set through SetContext first. It parses every DATAROW line into fresh staging dictionaries, and
 * only when every line parses does ApplyTable publish them as the live ones. A failed reload
 * leaves the previously published constants in place and puts the reason in LastError. The
 * singleton instance holds only the context and status; the constant data itself is static.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    public class ConstantTable : ThreadSafeSingleton<ConstantTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Constants.txt" };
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
        /// <summary>
        /// Publishes by pointing each live dictionary at its staging dictionary, so the two share
        /// one instance until the next OnReload creates new staging dictionaries; a later reload
        /// therefore never mutates what readers are using.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_int_constants)
            {
                m_int_constants = m_int_constantsMock;
            }
            lock (m_float_constants)
            {
                m_float_constants = m_float_constantsMock;
            }
            lock (m_string_constants)
            {
                m_string_constants = m_string_constantsMock;
            }
        }
        /// <summary>
        /// The numeric values match the type column of a DATAROW line; a row whose code is none of
        /// these falls through the switch and is skipped without error.
        /// </summary>
        private enum eConstantValueType
        {
            TYPE_INT = 1,
            TYPE_FLOAT = 2,
            TYPE_STRING = 3
        }

        public bool OnReload()
        {
            initialized = false;
            m_int_constantsMock = new Dictionary<string, int>();
            m_float_constantsMock = new Dictionary<string, float>();
            m_string_constantsMock = new Dictionary<string, string>();

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            var newlineSeparator = new string[2] { "\r\n", "\n" };
            // Blank lines are dropped here, so the line number reported on a parse error counts
            // only non-empty lines, not raw lines of the file.
            string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);
            int line_index = 0;
            try
            {
                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    // Expected row layout is DATAROW, name, type code, value, separated by tabs;
                    // any other first column, such as a header, is ignored.
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    string constantName = token[index++];
                    eConstantValueType type =(eConstantValueType)int.Parse(token[index++]);
                    switch(type)
                    {
                        case eConstantValueType.TYPE_INT:
                            // The first row for a name wins; later duplicates are skipped before
                            // their value is parsed, so a malformed value on a duplicate row does
                            // not fail the reload.
                            if(!m_int_constantsMock.ContainsKey(constantName))
                            {
                                int value = int.Parse(token[index++]);
                                m_int_constantsMock.Add(constantName, value);
                            }
                            break;
                        case eConstantValueType.TYPE_FLOAT:
                            if (!m_float_constantsMock.ContainsKey(constantName))
                            {
                                // Invariant culture makes "1.5" parse as 1.5 regardless of the
                                // machine's locale.
                                float value = float.Parse(token[index++], CultureInfo.InvariantCulture);
                                m_float_constantsMock.Add(constantName, value);
                            }
                            break;
                        case eConstantValueType.TYPE_STRING:
                            if (!m_string_constantsMock.ContainsKey(constantName))
                            {
                                string value = token[index++];
                                m_string_constantsMock.Add(constantName, value);
                            }
                            break;
                    }

                
                }
            }
            catch (Exception e)
            {
                // A missing column or unparsable number ends up here; the message adds the
                // one-based line number, so an error on lines[2] reports 3.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                initialized = false;
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        static Dictionary<string, int> m_int_constants = new Dictionary<string, int>();
        static Dictionary<string, float> m_float_constants = new Dictionary<string, float>();
        static Dictionary<string, string> m_string_constants = new Dictionary<string, string>();
        static Dictionary<string, int> m_int_constantsMock = new Dictionary<string, int>();
        static Dictionary<string, float> m_float_constantsMock = new Dictionary<string, float>();
        static Dictionary<string, string> m_string_constantsMock = new Dictionary<string, string>();

        /// <summary>
        /// Returns 0 for an unknown name, so a missing constant cannot be told apart from one
        /// defined as 0; GetFloat and GetString follow the same rule with 0 and an empty string.
        /// </summary>
        public static int GetInt(string id){
            int value = 0;
            if(m_int_constants.TryGetValue(id, out value))
            {
                return value;
            }

            return 0;
        }

        public static float GetFloat(string id)
        {
            float value = 0;
            if (m_float_constants.TryGetValue(id, out value))
            {
                return value;
            }

            return 0;
        }

        public static string GetString(string id)
        {
            string value = string.Empty;
            if (m_string_constants.TryGetValue(id, out value))
            {
                return value;
            }

            return string.Empty;
        }

    }
}
