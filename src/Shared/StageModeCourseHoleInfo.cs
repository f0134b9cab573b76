/*
 * Wraps one stage-mode hole behind the course hole interface. The creation parameter supplies
 * course index, theme, hole number, type, par and distance, while the meta data and the stage-only
 * extra data are kept beside it, all fixed at construction.
 */
namespace Shared
{
    //////////////////////////////////////////////////
    //
    // 스테이지모드 코스홀 표준 정보
    //
    //////////////////////////////////////////////////
    public class StageModeCourseHoleInfo : ICourseHoleInfo
    {
        CourseHoleCreateParam hole_param;           // 홀정보

        CourseHoleMetaInfo metainfo;                // 메타정보

        // 스테이지 모드 한정 정보
        StageHoleAdditionalInfo stageHoleInfo;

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

        /// <summary>
        /// Read from the parameter's holeDistance.
        /// </summary>
        public int Distance
        {
            get { return hole_param.holeDistance; }
        }

        public CourseHoleMetaInfo Meta
        {
            get { return metainfo; }
        }

        /// <summary>
        /// ProModeCourseHoleInfo has no counterpart to this stage-only data.
        /// </summary>
        public StageHoleAdditionalInfo StageHoleInfo
        {
            get { return stageHoleInfo; }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="param"></param>
        /// <param name="meta"></param>
        public StageModeCourseHoleInfo(CourseHoleCreateParam param, CourseHoleMetaInfo meta , StageHoleAdditionalInfo _stageHoleInfo)
        {
            hole_param = param;
            metainfo = meta;
            // All three are stored exactly as passed in, with no checks.
            stageHoleInfo = _stageHoleInfo;
        }
    }
}
