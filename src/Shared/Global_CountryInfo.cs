/*
 * Loads the country table, keyed by country code, holding Korean and English names, a country
 * number and a resource string. OnReload loads the file through the script context and hands its
 * first source to Initialize_CountryInfo, which fills a static staging dictionary. OnReload then
 * swaps that dictionary in with ApplyTable. The instance method GetInfo reads only the live
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class Global_CountryInfo
    {
        public int countryNum;
        public string nameKr = string.Empty;
        public string nameEn = string.Empty;
        public string countryCode = string.Empty;
        public string countryRes = string.Empty;
    }

    /// <summary>
    /// No access modifier, so the class is internal to its assembly, unlike the other tables here.
    /// </summary>
    class Global_CountryInfoTable : ThreadSafeSingleton<Global_CountryInfoTable>, IScriptTable
    {
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_CountryInfo.txt" };

        private static Dictionary<string, Global_CountryInfo> m_countryDic = new Dictionary<string, Global_CountryInfo>();
        private static Dictionary<string, Global_CountryInfo> m_countryDicMock = new Dictionary<string, Global_CountryInfo>();

        #region override interface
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
        #endregion

        public void ApplyTable()
        {
            lock (m_countryDic)
            {
                m_countryDic = m_countryDicMock;
                m_countryDicMock = new Dictionary<string, Global_CountryInfo>();
            }
        }

        public bool OnReload()
        {
            initialized = false;
            m_countryDicMock.Clear();

            string[] tableRawDatas;
            if (GetContext().LoadFile(sourceName, out tableRawDatas) == false)
            {
                LastError = String.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            string errorMsg = string.Empty;
            // On a parse error the message from Initialize_CountryInfo becomes LastError and
            // nothing is swapped in.
            if (Initialize_CountryInfo(tableRawDatas[0], ref errorMsg) == false)
            {
                LastError = errorMsg;
                return false;
            }

            initialized = true;

            // make thread safe table data
            ApplyTable();

            return true;
        }

        /// <summary>
        /// Fills only the staging dictionary. Called on its own without ApplyTable, its rows never
        /// become visible to GetInfo.
        /// </summary>
        public bool Initialize_CountryInfo(string tableRawData, ref string errorMsg)
        {
            string[] splitter = new string[] { "\r\n", "\n" };
            string[] token = tableRawData.Split(splitter, StringSplitOptions.RemoveEmptyEntries);

            int i = 0;

            try
            {
                for (i = 0; i < token.Length; ++i)
                {
                    string[] words = token[i].Split('\t');

                    if (!words[0].Equals("DATAROW"))
                        continue;

                    // Starting at 2 skips the column right after the DATAROW tag.
                    int pos = 2;

                    Global_CountryInfo info = new Global_CountryInfo();

                    info.nameKr = words[pos++];
                    info.nameEn = words[pos++];
                    info.countryNum = int.Parse(words[pos++]);
                    info.countryCode = words[pos++];

                    // Skips the column between the country code and the resource column.
                    ++pos;

                    info.countryRes = words[pos++];

                    // Keys use the default case-sensitive string comparer. The first row for a
                    // code wins and later duplicates are ignored.
                    if (!m_countryDicMock.ContainsKey(info.countryCode))
                    {
                        m_countryDicMock.Add(info.countryCode, info);
                    }                    
                }
            }
            catch (Exception e)
            {
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unknown code. A null countryCode makes Dictionary.TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public Global_CountryInfo GetInfo(string countryCode)
        {
            Global_CountryInfo country = null;

            if (m_countryDic.TryGetValue(countryCode, out country))
            {
                return country;
            }

            return null;
        }
    }
}
