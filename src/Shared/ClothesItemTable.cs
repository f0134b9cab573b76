/*
 * Holds four static clothing lookups: grade and type by item index, draw items grouped by item
 * index, enchant settings grouped by clothing type, and draw chance by grade. Initialize must run
 * before any getter, since the dictionaries start null and the getters call TryGetValue on them.
 * It builds all four from tab-separated text in argument order, writing straight into the live
 * fields with no staging copy.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class BaseClothesItemInfo
    {
        public int itemIndex;
        public byte clothesGradeCD;
        public byte clothesTypeCD;

        public BaseClothesItemInfo()
        {
            itemIndex = 0;
            clothesGradeCD = 0;
            clothesTypeCD = 0;
        }
    }

    public class BaseClothesDrawItemInfo
    {
        public int itemIndex;
        public byte clothesTypeCD;

        public BaseClothesDrawItemInfo()
        {
            itemIndex = 0;
            clothesTypeCD = 0;
        }
    }

    public class BaseClothesItemEnchantInfo
    {
        public byte clothesTypeCD;
        public byte clothesGradeCD;
        public int costGold;
        public int initMinValue;
        public int initMaxValue;
        public int growMinValue;
        public int growMaxValue;

        public BaseClothesItemEnchantInfo()
        {
            clothesTypeCD = 0;
            clothesGradeCD = 0;
            costGold = 0;
            initMinValue = 0;
            initMaxValue = 0;
            growMinValue = 0;
            growMaxValue = 0;
        }
    }

    public class BaseClothesItemDrawChanceInfo
    {
        public byte clothesGradeCD;
        public int drawChance;

        public BaseClothesItemDrawChanceInfo()
        {
            clothesGradeCD = 0;
            drawChance = 0;
        }
    }

    public class ClothesItemTable
    {
        /// <summary>
        /// Null until Initialize; each call of Initialize replaces all four with new empty
        /// dictionaries before parsing.
        /// </summary>
        private static Dictionary<int, BaseClothesItemInfo> m_clothesItemInfoDic = null;
        private static Dictionary<int, List<BaseClothesDrawItemInfo>> m_clothesDrawItemInfoDic = null;
        private static Dictionary<byte, List<BaseClothesItemEnchantInfo>> m_clothesItemEnchantInfoDic = null;
        private static Dictionary<byte, BaseClothesItemDrawChanceInfo> m_clothesItemDrawChanceInfoDic = null;

        public static bool Initialize(string tableRawData, string tableRawData2, string tableRawData3, string tableRawData4)
        {
            // All four are replaced up front, so on a parse failure the tables parsed so far stay
            // filled, the failing one is partly filled, and the later ones stay empty.
            m_clothesItemInfoDic = new Dictionary<int, BaseClothesItemInfo>();
            m_clothesDrawItemInfoDic = new Dictionary<int, List<BaseClothesDrawItemInfo>>();
            m_clothesItemEnchantInfoDic = new Dictionary<byte, List<BaseClothesItemEnchantInfo>>();
            m_clothesItemDrawChanceInfoDic = new Dictionary<byte, BaseClothesItemDrawChanceInfo>();

            string[] delimiterChar = { "\r\n", "\n" };
            var line = tableRawData.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);
            var line2 = tableRawData2.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);
            var line3 = tableRawData3.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);
            var line4 = tableRawData4.Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                for (int lineIndex = 0; lineIndex < line.Length; ++lineIndex)
                {
                    string[] s = line[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;

                    int i = 1;
                    BaseClothesItemInfo item = new BaseClothesItemInfo();

                    // Three columns follow the marker: item index, grade code, type code;
                    // byte.Parse fails on negative values or values above 255, ending the parse.
                    item.itemIndex = int.Parse(s[i++]);
                    item.clothesGradeCD = byte.Parse(s[i++]);
                    item.clothesTypeCD = byte.Parse(s[i++]);

                    // An item index that repeats keeps its first row.
                    if (m_clothesItemInfoDic.ContainsKey(item.itemIndex))
                    {
                        continue;
                    }

                    m_clothesItemInfoDic.Add(item.itemIndex, item);
                }
            }
            catch
            {
                // Any parse or missing-column error ends Initialize with false, with no message or
                // row number.
                return false;
            }

            try
            {
                for (int lineIndex = 0; lineIndex < line2.Length; ++lineIndex)
                {
                    string[] s = line2[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;

                    int i = 1;
                    BaseClothesDrawItemInfo item = new BaseClothesDrawItemInfo();

                    item.itemIndex = int.Parse(s[i++]);
                    item.clothesTypeCD = byte.Parse(s[i++]);

                    // Several draw rows may share an item index; each is appended to that index's
                    // list in file order.
                    if (!m_clothesDrawItemInfoDic.ContainsKey(item.itemIndex))
                    {
                        m_clothesDrawItemInfoDic.Add(item.itemIndex, new List<BaseClothesDrawItemInfo>());
                    }

                    m_clothesDrawItemInfoDic[item.itemIndex].Add(item);
                }
            }
            catch
            {
                return false;
            }

            try
            {
                for (int lineIndex = 0; lineIndex < line3.Length; ++lineIndex)
                {
                    string[] s = line3[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;

                    int i = 1;
                    BaseClothesItemEnchantInfo item = new BaseClothesItemEnchantInfo();

                    // Column order here is type then grade, the reverse of the item sheet; rows
                    // are grouped by type, and a type's list holds every row for it, including
                    // repeated grades.
                    item.clothesTypeCD = byte.Parse(s[i++]);
                    item.clothesGradeCD = byte.Parse(s[i++]);
                    item.costGold = int.Parse(s[i++]);
                    item.initMinValue = int.Parse(s[i++]);
                    item.initMaxValue = int.Parse(s[i++]);
                    item.growMinValue = int.Parse(s[i++]);
                    item.growMaxValue = int.Parse(s[i++]);

                    if (!m_clothesItemEnchantInfoDic.ContainsKey(item.clothesTypeCD))
                    {
                        m_clothesItemEnchantInfoDic.Add(item.clothesTypeCD, new List<BaseClothesItemEnchantInfo>());
                    }

                    m_clothesItemEnchantInfoDic[item.clothesTypeCD].Add(item);
                }
            }
            catch
            {
                return false;
            }

            try
            {
                for (int lineIndex = 0; lineIndex < line4.Length; ++lineIndex)
                {
                    string[] s = line4[lineIndex].Split('\t');
                    if (!s[0].Equals("DATAROW"))
                        continue;

                    int i = 1;
                    BaseClothesItemDrawChanceInfo item = new BaseClothesItemDrawChanceInfo();

                    item.clothesGradeCD = byte.Parse(s[i++]);
                    item.drawChance = int.Parse(s[i++]);

                    // Grade is the key here, and a repeated grade keeps its first row.
                    if (m_clothesItemDrawChanceInfoDic.ContainsKey(item.clothesGradeCD))
                    {
                        continue;
                    }

                    m_clothesItemDrawChanceInfoDic.Add(item.clothesGradeCD, item);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unknown index; the list and dictionary getters below hand back the
        /// live objects, not copies.
        /// </summary>
        public static BaseClothesItemInfo GetClothesItemInfo(int index)
        {
            BaseClothesItemInfo item = null;
            if (m_clothesItemInfoDic.TryGetValue(index, out item))
            {
                return item;
            }

            return null;
        }

        public static Dictionary<int, BaseClothesItemInfo> GetAllClothesItemInfos()
        {
            return m_clothesItemInfoDic;
        }

        /// <summary>
        /// Every draw row filed under the item index, in file order, or null if there are none.
        /// </summary>
        public static List<BaseClothesDrawItemInfo> GetClothesDrawItemInfo(int index)
        {
            List<BaseClothesDrawItemInfo> item = null;
            if (m_clothesDrawItemInfoDic.TryGetValue(index, out item))
            {
                return item;
            }

            return null;
        }

        public static Dictionary<int, List<BaseClothesDrawItemInfo>> GetAllClothesDrawItemInfos()
        {
            return m_clothesDrawItemInfoDic;
        }

        /// <summary>
        /// Enchant rows for one clothing type; the byte argument is the type code, not a grade.
        /// </summary>
        public static List<BaseClothesItemEnchantInfo> GetClothesItemEnchantInfo(byte index)
        {
            List<BaseClothesItemEnchantInfo> item = null;
            if (m_clothesItemEnchantInfoDic.TryGetValue(index, out item))
            {
                return item;
            }

            return null;
        }

        public static Dictionary<byte, List<BaseClothesItemEnchantInfo>> GetAllClothesItemEnchantInfos()
        {
            return m_clothesItemEnchantInfoDic;
        }

        /// <summary>
        /// Draw chance entry for one grade code, or null.
        /// </summary>
        public static BaseClothesItemDrawChanceInfo GetClothesItemDrawChanceInfo(byte index)
        {
            BaseClothesItemDrawChanceInfo item = null;
            if (m_clothesItemDrawChanceInfoDic.TryGetValue(index, out item))
            {
                return item;
            }

            return null;
        }

        public static Dictionary<byte, BaseClothesItemDrawChanceInfo> GetAllClothesItemDrawChanceInfos()
        {
            return m_clothesItemDrawChanceInfoDic;
        }
    }
}
