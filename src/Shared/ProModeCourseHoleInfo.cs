/*
 * Wraps one pro-mode hole's creation parameter and meta data behind the course hole interface.
 * Every numeric property reads straight from the parameter, and nothing can change after
 * construction.
 */
namespace Shared
{
    //////////////////////////////////////////////////
    //
    // 프로모드 코스홀 표준 정보
    //
    //////////////////////////////////////////////////
    public class ProModeCourseHoleInfo : ICourseHoleInfo
    {
        /// <summary>
        /// The only source for CourseIndex, ThemeCode, HoleNum, HoleType, Par and Distance.
        /// </summary>
        CourseHoleCreateParam hole_param;           // 홀정보

        /// <summary>
        /// Kept apart from the parameter and returned as is by Meta.
        /// </summary>
        CourseHoleMetaInfo    metainfo;             // 메타정보


        public int CourseIndex
        {
            get { return hole_param.courseIndex; }
        }

        public int ThemeCode
        {
            get { return hole_param.theme_code; }
        }

        public int HoleNum
        {
            get { return hole_param.holeNum; }
        }

        public int HoleType
        {
            get { return hole_param.holeType; }
        }

        public int Par
        {
            get { return hole_param.par; }
        }

        public int Distance
        {
            get { return hole_param.holeDistance; }
        }

        public CourseHoleMetaInfo Meta
        {
            get { return metainfo; }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="param"></param>
        /// <param name="meta"></param>
        public ProModeCourseHoleInfo(CourseHoleCreateParam param, CourseHoleMetaInfo meta)
        {
            hole_param = param;
            metainfo = meta;
        }
    }
}
