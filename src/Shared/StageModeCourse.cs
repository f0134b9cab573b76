/*
 * Represents a stage-mode golf course. Names, images, the background number and the stars needed
 * to open the stage come from the creation parameter, while holes are held in a dictionary keyed
 * by hole number. Holes are added, removed or cleared after construction and are read back singly,
 * counted or listed.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Shared
{
    public class StageModeCourse : IGolfCourse
    {
        /// <summary>
        /// Set only in the constructor and read by every course property.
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

        public int HoleCount
        {
            get { return holeinfos.Count; }
        }

        // 스테이지 배경 이미지 번호
        public int StageBgNum
        {
            get { return course_param.stage_background_num; }
        }

        // 스테이지 개방 최소 별 획득 개수
        public int StageOpenStar
        {
            get { return course_param.stage_openstar; }
        }

        // 홀정보
        private Dictionary<int, ICourseHoleInfo> holeinfos = new Dictionary<int, ICourseHoleInfo>();


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="param"></param>
        public StageModeCourse(GolfCourseCreateParam param)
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
            // Adding a hole number that is already present returns false and keeps the first
            // entry. The key is the caller's hole_num, not hole_info.HoleNum.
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
            // An absent hole number is ignored.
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
        /// Gives null for any hole number that was not added.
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
            int cnt = 0;
            // Same value as HoleCount.
            cnt = holeinfos.Count();
            return cnt;
        }

        public List<ICourseHoleInfo> GetHoleInfoAll()
        {
            // Returns a fresh list on each call. Its order is the dictionary's enumeration order,
            // which is not guaranteed to be by hole number.
            return holeinfos.Values.ToList();
        }
        #endregion

    }
}
