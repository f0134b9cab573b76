namespace Shared
{
    /// <summary>
    /// ONEPIECE is 1, so MAX is 6 and sits one above the number of kinds.
    /// </summary>
    public enum eGlobal_ClothesKindCode
    {
        ALL = 0,        // 전체 (목록의 0 번 칸)
        ONEPIECE = 1,
        TOP,
        BOTTOM,
        HAND,
        FOOT,
        MAX,
    }
}
