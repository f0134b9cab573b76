/*
 * Shows the hole number, its par and the upcoming shot number, read from CommonDataCenter and
 * GameManager. Awake publishes the component through the static instance, which is cleared on
 * destroy.
 */
using UnityEngine;

public class InGameUI_Score : MonoBehaviour
{
    public static InGameUI_Score instance;

    public UILabel label_hole;
    public UILabel label_par;
    public UILabel label_tee;

    private readonly string hole_prefix = "Hole [A1D61F]";
    private readonly string par_prefix = "Par [FFF200]";

    #region Unity_Event_Handler

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
    }

    private void OnDestroy()
    {
        instance = null;
    }
    #endregion

    #region Public_Functions

    public void Init_Score()
    {
        Update_HoleInfo();
    }

    public void Update_HoleInfo()
    {
        // With several holes the label reads current/total, such as 3/9; a single-hole round shows
        // only the current hole.
        if (CommonDataCenter.Provider.TotalHoleCount > 1)
            label_hole.text = hole_prefix + string.Format("{0}[ffffff]/{1}",
            CommonDataCenter.Provider.CurrentHoleOrder,
            CommonDataCenter.Provider.TotalHoleCount);
        else
            label_hole.text = hole_prefix + CommonDataCenter.Provider.CurrentHoleOrder;

        label_par.text = par_prefix + CommonDataCenter.Provider.CurrentMapInfo().par;

        // shot_count plus one, so before the first shot the label reads 1 Shot.
        int curShotCount = GameManager.shot_count + 1;
        label_tee.text = string.Format("{0} Shot", curShotCount);
    }

    #endregion
}
