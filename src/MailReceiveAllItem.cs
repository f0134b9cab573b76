/*
 * Fills one row of a mail receive-all list: it picks a background by mail type, an icon and scale
 * by the item's global type, and a label with the localized item name and quantity.
 */
using UnityEngine;
using Shared;

public class MailReceiveAllItem : MonoBehaviour
{
    public UISprite Sprite_Bg;
    public UISprite Sprite_Icon;
    public UILabel Label_Item;

    MailItemInfo mail_info;

    /// <summary>
    /// Indexed directly by mailType, so mail types must fall within 0 to 2.
    /// </summary>
    private readonly string[] bg_list = 
    {
        "box_10",
        "box_23",
        "box_22",
    };

	/// <summary>
	/// Entries 0 to 2 serve as fallbacks indexed by mailType; entries 5 to 8 are fixed icons for
	/// cash, gold, play tokens and enchant stones.
	/// </summary>
	private readonly string[] icon_list = 
    {
        "icon_notice",
        "icon_gift",
        "facebook_noimage",
        "giftbox_01s",
        "giftbox_02s",
        "gold_big",
        "trophy_big",
        "pin_big",
        "jewelry_b_big"
    };

    /// <summary>
    /// Entry 0 is for draws covering several grades; a single grade g uses entry g + 1, so grade 0
    /// gives icon_c_costume and valid grades run from 0 to 4.
    /// </summary>
    private readonly string[] draw_list = 
    {
        "icon_costume",
        "icon_c_costume",
        "icon_b_costume",
        "icon_a_costume",
        "icon_s_costume",
        "icon_ss_costume"
    };

    public void set_item(MailItemInfo info)
    {
        mail_info = info;
        
        Sprite_Bg.spriteName = bg_list[info.mailType];

        string name = string.Empty;
        float icon_scale = 1f;

        ItemInfo item_info = Global_ItemTable.GetItemInfo(info.itemIndex);
        // When the item is not in the table, the name stays empty, the icon keeps its previous
        // sprite and the scale stays 1, so the label shows only X and the quantity.
        if (item_info != null)
        {
            name = Localization.Get(item_info.item_name);

            switch ((eGlobal_ItemType)item_info.item_type_cd)
            {
                case eGlobal_ItemType.CASH:
                    Sprite_Icon.spriteName = icon_list[6];
                    icon_scale = 0.5f;
                    break;
                case eGlobal_ItemType.GOLD:
                    Sprite_Icon.spriteName = icon_list[5];
                    icon_scale = 0.5f;
                    break;
                case eGlobal_ItemType.PLAY_TOKEN:
                    Sprite_Icon.spriteName = icon_list[7];
                    icon_scale = 0.5f;
                    break;
                case eGlobal_ItemType.ENCHANT_STONE:
                    Sprite_Icon.spriteName = icon_list[8];
                    icon_scale = 0.5f;
                    break;
                case eGlobal_ItemType.BUFF:
                    BuffItemInfo buff_item_info = Global_BuffItemTable.GetBuffItemInfo(info.itemIndex);
                    if (buff_item_info != null)
                    {
                        Sprite_Icon.spriteName = buff_item_info.imgName;
                        icon_scale = 0.5f;
                    }
                    else
                        Sprite_Icon.spriteName = icon_list[info.mailType];
                    break;
                case eGlobal_ItemType.CLOTHES_DRAW:
                    Global_ClothesDrawItemInfo draw_item_info = Global_ClothesDrawItemTable.GetItemInfo(info.itemIndex);
                    if (draw_item_info != null)
                    {
                        // With exactly one grade, list_grade[0] picks the graded icon; an empty
                        // list would fail here.
                        if (draw_item_info.list_grade.Count > 1)
                            Sprite_Icon.spriteName = draw_list[0];
                        else
                            Sprite_Icon.spriteName = draw_list[draw_item_info.list_grade[0] + 1];
                        icon_scale = 0.7f;
                    }
                    else
                        Sprite_Icon.spriteName = icon_list[info.mailType];

                    break;
				case eGlobal_ItemType.CLUB_MATERIAL_DRAW:
					Sprite_Icon.spriteName = icon_list[info.mailType];
					break;
                default:
                    Sprite_Icon.spriteName = icon_list[info.mailType];
                    break;
            }
        }

		Sprite_Icon.MakePixelPerfect();

		// icon_scale shrinks the pixel-perfect icon, for example 0.5 for currencies and buffs and
		// 0.7 for costume draws; other types keep 1.
		Sprite_Icon.transform.localScale = Sprite_Icon.transform.localScale * icon_scale;
		Label_Item.text = string.Format(name + " X {0}",info.itemQty);
    }
}
