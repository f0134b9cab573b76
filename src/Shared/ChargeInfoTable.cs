/*
 * Loads three purchase catalogues: gold and ChargeInfo_Teepeg products keyed by index, and gem
 * products grouped by country code. Each table class follows the same cycle: OnReload builds new
 * staging collections from the loaded files, a parse failure returns false with LastError set, and
 * only full success calls ApplyTable to point the live static fields at the staging ones. Static
 * getters read the live fields and return null for unknown keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Shared
{
    public class ChargeInfo_Gold
    {
        public int index;
        public string name;
        public string img;
        public int charge_amount;
        public int deduct_trophy;
    }

    /// <summary>
    /// Same columns as ChargeInfo_Gold; these rows come from the second source file and are stored
    /// in the m_infoDic_Golfball dictionaries.
    /// </summary>
    public class ChargeInfo_Teepeg
    {
        public int index;
        public string name;
        public string img;
        public int charge_amount;
        public int deduct_trophy;
    }

    public class ChargeInfoTable_BaseObject : ThreadSafeSingleton<ChargeInfoTable_BaseObject>, IScriptTable
    {
        protected bool initialized = false;

        /// <summary>
        /// Live dictionaries read by the static getters; OnReload never fills them directly, it
        /// replaces them, so readers see one complete table at a time.
        /// </summary>
        private static Dictionary<int, ChargeInfo_Gold> m_infoDic_Gold = new Dictionary<int, ChargeInfo_Gold>();
        private static Dictionary<int, ChargeInfo_Teepeg> m_infoDic_Golfball = new Dictionary<int, ChargeInfo_Teepeg>();

        /// <summary>
        /// Staging dictionaries filled by OnReload; after ApplyTable they are the same objects as
        /// the live ones until the next OnReload allocates fresh ones.
        /// </summary>
        private static Dictionary<int, ChargeInfo_Gold> m_infoDic_GoldMock = new Dictionary<int, ChargeInfo_Gold>();
        private static Dictionary<int, ChargeInfo_Teepeg> m_infoDic_GolfballMock = new Dictionary<int, ChargeInfo_Teepeg>();

        /// <summary>
        /// File order matters: OnReload parses tableRawData[0] as gold rows and tableRawData[1] as
        /// ChargeInfo_Teepeg rows.
        /// </summary>
        private readonly string[] sourceName = new string[] { "Global_ProductGold.txt", "Global_ProductTeepeg.txt" };

        #region [인터페이스]

        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }
        public string[] SourceName { get { return sourceName; } }

        protected IScriptContext scriptContext;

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
            // Each lock is on the dictionary live before its swap and guards only the assignment;
            // the staging objects themselves become the live ones, and no fresh staging copy is
            // made here.
            lock (m_infoDic_Gold)
            {
                m_infoDic_Gold = m_infoDic_GoldMock;
            }

            lock (m_infoDic_Golfball)
            {
                m_infoDic_Golfball = m_infoDic_GolfballMock;
            }
        }

        public bool OnReload()
        {
            initialized = false;

            // Fresh staging objects are allocated instead of calling Clear, because after the last
            // ApplyTable the old staging dictionaries are the live ones and clearing them would
            // empty the tables readers use.
            m_infoDic_GoldMock = new Dictionary<int, ChargeInfo_Gold>();
            m_infoDic_GolfballMock = new Dictionary<int, ChargeInfo_Teepeg>();

            string[] tableRawData;
            if (!GetContext().LoadFile(sourceName, out tableRawData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            string errorMessage = string.Empty;

            // Gold rows are parsed first; if the second file then fails, the gold rows stay only
            // in staging and neither table is applied, so both live tables keep their previous
            // contents.
            if (!Initialize_GoldInfo(tableRawData[0], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            if (!Initialize_GolfballInfo(tableRawData[1], ref errorMessage))
            {
                LastError = errorMessage;
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        public bool Initialize_GoldInfo(string tableRawData, ref string errorMsg)
        {
            string[] delimiterChar = { "\r\n", "\n" };
            var line = tableRawData.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);

            // Starting at 1 skips the first non-empty line whatever it holds, and after that only
            // DATAROW rows are read.
            int lineIndex = 1;
            try
            {
                for (lineIndex = 1; lineIndex < line.Length; lineIndex++)
                {
                    string[] s = line[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;

                    int i = 1;
                    ChargeInfo_Gold item = new ChargeInfo_Gold();

                    item.index = int.Parse(s[i++]);
                    item.name = s[i++];
                    item.img = s[i++];
                    item.charge_amount = int.Parse(s[i++]);
                    item.deduct_trophy = int.Parse(s[i++]);

                    // For a repeated index the first row is kept.
                    if (m_infoDic_GoldMock.ContainsKey(item.index))
                    {
                        continue;
                    }

                    m_infoDic_GoldMock.Add(item.index, item);
                }
            }
            catch (Exception e)
            {
                // The row number is lineIndex + 1 among non-empty lines, e.g. a failure at
                // lineIndex 4 reports 5.
                errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
                return false;
            }

            return true;
        }
        
        public bool Initialize_GolfballInfo(string tableRawData, ref string errorMsg)
        {
            string[] delimiterChar = { "\r\n", "\n" };
            var line = tableRawData.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                // lineIndex is scoped to this loop, so the message set in the catch carries only
                // the exception text, with no row number.
                for (int lineIndex = 1; lineIndex < line.Length; lineIndex++)
                {
                    string[] s = line[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;
                
                    int i = 1;
                    ChargeInfo_Teepeg item = new ChargeInfo_Teepeg();

                    item.index = int.Parse(s[i++]);
                    item.name = s[i++];
                    item.img = s[i++];
                    item.charge_amount = int.Parse(s[i++]);
                    item.deduct_trophy = int.Parse(s[i++]);

                    if (m_infoDic_GolfballMock.ContainsKey(item.index))
                    {
                        continue;
                    }

                    m_infoDic_GolfballMock.Add(item.index, item);
                }

            }
            catch (Exception e)
            {
                errorMsg = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unknown index; the gold and ChargeInfo_Teepeg getters read the live
        /// dictionaries without locking.
        /// </summary>
        public static ChargeInfo_Gold GetGoldInfo(int index)
        {
            ChargeInfo_Gold item = null;
            if (m_infoDic_Gold.TryGetValue(index, out item))
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// Returns the live dictionary itself, so a caller that changes it alters what other
        /// readers see until the next reload replaces it.
        /// </summary>
        public static Dictionary<int, ChargeInfo_Gold> GetAllGoldInfos()
        {
            return m_infoDic_Gold;
        }

        public static ChargeInfo_Teepeg GetGolfballInfo(int index)
        {
            ChargeInfo_Teepeg item = null;
            if (m_infoDic_Golfball.TryGetValue(index, out item))
            {
                return item;
            }

            return null;
        }

        public static Dictionary<int, ChargeInfo_Teepeg> GetAllGolfballInfos()
        {
            return m_infoDic_Golfball;
        }
    }

    /// <summary>
    /// One gem product for one country; item_price holds the two price columns that follow
    /// billingName, in file order.
    /// </summary>
    public class ChargeInfo_GEM
    {
        public short product_id;
        public string name;
        public string img;
        public short charge_amount;
        public string countryCode;
        public string billingName;
        public string[] item_price = new string[2];
    }

    public class ChargeInfoTable_GEM : ThreadSafeSingleton<ChargeInfoTable_GEM>, IScriptTable
    {
        protected bool initialized = false;

        /// <summary>
        /// Keyed by country code; each list keeps that country's rows in file order, and repeated
        /// product ids are all kept.
        /// </summary>
        private static Dictionary<string, List<ChargeInfo_GEM>> m_infoDic = new Dictionary<string, List<ChargeInfo_GEM>>();
        private static Dictionary<string, List<ChargeInfo_GEM>> m_infoDicMock = new Dictionary<string, List<ChargeInfo_GEM>>();

        private readonly string[] sourceName = new string[] { "Global_ProductGem.txt" };


        #region [인터페이스]
        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }
        public string[] SourceName { get { return sourceName; } }

        protected IScriptContext scriptContext;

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
            lock (m_infoDic)
            {
                m_infoDic = m_infoDicMock;
            }
        }

        public bool OnReload()
        {
            initialized = false;

            // A new staging dictionary rather than a cleared one, because after ApplyTable the
            // staging and live fields share one object.
            m_infoDicMock = new Dictionary<string, List<ChargeInfo_GEM>>();

            string[] tableRawData;
            if (!GetContext().LoadFile(sourceName, out tableRawData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            string[] delimiterChar = { "\r\n", "\n" };
            var line = tableRawData[0].Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);

            // Parsing starts at the second non-empty line; a failure reports lineIndex + 1 as the
            // row in LastError.
            int lineIndex = 1;
            try
            {
                for (lineIndex = 1; lineIndex < line.Length; lineIndex++)
                {
                    string[] s = line[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;

                    int i = 1;
                    ChargeInfo_GEM item = new ChargeInfo_GEM();

                    item.product_id = short.Parse(s[i++]);
                    item.name = s[i++];
                    item.img = s[i++];
                    item.charge_amount = short.Parse(s[i++]);
                    item.countryCode = s[i++];
                    item.billingName = s[i++];
                    // Exactly two price columns are read; a row with fewer columns throws
                    // IndexOutOfRangeException and fails the whole reload.
                    for (int j = 0; j < 2; ++j)
                    {
                        item.item_price[j] = s[i++];
                    }

                    List<ChargeInfo_GEM> list = null;
                    // Groups rows by country: the first row for a code creates its list, and later
                    // rows append to it.
                    if (!m_infoDicMock.TryGetValue(item.countryCode, out list))
                    {
                        list = new List<ChargeInfo_GEM>();
                        m_infoDicMock.Add(item.countryCode, list);
                    }

                    list.Add(item);
                }
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        /// <summary>
        /// Linear search of that country's list; the first product with a matching id wins, and an
        /// unknown country or id returns null.
        /// </summary>
        public static ChargeInfo_GEM GetInfo(string country, short index)
        {
            List<ChargeInfo_GEM> list = null;
            if (m_infoDic.TryGetValue(country, out list))
            {
                foreach (ChargeInfo_GEM item in list)
                {
                    if (item.product_id == index)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        public static List<string> GetStoreCountryCodeList()
        {
            // A copy of the keys, so the caller's list is unaffected by later reloads.
            List<string> code = new List<string>(m_infoDic.Keys);
            return code;
        }

        public static ChargeInfo_GEM GetInfoByMarketItemID(string country, eMarketCode market, string item_id)
        {
            List<ChargeInfo_GEM> list = null;
            if (m_infoDic.TryGetValue(country, out list))
            {
                foreach (ChargeInfo_GEM item in list)
                {
                    // A product matches when billingName is non-null, its length is greater than
                    // the numeric value of market, and it equals item_id exactly; e.g. with market
                    // value 1, a billingName of "gem_01" (length 6) matches only when item_id is
                    // "gem_01".
                    if (item.billingName != null && item.billingName.Length > (int)market && item.billingName.Equals(item_id))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public static string GetIOSProductIDs(string country)
        {
            string result = string.Empty;

            List<ChargeInfo_GEM> list = null;
            if (m_infoDic.TryGetValue(country, out list))
            {
                foreach (ChargeInfo_GEM item in list)
                {
                    // Joins billingName values with commas, e.g. "a", "b", "c" gives "a,b,c", and
                    // an unknown country gives an empty string; because the check tests the
                    // running result, an empty first name adds no separator before the second.
                    if (result != string.Empty)
                    {
                        result += ",";
                    }
                    result += item.billingName;
                }
            }

            return result;
        }

        public static List<ChargeInfo_GEM> GetOnSaleTrophyItem(string languageCode, eMarketCode market)
        {
            List<ChargeInfo_GEM> list = null;
            // languageCode is used as the country key; the live list itself is returned, not a
            // copy, and null when the key is absent.
            if (m_infoDic.TryGetValue(languageCode, out list))
            {
                return list;
            }

            return null;
        }
    }
}
