/*
 * Fills a profile popup from one player's data by handing the pieces to four child boxes: level
 * and grade, stats, worn costumes and club. SetData is the single entry point. OnClick_Help opens
 * the shared help panel on its stat category.
 */
using System.Collections.Generic;
using Shared;

public class Info_Profile : Animation_InGamePopup
{
    public LevelBox levelBox;
    public StatBox statBox;
    public CostumeBox costumeBox;
    public ClubBox clubBox;

    private readonly string FORMAT_TITLE_ABIL = "능력치";
    private readonly string FORMAT_DESCRIPTION_ABIL = "[414a4c]파워    :  비거리가 증가하지만 퍼팅가이드의 길이가\n감소하고 파워게이지 속도가 빨라진다.\n\n멘탈    :  퍼팅가이드의 길이가 증가하고 파워게이지\n속도가 느려지지만 비거리가 감소한다.\n\n임팩트 :  나이샷존이 넓어지지만 랜딩에리어 범위가\n커지고 자동퍼팅 거리가 감소한다.\n\n컨트롤 :  랜딩에리어 범위가 줄어들고 자동퍼팅 거리가\n증가하지만 나이샷존이 좁아진다.[-]";

    void Start()
    {
    }

    void Update()
    {
        base.Update();
    }

    public void SetData(string name, int exp, byte level, int prizeMoney, int[] userStats, CharacterInstance charInst, List<int> clubList, int[] level_info)
    {
        GradeRangeItem grade = BattleGradeRange.GetGradeByPrizeMoney(prizeMoney);
        // The grade icon index is gradeCode times 0.1, truncated, minus one. Both 30 and 35 give
        // 2. The second entry is the grade level unchanged.
        int[] focusNlevel = new int[] { (int)(grade.gradeCode * 0.1f) - 1, grade.gradeLevel };

        levelBox.SetLevelBox(name, level, exp, focusNlevel);
        // userStats needs at least four entries. The fifth stat argument is always passed as 0.
        statBox.SetStat(userStats[0], userStats[1], userStats[2], userStats[3], 0, level);
        // level_info holds the four costume levels at 0 to 3. Index 4 is the number the club box
        // shows as gear score, so the array needs five entries.
        costumeBox.Set_Costumes(charInst.cloth_up.index, charInst.cloth_down.index, charInst.hand.index, charInst.foot.index, level_info);
        clubBox.Set_ClubInfo(level_info[4]);
    }

    public void OnClick_Help()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel _panel = PanelManager.GetPanel("Panel_TotalHelp");
        if (_panel != null)
        {
            Panel_TotalHelp popupTotalhelp = _panel.GetComponent<Panel_TotalHelp>();
            if (popupTotalhelp != null)
            {
                popupTotalhelp.Activate(PopupColorType.Blue);
                popupTotalhelp.SetCategory(eTotalHelpCategory.STAT);
            }
        }
    }
}
