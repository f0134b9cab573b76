/*
 * Shot results coded 0 to 9; MAX is 10.
 */
namespace Shared
{
    public enum eShotResultType
    {
        FAIRWAY         =0,
        ROUGH           =1,
        BUNKER          =2,
        WATER_HAZARD    =3,
        OB              =4,
        GREEN           =5,
        HOLE_IN         =6,
        STILL_MOVING    =7,
        SUCCESS         =8,
        FAILED          =9,

        MAX,
        /// <summary>
        /// NONE comes after MAX, at 11, so MAX still counts only the results before it.
        /// </summary>
        NONE,           // 결과 없음 (마지막 샷 정보 초기화)
    }
}
