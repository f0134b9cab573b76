/*
 * Promotion modes: NINEHOLEMODE at 0, STAGEMODE at 1.
 */
namespace Shared
{
    public enum ePromotionType
    {
        NINEHOLEMODE         = 0,
        STAGEMODE            = 1,
    }
}
