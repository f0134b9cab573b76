/*
 * Fills the hole, par and shot labels for the current hole, with different texts for PVP, stage
 * and other modes.
 */
using UnityEngine;
using Shared;

public class StatusBox : MonoBehaviour {
    public UILabel Label_MapName;
    public UILabel Label_MapPar;
    public UILabel Label_CurrentShot;

    /// <summary>
    /// The name and par labels are set only when course_info exists.
    /// </summary>
    public void Init()
    {
        if (GameManager.course_info != null)
        {
            if (CommonDataCenter.GameMode == eGameMode.PvpModeGame)
            {
                Label_MapName.text = CommonDataCenter.Provider.CurrentHoleOrder + "홀";
            }
            else if(CommonDataCenter.GameMode == eGameMode.StageModeGame)
            {
                Label_MapName.text = string.Empty;
            }
            else
            {
                Label_MapName.text = GameManager.hole_number + "홀";
            }

            if (CommonDataCenter.GameMode == eGameMode.StageModeGame)
            {
                Label_MapPar.text = CommonDataCenter.m_StageModeData.current_hole_number + "단계";
            }
            else
            {
                // Par of the hole at GameManager.hole_index, with a prefix.
                Label_MapPar.text = "파" + GameManager.course_info.GetHoleInfo(GameManager.hole_index).Par;
            }
        }

        if (CommonDataCenter.GameMode == eGameMode.StageModeGame)
        {
            // Stage mode shows the par here, because the par label shows the stage step instead.
            Label_CurrentShot.text = "파" + GameManager.course_info.GetHoleInfo(GameManager.hole_index).Par;
        }
        else
        {
            // Shot 1 shows a tee-shot text; later shots show the number with a stroke suffix.
            if (GameManager.shot_number == 1)
                Label_CurrentShot.text = "티샷";
            else
                Label_CurrentShot.text = string.Empty + GameManager.shot_number + "타";
        }
    }
}
