/*
 * Loads the club list from one tab-separated sheet into an ordered list and offers lookups by list
 * position, table index, short name and lie type. OnReload parses into a fresh staging list, and
 * only when every row parses does ApplyTable make it the live list. A failure keeps the previous
 * list and sets LastError with a row number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    public class Club
    {
        public int index;
        public int item_index;
        
        public string name;
        public string short_name;
        public string img_name;

        public eClubModelType model_type;

        public int shot_vangle;
        /// <summary>
        /// Parsed with int.Parse, so the sheet must hold a whole number here even though the field
        /// is a float.
        /// </summary>
        public float shot_max_distance;

        public float base_gauge_speed;
        public float base_gauge_speed_pro;

        public double A;
        public double B;
        public double C;

        public eClubUsableType[] usable_type = new eClubUsableType[5];    // [0]:fw, [1]:rgh, [2]:bun, [3]:puttg, [4]:range

        public ClubPanelty rough_panelty;
        public ClubPanelty bunker_panelty;

        public float bonus_gravity;
        public float bonus_force_factor;

        public float zone_area_init;
    }

    public class ClubListTable : ThreadSafeSingleton<ClubListTable>, IScriptTable
    {
        protected bool initialized = false;

        /// <summary>
        /// List order is file order; GetClub and GetClubsByLandType work in positions of this list
        /// rather than the index column.
        /// </summary>
        private static List<Club> m_clubList = new List<Club>();
        private static List<Club> m_clubListMock = new List<Club>();

        private readonly string[] sourceName = new string[] { "ClubList.txt" };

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
            // Locks the list live before the swap; the staging list becomes the live one, which is
            // why OnReload allocates a new staging list instead of clearing it.
            lock (m_clubList)
            {
                m_clubList = m_clubListMock;
            }
        }

        public bool OnReload()
        {
            initialized = false;

            m_clubListMock = new List<Club>();

            string[] tableRawData;
            if (!GetContext().LoadFile(sourceName, out tableRawData))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

            string[] delimiterChar = { "\r\n", "\n" };
            var line = tableRawData[0].Split(delimiterChar, StringSplitOptions.RemoveEmptyEntries);

            // Parsing begins at the third non-empty line, so the first two are always skipped as
            // headers.
            int lineIndex = 2;
            try
            {
                for (lineIndex = 2; lineIndex < line.Length; lineIndex++)
                {
                    string[] s = line[lineIndex].Split('\t');

                    // This sheet has no DATAROW marker: column 0 is the club index, and a row
                    // whose first column is empty is skipped.
                    if (s[0].Equals(string.Empty))
                    {
                        continue;
                    }

                    int i = 0;

                    Club item = new Club();

                    item.index = int.Parse(s[i++]);
                    item.name = s[i++];
                    item.short_name = s[i++];
                    item.img_name = s[i++];
                    item.model_type = (eClubModelType)(int.Parse(s[i++]));

                    item.shot_vangle = int.Parse(s[i++]);
                    item.shot_max_distance = int.Parse(s[i++]);

                    // The five lie-type columns come right after the shot columns and before the
                    // gauge speeds, filling usable_type in the order its comment gives.
                    for (int j = 0; j < 5; j++)
                    {
                        int usable_type_InInt = int.Parse(s[i++]);
                        item.usable_type[j] = (eClubUsableType)usable_type_InInt;
                    }

                    // Decimal columns use the invariant culture, so the sheet must use a dot as
                    // decimal separator whatever the device locale.
                    item.base_gauge_speed = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.base_gauge_speed_pro = float.Parse(s[i++], CultureInfo.InvariantCulture);

                    item.A = double.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.B = double.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.C = double.Parse(s[i++], CultureInfo.InvariantCulture);

                    item.rough_panelty.distance = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.rough_panelty.timing_zone = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.rough_panelty.power_gage = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.rough_panelty.landing_area = float.Parse(s[i++], CultureInfo.InvariantCulture);

                    item.bunker_panelty.distance = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.bunker_panelty.timing_zone = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.bunker_panelty.power_gage = float.Parse(s[i++], CultureInfo.InvariantCulture);
                    item.bunker_panelty.landing_area = float.Parse(s[i++], CultureInfo.InvariantCulture);

                    item.bonus_gravity = float.Parse(s[i++], CultureInfo.InvariantCulture);

                    item.bonus_force_factor = float.Parse(s[i++], CultureInfo.InvariantCulture);

                    m_clubListMock.Add(item);
                }
            }
            catch (Exception e)
            {
                // The row number is lineIndex + 1 among non-empty lines, so the first parsed row,
                // lineIndex 2, reports 3.
                LastError = string.Format("{0} ({1}번째 줄)", e.Message, lineIndex + 1);
                return false;
            }

            initialized = true;
            ApplyTable();

            return true;
        }

        public static Club GetClub(int index)
        {
            // Looks up by list position, not by the club's index column; an out-of-range position
            // returns null.
            if (index < 0 || index >= m_clubList.Count)
                return null;

            return m_clubList[index];
        }

        /// <summary>
        /// Searches the index column; when none matches, the last club in the list is returned
        /// instead of null, and an empty list makes that indexer throw.
        /// </summary>
        public static Club GetClubByTableIndex(int tableIndex)
        {
            for (int i = 0; i < m_clubList.Count; ++i)
            {
                if (tableIndex == m_clubList[i].index)
                {
                    return m_clubList[i];
                }
            }

            return m_clubList[m_clubList.Count - 1];
        }

        public static Club GetClubByShortname(string short_name)
        {
            for (int i = 0; i < m_clubList.Count; ++i)
            {
                // Exact, case-sensitive comparison; a null argument throws.
                if (short_name.Equals(m_clubList[i].short_name))
                {
                    return m_clubList[i];
                }
            }

            return null;
        }

        public static List<int> GetClubsByLandType(eShotLandType inp)
        {
            List<int> result = new List<int>();

            for (int i = 0; i < m_clubList.Count; ++i)
            {
                // Collects list positions of clubs whose usable_type entry for this lie is neither
                // UNUSABLE nor MAX, e.g. clubs at positions 0 and 3 usable on this lie give [0,
                // 3]; the enum's numeric value indexes the five-entry array directly.
                if (m_clubList[i].usable_type[(int)inp] != eClubUsableType.UNUSABLE && m_clubList[i].usable_type[(int)inp] != eClubUsableType.MAX)
                {
                    result.Add(i);
                }
            }

            return result;
        }
    }
}
