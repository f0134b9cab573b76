/*
 * Parses raw tab-separated text into a static map from course index to the list of its shot
 * positions and field types. Initialize replaces the map, reads each DATAROW line into a
 * PvpMapDummyDataInfo and appends it to its course's list in file order. GetPvpDummyList then
 * hands back that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
    /// <summary>
    /// PVP Map 정보
    /// </summary>
    public class PvpMapDummyDataInfo
    {
        public int course_index;
        public int shot_index;

        public float x;
        public float y;
        public float z;

        public eShotResultType field_type;
    }
    
    public class PvpMapDummyDataTable
    {
        #region IScriptTable
        private static bool m_bInitialized;

        private static Dictionary<int, List<PvpMapDummyDataInfo>> m_pvpDummyInfoDic = null;
        
        public static bool Initialize(string tableRawData)
        {
            m_bInitialized = false;
            // The map is replaced on every call, so a second Initialize discards the earlier
            // courses.
            m_pvpDummyInfoDic = new Dictionary<int, List<PvpMapDummyDataInfo>>();

            // 행단위 분리
            string[] stringSeparators = new string[] { "\r\n", "\n" };
            string[] lines = tableRawData.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            // 유효성 체크
            try
            {
                // 2번째 줄부터 실제 데이터
                // 1행 : 컬럼 설명
                // 2행 : 빈 행
                // 3행 : 기본값 행
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] values = lines[i].Split('\t');
                    // Reading starts at the second non-blank line and keeps only DATAROW rows.
                    // Columns from 1 onward hold course, shot, x, y, z and field type.
                    if (!values[0].Equals("DATAROW"))
                        continue;

                    int c = 1;

                    // 코스 정보
                    PvpMapDummyDataInfo info = new PvpMapDummyDataInfo();
                    info.course_index = int.Parse(values[c++]);
                    info.shot_index = int.Parse(values[c++]);
                    // InvariantCulture makes the period the decimal separator regardless of the
                    // machine's locale, so "1.5" parses the same everywhere.
                    info.x = float.Parse(values[c++], CultureInfo.InvariantCulture);
                    info.y = float.Parse(values[c++], CultureInfo.InvariantCulture);
                    info.z = float.Parse(values[c++], CultureInfo.InvariantCulture);
                    info.field_type = (eShotResultType)int.Parse(values[c++]);

                    // 리스트에 추가
                    List<PvpMapDummyDataInfo> infoList;
                    // Rows of one course are gathered in file order. shot_index is stored but is
                    // not used to sort or merge rows.
                    if (m_pvpDummyInfoDic.TryGetValue(info.course_index, out infoList))
                    {
                        infoList.Add(info);
                    }
                    else
                    {
                        infoList = new List<PvpMapDummyDataInfo>();
                        infoList.Add(info);

                        m_pvpDummyInfoDic.Add(info.course_index, infoList);
                    }
                }
            }
            catch (Exception)
            {
                // Any bad row ends the load with false. Courses read before it remain in the map,
                // while m_bInitialized stays false.
                return false;
            }

            m_bInitialized = true;

            return true;
        }
        #endregion
        
        #region Public Method
        public static List<PvpMapDummyDataInfo> GetPvpDummyList(int courseIndex)
        {
            List<PvpMapDummyDataInfo> pInfoList = null;
            // Returns null, not an empty list, when the course has no rows. The list returned is
            // the stored one, so changes made to it change the table.
            m_pvpDummyInfoDic.TryGetValue(courseIndex, out pInfoList);

            return pInfoList;
        }
        #endregion
    }
}
