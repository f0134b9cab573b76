/*
 * Shows a ranking popup during and after a hole. It holds the map name, the hole number and its
 * par, and one row per player with shots, score and the ground of the last shot. It also has a
 * minimap replay of the selected player and the buttons to move on. Activate sets the popup type
 * and clears row highlights. It then fills rows through Init_Stage when a stage shot result packet
 * is given, or through Init_PVP when none is given. Both first call Init_Common, which fills the
 * header, loads the pars and sets the buttons. Rows are filled top down, leftover rows are hidden,
 * and the local player's row is selected, which drives the minimap and the production call.
 * PVPUserSlotUpdate rewrites one row in place, and OnBtn_Next chooses the next game message from
 * the hole count and the current scene.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;

public class InGame_Popup_PVPProgress : Animation_InGamePopup
{
    /// <summary>
    /// Btn_Ranking turns on the blur and the close button, with Next hidden. Middle and Result show
    /// Next. Result also shows replay and keeps the selected row across hiding. None makes Activate
    /// return at once.
    /// </summary>
    public enum Popup_Type
    {
        None = 0,
        Btn_Ranking,
        Middle,
        Result,
        MAX,
    }
    
    public UISprite         Sprite_Blur;
    public UISprite         Sprite_MapIcon;
    public UILabel          Label_MapName;
    public UILabel          Label_Hole;
    public UILabel          Label_Shot;
    public UILabel          Label_RankingDesc;
    public InGameUI_MiniMapPvp miniMap;
    public GameObject Obj_Distance;
    public InGameUI_PVPReward pvpReward;
    /// <summary>
    /// Rows in display order. Rows past the player count are hidden, and the four slot buttons
    /// address rows 0 to 3 by index.
    /// </summary>
    public InGame_Popup_PVPProgress_RankingItem[] ranking_items;

    public GameObject btn_replay;
    public GameObject btn_close;
    public GameObject btn_next;
    public GameObject btn_go_to_main;
    public GameObject btn_waiting_room;
    public UILabel text_PVPAllUserEnd;

    /// <summary>
    /// Set by SetPVPEnd; true only after a call with isCheck true.
    /// </summary>
    [HideInInspector]
    public bool isAllUserEnd;

    /// <summary>
    /// Par of each hole in course order, loaded in Init_Common, so mapPars[h-1] is the par of hole
    /// h.
    /// </summary>
    private int[]       mapPars;
    /// <summary>
    /// One-based number of the hole being shown, set in Init_Common.
    /// </summary>
    private int         currentHoleCount;
    /// <summary>
    /// Set in Init_Common when the shown hole is the last one; OnBtn_Next then sets the flag that
    /// asks for results to be shown.
    /// </summary>
    private bool        isEndHole = false;
    private List<PVPUserInfoUI_Item> sortedPVPUserInfo;

    /// <summary>
    /// Index into ranking_items of the highlighted row, or -1 for none. The fill loops pick the
    /// local player's row only while this is negative.
    /// </summary>
    private int selected_slot = -1;

    private Popup_Type m_popup_type;

    private PVPUserInfoUI_Score_Comparer pvp_user_comparer = new PVPUserInfoUI_Score_Comparer();

	// Use this for initialization
	void Start () 
    {
        // End-of-game controls start hidden until SetPVPEnd shows them.
        btn_go_to_main.SetActive(false);
        btn_waiting_room.SetActive(false);
        text_PVPAllUserEnd.gameObject.SetActive(false);
	}

    void OnDisable()
    {
        // A Result popup keeps its selected row across hiding, so the row the user picked is still
        // highlighted when it reopens. Every other type clears the selection here.
        if(m_popup_type == Popup_Type.Result)
        {
        }
        else
        {
            selected_slot = -1;
        }
    }

    /// <summary>
    /// Does nothing in stage mode. Say isCheck is false and the local player has end scores for
    /// every hole, e.g. 9 of 9: the plain end text shows and Go To Main replaces Next. With isCheck
    /// true, the end text is formatted with the total hole count and Next stays visible. Otherwise
    /// the end text and waiting-room button are hidden. isAllUserEnd is true only in the second
    /// case.
    /// </summary>
    public void SetPVPEnd(bool isCheck)
    {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            return;
        }

        if (false == isCheck && CommonDataCenter.arrMyEndHoleScore.Count >= CommonDataCenter.m_TotalHoleCount)
        {
            text_PVPAllUserEnd.gameObject.SetActive(true);
            text_PVPAllUserEnd.text = string.Format(Localization.Get("INGAME_DESC_PVP_ALL_USER_END_2"));
            btn_next.SetActive(false);
            btn_go_to_main.SetActive(true);
            isAllUserEnd = false;
        }
        else if (isCheck)
        {
            text_PVPAllUserEnd.gameObject.SetActive(true);
            text_PVPAllUserEnd.text = string.Format(Localization.Get("INGAME_DESC_PVP_ALL_USER_END_1"), (int)CommonDataCenter.m_TotalHoleCount);
            btn_next.SetActive(true);
            btn_go_to_main.SetActive(false);
            isAllUserEnd = true;
        }
        else
        {
            btn_next.SetActive(true);
            btn_go_to_main.SetActive(false);
            btn_waiting_room.SetActive(false);
            text_PVPAllUserEnd.gameObject.SetActive(false);
            isAllUserEnd = false;
        }
    }

    /// <summary>
    /// A packet selects the stage VS fill, with the ranking description shown; null selects the PVP
    /// fill. Btn_Ranking, Middle and other types clear the selection so the local player is picked
    /// again, and Result keeps it.
    /// </summary>
    public void Activate(GARVEDEX.SC_StageModeShotResult stage_data = null, Popup_Type type = Popup_Type.None)
    {
        if(type == Popup_Type.None)
            return;

        m_popup_type = type;

        switch ( m_popup_type )
        {
            case Popup_Type.Btn_Ranking:
                selected_slot = -1;
                Sprite_Blur.gameObject.SetActive(true);
                Obj_Distance.SetActive(true);
                break;
            case Popup_Type.Middle:
                selected_slot = -1;
                Sprite_Blur.gameObject.SetActive(false);
                Obj_Distance.SetActive(true);
                break;
            case Popup_Type.Result:
                Sprite_Blur.gameObject.SetActive(false);
                Obj_Distance.SetActive(false);
                break;
            default:
                selected_slot = -1;
                break;
        }

        // Highlights are cleared before filling, so after SelectSlot just one row is lit.
        for(int i=0; i<ranking_items.Length; i++)
        {
            ranking_items[i].Set_BgLine_OnOff(false);    
        }

        // The reward panel starts hidden; Init_PVP can turn it on for the local player in a MATCH
        // result popup.
        pvpReward.gameObject.SetActive(false);

        if (stage_data != null)
        {
            Label_RankingDesc.gameObject.SetActive(true);
            Init_Stage(stage_data);
        }
        else
        {
            Label_RankingDesc.gameObject.SetActive(false);
            Init_PVP();
        }

        Set_Position();

        OnBtn_Move(null);
    }  

    /// <summary>
    /// Runs the minimap's three image setup calls in this order. Activate does not call this; it
    /// only sets the minimap slot and replays it.
    /// </summary>
    public void Set_MinimapImg()
    {
        miniMap.InitMinimapImg();
        miniMap.SetCoordinate();
        miniMap.SetMinimapImg();
    }

    /// <summary>
    /// Rows are filled only in VS stage mode. In other stage modes only the header and buttons are
    /// set.
    /// </summary>
    private void Init_Stage(GARVEDEX.SC_StageModeShotResult packet)
    {
        if (!Init_Common()) 
            return;

        // Here the copy serves GetSlotNum's nick-to-slot lookup; row order comes from resultData.
        sortedPVPUserInfo = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);

        if (GameManager.GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
            sortedPVPUserInfo.Sort(pvp_user_comparer.Compare);
        }
        else
        {
            sortedPVPUserInfo.Sort(pvp_user_comparer.ShotCompare);
        }


        if (CommonDataCenter.m_GlobalStageModeData.isVSMode)
        {
            List<RoomUserInfo> resultData = new List<RoomUserInfo>();

            // m_BotDataList holds one user list per hole, read for indices 0 through maplist_idx.
            // Each later list overwrites resultData by position j, so with maplist_idx 2, lists 0,
            // 1 and 2 are read and the entries from list 2 win at every position it covers.
            for (int i = 0; i < CommonDataCenter.m_BotDataList.Count; i++)
            {
                if (i > CommonDataCenter.m_GlobalStageModeData.maplist_idx)
                {
                    break;
                }
                List<RoomUserInfo> resultData_origin = CommonDataCenter.m_BotDataList[i];

                for (int j = 0; j < resultData_origin.Count; j++)
                {
                    RoomUserInfo prevData = resultData_origin[j];
                    if(prevData.self == true){
                        // The local entry takes the packet's score for hole i only when the packet
                        // has one; otherwise it keeps the values from the bot list.
                        if(i < packet.globalScore.scores.Count){
                            Global_StageScore currData = packet.globalScore.scores[i];
                            prevData.ucode = PacketManager.Instance.userCode.Get();
                            prevData.nick = CommonDataCenter.m_userInfo.gameNick;
                            prevData.sumshotcount = currData.shotCount;
                            prevData.sumscore = currData.point;
                        }
                    }

                    // resultData is padded to the current list's length so that position j can be
                    // assigned.
                    while (resultData.Count < resultData_origin.Count)
                    {
                        resultData.Add(new RoomUserInfo());
                    }
                    resultData[j] = prevData;

                    // In the per-shot scene, a bot's totals are cut back to the local player's
                    // current shot. With shot_count 3 and five recorded shots, index 2 is used;
                    // with only two shots, the last one, index 1, is used. A bot with no shots
                    // keeps its totals.
                    if (GameManager.instance.GetState() == InGameState.PVP_USER_SHOT_SCENE && prevData.self == false)
                    {
                        if (prevData.shots.Count >= packet.current_hole_score.shot_count)
                        {
                            int shot_idx = packet.current_hole_score.shot_count - 1;
                            resultData[j].sumshotcount = prevData.shots[shot_idx].sumshotcnt;
                            resultData[j].sumscore = prevData.shots[shot_idx].sumscore;
                        }
                        else if (prevData.shots.Count > 0)
                        {
                            int shot_idx = prevData.shots.Count - 1;
                            resultData[j].sumshotcount = prevData.shots[shot_idx].sumshotcnt;
                            resultData[j].sumscore = prevData.shots[shot_idx].sumscore;
                        }
                    }
                }
            }

            // Fewer total shots ranks first, and equal shot totals rank the higher score first. So
            // (3 shots, 100) comes before (4, 500), which comes before (4, 300).
            resultData.Sort((RoomUserInfo info1, RoomUserInfo info2) =>
            {
                if (info2.sumshotcount.CompareTo(info1.sumshotcount) == 0)
                {
                    return info2.sumscore.CompareTo(info1.sumscore);
                }
                else
                {
                    return info1.sumshotcount.CompareTo(info2.sumshotcount);
                }
            }
            );


            // One-based number of the hole in play, one past the finished holes.
            int currentHoleNum = CommonDataCenter.Provider.FinishHoleCount + 1; 
            eShotResultType user_ground = eShotResultType.OB;
            int row_idx = 0;

            for(int r=0; r<resultData.Count; r++)
            {
                RoomUserInfo rUserInfo = resultData[r];

                int slot_num = GetSlotNum(rUserInfo.nick);
                int user_score = 0;
                int user_shotCount = 0;
                bool isMy = rUserInfo.self;
                
                if(isMy)
                {
                    // The local row uses GameManager's live shot count and result, with the score
                    // from the merged entry.
                    user_shotCount = GameManager.shot_count;
                    user_score = rUserInfo.sumscore;
                    user_ground = GameManager.shot_result;
                }
                else
                {
                    // shot_idx ends at the last shot on this hole. With no shot on this hole yet, the
                    // row shows no result.
                    int shot_idx = 0;
                    int hit_count = 0;

                    for (int i = 0; i < rUserInfo.shots.Count; i++)
                    {
                        if (rUserInfo.shots[i].holenum == currentHoleNum)
                        {
                            shot_idx = i;
                            hit_count++;
                        }
                    }
                    if (hit_count == 0)
                    {
                        user_ground = eShotResultType.MAX;
                    }
                    else if (m_popup_type == Popup_Type.Result)
                    {
                        user_shotCount = rUserInfo.shots[shot_idx].shotcnt;
                        user_score = rUserInfo.shots[shot_idx].sumscore;
                        user_ground = rUserInfo.shots[shot_idx].ground;
                    }
                    else
                    {
                        // Mid-hole, the row looks for the bot's shot whose shotnum equals the
                        // local shot number minus one, with a floor of 0; local shot 3 looks for
                        // shotnum 2. When there are fewer hits than that number, or no shot
                        // matches, the last shot on the hole stays selected.
                        int shot_number = GameManager.shot_number - 1;

                        if (shot_number < 0)
                        {
                            shot_number = 0;
                        }

                        if (hit_count >= shot_number)
                        {
                            for (int i = 0; i < rUserInfo.shots.Count; i++)
                            {
                                if (rUserInfo.shots[i].holenum != currentHoleNum)
                                {
                                    continue;
                                }
                                if (rUserInfo.shots[i].shotnum == shot_number)
                                {
                                    shot_idx = i;
                                    break;
                                }
                            }
                        }

                        user_shotCount = rUserInfo.shots[shot_idx].shotcnt;
                        user_score = rUserInfo.shots[shot_idx].sumscore;
                        user_ground = rUserInfo.shots[shot_idx].ground;
                    }
                }

                bool isCountOver = false;
                // In the per-shot scene an OB or water hazard result takes one off the displayed
                // count. In other scenes a count at or above twice par flags the row; with par 4
                // that is 8 shots or more.
                if (GameManager.GetCurrentState() == InGameState.PVP_USER_SHOT_SCENE)
                {
                    if (user_ground == eShotResultType.OB ||
                        user_ground == eShotResultType.WATER_HAZARD)
                    {
                        --user_shotCount;
                    }
                }
                else
                {
                    if (user_shotCount >= mapPars[currentHoleCount - 1] * 2)
                    {
                        isCountOver = true;
                    }
                }

                // The rank shown is the row position plus one. Stage rows never show a give-up and
                // use no rank grade.
                ranking_items[row_idx].Set_Info(slot_num , row_idx+1 , rUserInfo.nick, user_shotCount, user_score, user_ground, isMy, false, isCountOver, ePVPRank.NONE);

                // The first fill after a reset selects the local row and points the minimap at its
                // slot, telling it whether this is the result popup.
                if (selected_slot < 0)
                {
                    if (isMy == true)
                    {
                        selected_slot = row_idx;
                        miniMap.SetPvpUserSlot(slot_num, (m_popup_type == Popup_Type.Result));
                    }
                }

                row_idx++;
            }
            
            // Highlights the chosen row and replays its slot on the minimap.
            if (selected_slot >= 0 )
            {
                SelectSlot(selected_slot, true);
            }

            // Rows past the last player are hidden.
            for (; row_idx < ranking_items.Length; row_idx++)
            {
                ranking_items[row_idx].gameObject.SetActive(false);
            }
        }
    }
   
    /// <summary>
    /// Returns the slot of the first entry whose nickname matches, or 0 when none does.
    /// </summary>
    private int GetSlotNum(string user_nickname)
    {
        for (int i = 0; i < sortedPVPUserInfo.Count; ++i)
        {
            if (sortedPVPUserInfo[i].userNickname.Equals(user_nickname))
            {
                return sortedPVPUserInfo[i].slotNum;
            }
        }

        return 0;
    }
   

    /// <summary>
    /// The sort picks the row order: friendly order for social games, Compare in the total-shot
    /// scene, and ShotCompare otherwise.
    /// </summary>
    private void Init_PVP()
    {
        if (!Init_Common())
        {
            return;
        }

        sortedPVPUserInfo = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);

        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            sortedPVPUserInfo.Sort(pvp_user_comparer.FriendlyShotCompare);
        }
        else if (GameManager.GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
            sortedPVPUserInfo.Sort(pvp_user_comparer.Compare);
        }
        else
        {
            sortedPVPUserInfo.Sort(pvp_user_comparer.ShotCompare);
        }

        // The scene's shot count serves below as an index into each player's shot queue.
        int shot_number = GameManager.instance.cur_pvp_scene_shot_count;
        int currentHoleNum = CommonDataCenter.Provider.FinishHoleCount + 1; 

        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            // The flag ends true only if every entry has game_clear, and an empty list leaves it
            // false. Only true is written to GameManager; this never resets it.
            bool is_all_user_current_hole_end = false;
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].game_clear)
                {
                    is_all_user_current_hole_end = true;
                }
                else
                {
                    is_all_user_current_hole_end = false;
                    break;
                }
            }

            if (is_all_user_current_hole_end)
            {
                GameManager.instance.is_all_user_current_hole_end = true;
            }
        }


        int row_idx = 0;
        for (int r = 0; r < sortedPVPUserInfo.Count; ++r)
        {
            // A failing row is skipped without incrementing row_idx, so the next player moves up into
            // that row and no gap is left.
            try
            {
                PVPUserInfoUI_Item userResult = sortedPVPUserInfo[r];

                bool isMe = CommonDataCenter.m_userInfo.gameNick.Equals(userResult.userNickname);
                
                int user_score = 0;
                int user_shotCount = 0;
                eShotResultType user_ground = eShotResultType.MAX;

                // In the total-shot scene, score and count come from per-hole arrays at index hole
                // minus one. The ground is taken from the last queued shot.
                if (GameManager.GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
                {
                    user_score = userResult.score[currentHoleNum-1];
                    user_shotCount = userResult.count[currentHoleNum - 1];
                    if (userResult.shotResultNotifyQueue.Count > 0)
                    {
                        user_ground = userResult.shotResultNotifyQueue[userResult.shotResultNotifyQueue.Count - 1].ground;
                    }
                }
                else
                {
                    // Otherwise the queue is read from the start while entries belong to this
                    // hole, stopping at the first entry from another hole. Score and ground follow
                    // the last entry read. In non-social games the count is taken at index
                    // shot_number, or from the queue's last entry once shot_number reaches the
                    // queue length; shot_number 1 stops at index 1. In social games the count
                    // comes from the last entry read.
                    for (int i = 0; i < userResult.shotResultNotifyQueue.Count; i++)
                    {
                        if (userResult.shotResultNotifyQueue[i].holenum == currentHoleNum)
                        {
                            user_score = userResult.shotResultNotifyQueue[i].sumscore;
                            user_ground = userResult.shotResultNotifyQueue[i].ground;
                            if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL)
                            {
                                if (shot_number == i)
                                {
                                    user_shotCount = userResult.shotResultNotifyQueue[i].shotcnt;
                                    break;
                                }
                                else if (shot_number >= userResult.shotResultNotifyQueue.Count)
                                {
                                    user_shotCount = userResult.shotResultNotifyQueue[userResult.shotResultNotifyQueue.Count - 1].shotcnt;
                                    break;
                                }
                            }
                            else
                            {
                                user_shotCount = userResult.shotResultNotifyQueue[i].shotcnt;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // The local row always shows GameManager's live result. In a MATCH result popup
                // the reward is worked out from the hole's par and this shot count.
                if (isMe)
                {
                    user_ground = GameManager.shot_result;
                    if (CommonDataCenter.m_BattleGameType == BattleGameType.MATCH)
                    {
                        
                        if (m_popup_type == Popup_Type.Result)
                        {
                            pvpReward.SetPVPReward(mapPars[currentHoleCount-1], user_shotCount);
                            pvpReward.ActiveEffect(true);
                        }
                        else
                        {
                            pvpReward.gameObject.SetActive(false);
                        }
                    }
                }

                // Each row sets btn_replay, so the last row processed decides whether it shows. A
                // count at or above twice par flags the row.
                bool isCountOver = false;
                if (GameManager.GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
                {
                    if (user_shotCount == 0)
                    {
                        btn_replay.SetActive(false);
                    }
                    else
                    {
                        btn_replay.SetActive(true);
                    }

                    if (user_shotCount >= mapPars[currentHoleCount - 1] * 2)
                    {
                        isCountOver = true;
                    }
                }
                else
                {                 
                    if (user_ground == eShotResultType.OB ||
                        user_ground == eShotResultType.WATER_HAZARD)           
                    {
                        --user_shotCount;
                    }
                }

                // The rank shown is the row position plus one, and rows follow the sorted order.
                ranking_items[row_idx].Set_Info(userResult.slotNum, row_idx + 1, userResult.userNickname, user_shotCount, user_score, user_ground, isMe, userResult.is_give_up, isCountOver, userResult.rank_grade);

                // Same rule as the stage fill: the local row is picked only when nothing is
                // selected yet.
                if (isMe)
                {
                    if (selected_slot < 0)
                    {
                        selected_slot = row_idx;
                        miniMap.SetPvpUserSlot(userResult.slotNum, (m_popup_type == Popup_Type.Result));
                    }
                }

                row_idx++;
            }
            catch(System.Exception)
            {
            }
        }
      
        if (selected_slot >= 0 )
        {
            SelectSlot(selected_slot, true);
        }

        for (; row_idx < ranking_items.Length; row_idx++)
        {
            ranking_items[row_idx].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works only in the total-shot scene. It rewrites the row whose slot number matches pui,
    /// keeping that row's position; if no row has the slot, nothing changes. The sorted copy is
    /// rebuilt so later nickname lookups see current data. The over-limit check uses the par of the
    /// hole one past the finished holes.
    /// </summary>
    public void PVPUserSlotUpdate(PVPUserInfoUI_Item pui, bool isAllClear = false)
    {
        if (GameManager.GetCurrentState() != InGameState.PVP_USER_TOTAL_SHOT_SCENE)
            return;

        // isAllClear can only set the game-wide flag to true, never clear it.
        if (isAllClear)
        {
            GameManager.instance.is_all_user_current_hole_end = true;
        }

        
        int currentHoleNum = CommonDataCenter.Provider.FinishHoleCount + 1;
        int user_score = 0;
        int user_shotCount = 0;
        eShotResultType user_ground = eShotResultType.MAX;

        user_score = pui.score[currentHoleNum - 1];
        user_shotCount = pui.count[currentHoleNum - 1];

        sortedPVPUserInfo = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);

        if (CommonDataCenter.m_BattleGameType == BattleGameType.MATCH) sortedPVPUserInfo.Sort(pvp_user_comparer.Compare);
        else if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL) sortedPVPUserInfo.Sort(pvp_user_comparer.FriendlyShotCompare);
                      
        if (pui.shotResultNotifyQueue.Count > 0)
        {
            user_ground = pui.shotResultNotifyQueue[pui.shotResultNotifyQueue.Count - 1].ground;
        }

        bool isCountOver = false;

        if (user_shotCount >= mapPars[currentHoleNum - 1] * 2)
        {
            isCountOver = true;
        }
        
        for (int r = 0; r < ranking_items.Length; r++)
        {
            if (pui.slotNum == ranking_items[r].GetSlotNum())
            {
                ranking_items[r].Set_Info(pui.slotNum, r + 1, pui.userNickname, user_shotCount, user_score, user_ground, pui.self, pui.is_give_up, isCountOver, pui.rank_grade);
                break;
            }
        }
    }
    
    /// <summary>
    /// The hole is FinishHoleCount plus one in PVP and CurrentHoleOrder in stage mode. The map name
    /// is set before the map-index check, so a false return still leaves the header updated while
    /// the rows stay untouched.
    /// </summary>
    private bool Init_Common()
    {
        StageThemeInfo info =
            Global_StageTable.Instance.GetThemeInfo(CommonDataCenter.Provider.GetThemeCode());

        Label_MapName.text = Localization.Get(info.name_key);


        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
        {
            currentHoleCount = CommonDataCenter.Provider.FinishHoleCount + 1;
        }
        else
        {
            currentHoleCount = CommonDataCenter.Provider.CurrentHoleOrder;
        }


        if (currentHoleCount == CommonDataCenter.Provider.TotalHoleCount)
        {
            isEndHole = true;
        }


        // Pars follow the provider's map indices, so the par list matches the course order.
        List<int> map_indices = CommonDataCenter.Provider.GetMapIndices(0, -1);
        if( map_indices == null) return false;

        mapPars = Global_MapTable.GetMapPars(map_indices);

        Label_Hole.text = currentHoleCount.ToString();

        // The par label is set only when the hole lies within the par list; otherwise it keeps its
        // old text.
        if (currentHoleCount <= mapPars.Length)
        {
            Label_Shot.text = mapPars[currentHoleCount - 1].ToString();
        }


        this.gameObject.SetActive(true);
        // Replay shows for Result, close for Btn_Ranking, and Next for every other type.
        btn_replay.SetActive(m_popup_type == Popup_Type.Result);
        btn_close.SetActive(m_popup_type == Popup_Type.Btn_Ranking);
        btn_next.SetActive(!(m_popup_type == Popup_Type.Btn_Ranking));
        return true;
    }

    #region Button Event
    /// <summary>
    /// Plays the click sound and nothing more.
    /// </summary>
    public void OnBtn_Course()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    /// <summary>
    /// Plays the click sound and nothing more.
    /// </summary>
    public void OnBtn_Green()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Hiding is passed as the callback to OnBtn_Move rather than done at once.
        OnBtn_Move(() =>
            {
                this.gameObject.SetActive(false);
            }
        );
    }

    /// <summary>
    /// Hides the popup first. Before the last hole, the per-shot scene asks for the next shot and
    /// any other scene exits the game; hole 3 of 9 in the total-shot scene exits. On the last hole,
    /// the per-shot scene still asks for the next shot. Otherwise it exits when the local player
    /// lacks end scores for all holes, opens the podium for social games, or else skips the shot
    /// scene.
    /// </summary>
    public void OnBtn_Next()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        if (isEndHole)
        {
            GameManager.isNeedToShowResult = true;
        }

        this.gameObject.SetActive(false);

        NSUtils.Log(string.Format(
                                  "OnBtn_SkipScene : arrMyEndHoleScore({0}) < totalHoleCount({1})",
                                  currentHoleCount, CommonDataCenter.Provider.TotalHoleCount),
                                  eHTMLColor.red, 15);

        if (currentHoleCount < CommonDataCenter.Provider.TotalHoleCount)
        {
            if (GameManager.GetCurrentState() == InGameState.PVP_USER_SHOT_SCENE)
            {
                GameManager.SendMessageStatic(InGameMessage.PVP_NEXT_SHOT);
            }
            else
            {
                GameManager.instance.ExitGame();
            }
            
        }
        else if (GameManager.GetCurrentState() == InGameState.PVP_USER_SHOT_SCENE)
        {
            GameManager.SendMessageStatic(InGameMessage.PVP_NEXT_SHOT);
        }
        else if (CommonDataCenter.arrMyEndHoleScore.Count < CommonDataCenter.m_TotalHoleCount)
        {
            GameManager.instance.ExitGame();
        }
        else if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            GameManager.SendMessageStatic(InGameMessage.PVP_PODIUM);
        }
        else
        {
            GameManager.SendMessageStatic(InGameMessage.SKIP_PVP_USER_SHOT_SCENE);
        }
    }

    /// <summary>
    /// Both end buttons make the same exit call.
    /// </summary>
    public void OnBtn_GoToMain()
    {
        GameManager.instance.ExitGame();
    }
    
    public void OnBtn_WaitingRoom()
    {
        GameManager.instance.ExitGame();
    }

    private void OnBtn_Slot(int row_idx, bool is_minimap_replay = true)
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SelectSlot(row_idx, is_minimap_replay);
    }

    /// <summary>
    /// Unlights the previous row if it is in range and lights the new one. It then replays that
    /// row's slot on the minimap when asked. Outside Btn_Ranking it calls SetOnceProduction with
    /// true, while OnBtn_Replay passes false.
    /// </summary>
    private void SelectSlot(int row_idx, bool is_minimap_replay = true)
    {
        if (selected_slot >= 0 && selected_slot < ranking_items.Length)
        {
            ranking_items[selected_slot].Set_BgLine_OnOff(false);
        }

        selected_slot = row_idx;

        ranking_items[selected_slot].Set_BgLine_OnOff(true);

        if (selected_slot < ranking_items.Length)
        {
            int slot_num = ranking_items[selected_slot].GetSlotNum();
            if (is_minimap_replay == true)
            {
                miniMap.Replay(slot_num);
            }
            if (m_popup_type != Popup_Type.Btn_Ranking)
            {
                GameManager.instance.SetOnceProduction(slot_num, true);
            }
        }
    }
    
    /// <summary>
    /// Slot buttons address row positions, not player slot numbers; the row supplies its own slot.
    /// </summary>
    public void OnBtn_Slot1()
    {
        OnBtn_Slot(0, true);
    }

    public void OnBtn_Slot2()
    {
        OnBtn_Slot(1, true);
    }

    public void OnBtn_Slot3()
    {
        OnBtn_Slot(2, true);
    }

    public void OnBtn_Slot4()
    {
        OnBtn_Slot(3, true);
    }
    
    /// <summary>
    /// Works only in a Result popup that has a selected row. It calls SetOnceProduction for that
    /// row's slot with false.
    /// </summary>
    public void OnBtn_Replay()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        if(m_popup_type == Popup_Type.Result && sortedPVPUserInfo != null && selected_slot >= 0)
        {
            int slot_num = ranking_items[selected_slot].GetSlotNum();
            GameManager.instance.SetOnceProduction(slot_num, false);
        }
    }
    #endregion
}
