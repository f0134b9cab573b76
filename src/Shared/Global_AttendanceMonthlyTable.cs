/*
 * Loads monthly attendance rewards from one tab-separated file and groups them by user type.
 * OnReload parses each DATAROW row into a staging dictionary of per-type lists, publishes it with
 * ApplyTable, and then sorts each list by day. GetAttendanceItemList and GetAttedanceItem read
 * only the published dictionary, and a failed parse leaves the previous one live.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// One reward for a given day of the monthly attendance.
    /// </summary>
    public class AttendanceMonthlyItem
    {
        /// <summary>
        /// Parsed as a byte, so a day above 255 fails the reload; nothing checks it against the
        /// length of a month.
        /// </summary>
        public byte day;
        public int itemindex;
        public int qty;
    }

    /// <summary>
    /// Loads Global_Attendance_Monthly.txt into reward lists grouped by user type.
    /// </summary>
    public class Global_AttendanceMonthlyTable : ThreadSafeSingleton<Global_AttendanceMonthlyTable>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "Global_Attendance_Monthly.txt" };

        /// <summary>
        /// Live table read by the getters, keyed by user type.
        /// </summary>
        static Dictionary<int, List<AttendanceMonthlyItem>> m_rewardDic = new Dictionary<int, List<AttendanceMonthlyItem>>();
        /// <summary>
        /// Staging table filled by OnReload, then swapped in by ApplyTable.
        /// </summary>
        static Dictionary<int, List<AttendanceMonthlyItem>> m_rewardDicMock = new Dictionary<int, List<AttendanceMonthlyItem>>();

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
            lock (m_rewardDic)
            {
                m_rewardDic = m_rewardDicMock;
            }
        }
        public bool OnReload()
        {
            initialized = false;
            // Replaced on each reload because after a swap both fields share one dictionary;
            // reusing it would add rows to the live table.
            m_rewardDicMock = new Dictionary<int, List<AttendanceMonthlyItem>>();

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            var newlineSeparator = new string[2] { "\r\n", "\n" };
            // Blank lines are removed, so the line number in an error message counts only
            // non-empty lines.
            string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);
            int line_index = 0;
            try
            {
                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    byte userType = 0;
                    AttendanceMonthlyItem item = new AttendanceMonthlyItem();
                    item.day = byte.Parse(token[index++]);
                    // userType is a byte stored under an int key, so lookups with a byte land on
                    // the same key.
                    userType = byte.Parse(token[index++]);
                    item.itemindex = int.Parse(token[index++]);
                    item.qty = int.Parse(token[index++]);


                    List<AttendanceMonthlyItem> itemList = null;
                    // The first row for a user type creates its list, and later rows for that type
                    // append to the same list.
                    if (!m_rewardDicMock.TryGetValue(userType, out itemList))
                    {
                        itemList = new List<AttendanceMonthlyItem>();
                        m_rewardDicMock.Add(userType, itemList);
                    }
                    // Rows accumulate in file order; duplicate days are kept.
                    itemList.Add(item);
                }
            }
            catch (Exception e)
            {
                // A missing column or an unparsable number stops the reload here, before
                // ApplyTable, so nothing from this file is published.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();

            // Sorting runs after publishing, on the now-live lists, so a reader during this loop
            // may see them unsorted.
            foreach(var list in m_rewardDic.Values)
            {
                // List.Sort is not stable, so two rows with the same day may end up in either
                // order, whatever their order in the file.
                list.Sort((lhs, rhs) =>
                {
                    return lhs.day.CompareTo(rhs.day);
                });
            }
            return true;
        }

        public List<AttendanceMonthlyItem> GetAttendanceItemList(byte userType)
        {
            List<AttendanceMonthlyItem> itemList = null;
            if (!m_rewardDic.TryGetValue(userType, out itemList))
            {
                // An unknown user type gets a new empty list on each call, not one stored in the
                // table; a known type gets the live list itself, so changing it changes the table.
                itemList = new List<AttendanceMonthlyItem>();
            }
            return itemList;
        }

        /// <summary>
        /// Returns the first reward for the day after sorting, or null if the day has none.
        /// </summary>
        public AttendanceMonthlyItem GetAttedanceItem(byte userType, byte day)
        {
            List<AttendanceMonthlyItem> itemList = GetAttendanceItemList(userType);
            // This is a linear scan, and a user type with no rows yields an empty list and so
            // null.
            AttendanceMonthlyItem item = itemList.Find(x => x.day == day);
            return item;
        }
    }
}
