/*
 * Each rank's tens digit matches the same-named ePVPGrade and its units digit the level, so
 * AMATEUR_Lv2 is 22 beside AMATEUR at 20; NONE is -1, not zero.
 */
namespace Shared
{
    public enum ePVPRank
    {
        NONE        = -1,
        // 초보
        BEGINNER_Lv1    = 11,
        BEGINNER_Lv2    = 12,
        BEGINNER_Lv3    = 13,

        // 아마추어
        AMATEUR_Lv1     = 21,
        AMATEUR_Lv2     = 22,
        AMATEUR_Lv3     = 23,

        // 세미프로
        SEMIPRO_Lv1     = 31,
        SEMIPRO_Lv2     = 32,
        SEMIPRO_Lv3     = 33,

        // 프로
        PRO_Lv1         = 41,
        PRO_Lv2         = 42,
        PRO_Lv3         = 43,

        // 투어 프로
        TOURPRO_Lv1     = 51,
        TOURPRO_Lv2     = 52,
        TOURPRO_Lv3     = 53,

        // 마스터
        MASTER_Lv1      = 61,
        MASTER_Lv2      = 62,
        MASTER_Lv3      = 63,

        /// <summary>
        /// MAX is 64, one past MASTER_Lv3.
        /// </summary>
        MAX
    }
}
