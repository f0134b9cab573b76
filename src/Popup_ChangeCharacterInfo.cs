/*
 * Character info popup. Show fills the portrait, name sprite and two descriptions from
 * CharacterTable for the given index through SetData, then calls show() to scale the popup in from
 * 0.1. SetData alone refreshes the content without animating.
 */
using UnityEngine;

public class Popup_ChangeCharacterInfo : PopupAnimation
{
    public UISprite Sprite_Character;
    public UISprite Sprite_Name;
    public UILabel Text_Desc1;
    public UILabel Text_Desc2;

    void Start()
    {

    }

    public void Show(int character_index)
    {
        SetData(character_index);

        show();
    }

    public void SetData(int character_idx)
    {
        Shared.BaseCharacterInfo cinfo = Shared.CharacterTable.Get(character_idx);

        Sprite_Character.spriteName = cinfo.image;
        Sprite_Name.spriteName = cinfo.list_image;
        Text_Desc1.text = cinfo.stat_desc;
        Text_Desc2.text = "\n" + cinfo.character_desc;
    }
}
