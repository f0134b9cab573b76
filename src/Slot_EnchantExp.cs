/*
 * Draws an experience bar with the current fill, a preview fill and the experience still to come
 * from materials, and moves material experience into the current bar one step per call.
 */
using UnityEngine;

public class Slot_EnchantExp : MonoBehaviour
{
    public UISlider Slider_CurrentExp;
    public UISlider Slider_NextExp;
    public UILabel Text_Exp;
    public UILabel Text_MaterialExp;

    int curExp;
    int curNeedExp;

    int curMaterialExp;

    public float increaseRate = 0.05f;

    public void SetCurrentExp(int exp, int needExp)
    {
        curExp = exp;
        curNeedExp = needExp;
        // The fill is exp divided by needExp as a float, for example 30 / 120 = 0.25; the stored
        // values drive IncreaseCurrentExp.
        Slider_CurrentExp.value = exp / (float)needExp;
        Text_Exp.text = string.Format("{0} / {1}", exp, needExp);
    }
    public void SetNextExp(int exp, int needExp)
    {
        Slider_NextExp.value = exp / (float)needExp;
    }

    public void SetMaterialExp(int materialExp)
    {
        // Only positive amounts are stored and shown with a plus sign; zero or less clears the
        // text.
        if (materialExp > 0)
        {
            curMaterialExp = materialExp;
            Text_MaterialExp.text = string.Format("+{0}", materialExp);
        }
        else
        {
            Text_MaterialExp.text = string.Empty;
        }
    }
    public void Reset()
    {
        Slider_CurrentExp.value = 0;
        Slider_NextExp.value = 0;
        Text_Exp.text = string.Format("{0} / {1}", 0, 0);
        Text_MaterialExp.text = string.Empty;
    }

    /// <summary>
    /// Each call adds increaseRate to the fill and converts the fill back to points. With curExp
    /// 30, need 120 and fill 0.25, one step gives fill 0.30 and 36 points, so 6 are used: curExp
    /// becomes 36 and material experience of 50 drops to 44.
    /// </summary>
    public void IncreaseCurrentExp()
    {
        Slider_CurrentExp.value += increaseRate;
        Text_Exp.text = string.Format("{0} / {1}", (int)(Slider_CurrentExp.value * curNeedExp), curNeedExp);

        int used = (int)(Slider_CurrentExp.value * curNeedExp) - curExp;
        curExp += used;
        curMaterialExp -= used;
        SetMaterialExp(curMaterialExp);
    }
}
