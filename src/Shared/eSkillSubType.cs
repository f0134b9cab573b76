namespace Shared
{
    /// <summary>
    /// Skill indexes that the camera treats apart; CameraManager_AI checks the same two as 507 and 508.
    /// </summary>
    public enum eSkillSubType
    {
        SAND_1_1 = 507,
        SAND_2_1 = 508,
    }
}
