namespace Shared
{
    /// <summary>
    /// Panel names as PanelManager registers them; callers pass ToString() to PanelManager.GetPanel.
    /// </summary>
    public enum eGlobal_PanelType
    {
        Panel_DailyBonus,
        Panel_AttendanceReward,
        PVP_Friendly,
        Popup_PVPMatch,
    }
}
