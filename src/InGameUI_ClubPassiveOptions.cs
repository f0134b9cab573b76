/*
 * Builds a popup that lists a base club's passive options. Activate stores the club instance,
 * positions the panel from a button offset, shows it and calls Set_Passive_Info. Set_Passive_Info
 * totals the options the club's level has unlocked, one total per option code. Set_Item then
 * writes those totals into a pool of labels and sizes the background to fit. The pool lives in
 * option_item_list and persists across activations, so later calls reuse the labels that earlier
 * calls created.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class InGameUI_ClubPassiveOptions : MonoBehaviour 
{
    public UISprite Sprite_Bg;
    public UISprite Sprite_Grade;
    public UIGrid grid;
    public UILabel Label_Options;
    /// <summary>
    /// Label pool that only grows; labels that are not needed are hidden, not destroyed.
    /// </summary>
    List<UILabel> option_item_list = new List<UILabel>();

    Global_BaseClubItemInstance cur_info;

    public void Activate(Global_BaseClubItemInstance targetInstance, int pos_x, int gab)
    {
        cur_info = targetInstance;

        // Integer division turns the offset into a slot number, so gab must be non-zero. For
        // example, with gab 100, pos_x 250 gives slot 2 and x = -710, while pos_x -350 gives slot
        // 3 and x = -450.
        int dir = Mathf.Abs(pos_x / gab);
        if (dir < 3)
        {
            gameObject.transform.localPosition = new Vector3(-510 - gab * dir, 205, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(-450 - gab * (dir - 3), 205, 0);
        }

        this.gameObject.SetActive(true);
        Set_Passive_Info();
    }
    
    void Set_Passive_Info()
    {
        if (cur_info == null)
            return;

        eClubPassiveGrade passive_grade = NSUtils.GetClubPassiveGradeByLevel(cur_info.GetLevel());

        // Grade values start at zero and sprites at one, so grade 0 shows "cp_01".
        Sprite_Grade.spriteName = string.Format("cp_0{0}",(int)passive_grade +1);

        // 패시브
        List<Global_BaseClubPassiveOptionInfo> options = Global_BaseClubPassiveOptionTable.GetInfo(cur_info.item_index);
        Dictionary<int, float> sum_options = new Dictionary<int, float>();
        for(int i =0;i< options.Count;i++)
        {
            Global_BaseClubPassiveOptionInfo cur_option = options[i];
            // Rows whose minimum level is above the club's current level are skipped.
            if (cur_option.club_lv_lowest > cur_info.GetLevel())
                continue;

            float summed_value = 0;
            // Adds to any existing total for the same code; for example, two unlocked rows with
            // code 5 and values 2 and 3 become one entry of 5. The old key is removed first
            // because Add throws on a duplicate key.
            if (sum_options.TryGetValue(cur_option.option_cd, out summed_value))
            {
                sum_options.Remove(cur_option.option_cd);
            }

            sum_options.Add(cur_option.option_cd, summed_value + cur_option.option_value);
        }

        Set_Item(sum_options);
    }
    void Set_Item(Dictionary<int, float> options)
    {
        // With no options, Label_Options itself shows the no-option text and the background falls
        // back to its minimum height of 101.
        if (options == null || options.Count == 0)
        {
            //No Option
            Label_Options.gameObject.SetActive(true);
            Label_Options.text = Localization.Get("ALL_DESC_NO_OPTION");
            for (int i = 0; i < option_item_list.Count; i++)
            {
                option_item_list[i].gameObject.SetActive(false);
            }
            this.Sprite_Bg.height = 101;
            return;
        }

        int game_option_ptr = 0;
        int bg_ptr = 0;

        List<int> option_keys = new List<int>(options.Keys);

        // When the pool is large enough, labels are filled in order and the rest are hidden;
        // bg_ptr records how many are visible.
        if (options.Count <= option_item_list.Count)
        {
            //진짜 있는거랑 제로 맞춘다.
            for (; game_option_ptr < option_keys.Count; game_option_ptr++)
            {
                int key = option_keys[game_option_ptr];
                Set_Label(option_item_list[game_option_ptr], key, options[key]);
                option_item_list[game_option_ptr].gameObject.SetActive(true);
            }
            bg_ptr = game_option_ptr;
            for (; game_option_ptr < option_item_list.Count; game_option_ptr++)
            {
                option_item_list[game_option_ptr].gameObject.SetActive(false);
            }
        }
        else  //진짜 있는거보다 만은거에 맞추고 나머지는 추가해준다
        {

            // When the pool is too small, every existing label is filled first, and the remaining
            // options get clones.
            for (; game_option_ptr < option_item_list.Count; game_option_ptr++)
            {
                int key = option_keys[game_option_ptr];
                Set_Label(option_item_list[game_option_ptr], key, options[key]);
                option_item_list[game_option_ptr].gameObject.SetActive(true);
            }

            for (; game_option_ptr < options.Count; game_option_ptr++)
            {
                int key = option_keys[game_option_ptr];
                // Label_Options acts as the template for the clones, so each clone starts with its
                // text and style. Each clone is parented to the grid with unit scale and is named
                // by its slot, e.g. "Option03".
                UILabel new_option = Instantiate(Label_Options) as UILabel;
                new_option.transform.parent = this.grid.transform;
                new_option.transform.localPosition = Vector3.zero;
                new_option.transform.localScale = Vector3.one;
                Set_Label(new_option, key, options[key]);
                new_option.gameObject.SetActive(true);

                new_option.name = string.Format("Option{0:D2}", game_option_ptr);
                this.option_item_list.Add(new_option);
            }
            bg_ptr = game_option_ptr;
        }
        // Hides the template after cloning so that it does not appear among the option rows.
        Label_Options.gameObject.SetActive(false);
        this.grid.repositionNow = true;
        this.grid.Reposition();

        // The height is one grid cell per visible option plus 68, with 101 as the floor; for
        // example, three options with a cell height of 30 give 158.
        int new_h = (int)Mathf.Max(101, bg_ptr * grid.cellHeight + 68 );
        this.Sprite_Bg.height = new_h;

        
    }

    void Set_Label(UILabel label, int op_cd, float op_value)
    {
        // The option code is read as an enchant bonus type, which supplies both the display name
        // and the number format for the value.
        eEnchantBonusType bonus_type = (eEnchantBonusType)op_cd;

        string option_name = NSUtils.eEnchantBonusTypeToString(bonus_type);
        string value_format = NSUtils.eEnchantBonusTypeToValueFormat(bonus_type);
        string value_text = string.Format(value_format, op_value);

        // The name is drawn in white and the value in yellow, using NGUI color markup.
        label.text = string.Format("[c][ffffff]{0}[-][/c] [c][ffff00]{1}[-][/c]", option_name, value_text);
    }

    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }

}
