/*
 * Compares a costume's current enchant step with the next, showing grade icons, levels and four
 * ability stats side by side. GetCostumeStat runs once for each enchant level, and the two results
 * go to the stat slots. Reset hides both sections and shows the warning label instead.
 */
using UnityEngine;

public class Slot_EnchantGradeChange : MonoBehaviour
{
    public GameObject Info;
    public GameObject Stat;

    public UILabel Text_Waring;

    public UISprite Sprite_CurrentGrade;
    public UILabel Text_CurrentLevel;

    public UISprite Sprite_NextGrade;
    public UILabel Text_NextLevel;

    public Slot_EnchantStat[] Slot_Stat;


    public void SetGrade(Shared.Global_ClothesItemInfo ItemInfo, Shared.Global_ClothesItemEnchantInfo currentEnchant, Shared.Global_ClothesItemEnchantInfo nextEnchant)
    {
        Info.SetActive(true);
        Stat.SetActive(true);

        Text_Waring.enabled = false;

        SetGradeIcon(Sprite_CurrentGrade, currentEnchant.clothes_grade_cd);
        Text_CurrentLevel.text = currentEnchant.enchant_level.ToString();

        SetGradeIcon(Sprite_NextGrade, nextEnchant.clothes_grade_cd);
        Text_NextLevel.text = nextEnchant.enchant_level.ToString();

        int[] currentStat = GetCostumeStat(ItemInfo, currentEnchant);
        int[] nextStat = GetCostumeStat(ItemInfo, nextEnchant);

        // Expects one stat slot per ability, at least eAbility.MAX entries.
        for (int i = 0; i < (int)Shared.eAbility.MAX; i++)
        {
            Slot_Stat[i].SetStat((Shared.eAbility)i, currentStat[i], nextStat[i]);
        }
    }

    /// <summary>
    /// Starts from the item's base power, mental, impact and control and adds the accumulated
    /// increases from the enchant pattern row for that level; if there is no row, the base values
    /// are returned. The initializer lists the stats in order while the additions index by
    /// eAbility, so the two must agree.
    /// </summary>
    private int[] GetCostumeStat(Shared.Global_ClothesItemInfo info, Shared.Global_ClothesItemEnchantInfo enchant)
    {
        int[] retArray = new int[]{
            info.init_power,
            info.init_mental,
            info.init_impact,
            info.init_control,
        };

        Shared.Global_ClothesItemEnchantPatternInfo paramInfo = Shared.Global_ClothesItemEnchantPatternTable.GetInfo(info.enchant_pattern_index, enchant.enchant_level);
        if (paramInfo != null)
        {
            retArray[(int)Shared.eAbility.POWER] += paramInfo.acc_inc_power;
            retArray[(int)Shared.eAbility.MENTAL] += paramInfo.acc_inc_mental;
            retArray[(int)Shared.eAbility.IMPACT] += paramInfo.acc_inc_impact;
            retArray[(int)Shared.eAbility.CONTROL] += paramInfo.acc_inc_control;
        }

        return retArray;
    }

    private void SetGradeIcon(UISprite sprite, int grade)
    {
        string strGrade = NSUtils.GetClothesGradeName(grade);
        // The sprite name is card_, then the lower-cased grade name, then _box; MakePixelPerfect
        // then resizes the widget to that sprite.
        sprite.spriteName = string.Format("card_{0}_box", strGrade.ToLower());
        sprite.MakePixelPerfect();
    }

    public void Reset()
    {
        Stat.SetActive(false);
        Info.SetActive(false);
        Text_Waring.enabled = true;
    }
}
