/*
 * Fills a level-detail popup with three parts: experience progress within the current level, prize
 * money still needed for the next grade, and equipment that unlocks at upcoming levels.
 * InitLevelDetail runs the three parts in turn. The equipment count decides whether the popup uses
 * its large or small height.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class MainGlobal_LevelDetail : MonoBehaviour {

    public UISprite Sprite_Background;
    
    // exp 
    public UILabel Text_Exp;
    public UISlider Slider_Exp;

    // prize money
    public UILabel Text_Prize;
    
    // level release equip
    public GameObject Obj_ReleaseEquip;
    public Slot_ReleaseEquip[] Slot_ReleaseEquips;
    public UIGrid Grid_ReleaseEquip;

    private readonly int PopupHeightBig = 316;
    private readonly int PopupHeightSmall = 162;
    /// <summary>
    /// Number of steps the upcoming-level search takes: with 2, it finds the second next unlock
    /// level.
    /// </summary>
    private readonly int LIMIT_COUNT_LEVEL = 2;

	public void InitLevelDetail()
    {
        // EXP
        SetXp();
        
        // Prize Money
        SetGradePoint();

        // Release Equip
        SetReleaseEquip();
    }
	
    // EXP
    private void SetXp()
    {
        int nowExp = CommonDataCenter.GetEXP();       
        int prevLvExpValue = Shared.UserInfo.GetPrevLevelExpByExp(nowExp);        
        int nextLvExpValue = Shared.UserInfo.GetNextLevelExpByExp(nowExp);

        // Progress counts only experience earned inside this level. For example, 1500 exp with
        // bounds 1000 and 2000 gives 500 / 1000 and a slider value of 0.5, capped at 1.
        float rate = Mathf.Min( (float)(nowExp - prevLvExpValue) / ( nextLvExpValue - prevLvExpValue), 1f );
        
        // The format uses NGUI color tags.
        Text_Exp.text = string.Format("[c][158282]{0}[2D3838] / {1}[-]", nowExp - prevLvExpValue, nextLvExpValue - prevLvExpValue);
        Slider_Exp.value = rate;
    }
    
    private void SetGradePoint()
    {
        UserInfo user = CommonDataCenter.m_userInfo;
        GolfTournament gt = user.golfTournament;
        int prizeMoney = gt.prizeMoney;
        
        Text_Prize.text = "0";
        List<GradeRangeItem> list = BattleGradeRange.GetList();
        // Shows the gap to the first grade in list order whose prize money is higher than the
        // user's. For example, 1200 against 1000 and 3000 shows 1800, and "0" stays if no grade is
        // higher.
        for (int i = 0; i < list.Count; i++)
        {
            if (prizeMoney < list[i].gradePrizeMoney)
            {
                Text_Prize.text = string.Format("{0}", (list[i].gradePrizeMoney - prizeMoney));
                break;
            }
        }
    }

    private void SetReleaseEquip()
    {
        int user_level = CommonDataCenter.GetLevel();

        List<int> list = Global_BuyItemTable.GetBuyItemIndexesList();
        int max_level = int.MaxValue;

        // find max level
        int level = CommonDataCenter.GetLevel();
        // Each pass finds the lowest BASE_CLUB unlock level above the current level, then starts
        // the next pass from that level. For example, at level 5 with clubs at 7, 10 and 15,
        // max_level ends at 10. If nothing is higher, max_level stays int.MaxValue.
        for (int i = 0; i < this.LIMIT_COUNT_LEVEL; ++i)
        {
            if (max_level != int.MaxValue)
            {
                level = max_level;
            }

            max_level = int.MaxValue;
            for (int j = 0; j <list.Count;++j)
            {
                int item_index = list[j];
                if (NSUtils.GetItemTypeFromIndex(item_index) == eGlobal_ItemType.BASE_CLUB)
                {
                    BuyItemInfo item_info = Global_BuyItemTable.GetBuyItemInfo(item_index);
                    if (level < item_info.limit_level && max_level > item_info.limit_level)
                    {
                        max_level = item_info.limit_level;
                    }
                }
            }
        }

        int count = 0;
        level = CommonDataCenter.GetLevel();
        // The filter here checks items of any type, not only BASE_CLUB.
        for (int i = 0; i < list.Count; ++i)
        {
            int item_index = list[i];
            BuyItemInfo item_info = Global_BuyItemTable.GetBuyItemInfo(item_index);
            // Only items unlocking up to the level found above are shown, at most one per slot.
            if (level < item_info.limit_level && max_level >= item_info.limit_level)
            {
                if (count < this.Slot_ReleaseEquips.Length)
                {
                    this.Slot_ReleaseEquips[count].SetEquipSlot(item_index);
                    ++count;
                }
                else
                {
                    break;
                }
            }
        }

        // enable equip slot
        for (int i = 0; i < Slot_ReleaseEquips.Length; ++i)
        {
            if (i < count)
            {
                this.Slot_ReleaseEquips[i].Show();
            }
            else
            {
                this.Slot_ReleaseEquips[i].Hide();
            }
        }

        Grid_ReleaseEquip.Reposition();

        // change popup size
        if (count == 0)
        {
            Sprite_Background.height = PopupHeightSmall;
            Obj_ReleaseEquip.SetActive(false);
        }
        else
        {
            Sprite_Background.height = PopupHeightBig;
            Obj_ReleaseEquip.SetActive(true);
        }
    }
    
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
