/*
 * Score codes: All 0, modes 1, 2 and 4, per-hole codes 11 to 13.
 */
namespace Shared
{
    public enum eScoreCode
    {
        All     = 0,
        ProMode = 1,
        AmaMode = 2,
        PvpMode = 4,
        ProMode_Hole = 11,
        AmaMode_Hole = 12,
        StageMode_Hole = 13
    }
}
