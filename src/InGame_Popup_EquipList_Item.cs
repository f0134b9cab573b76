/*
 * One row of the equipment popup, showing either a club or a ball. Each Set_Item overload fills
 * the shared name label and image and its own detail panel, then hides the other panel. Both also
 * record selected_type (0 club, 1 ball) and the owning popup. OnBtn_Select uses that type to call
 * the popup's Select_Club or Select_Ball, and Update_Btn switches the button between "using" and
 * "select".
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

public class InGame_Popup_EquipList_Item : MonoBehaviour
{
    // Club default    
    public GameObject image_parent;
    public UILabel label_name;

    // Club view
    public GameObject obClub_Info;
    public UISprite Sprite_name2;
    public UILabel label_name2;
    public UILabel label_star; // enchant count
    public UILabel Label_clubInfo;

    // Ball view
    public GameObject obBall_Info;
    public UILabel Label_balldurability;
    public UILabel Label_ballInfo;

    // Equip btn
    public UIButton sprite_btn;
    public UILabel label_btn;
    private int selected_type; // 0:club 1:ball
    private InGame_Popup_Equip parent;
    


    private Shared.Club club_info;
    /// <summary>
    /// Set only by the club overload; ball rows leave it null.
    /// </summary>
    private Shared.Global_BaseClubItemInstance club_instance;
    
    /// <summary>
    /// Set only by the ball overload; Set_BallDurability reads it, so it must run only on ball
    /// rows.
    /// </summary>
    private Shared.Global_BallItemInstance ball_instance;

    public void Set_Item(Shared.Club info, Shared.Global_BaseClubItemInstance instance, Shared.Global_BaseClubItemInfo info2, InGame_Popup_Equip p)
    {
        selected_type = 0;
        club_info = info;
        club_instance = instance;
        parent = p;

        //SET DEFAULT VIEW
        label_name.text = Localization.Get(Shared.Global_ItemTable.GetItemInfo(instance.item_index).item_name);

        // SET CLUB VIEW
        {
            // The type sprite comes from info2's club_detail_kind_cd cast to eClubDetailType.
            Sprite_name2.spriteName = NSUtils.GetClubTypeSpriteName((Shared.eClubDetailType)info2.club_detail_kind_cd);

            label_name2.text = info.short_name;

            Set_ClubInfo(info2);            
        }

        
        // SET IMAGE
        CDNImageDrawer.instance.Global_MakeItemImageObject(instance.item_index,CDNImageDrawer.eItemImageDrawerType.CLUB, image_parent,2);
        // The image is moved to (5, 5) after it is created, for club rows only.
        image_parent.transform.localPosition = new Vector3(5.0f, 5.0f, 0.0f);
        
        //SET BALL VIEW
        {
            obBall_Info.gameObject.SetActive(false);
        }
        
    }

    public void Set_Item(Shared.ItemInfo info, Shared.Global_BallItemInstance instance, Shared.Global_BallItemInfo info2, InGame_Popup_Equip p)
    {
        selected_type = 1;
        ball_instance = instance;
        parent = p;

        //SET DEFAULT VIEW
        label_name.text = Localization.Get(info.item_name);

        // SET BALL VIEW
        {
            Set_BallInfo(info2);
        }

        // SET IMAGE
        CDNImageDrawer.instance.Global_MakeItemImageObject(instance.item_index,CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, image_parent,2);

        //SET CLUB VIEW
        {
            obClub_Info.gameObject.SetActive(false);
        }
    }

    //상세정보 설정
    private void Set_ClubInfo(Shared.Global_BaseClubItemInfo info)
    {
        System.Text.StringBuilder str_build = new System.Text.StringBuilder();
        // Builds four lines: distance, landing area, rough and bunker penalty, and gauge speed,
        // each filled into a localized format string.
        str_build.Append(string.Format(Localization.Get("ALL_DESC_CLUB_DISTANCE_FORMAT"), info.driving_distance));
        str_build.Append("\n");
  
        str_build.Append(string.Format(Localization.Get("ALL_DESC_CLUB_LANDING_AREA_FORMAT"), info.landing_modify_factor));
        str_build.Append("\n");
        str_build.Append(string.Format(Localization.Get("ALL_DESC_CLUB_ROUGH_BUNKER_PENALTY_FORMAT"),info.rough_bunker_penalty_decrease));
        str_build.Append("\n");
        string gauge_type_str = string.Empty;
        // The raw gauge speed value is mapped to a speed type first; a type not listed leaves the
        // text empty.
        switch (NSUtils.GetGaugeSpeedTypeFromValue(info.power_gauge_speed))
        {
            case Shared.eGaugeSpeedType.VERY_SLOW:
                gauge_type_str = Localization.Get("ALL_TITLE_VERY_SLOW");
                break;
            case Shared.eGaugeSpeedType.SLOW:
                gauge_type_str = Localization.Get("ALL_TITLE_SLOW");
                break;
            case Shared.eGaugeSpeedType.NORMAL:
                gauge_type_str = Localization.Get("ALL_TITLE_NORMAL");
                break;
            case Shared.eGaugeSpeedType.FAST:
                gauge_type_str = Localization.Get("ALL_TITLE_FAST");
                break;
            case Shared.eGaugeSpeedType.FASTEST:
                gauge_type_str = Localization.Get("ALL_TITLE_FASTEST");
                break;
        }
        
        str_build.Append(string.Format(Localization.Get("ALL_DESC_CLUB_GAUGE_SPEED_FORMAT"), gauge_type_str));
        Label_clubInfo.text = str_build.ToString();

        int star_count = 0;
        // The star label always shows 0.
        label_star.text = star_count.ToString();
    }

    private void Set_BallInfo(Shared.Global_BallItemInfo info)
    {
        System.Text.StringBuilder str_build = new System.Text.StringBuilder();

        // Adds up values per bonus type; with the single ball option it holds at most one entry.
        Dictionary<Shared.eEnchantBonusType, float> dic_sum = new Dictionary<Shared.eEnchantBonusType, float>();

        Shared.eEnchantBonusType option_type = (Shared.eEnchantBonusType)info.ball_option_cd;
        float option_value = info.ball_option_value;

        // A ball whose option is NONE adds no entry, so the info label ends up empty.
        if (option_type != Shared.eEnchantBonusType.NONE)
        {
            if (dic_sum.ContainsKey(option_type))
            {
                float old_value = dic_sum[option_type];
                option_value += old_value;
                dic_sum.Remove(option_type);
            }

            dic_sum.Add(option_type, option_value);
        }        

        List<Shared.eEnchantBonusType> key_list = dic_sum.Keys.ToList();

        for(int i=0; i < key_list.Count; ++i)
        {
            Shared.eEnchantBonusType type = key_list[i];

            if (type != Shared.eEnchantBonusType.NONE)
            {
                // The summed value is passed as float.ToString() to build the option text.
                string name = NSUtils.ToStringOptionCDName(type, dic_sum[type].ToString());
                str_build.Append(string.Format("{0}\n", name));
            }
        }

        Label_ballInfo.text = str_build.ToString();

        // Durability is filled in here and refreshed by Update_list each time the ball tab opens.
        Set_BallDurability();
    }

    public void Set_BallDurability()
    {
        Label_balldurability.text = string.Format(Localization.Get("INGAME_POPUP_EQUIP_DURABILITY"), ball_instance.current_durability);
    }

    public void Update_Btn(bool is_selected = false)
    {
        // "bt_01" marks the selected row and "bt_02" the others, the same pair Update_Tap uses for
        // the tab buttons.
        string sprite = is_selected ? "bt_01" : "bt_02";
        string btn_label = is_selected ? Localization.Get("INGAME_POPUP_EQUIP_USING") : Localization.Get("INGAME_POPUP_EQUIP_SELECT");

        sprite_btn.normalSprite = sprite;
        label_btn.text = btn_label;
    }

    public void OnBtn_Select()
    {
        if (selected_type == 0)
            parent.Select_Club((byte)club_info.index);
        else if (selected_type == 1)
            parent.Select_Ball(ball_instance);
    }

    public bool is_club()
    {
        return (selected_type == 0);
    }

    public Shared.Club get_ClubInfo()
    {
        return club_info;
    }

    public Shared.Global_BaseClubItemInstance get_ClubInstance()
    {
        return club_instance;
    }

    public Shared.Global_BallItemInstance get_BallInstance()
    {
        return ball_instance;
    }
}
