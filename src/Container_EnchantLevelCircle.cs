/*
 * Shows a costume's grade sprite and a row of level circles. SetGrade decides how many circles are
 * visible, and SetLevel marks each circle as current, next or none.
 */
using UnityEngine;
using Shared;

public class Container_EnchantLevelCircle : MonoBehaviour
{
    public UISprite Sprite_Grade;
    public Slot_EnchantLevelCircle[] Slot_LevelCircle;
    public UIGrid Grid;

    public void SetGrade(int grade)
    {
        //F(0) - E(1) - D(2) - C(3) - B(4) - A(5) 단계에서 받아오는게 아니라
        //min F(0) - E(1) - D(2) - C(3) - mid B(4) - max A(5) 단계인 0에서 5까지(8단계[0~7])를 받아옴. 
        int circle_num = (grade + 1) * 2 + 1;

        // Grade g shows (g+1)*2+1 circles, so grade 0 shows 3 and grade 2 shows 7.
        for (int i = 0; i < Slot_LevelCircle.Length; ++i)
        {
            if (i < circle_num)
                Slot_LevelCircle[i].SetActive(true);
            else
                Slot_LevelCircle[i].SetActive(false);
        }

        string grade_char_string = NSUtils.GetClothesGradeName(grade);

        // The sprite name is built from the lower-cased grade name returned for the grade.
        Sprite_Grade.spriteName = string.Format("card_{0}_box", grade_char_string.ToLower());
        Sprite_Grade.MakePixelPerfect();
    }

	public void SetLevel(int cur_level, int next_level)
	{
        // With cur_level 3 and next_level 5, circles 1 to 3 are current, 4 and 5 are next, and the
        // rest are none.
        for (int i = 0; i < Slot_LevelCircle.Length; ++i)
        {
            if (i < cur_level)
                Slot_LevelCircle[i].SetLevel(Slot_EnchantLevelCircle.eEnchantLevelState.CURRENT, i + 1);
            else if (i < next_level)
                Slot_LevelCircle[i].SetLevel(Slot_EnchantLevelCircle.eEnchantLevelState.NEXT, i + 1);
            else
                Slot_LevelCircle[i].SetLevel(Slot_EnchantLevelCircle.eEnchantLevelState.NONE, i + 1);
        }
	}
}
