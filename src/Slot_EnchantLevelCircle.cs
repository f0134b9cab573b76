/*
 * Draws one enchant level circle whose sprite, text colour and text shadow colour are chosen by
 * its state.
 */
using UnityEngine;

public class Slot_EnchantLevelCircle : MonoBehaviour
{
    public enum eEnchantLevelState
    {
        CURRENT,
        NEXT,
        NONE
    }

    public UISprite Sprite_Circle;
    public UILabel Text_Level;

    /// <summary>
    /// The three arrays are indexed by eEnchantLevelState, so their entries must stay in the order
    /// CURRENT, NEXT, NONE.
    /// </summary>
    string[] strSpriteName = new string[]
    {
        "up_01_small",
        "up_03_small",
        "up_02_small"
    };


    Color[] strTextColor = new Color[]
    {
        new Color(114f/255f,70f/255f,17f/255f),
        new Color(124f/255f,18f/255f,18f/255f),
        new Color(76f/255f, 76f/255f, 76f/255f)
    };

    Color[] strTextShadowColor = new Color[]
    {
        new Color(255f/255f,249f/255f,107f/255f),
        new Color(255f/255f,108f/255f,108f/255f),
        new Color(166f/255f, 166f/255f, 166f/255f)
    };

    public void SetLevel(eEnchantLevelState state, int level)
    {
        // For example, NEXT is 1, which picks up_03_small and the second colour pair.
        Sprite_Circle.spriteName = strSpriteName[(int)state];
        Text_Level.text = level.ToString();
        Text_Level.color = strTextColor[(int)state];
        Text_Level.effectColor = strTextShadowColor[(int)state];
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
