namespace Shared
{
    /// <summary>
    /// NONE is 0, so an unset limit means unlimited.
    /// </summary>
    public enum eItemLimit
    {
        NONE        = 0,    // 제한 없음
        TIME        = 1,    // 시간 제한
        NUMBER      = 2,    // 횟수 제한
    }
}
