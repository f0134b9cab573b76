/*
 * Shows a costume upgrade button that one flag switches between usable and unusable, changing its
 * clickability, sprite, label colour and label shadow together, plus a price label that shows the
 * integer as plain text.
 */
using UnityEngine;

public class Button_CostumeUpgrade : MonoBehaviour
{
    public UIButton Button_Upgrade;
    public UILabel Text_Upgrade;
    public UILabel Text_Price;

    public void SetEnable(bool isEnable)
    {
        if (isEnable == true)
        {
            Button_Upgrade.enabled = true;
            Button_Upgrade.normalSprite = "bt_01";
            Text_Upgrade.color = Color.white;
            Text_Upgrade.effectStyle = UILabel.Effect.Shadow;
        }
        else
        {
            // Disabling the UIButton component stops clicks, while the grey text and removed
            // shadow only change how the button looks.
            Button_Upgrade.enabled = false;
            Button_Upgrade.normalSprite = "bt_04";
            Text_Upgrade.color = new Color( 76.0f/255.0f, 76.0f/255.0f, 76.0f/255.0f);
            Text_Upgrade.effectStyle = UILabel.Effect.None;
        }
    }

    public void SetPrice( int price )
    {
        Text_Price.text = price.ToString();
    }

}
