/*
 * Loads the purchasable-product table from one tab-separated file into a static dictionary keyed
 * by product_index, then answers lookups by product or by item. OnReload parses every DATAROW line
 * into the build dictionary. Only on full success does ApplyTable make it live and start a new
 * empty build dictionary, so a failed reload leaves the previous table in service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
    /// <summary>
    /// One product row; every field is an int read in column order from 1 to 9.
    /// </summary>
    public class BuyItemInfo
    {
        public int product_index;   // 상품번호
        public int item_index;      // 아이템 번호
        public int give_count;      // 지급개수

        public int buy_asset_type;  // 재화종류
        public int buy_price;       // 가격
        public int continue_buy_price; // 연속구입가격

        public int limit_level;     // 레벨제한
        public int limit_licence_cnt;// 기술레벨제한

        public int anyway_cash;     // 무조건결제캐시

        /// <summary>
        /// Zeroing matches the C# defaults for int fields, so a new instance reads as all zeros
        /// before parsing.
        /// </summary>
        public BuyItemInfo()
        {
            product_index = 0;
            item_index = 0;
            give_count = 0;

            buy_asset_type = 0;
            buy_price = 0;
            continue_buy_price = 0;

            limit_level = 0;
            limit_licence_cnt = 0;

            anyway_cash = 0;
        }

    }

    public class Global_BuyItemTable : ThreadSafeSingleton<Global_BuyItemTable>, IScriptTable
    {
        protected bool initialized = false;
        public string LastError { get; set; }
        public string ClassName { get { return this.GetType().ToString(); } }
        private readonly string[] sourceName = { "Global_BuyItem.txt" };
        protected IScriptContext scriptContext = null; 
        public string[] SourceName { get { return sourceName; } }

        static Dictionary<int, BuyItemInfo> m_buyItemInfoDic = new Dictionary<int, BuyItemInfo>();
        static Dictionary<int, BuyItemInfo> m_buyItemInfoDicMock = new Dictionary<int, BuyItemInfo>();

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
        /// Reassigning the field publishes the whole table at once; the new build dictionary keeps
        /// later reloads from altering the published one.
        /// </summary>
        public void ApplyTable()
        {
            lock (m_buyItemInfoDic)
            {
                m_buyItemInfoDic = m_buyItemInfoDicMock;
                m_buyItemInfoDicMock = new Dictionary<int, BuyItemInfo>();
            }
        }

        public bool OnReload()
        {
            initialized = false;
            // Drops rows that a failed earlier reload left in the build dictionary.
            m_buyItemInfoDicMock.Clear();

            string[] rawData;
            if (GetContext().LoadFile(sourceName, out rawData) == false)
            {
                LastError = String.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            int row = 0;

            try
            {
                string[] stringSeparators = new string[] { "\r\n", "\n" };
                string[] lines = rawData[0].Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

                for (row = 0; row < lines.Length; row++)
                {
                    // Lines whose first cell is not exactly DATAROW, such as headers, are skipped.
                    // A line missing any of the nine columns throws IndexOutOfRangeException and
                    // fails the load, reported as row + 1 among non-empty lines.
                    string[] words = lines[row].Split('\t');
                    if (words[0].Equals("DATAROW") == false)
                        continue;
                    int col = 1;

                    BuyItemInfo info = new BuyItemInfo();
                    info.product_index = int.Parse(words[col++]);
                    info.item_index = int.Parse(words[col++]);
                    info.give_count = int.Parse(words[col++]);

                    info.buy_asset_type = int.Parse(words[col++]);
                    info.buy_price = int.Parse(words[col++]);
                    info.continue_buy_price = int.Parse(words[col++]);

                    info.limit_level = int.Parse(words[col++]);
                    info.limit_licence_cnt = int.Parse(words[col++]);

                    info.anyway_cash = int.Parse(words[col++]);

                    // When a product_index repeats, the first row is kept; the same item_index may
                    // still appear under several products.
                    if (m_buyItemInfoDicMock.ContainsKey(info.product_index)) // 이미 있는 정보
                    {
                        continue;
                    }

                    m_buyItemInfoDicMock.Add(info.product_index, info);
                }

            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, row + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return true;
        }

        public static BuyItemInfo GetBuyItemInfo(int index)
        {
            BuyItemInfo info = null;

            if (m_buyItemInfoDic.TryGetValue(index, out info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Scans every product. When several share this item_index it returns whichever the
        /// dictionary enumerates first, and it returns null when none match.
        /// </summary>
        public static BuyItemInfo GetInfoByItemIndex(int item_index)
        {
            foreach (var value in m_buyItemInfoDic)
            {
                if (value.Value.item_index == item_index)
                {
                    return value.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// ToList copies the keys, so the caller gets product_index values, not item_index, in a
        /// list that later reloads do not change.
        /// </summary>
        public static List<int> GetBuyItemIndexesList()
        {
            List<int> productIndexList = m_buyItemInfoDic.Keys.ToList();
            return productIndexList;
        }
    }
}
