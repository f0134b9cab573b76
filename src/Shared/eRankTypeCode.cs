/*
 * PVP codes are 11 and 12, PRO codes 21 and 22.
 */
namespace Shared
{
    public enum eRankTypeCode
    {
        Undefined           = 0,
        PVP_RANK_FRIEND     = 11,
        PVP_RANK_GLOBAL     = 12,
        PRO_RANK_FRIEND     = 21,
        PRO_RANK_GLOBAL     = 22
    }
}
