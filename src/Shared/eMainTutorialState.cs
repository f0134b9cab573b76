namespace Shared
{
    /// <summary>
    /// 메인 튜토리얼 상태
    /// </summary>
    public enum eMainTutorialState
    {
        /// <summary>
        /// COMPLETE is 0xFF, which is 255, and stays far above any stage of the tutorial.
        /// </summary>
        IN_TUTORIAL          = 0,
        IN_STAGE_TUTORIAL    = 1,
        COMPLETE                  = 0xFF,
    }
}
