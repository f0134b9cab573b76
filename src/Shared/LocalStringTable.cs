/*
 * Loads the "LocalString" text asset from Resources into a fixed array of 1000 strings indexed by
 * id. FileRead reads the asset and passes its text to Initialize, which parses tab-separated
 * DATAROW lines. GetString then looks up an id by int or by enum.
 */
using UnityEngine;
using System;
using System.IO;

namespace Shared
{
    public class LocalStringTable : MonoBehaviour
    {
        private static bool m_bInitialized = false;

        private static string[] m_LocalString = null;

        public static void FileRead()
        {
            TextAsset ta = Resources.Load("LocalString") as TextAsset;
            MemoryStream ms = new MemoryStream(ta.bytes);
            TextReader tr = new StreamReader(ms);

            string raw_data = tr.ReadToEnd();

            Initialize(raw_data);
        }

        public static bool Initialize(string tableRawData)
        {
            m_bInitialized = false;
            // Ids must be 0..999. A larger or negative id throws inside the try, so Initialize
            // returns false with the rows read so far kept and m_bInitialized false.
            m_LocalString = new string[1000];

            string[] waiverStrData = { "\r\n", "\n" };
            // Blank lines are dropped before the first two remaining lines are skipped.
            string[] str = tableRawData.Split(waiverStrData, StringSplitOptions.RemoveEmptyEntries);

            try
            {

                for (int i = 2; i < str.Length; i++)
                {
                    string[] value = str[i].Split('\t');

                    // Only rows whose first column is "DATAROW" count. Column 1 is the numeric id
                    // and column 2 is the text.
                    if (!value[0].Equals("DATAROW"))
                        continue;

                    int idx = 1;
                    int id;
                    string temp = string.Empty;

                    id = int.Parse(value[idx++]);
                    temp = value[idx++];
                    // Turns the two-character sequence backslash-n into a real newline. A repeated
                    // id overwrites the earlier text.
                    m_LocalString[id] = temp.Replace("\\n", "\n");

                }
            }
            catch (Exception)
            {
                return false;
            }

            m_bInitialized = true;
            return true;
        }

        public static bool IsInitialized()
        {
            return m_bInitialized;
        }

        /// <summary>
        /// Needs Initialize to have run, since the array is null before that. An index outside
        /// 0..999 throws.
        /// </summary>
        public static string GetString(int index)
        {
            if (m_LocalString[index] != null)
                return m_LocalString[index];

            return string.Empty;
        }

        /// <summary>
        /// Unlike the int overload, this returns an empty string when the table has not been built.
        /// </summary>
        public static string GetString(eLocalString e)
        {
            if (m_LocalString != null)
            {
                if (m_LocalString[(int)e] != null)
                    return m_LocalString[(int)e];
            }

            return string.Empty;
        }

    }

}
