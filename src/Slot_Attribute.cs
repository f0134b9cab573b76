/*
 * Shows an attribute icon with its count and turns on the card-pack pattern effect once the
 * counted total reaches four.
 */
using UnityEngine;
using Shared;

public class Slot_Attribute : MonoBehaviour
{
    public UISprite Sprite_Atrribute;
    public UILabel Text_Atrribute;
    public Slot_CardPackEffect Slot_Effect;

    #region public
    public void SetSlot(int attribute, int attributeNum, int rainbowAttributeNum) {
        Sprite_Atrribute.spriteName = NSUtils.GetAttributeSpriteName(attribute);
        Sprite_Atrribute.MakePixelPerfect();
        Sprite_Atrribute.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        Text_Atrribute.text = string.Format("X {0}", attributeNum);

        Slot_Effect.ResetEffect();

        // For attribute 100000 only the rainbow count is tested; otherwise the own and rainbow
        // counts add, so 2 + 2 = 4 triggers the effect.
        if (attribute == 100000) {
            if (rainbowAttributeNum >= 4) {
                Slot_Effect.SetPatternEffect(attribute);
            }
        } else {
            if (attributeNum + rainbowAttributeNum >= 4) {
                Slot_Effect.SetPatternEffect(attribute);
            }
        }
    }
    #endregion
}
