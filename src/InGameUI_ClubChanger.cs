/*
 * Builds and drives the in-game club picker. Init rebuilds club_item_list from the player's
 * inventory, creates or reuses one grid entry per club in club_obj_list, hides clubs ruled out by
 * the current lie or the distance to the target, and then picks and highlights a starting club.
 * SelectTool, SelectPrevTool and SelectNextTool move selectedIdx, which indexes club_item_list,
 * and push the choice to the character's abilities and the shot predictor. OnBtn_Open toggles
 * is_going_out and sets target_size, and Update eases the grid panel's clip width toward that
 * size.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class InGameUI_ClubChanger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to a live picker only while one exists.
    /// </summary>
    public static InGameUI_ClubChanger instance;
    /// <summary>
    /// A separate display entry that Init and SelectTool fill with the chosen club's table data; it
    /// is not one of the grid entries.
    /// </summary>
    public InGameUI_ClubChangerItem selected_club;
	public UIGrid parent;
    /// <summary>
    /// Prefab that Init clones once per club; the clones are parented under the grid and kept
    /// across later Init calls.
    /// </summary>
    public InGameUI_ClubChangerItem item;
    public UIPanel grid_panel;
    public UIButton Btn_ClubList;
    /// <summary>
    /// Working copy of the owned clubs, rebuilt on each Init. Its order is the order selectedIdx,
    /// SelectPrevTool and SelectNextTool step through, and the tutorial may rewrite it.
    /// </summary>
    List<InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>> club_item_list = new List<InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>>();
    /// <summary>
    /// Grid entries, keyed by the table entry's index when they are created; lookups elsewhere use
    /// an item's club_detail_kind_cd as the key.
    /// </summary>
    Dictionary<int, InGameUI_ClubChangerItem> club_obj_list = new Dictionary<int, InGameUI_ClubChangerItem>();
    /// <summary>
    /// True while Update is still easing the clip region toward target_size.
    /// </summary>
    bool is_moving = false;
    /// <summary>
    /// True while the list is open; OnBtn_Open flips it, and Init calls OnBtn_Open when it is set.
    /// </summary>
    public bool is_going_out = false;
    /// <summary>
    /// Extra range added to a putter's maximum distance when deciding whether it can reach the
    /// target.
    /// </summary>
    public float spare_distance = 5f;
    /// <summary>
    /// Clip width that Update eases toward: zero when closed, and the grid's total cell width plus
    /// 10 when open.
    /// </summary>
    float target_size;
    /// <summary>
    /// Stays at -1 until Init selects a club; the methods that index club_item_list with it assume
    /// it has been set.
    /// </summary>
    int selectedIdx = -1;
    bool isInitialize = false;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    void Update()
    {
        if (is_moving)
        {
            // The clip region's z is its width. At rest, x is minus half the width, which puts the
            // right edge at the panel origin so the list grows leftward. The centre and the width
            // ease at different rates, e.g. from 0 toward 500 with a 0.016 s frame, the width
            // steps to 80 while the centre only reaches -12.
            float cur = grid_panel.baseClipRegion.z;
            grid_panel.baseClipRegion = new Vector4(
                -Mathf.Lerp(cur / 2, target_size / 2, Time.deltaTime * 3.0f),
                0,
                Mathf.Lerp(cur, target_size, Time.deltaTime * 10),
                parent.cellHeight);

            // This compares the width from before this frame's step, so the snap lands one frame
            // after the gap falls under one unit; the snap also removes any leftover mismatch
            // between centre and width.
            if (System.Math.Abs(cur - target_size) < 1f)
            {
                grid_panel.baseClipRegion = new Vector4(
                -target_size / 2,
                0,
                target_size,
                parent.cellHeight);
                is_moving = false;
            }
        }

    }

    /// <summary>
    /// Writes the selected club's inventory instance into the character detail and recomputes
    /// abilities; selectedIdx must point into club_item_list.
    /// </summary>
    void UpdateClubAbilities()
    {
        CharacterInstanceDetail clubInstance = CommonDataCenter.GetCharacterDetail();
        clubInstance.base_club_instance = club_item_list[selectedIdx].instance;
        CommonDataCenter.UpdateAbilities(CommonDataCenter.CollectAbilityConfig(-1));
    }

    /// <summary>
    /// The starting pick is the last club in list order whose reach beats the target distance;
    /// failing that, the longest allowed club from FindMaxDistanceClub; failing that, the first
    /// club. A tutorial pick overrides all three. Needs at least one owned club, since the fallback
    /// and the final highlight read club_item_list[selectedIdx].
    /// </summary>
    public void Init(bool isPutt = false)
    {
        // Clears the highlight on the previous selection before the list it indexes is cleared.
        if(selectedIdx >=0 && club_obj_list.ContainsKey(club_item_list[selectedIdx].info.club_detail_kind_cd) )
        {
            club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(false);
        }

        club_item_list.Clear();
        List<long> clubBase_inven_idx_list = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        for(int i = 0;i<clubBase_inven_idx_list.Count;i++)
        {
            long inven_idx = clubBase_inven_idx_list[i];
            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> cur_item = CommonDataCenter.m_Inventory.GetBaseClub(inven_idx);
            if (cur_item == null)
                continue;

            // Each entry gets a new info object constructed from the inventory's, paired with the
            // inventory's instance object.
            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> new_item = new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(new Global_BaseClubItemInfo( cur_item.info), cur_item.instance);
            club_item_list.Add(new_item);
        }

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            Tutorial_Processor.instance.Process_Init_ClubBag(ref club_item_list);
        }
    
        int longPutterAvailableIndex = -1;
        eClubModelType longPutterAvailableModeType = eClubModelType.MAX;

        // A zero vector marks the recommended target as unset; it is then filled with the ground's
        // best view point from the shot position.
        if(GameManager.recommended_dest == Vector3.zero)
        {
            GameManager.recommended_dest = Ground.GetBestViewPoint(GameManager.shot_start_pos);
        }

        // Horizontal distance to the target, converted with METER_TO_YARD; every reach comparison
        // below uses this value.
        float pin_distance_in_yard = NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos) * constants.METER_TO_YARD;
        
        for(int i= 0;i<club_item_list.Count;i++)
        {
            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> cur_item = club_item_list[i];

            int club_index = cur_item.info.club_detail_kind_cd;
            Club cur_club_info = ClubListTable.GetClubByTableIndex(club_index);
            if (cur_club_info == null)
                continue;

            // Stores the enchant-adjusted reach on the table's Club object so that later checks
            // and the selection display read it.
            cur_club_info.shot_max_distance = calc_real_distance(cur_item);
           
            // Grid entries are created the first time a club appears and only re-enabled on later
            // calls; new ones start at half alpha.
            if (!club_obj_list.ContainsKey(cur_club_info.index))
            {
                InGameUI_ClubChangerItem new_item = Instantiate(item) as InGameUI_ClubChangerItem;
                (new_item).name = cur_club_info.index.ToString();
                new_item.transform.parent = this.parent.transform;
                new_item.transform.localScale = Vector3.one;
                new_item.transform.localPosition = Vector3.zero;
                new_item.GetComponent<UIWidget>().alpha = 0.5f;
                new_item.Set_Info(cur_club_info);
                club_obj_list.Add(cur_club_info.index, new_item);
            }
            else
            {
                club_obj_list[cur_club_info.index].gameObject.SetActive(true);
            }
            //check land type 
            if (cur_club_info.usable_type[(int)GameManager.shot_land_type] == eClubUsableType.UNUSABLE
                || cur_club_info.usable_type[(int)GameManager.shot_land_type] == eClubUsableType.MAX)
            {
                // A club that is unusable on the current lie, or marked MAX for it, is hidden and
                // skipped, so it cannot become the starting pick here.
                club_obj_list[cur_club_info.index].gameObject.SetActive(false);
                continue;
            }

            //check dist
            if (cur_club_info.model_type == eClubModelType.PUTTER)
            {
                // A putter stays visible only if the target is within its reach plus
                // spare_distance.
                bool isAvaliPutter = m_can_Use_Putter(cur_club_info, pin_distance_in_yard);
                club_obj_list[cur_club_info.index].gameObject.SetActive(isAvaliPutter);
            }
        
            //select club
            if (GameManager.shot_land_type == eShotLandType.GREEN)
            {
                // On the green a putter, and in a bunker a wedge, is put into the selection
                // display as soon as it is met; on other lies putters are left out of the choice.
                if (cur_club_info.model_type == eClubModelType.PUTTER)
                {
                    selected_club.Set_Info(cur_club_info, true);
                }
            }
            else if (GameManager.shot_land_type == eShotLandType.BUNKER)
            {
                if (cur_club_info.model_type == eClubModelType.WEDGE)
                {
                    selected_club.Set_Info(cur_club_info, true);
                }
            }
            else
            {
                if (cur_club_info.model_type == eClubModelType.PUTTER)
                {
                    continue;
                }
            }

            // Each club that gets this far overwrites selectedIdx, so it ends at the last such
            // club; SelectTool reads it to clear the old highlight.
            selectedIdx = i;

            // A putter qualifies if its max plus spare_distance exceeds the target distance; any
            // other club needs 95% of its max to exceed it. With a 150-yard target, a 160-yard
            // club gives 152 and qualifies, while a 155-yard club gives 147.25 and does not. A
            // later qualifying club overwrites an earlier one.
            float compDistance = 0;
            if (cur_club_info.model_type == eClubModelType.PUTTER)
                compDistance = cur_club_info.shot_max_distance + spare_distance;
            else
                compDistance = cur_club_info.shot_max_distance * 0.95f;//max 거리의 95% 거리에 있을경우.

            if (compDistance > pin_distance_in_yard)
            {
                longPutterAvailableIndex = cur_club_info.index;
                longPutterAvailableModeType = cur_club_info.model_type;
            }
        }

        //PuttingStrategy start putter-only level / 이 조건에선 퍼터만사용해야한다
        if ((eGameModeType)CommonDataCenter.GameModeGlobal == eGameModeType.STAGE &&
            StageModeProcessor.IsPuttingMission() == true && 
            longPutterAvailableModeType != eClubModelType.PUTTER)
        {
            // In a stage putting mission only a putter may be the starting pick. Any other
            // qualifying club is dropped, and the longest-club search, which also keeps only
            // putters in that mode, runs instead.
            longPutterAvailableIndex = -1;
        }

        //처음에는 max 거리의 95% 거리에 있는 클럽 선택.
        
        if (longPutterAvailableIndex >= 0)
        {
            SelectTool((byte)longPutterAvailableIndex, false);
        }
        else
        {
            Club maxDistanceClub = null;
            // Overwrites selectedIdx with the search result, which is -1 when nothing passes its
            // filters; the block below turns that into index 0.
            selectedIdx = FindMaxDistanceClub(GameManager.shot_land_type, ref maxDistanceClub);
            // maxDistanceClub stays null if FindMaxDistanceClub finds no allowed club; the fallback
            // below handles that.
            if (maxDistanceClub != null)
                SelectTool((byte)maxDistanceClub.index, false);
        }
        
        if(selectedIdx < 0)
        {
            // Falls back to the first list entry, which requires the list to be non-empty.
            selectedIdx = 0;
            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> cur_item = club_item_list[0];
            Club cur_club_info = ClubListTable.GetClubByTableIndex(cur_item.info.club_detail_kind_cd);
            if (cur_club_info == null)
                return;
            this.SelectTool((byte)cur_club_info.index, false); //선택할 클럽이 없던 경우에는 제일 앞에거 선택
        }

        // tutorial
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            Club selectedClubData = null;
            // The tutorial may hand back a club to force; null keeps the earlier choice.
            Tutorial_Processor.instance.Process_ClubSelect(ref selectedClubData);
            if (selectedClubData != null)
            {
                this.SelectTool((byte)selectedClubData.index, false);
            }
        }
        
        // Sorts the grid children by club index, then lays them out immediately.
        parent.onCustomSort = ClubSort;
        parent.repositionNow = true;
        parent.Reposition();

        // Highlights the final choice and sends its list position to the shot predictor.
        club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(true);
        GameManager.instance.ShotPredictor.SetLandingArea(selectedIdx);
        UpdateClubAbilities();

        // If the list was open, OnBtn_Open flips is_going_out to false and starts shrinking the
        // clip to zero width; in the tutorial it may instead show a popup and leave the list open.
        if (is_going_out)
        {
            OnBtn_Open();
        }

        isInitialize = true;
    }

    /// <summary>
    /// Reach is driving_distance plus the GB_INC_DISTANCE_METER enchant bonus when the bonus table
    /// returns one, e.g. 200 plus a bonus of 12 gives 212; without the bonus the base distance is
    /// returned unchanged.
    /// </summary>
    float calc_real_distance(InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> targetItem)
    {
        Dictionary<eEnchantBonusType, int> plus_data = new Dictionary<eEnchantBonusType,int>();
        // Pairs option_cd[i] with option_lv[i], so option_lv must be at least as long; a repeated
        // option code makes Dictionary.Add throw ArgumentException.
        for(int i=0;i< targetItem.instance.option_cd.Count;i++)
        {
            eEnchantBonusType opt_cd = (eEnchantBonusType)targetItem.instance.option_cd[i];
            int opt_lv = targetItem.instance.option_lv[i];
            plus_data.Add(opt_cd, opt_lv);
        }

        float plus_dist = 0;
        float real_dist = 0;
        var bonusValues = Global_BaseClubItemInstance.GetClubEnchantBonusValue(targetItem.info.item_index, plus_data);
        if(bonusValues.TryGetValue(eEnchantBonusType.GB_INC_DISTANCE_METER, out plus_dist))
        {
            real_dist = targetItem.info.driving_distance + plus_dist;
        }
        else
        {
            real_dist = targetItem.info.driving_distance;
        }
        return real_dist ;
    }

    /// <summary>
    /// Answers whether an owned putter can reach the hole from the ball. A bunker shot result
    /// always gives false. Otherwise it finds an owned putter, sets the table putter's reach from
    /// that item's enchants, and compares the reach against the straight-line distance from ball to
    /// cup.
    /// </summary>
    public bool can_use_putter()
    {
        if (GameManager.shot_result == eShotResultType.BUNKER)
        {
            return false;
        }
        // long 클럽이 있는지, 그리고 현재 거리로 칠 수 있는지 리턴.
        Club putter = ClubListTable.GetClubByShortname("PT"); 


        InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item = null;
        List<long> putters = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        // Stops at the first owned putter; with none, item ends as the last club checked, which
        // is then turned down below.
        for (int i = 0; i < putters.Count; ++i)
        {
            item = CommonDataCenter.m_Inventory.GetBaseClub(putters[i]);
            if (item != null && item.info.club_kind_cd == (int)eClubModelType.PUTTER) break;
        }

        // An empty club list, or no putter among the clubs, gives false.
        if (item == null || item.info.club_kind_cd != (int)eClubModelType.PUTTER)
        {
            return false;
        }

        putter.shot_max_distance = calc_real_distance(item);

        return m_can_Use_Putter(putter, NSUtils.GetDistance(Ball.GetBallPos(), Ground.HOLECUP_POSITION)); 
    }

    /// <summary>
    /// The test is inclusive: with a max of 30 and a spare of 5, a distance of 35 passes and 35.1
    /// fails.
    /// </summary>
    bool m_can_Use_Putter(Club club_info, float distance) 
    {
        return distance <= club_info.shot_max_distance + spare_distance;
    }

    /// <summary>
    /// Selects by club table index, not by list position. The old highlight is cleared through the
    /// current selectedIdx, which must be valid. If no entry maps to club_index, selectedIdx stays
    /// put and the same entry is highlighted again. The resets after the loop run whether or not
    /// the selection changed.
    /// </summary>
    public void SelectTool(byte club_index, bool uiChange = true)
    {
        if(club_obj_list.ContainsKey(club_item_list[selectedIdx].info.club_detail_kind_cd))
        {
            club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(false);
        }

        for (int i = 0; i < club_item_list.Count; i++)
        {
            int club_table_index = club_item_list[i].info.club_detail_kind_cd;
            Club cur_club_info = ClubListTable.GetClubByTableIndex(club_table_index);
            if (cur_club_info == null)
                continue;

            if (cur_club_info.index == club_index)
            {
                selectedIdx = i;
                // Abilities are updated only after selectedIdx has moved to the match, because
                // UpdateClubAbilities reads it.
                UpdateClubAbilities();
                GameManager.instance.ShotPredictor.SetLandingArea(cur_club_info.index, uiChange);
                selected_club.Set_Info(cur_club_info, true);
                break;
            }
        }
        club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(true);

        GameManager.SendMessageStatic(InGameMessage.ON_BTN_ROTATE_TOOL);
        CameraManager.instance.isViewCameraMoving = false;
        GameManager.instance.ShotPredictor.isSelectlandingArea = false;
        GameManager.GetInGameUI().ViewSlider.value = 0;
        CameraManager.instance.SetLandingAreaCamera(false, false);
        GameManager.SetReadyToShotAngle();
        GameManager.GetInGameUI().ShotGauge.UpdateShotGaugeValue();
    }

    /// <summary>
    /// Steps back one place in list order and stays at 0 at the start. Unlike SelectTool, it
    /// changes neither the grid highlights nor the selection display, and it expects Init to have
    /// set selectedIdx.
    /// </summary>
    public void SelectPrevTool()
    {
        if (selectedIdx > 0)
        {
            selectedIdx--;
        }

        UpdateClubAbilities();
        int club_index = club_item_list[selectedIdx].info.club_detail_kind_cd;
        GameManager.instance.ShotPredictor.SetLandingArea(club_index);
        GameManager.SendMessageStatic(InGameMessage.ON_BTN_ROTATE_TOOL);
    }

    /// <summary>
    /// Steps forward one place and stops at the last entry; it has the same limits as
    /// SelectPrevTool.
    /// </summary>
    public void SelectNextTool()
    {
        if (selectedIdx < club_item_list.Count - 1)
        {
            selectedIdx++;
        }

        UpdateClubAbilities();
        int club_index = club_item_list[selectedIdx].info.club_detail_kind_cd;
        GameManager.instance.ShotPredictor.SetLandingArea(club_index);
        GameManager.SendMessageStatic(InGameMessage.ON_BTN_ROTATE_TOOL);
    }

    /// <summary>
    /// Returns null for an unset or out-of-range index instead of throwing.
    /// </summary>
    public Global_BaseClubItemInfo GetSelectedToolInfo()
    {
        if (selectedIdx < 0 || selectedIdx >= club_item_list.Count)
        {
            return null;
        }
        return club_item_list[selectedIdx].info;
    }

    /// <summary>
    /// Falls back to the first club when selectedIdx is out of range; returns null for an empty
    /// list or when the table has no entry.
    /// </summary>
    public Club GetSelectedClub()
    {
        if(club_item_list.Count == 0)
        {
            return null;
        }

        Global_BaseClubItemInfo select_item;

        if (selectedIdx < 0 || selectedIdx >= club_item_list.Count)
        {
            select_item = club_item_list[0].info;
        }
        else
        {
            select_item = club_item_list[selectedIdx].info;
        }
        return ClubListTable.GetClubByTableIndex(select_item.club_detail_kind_cd);
    }

    /// <summary>
    /// Looks a club up by list position, with bounds checking; returns null outside the list.
    /// </summary>
    public Club GetSelectedClub(int index)
    {
        if (index < 0 || index >= club_item_list.Count)
        {
            return null;
        }
        Global_BaseClubItemInfo select_item = club_item_list[index].info;
        return ClubListTable.GetClubByTableIndex(select_item.club_detail_kind_cd);
    }

    /// <summary>
    /// Orders ascending by each entry's club index; both transforms must carry an
    /// InGameUI_ClubChangerItem.
    /// </summary>
    public int ClubSort(Transform a, Transform b)
    {
        InGameUI_ClubChangerItem item1 = a.GetComponent<InGameUI_ClubChangerItem>();
        InGameUI_ClubChangerItem item2 = b.GetComponent<InGameUI_ClubChangerItem>();

        return item1.get_club_index().CompareTo(item2.get_club_index());
    }

    /// <summary>
    /// In the tutorial only the two bunker club-button states get through; in any other state it
    /// shows a localized popup and returns before anything changes.
    /// </summary>
    public void OnBtn_Open()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            switch (Tutorial_Processor.instance.GetState())
            {
                case eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN:
                case eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN:
                    break;
                default:
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_196"));
                    return;
            }
        }

        is_moving = true;
        is_going_out = !is_going_out;

        if (is_going_out)
        {
            // The open width is the child count times the cell width plus 10, e.g. 8 children 100
            // wide give 810.
            target_size = parent.GetChildList().Count * parent.cellWidth + 10;
            Btn_ClubList.normalSprite = "ob_16";
        }
        else
        {
            target_size = 0;
            Btn_ClubList.normalSprite = "ob_17";
        }

        // Resets the grid to the origin so it lines up with the clip region anchored there.
        parent.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Uses the first list entry with a matching kind code. club_obj_list must hold an entry for
    /// club_idx, because that entry's x position and the cell width place the passive-options
    /// panel.
    /// </summary>
    public void Show_ClubPassive(int club_idx)
    {
        for(int i=0;i< club_item_list.Count;i++)
        {
            if(club_item_list[i].info.club_detail_kind_cd == club_idx)
            {
                 InGameUIGlobal.instance.ClubPassiveOptions.Activate(club_item_list[i].instance, (int)club_obj_list[club_idx].transform.localPosition.x, (int)parent.cellWidth);
                break;
            }
        }
    }
    public void Hide_ClubPassive()
    {
        InGameUIGlobal.instance.ClubPassiveOptions.Deactivate();
    }

    /// <summary>
    /// Returns the list position of the longest-reaching club that passes the filters: putters only
    /// on the green, no driver off anything but the tee, wedges only in a bunker, and putters only
    /// in a stage putting mission. info receives that club's table object; when nothing passes,
    /// info is left as it was and -1 is returned.
    /// </summary>
    int FindMaxDistanceClub(eShotLandType landType, ref Club info)
    {
        int selectClubIndex = -1;
        float maxDistance = 0;
        for (int i = 0; i< club_item_list.Count;i++)
        {
            Club biginngClubData = ClubListTable.GetClubByTableIndex(club_item_list[i].info.club_detail_kind_cd);
            if (biginngClubData == null)
                continue;

            if (landType == eShotLandType.GREEN && biginngClubData.model_type != eClubModelType.PUTTER)
            { continue; }

            if (landType != eShotLandType.TEESHOT && NSUtils.GetClubDetailTypeByShortName(biginngClubData.short_name) == eClubDetailType.DRIVER)
            { continue; }

            if (landType == eShotLandType.BUNKER && biginngClubData.model_type != eClubModelType.WEDGE)
            { continue; }

            // 퍼팅 미션일 경우 초기에 무조건 퍼터를 선택하게 함.
            if ((eGameModeType)CommonDataCenter.GameModeGlobal == eGameModeType.STAGE &&
                StageModeProcessor.IsPuttingMission() == true && biginngClubData.model_type != eClubModelType.PUTTER)
            { continue; }
                
            biginngClubData.shot_max_distance = calc_real_distance(club_item_list[i]);

            // The comparison is strict, so ties keep the earlier club, and since maxDistance
            // starts at 0, a club whose reach is 0 or less is never picked. For example, reaches
            // of 180, 210 and 210 select the second club.
            if (maxDistance < biginngClubData.shot_max_distance)
            {
                info = biginngClubData;
                maxDistance = biginngClubData.shot_max_distance;
                selectClubIndex = i;
            }
        }
        return selectClubIndex;
    }

    /// <summary>
    /// The button handlers below pass an eClubSequence value as the club table index; this plays
    /// the change sound and calls SelectTool with the UI refresh on.
    /// </summary>
    void OnToolSelected(int club_index)
    {
        SoundManager.PlayEffectSound(eEffectSound.CHANGE_EQUIP);
        SelectTool((byte)club_index);
    }
    public void OnBtn_ToolSelected_DR()
    {
        OnToolSelected((int)eClubSequence.DR);
    }
    public void OnBtn_ToolSelected_W3()
    {
        OnToolSelected((int)eClubSequence.W3);
    }
    public void OnBtn_ToolSelected_W5()
    {
        OnToolSelected((int)eClubSequence.W5);
    }
    public void OnBtn_ToolSelected_I4()
    {
        OnToolSelected((int)eClubSequence.I4);
    }
    public void OnBtn_ToolSelected_I5()
    {
        OnToolSelected((int)eClubSequence.I5);
    }
    public void OnBtn_ToolSelected_I6()
    {
        OnToolSelected((int)eClubSequence.I6);
    }
    public void OnBtn_ToolSelected_I7()
    {
        OnToolSelected((int)eClubSequence.I7);
    }
    public void OnBtn_ToolSelected_I8()
    {
        OnToolSelected((int)eClubSequence.I8);
    }
    public void OnBtn_ToolSelected_I9()
    {
        OnToolSelected((int)eClubSequence.I9);
    }
    public void OnBtn_ToolSelected_PW()
    {
        OnToolSelected((int)eClubSequence.PW);
    }
    public void OnBtn_ToolSelected_AW()
    {
        OnToolSelected((int)eClubSequence.AW);
    }
    public void OnBtn_ToolSelected_SW()
    {
        OnToolSelected((int)eClubSequence.SW);
    }
    public void OnBtn_ToolSelected_LW()
    {
        OnToolSelected((int)eClubSequence.LW);
    }
    public void OnBtn_ToolSelected_SP()
    {
        OnToolSelected((int)eClubSequence.SP);
    }
    public void OnBtn_ToolSelected_LP()
    {
        OnToolSelected((int)eClubSequence.LP);
    }

}
