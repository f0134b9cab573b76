namespace Shared
{
    /// <summary>
    /// ONEPIECE is 1, so MAX is 6 and sits one above the number of kinds.
    /// </summary>
    public enum eGlobal_ClothesKindCode
    {
        ONEPIECE = 1,
        TOP,
        BOTTOM,
        HAND,
        FOOT,
        MAX,
    }
}
