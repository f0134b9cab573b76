/*
 * Represents a pro-mode golf course. Fixed course data comes from the creation parameter and is
 * exposed through read-only properties, while hole data is kept in a dictionary keyed by hole
 * number. Holes are added, removed or cleared after construction, and the interface methods look
 * holes up, count them, or return them all as a list.
 */
using System;
using System.Linq;
using System.Collections.Generic;

//////////////////////////////////////////////////
//
// 프로모드 코스 표준 정보
//
//////////////////////////////////////////////////
namespace Shared
{
    public class ProModeCourse : IGolfCourse
    {
        /// <summary>
        /// Set once in the constructor; every course property reads from it.
        /// </summary>
        GolfCourseCreateParam course_param;             // 코스 정보

        public int Index
        {
            get { return course_param.index; }
        }

        public string NameKo
        {
            get { return course_param.nameKorean; }
        }

        public string NameEn
        {
            get { return course_param.nameEnglish; }
        }
        public string ImageName_1
        {
            get { return course_param.describeImageName_1; }
        }
        public string ImageName_2
        {
            get { return course_param.describeImageName_2; }
        }

        public string CourseImageName_Big
        {
            get { return course_param.courseImageName_big; }
        }
        public string CourseImageName_Small
        {
            get { return course_param.courseImageName_small; }
        }
        public string PVP_CourseImageName_Big
        {
            get { return course_param.pvp_courseImageName_big; }
        }
        public string PVP_CourseImageName_Small
        {
            get { return course_param.pvp_courseImageName_small; }
        }
        public int Difficulity
        {
            get { return course_param.difficulty; }
        }

        /// <summary>
        /// Same count that GetHoleCount returns.
        /// </summary>
        public int HoleCount
        {
            get { return holeinfos.Count; }
        }

        public int Open_Ama
        {
            get { return course_param.open_amamode; }
        }

        public string PRO_CourseDescription
        {
            get { return course_param.pro_courseDescription; }
        }

        // 홀정보
        private Dictionary<int, ICourseHoleInfo> holeinfos = new Dictionary<int, ICourseHoleInfo>();


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="param"></param>
        public ProModeCourse(GolfCourseCreateParam param)
        {
            course_param = param;
        }


        /// <summary>
        /// 홀 추가
        /// </summary>
        /// <param name="hole_num"></param>
        /// <param name="hole_info"></param>
        /// <returns></returns>
        public bool AddHoleInfo(int hole_num, ICourseHoleInfo hole_info)
        {
            // A duplicate hole number is rejected and the first entry kept; hole_num is not
            // checked against hole_info.HoleNum.
            if (this.holeinfos.ContainsKey(hole_num))
                return false;

            this.holeinfos.Add(hole_num, hole_info);
            return true;
        }

        /// <summary>
        /// 홀 제거
        /// </summary>
        /// <param name="hole_num"></param>
        public void RemoveHoleInfo(int hole_num)
        {
            // Removing an absent hole number does nothing.
            this.holeinfos.Remove(hole_num);
        }

        /// <summary>
        /// 홀 전부 제거
        /// </summary>
        public void ClearHoleInfo()
        {
            this.holeinfos.Clear();
        }

        #region Public Interface
        /// <summary>
        /// Returns null, not an exception, for a hole number that was never added.
        /// </summary>
        public ICourseHoleInfo GetHoleInfo(int hole)
        {
            ICourseHoleInfo info = null;
            if (this.holeinfos.TryGetValue(hole, out info))
                return info;
            return null;
        }

        public int GetHoleCount()
        {
            if (holeinfos == null) return 0;
            return holeinfos.Count();

        }

        public List<ICourseHoleInfo> GetHoleInfoAll()
        {
            // Builds a new list on each call, so callers can change it without touching the
            // course. Its order follows dictionary enumeration, which is not guaranteed to be by
            // hole number.
            return holeinfos.Values.ToList();
        }


        #endregion
    }

}
