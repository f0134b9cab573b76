namespace Shared
{
    /// <summary>
    /// The shot kinds a caddie skill may be used on: the index into SkillInfo.usable (5 slots),
    /// in the table's column order.
    /// </summary>
    public enum CADDIE_SKILL_TYPE
    {
        DRIVE = 0,
        APROACH,
        PUTTING,
        OBSTACLE,
        ARROBAT,
    }
}
