/*
 * The in-game equipment popup lists the player's clubs and current ball under a club tab and a
 * ball tab. Init, run from Start, builds one list item per club and ball from the inventory. Clubs
 * are keyed in club_Obj_list by club_detail_kind_cd and balls in ball_Obj_list by item_seq. Init
 * then sorts the grid and marks the club chosen in InGameUI_ClubChanger. The tab buttons switch
 * selected_tap and call Update_list, which shows one dictionary's items and hides the other's.
 * Each item calls back into Select_Club or Select_Ball, which moves the "in use" button state and
 * applies the choice.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class InGame_Popup_Equip : MonoBehaviour
{
    public UIScrollBar scrollbar;
    public UIButton[] Tab_Btns;
    public UIGrid grid;

    public InGame_Popup_EquipList_Item item;
    /// <summary>
    /// 0 is the club tab and 1 the ball tab; Update_list and Update_Tap branch on it.
    /// </summary>
    private int selected_tap = 0;

    List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> club_item_list = new List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>>();
    List<Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance>> ball_item_list = new List<Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance>>();

    Dictionary<long, InGame_Popup_EquipList_Item> club_Obj_list = new Dictionary<long, InGame_Popup_EquipList_Item>();
    Dictionary<long, InGame_Popup_EquipList_Item> ball_Obj_list = new Dictionary<long, InGame_Popup_EquipList_Item>();

    /// <summary>
    /// Key of the marked entry: a club index or a ball item_seq depending on which selection set it
    /// last, shared by both tabs. The &gt; 0 checks treat -1 and 0 as no selection.
    /// </summary>
    private long selected_item_idx = -1;

    void Start()
    {
        Init();
    }

    // -----------------------------------------------
    // name : Init
    // desc : 인벤창에서 클럽 리스트작성
    // date : 2014-07-14
    // -----------------------------------------------
    private void Init()
    {
        club_Obj_list.Clear();
        ball_Obj_list.Clear();

        List<long> club_bag_list = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        for (int i = 0; i < club_bag_list.Count; ++i)
        {
            long club_seq = club_bag_list[i];
            Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(club_seq);
            // Clubs the inventory can't resolve are left out of the list.
            if(item!=null)
                club_item_list.Add(item);
        }

        Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance> cur_ball = CommonDataCenter.m_Inventory.GetBall();
        // Only the currently equipped ball goes in, so the ball tab lists a single entry.
        ball_item_list.Add(cur_ball);

        
        if(Tutorial_Manager.Instance.is_tutorial) {
            // During the tutorial the club list is handed by ref, so the processor can change or
            // replace it before the items are built.
            Tutorial_Processor.instance.Process_Init_ClubBag(ref club_item_list);
        }

        for (int i = 0; i < club_item_list.Count; ++i)
        {
            Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> club_item = club_item_list[i];

            int club_idx = club_item.info.club_detail_kind_cd;
            Shared.Club club_info = Shared.ClubListTable.GetClubByTableIndex(club_idx);

            // A club with no table row gets no list item.
            if (club_info == null)
                continue;

            // The club's shot_max_distance is set from the owned item's driving_distance before
            // the item row is filled from it.
            club_info.shot_max_distance = club_item.info.driving_distance;

            InGame_Popup_EquipList_Item obj_item = Instantiate(item) as InGame_Popup_EquipList_Item;
            obj_item.transform.parent = grid.transform;
            obj_item.transform.localScale = Vector3.one;
            
            obj_item.Set_Item(club_info, club_item.instance, club_item.info, this);
            obj_item.Update_Btn();
            
            // Dictionary.Add throws if two owned clubs share the same club_detail_kind_cd.
            club_Obj_list.Add(club_idx, obj_item);
        }

        for (int i = 0; i < ball_item_list.Count; ++i)
        {
            Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance> ball_item = ball_item_list[i];
            int ball_idx = ball_item.info.item_index;

            Shared.ItemInfo ball_info = Shared.Global_ItemTable.GetItemInfo(ball_idx);
            if (ball_info == null)
                continue;

            InGame_Popup_EquipList_Item obj_item = Instantiate(item) as InGame_Popup_EquipList_Item;
            obj_item.transform.parent = grid.transform;
            obj_item.transform.localScale = Vector3.one;

            obj_item.Set_Item(ball_info, ball_item.instance, ball_item.info, this);
            obj_item.Update_Btn();
            // Ball items start hidden because the popup opens on the club tab.
            obj_item.gameObject.SetActive(false);

            ball_Obj_list.Add(ball_item.instance.item_seq, obj_item);
        }

        grid.onCustomSort = Equip_Item_Sort;
        grid.repositionNow = true;
        grid.Reposition();

        // Scrolls the view back to the top after the grid is laid out again.
        grid.transform.parent.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f, true);

        // The club changer's current club decides which row first shows "in use".
        selected_item_idx = InGameUI_ClubChanger.instance.GetSelectedClub().index;

        if(club_Obj_list.ContainsKey(selected_item_idx))
            club_Obj_list[selected_item_idx].Update_Btn(true);
    }

    public void Update_list()
    {
        // obj_list belongs to the tab now shown and other_list to the tab just left.
        var obj_list = selected_tap == 0 ? club_Obj_list : ball_Obj_list;

        var other_list = selected_tap == 0 ? ball_Obj_list : club_Obj_list;

        if (obj_list == null || other_list == null)
            return;

        // selected_item_idx still holds the key from the tab just left, so its row in that list is
        // reset to the unselected look.
        if (selected_item_idx > 0 && other_list.ContainsKey(selected_item_idx))
            other_list[selected_item_idx].Update_Btn();

        switch (selected_tap)
        {
            case 0: // club
                {
                    for (int i = 0; i < club_item_list.Count; ++i)
                    {
                        int key = club_item_list[i].info.club_detail_kind_cd;
                        club_Obj_list[key].gameObject.SetActive(true); // activate Club info
                    }
                    for (int i = 0; i < ball_item_list.Count; ++i)
                    {
                        long key = ball_item_list[i].instance.item_seq;
                        ball_Obj_list[key].gameObject.SetActive(false); // deactivate Ball info
                    }

                    // On the club tab the selection is reloaded from the club changer, because a
                    // club can be changed there while the popup is closed.
                    selected_item_idx = InGameUI_ClubChanger.instance.GetSelectedClub().index;
                }
                break;
            case 1: // ball
                {
                    for (int i = 0; i < ball_item_list.Count; ++i)
                    {
                        long key = ball_item_list[i].instance.item_seq;
                        ball_Obj_list[key].gameObject.SetActive(true); // activate Ball info
                        // Durability is rewritten each time the ball tab opens, so it reflects
                        // wear since the item was built.
                        ball_Obj_list[key].Set_BallDurability();
                    }
                    for (int i = 0; i < club_item_list.Count; ++i)
                    {
                        int key = club_item_list[i].info.club_detail_kind_cd;
                        club_Obj_list[key].gameObject.SetActive(false); // deactivate Club info
                    }
                }
                break;
        }
        grid.repositionNow = true;
        grid.Reposition();

        grid.transform.parent.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f, true);

        // Marks the selected entry, if the current tab's list holds that key.
        if (obj_list.ContainsKey(selected_item_idx))
            obj_list[selected_item_idx].Update_Btn(true);
    }

    /// <summary>
    /// Update_Tap() : tap list
    /// </summary>
    /// <param name="is_active"></param>
    void Update_Tap(bool is_active)
    {
        // Callers run this with false before changing selected_tap and with true after, so the old
        // tab button dims and the new one lights up.
        string sprite_name = is_active ? "bt_01" : "bt_02";
        UIButton tap_btn = null;
        switch (selected_tap)
        {
            case 0:
                tap_btn = Tab_Btns[0];
                break;
            case 1:
                tap_btn = Tab_Btns[1];
                break;
        }
        tap_btn.normalSprite = sprite_name;
    }

    ///<summary> Select a club </summary>
    public void Select_Club(byte club_idx, bool from_clubchanger = false)
    {
        Shared.Club club_info = Shared.ClubListTable.GetClubByTableIndex(club_idx);

        if (club_info == null)
            return;
        
        // A putter is allowed only on the green and any other club only off it; otherwise a popup
        // is shown and nothing changes.
        if (club_info.model_type == Shared.eClubModelType.PUTTER &&
            GameManager.shot_land_type != Shared.eShotLandType.GREEN) {
            PopupManager.ViewPopup1(Localization.Get("INGAME_POPUP_EQUIP_NOT_PUTTER"));
            return;
        }

        if (club_info.model_type != Shared.eClubModelType.PUTTER &&
            GameManager.shot_land_type == Shared.eShotLandType.GREEN) {
            PopupManager.ViewPopup1(
                Localization.Get("INGAME_POPUP_EQUIP_ONLY_PUTTER"));
            return;
        }
        // deselect currently selected club
        if (selected_item_idx > 0)
        {
            if (club_Obj_list.ContainsKey(selected_item_idx))
                club_Obj_list[selected_item_idx].Update_Btn();
        }
        
        // When the club changer started the selection, it isn't called back, which would only
        // repeat what it just did.
        if (!from_clubchanger)
            InGameUI_ClubChanger.instance.SelectTool(club_idx);

        selected_item_idx = club_idx;

        // select club on list
        if (club_Obj_list.ContainsKey(selected_item_idx))
            club_Obj_list[selected_item_idx].Update_Btn(true);

        SoundManager.PlayEffectSound(eEffectSound.CHANGE_EQUIP);
    }

    public void Select_Ball(Shared.Global_BallItemInstance ball_inst)
    {
        // deselect currently selected ball
        if (selected_item_idx > 0)
        {
            if (ball_Obj_list.ContainsKey(selected_item_idx))
                ball_Obj_list[selected_item_idx].Update_Btn();
        }

        // The ball is applied by setting it on the character info and broadcasting ON_CHANGE_BALL.
        GameManager.character_info.ball_instance = ball_inst;
        GameManager.SendMessageStatic(InGameMessage.ON_CHANGE_BALL);

        selected_item_idx = ball_inst.item_seq;
        // select ball on list
        if (ball_Obj_list.ContainsKey(selected_item_idx)) {
            ball_Obj_list[selected_item_idx].Update_Btn(true);
        }

        SoundManager.PlayEffectSound(eEffectSound.CHANGE_EQUIP);
    }

    public void OnBtn_ClubTab()
    {
        // Pressing the tab already shown does nothing.
        if (selected_tap == 0)
            return;

        // This must run before selected_tap changes, because Update_Tap picks its button from
        // selected_tap.
        Update_Tap(false);
        selected_tap = 0;
        Update_list();
        Update_Tap(true);
    }

    public void OnBtn_BallTab()
    {
        if (selected_tap == 1)
            return;

        Update_Tap(false);
        selected_tap = 1;
        Update_list();
        Update_Tap(true);
    }

    public void OnBtn_Open()
    {
        gameObject.SetActive(true);
        // The list is rebuilt from the current selection on every open.
        Update_list();
    }

    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clubs sort by item index and come before balls; two balls compare ball instances.
    /// </summary>
    public int Equip_Item_Sort(Transform _a, Transform _b)
    {
        var a = _a.GetComponent<InGame_Popup_EquipList_Item>();
        var b = _b.GetComponent<InGame_Popup_EquipList_Item>();

        if (a.is_club() != b.is_club())
            return a.is_club() ? -1 : 1;

        if (a.is_club() && b.is_club())
        {
            // Example: club item_index 1002 against 1005 gives -1, so 1002 is placed first.
            return (a.get_ClubInstance().item_index.CompareTo(b.get_ClubInstance().item_index));
        }

        return (a.get_BallInstance().item_index.CompareTo(b.get_BallInstance().item_index));

    }

    public InGame_Popup_EquipList_Item Get_Wedge()
    {
        // Scans from the end, so it returns the last wedge in club_item_list order, or null if
        // there is none.
        for (int i = club_item_list.Count - 1; i >= 0; --i)
        {
            var club_item = club_Obj_list[club_item_list[i].info.club_detail_kind_cd];

            if (club_item.get_ClubInfo().model_type == Shared.eClubModelType.WEDGE)
                return club_item;
        }
        return null;
    }
}
