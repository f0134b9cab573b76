/*
 * Loads the grade table from one tab-separated file and answers which grade a prize-money amount
 * reaches. OnReload parses DATAROW rows into a staging list and sorts it by required prize money.
 * Only if every row parsed does it swap that list into the live list read by GetList and
 * GetGradeByPrizeMoney. A failed reload leaves the previous live list in place, and the lookup
 * depends on the ascending sort.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// PVP 계급 구간(상금 기준). BattleGradeRange.txt 의 행: 계급 코드(ePVPGrade), 단계(1~3), 이름, 필요 상금.
    /// 목록은 필요 상금 오름차순으로 둔다.
    /// </summary>
    public class BattleGradeRange : ThreadSafeSingleton<BattleGradeRange>, IScriptTable
    {
        protected bool initialized = false;

        protected IScriptContext scriptContext = null;
        private readonly string[] sourceName = { "BattleGradeRange.txt" };

        public string LastError { get; set; }
        public string ClassName
        {
            get { return GetType().ToString(); }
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
        public void ApplyTable()
        {
            lock (m_gradeList)
            {
                // Only the reference is swapped, so readers keep the old list until this point;
                // afterwards both fields point to the same list.
                m_gradeList = m_gradeListMock;
            }
        }
        public bool OnReload()
        {
            initialized = false;
            // A fresh staging list is needed because after the last ApplyTable the staging field
            // still shares the live list, and filling that one would change the table readers are
            // using.
            m_gradeListMock = new List<GradeRangeItem>();

            string[] contents;
            if (!GetContext().LoadFile(sourceName, out contents))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            int line_index = 0;
            try
            {
                var newlineSeparator = new string[2] { "\r\n", "\n" };
                // Blank lines are dropped here, so line_index counts only non-empty lines, and the
                // line number reported on error is counted the same way.
                string[] lines = contents[0].Split(newlineSeparator, StringSplitOptions.RemoveEmptyEntries);

                for (line_index = 0; line_index < lines.Length; line_index++)
                {
                    string[] token = lines[line_index].Split('\t');
                    if (!token[0].Equals("DATAROW")) continue;

                    int index = 1;
                    GradeRangeItem item = new GradeRangeItem();
                    // A missing column throws IndexOutOfRangeException and a value outside 0-255
                    // throws OverflowException; both end in the catch below and fail the whole
                    // reload.
                    item.gradeCode = byte.Parse(token[index++]);
                    item.gradeLevel = byte.Parse(token[index++]);
                    item.gradeName = token[index++];
                    item.gradePrizeMoney = long.Parse(token[index++]);
                    m_gradeListMock.Add(item);
                }
                m_gradeListMock.Sort((a, b) => a.gradePrizeMoney.CompareTo(b.gradePrizeMoney));
            }
            catch (Exception e)
            {
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, line_index + 1);
                return false;
            }

            initialized = true;
            ApplyTable();
            return initialized;
        }

        static List<GradeRangeItem> m_gradeList = new List<GradeRangeItem>();
        static List<GradeRangeItem> m_gradeListMock = new List<GradeRangeItem>();

        /// <summary>
        /// Returns the live list itself, not a copy, so a caller that changes it changes the shared
        /// table.
        /// </summary>
        public static List<GradeRangeItem> GetList()
        {
            return m_gradeList;
        }

        /// <summary>
        /// The highest grade whose prize money is reached; below the first grade (or with an empty
        /// table) the first grade, or a BEGINNER Lv1 item when there is none.
        /// </summary>
        public static GradeRangeItem GetGradeByPrizeMoney(long prizeMoney)
        {
            GradeRangeItem result = null;
            for (int i = 0; i < m_gradeList.Count; i++)
            {
                // Stops at the first grade that needs more money than given. With grades requiring
                // 0, 1000 and 5000, an amount of 3000 passes 0 and 1000, stops at 5000 and returns
                // the 1000 grade; exactly 1000 also reaches that grade because the test is strict.
                if (prizeMoney < m_gradeList[i].gradePrizeMoney)
                    break;
                result = m_gradeList[i];
            }
            if (result == null)
            {
                if (m_gradeList.Count > 0)
                    return m_gradeList[0];
                result = new GradeRangeItem();
                result.gradeCode = (byte)ePVPGrade.BEGINNER;
                result.gradeLevel = 1;
                result.gradeName = ePVPGrade.BEGINNER.ToString();
            }
            return result;
        }
    }
}
