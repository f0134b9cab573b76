/*
 * Lists every battle grade in a grid with its icon, level mark, localized name and prize money
 * threshold. The list is built from BattleGradeRange on the first enable.
 */
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class PVP_Popup_ViewRanking : PopupAnimation
{
    public UIGrid grid;
    public PVP_GradeListItem pfGradeListItem;

    void Start ()
    {
	
	}

    void OnEnable()
    {
        SetData();
    }

    void SetData()
    {
        if (grid == null)
        {
            return;
        }

        // Items are created only while the grid is empty, so later enables just reposition the
        // existing entries.
        if (grid.GetChildList().Count == 0)
        {
            List<GradeRangeItem> gradeItems = Shared.BattleGradeRange.GetList();
            for (int i = 0; i < gradeItems.Count; ++i)
            {
                PVP_GradeListItem gradeItem = GameObject.Instantiate(pfGradeListItem) as PVP_GradeListItem;
                // The localized pattern receives the grade's prize money as its first argument.
                string prizeMoney = string.Format(Localization.Get("PVP_RANKING_DESC"), gradeItems[i].gradePrizeMoney);
                // gradeCode times 0.1, truncated, minus one selects the icon: 20 gives index 1.
                // The grade level indexes the level names directly.
                int focusIdx = (int)(gradeItems[i].gradeCode * 0.1f) - 1;
                int levelIdx = gradeItems[i].gradeLevel;

                gradeItem.SetData(CommonDataCenter.gradeIconNames[focusIdx], CommonDataCenter.gradeLevelNames[levelIdx], Localization.Get(gradeItems[i].gradeName), prizeMoney);
                gradeItem.transform.parent = grid.transform;
                gradeItem.name = "GradeInfo" + i;
            }
        }

        grid.Reposition();
    }

    public void OnClick_OK()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        gameObject.SetActive(false);
    }
}
