/*
 * Shows a character's four stats (power, mental, impact, control) as numbers and gauge sliders,
 * under localized captions. The captions are cached and rebuilt on enable only when the UI
 * language has changed. SetStat either prints the raw values, or for a non-zero level shows a base
 * part plus the extra above it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatBox : MonoBehaviour
{
    public UILabel[] Text_Stat;
    public UISlider[] Slider_Gage;
    public UILabel[] labelTexts;

    private List<string> descTextList = new List<string>();
    private string currentLanguage = string.Empty;

    void OnEnable()
    {
        // Skips the four Localization lookups when the language is the same as on the last enable.
        if (Localization.language.CompareTo(currentLanguage) != 0) 
        {
            currentLanguage = Localization.language;
            descTextList.Clear();
            descTextList.Add(Localization.Get("STAT_POWER"));
            descTextList.Add(Localization.Get("STAT_MENTAL"));
            descTextList.Add(Localization.Get("STAT_IMPACT"));
            descTextList.Add(Localization.Get("STAT_CONTROL"));
        }

        // labelTexts must hold at most four entries, because descTextList always holds exactly
        // four.
        for (int i = 0; i < labelTexts.Length; i++)
        {
            labelTexts[i].text = descTextList[i];
        }
    }

    public void SetStat(int power, int mental, int impact, int control, float maxStat = 5f, int level = 0)
    {
        if (0 == level)// 캐릭터 상세 정보에서는 보너스 게이지를 뺄수 없음
        {
            Text_Stat[0].text = power.ToString();
            Text_Stat[1].text = mental.ToString();
            Text_Stat[2].text = impact.ToString();
            Text_Stat[3].text = control.ToString();
        }
        else
        {
            // Per-stat base values added on top of the level bonus: the first array for
            // DEFAULT_GUY, the second for any other character.
            int[] maxStats = new int[] { 5, 5, 3, 2 };
            int[] minStats = new int[] { 3, 3, 5, 5 };
            int[] realStats = new int[] { power, mental, impact, control };
            int[] itemStats = Shared.UserInfo.GetLevelBonusStatByLevel(level);
            int[] alphaStats = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (CharacterManager.GetCharacterSex() == Shared.CharacterCode.DEFAULT_GUY)
                {
                    itemStats[i] += maxStats[i];
                }
                else
                {
                    itemStats[i] += minStats[i];
                }
                // Example: DEFAULT_GUY with power 9 and a level bonus of 2 gives base 2+5=7 and
                // extra 9-7=2, shown as "7[FFF200] (+2)". The bracket is an NGUI color tag that
                // colors the extra part.
                alphaStats[i] = realStats[i] - itemStats[i];

                Text_Stat[i].text = string.Format("{0}[FFF200] (+{1})", itemStats[i], alphaStats[i]);
            }
        }

        // Each gauge fills to value/maxStat, capped at 1, using float division because maxStat is
        // a float. Power 4 with maxStat 5 gives 0.8, and power 7 gives 1. Missing or null slider
        // slots are skipped.
        if (0 < Slider_Gage.Length && Slider_Gage[0] != null)
        {
            Slider_Gage[0].value = Mathf.Min(1.0f, (power / maxStat));
        }
        if (1 < Slider_Gage.Length && Slider_Gage[1] != null)
        {
            Slider_Gage[1].value = Mathf.Min(1.0f, (mental / maxStat));
        }
        if (2 < Slider_Gage.Length && Slider_Gage[2] != null)
        {
            Slider_Gage[2].value = Mathf.Min(1.0f, (impact / maxStat));
        }
        if (3 < Slider_Gage.Length && Slider_Gage[3] != null)
        {
            Slider_Gage[3].value = Mathf.Min(1.0f, (control / maxStat));
        }
    }

    public void SetStat(int[] stat, float maxStat = 5f, int level = 0)
    {
        // Arrays shorter than four are ignored entirely; entries after the fourth are unused.
        if (stat.Length < 4)
            return;

        SetStat(stat[0], stat[1], stat[2], stat[3], maxStat, level);
    }
}
