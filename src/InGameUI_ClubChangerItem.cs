/*
 * Draws one club button and passes its input to the club changer. Set_Info stores the Club and
 * calls Update_Sprite, which picks the background and icon from the club's model type and sets the
 * opacity. It also fills in the level by searching the player's base clubs. The select, press and
 * release handlers read info, so Set_Info must run before any button event.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class InGameUI_ClubChangerItem : MonoBehaviour
{
    public UISprite Club_Bg;
    public UISprite Club_Sprite;
    public UILabel Club_Label;
    public UILabel Club_Level;
    Club info;
    int list_index;

    readonly string[] bg_sprite_name = new string[]{ 
        "club_bt01",
        "club_bt02_03",
        "club_bt02_01",
        "club_bt02_04",
        "club_bt02_02",
        "club_bt02_05"//드라이버
    };
    readonly string[] club_sprite_name = new string[]
    {
        "club_bt_wood",
        "club_bt_iron",
        "club_bt_wedge",
        "club_bt_putter",
    };

	public void Set_Info(Club c_info, bool is_selected = false)
    {
        info = c_info;
        Update_Sprite(is_selected);
    }

    public void Update_Sprite(bool is_active)
    {
        // Index 1 always gets the sixth background; every other club uses model_type directly as
        // the background index.
        if (info.index == 1) //driver
        {
            Club_Bg.spriteName = bg_sprite_name[5];
        }
        else
        {
            Club_Bg.spriteName = bg_sprite_name[(int)info.model_type];
        }
        
        // Only the selected club is drawn fully opaque; the rest are dimmed to half alpha.
        if(is_active)
        {
            GetComponent<UIWidget>().alpha = 1.0f;
        }
        else
        {
            GetComponent<UIWidget>().alpha = 0.5f;
        }
        // The icon list starts at model type 1, so type 1 gives the wood icon and type 4 the
        // putter; only types 1 to 4 fit.
        Club_Sprite.spriteName = club_sprite_name[((int)info.model_type) - 1];
        Club_Label.text = info.short_name;

        List<long> clubBase_inven_idx_list = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        for (int i = 0; i < clubBase_inven_idx_list.Count; i++)
        {
            long inven_idx = clubBase_inven_idx_list[i];
            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> cur_item = CommonDataCenter.m_Inventory.GetBaseClub(inven_idx);
            // Matches on detail kind, not inventory index; if no base club matches, Club_Level
            // keeps whatever text it already had.
            if(cur_item.info.club_detail_kind_cd == info.index)
            {
                Club_Level.text = string.Format("Lv.{0}",cur_item.instance.GetLevel());
                break;
            }
        }
    }

    public int get_club_index()
    {
        return this.info.index;
    }

    public void OnBtn_Select()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // The index is narrowed to a byte here, while press passes the full int.
        InGameUI_ClubChanger.instance.SelectTool((byte)info.index);
    }

    public void OnBtn_Press()
    {
        InGameUI_ClubChanger.instance.Show_ClubPassive(info.index);
    }

    public void OnBtn_Release()
    {
        InGameUI_ClubChanger.instance.Hide_ClubPassive();
    }
}
