/*
 * Shows the global ranking list for the current game mode in a lazy-loading grid. UpdateCardList
 * builds the row list from the shared CommonDataCenter ranking data. In PvP and pro mode it first
 * swaps the local user's own row for one built from their current user info. In stage mode it
 * sorts the rows by worldRank instead. It then finds the user's zero-based row index and hands the
 * count and that index to Reposition. PvP and stage mode also notify the object registered through
 * SetCallBack, so SetCallBack must run before UpdateCardList for that message to be sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Grid whose rows come from m_GlobalRankingList; the LazyLoadingGrid base calls SetListItem for
/// each row it fills.
/// </summary>
public class Popup_RankingInfo_GlobalRankingList : LazyLoadingGrid {

    /// <summary>
    /// Rows to display. It stays null until the first UpdateCardList and is replaced by a new list
    /// on each rebuild.
    /// </summary>
    List<Shared.UserScoreInfo> m_GlobalRankingList;
    /// <summary>
    /// Local user's own score row. A new instance is made on every rebuild, and in PvP and pro mode
    /// it is written into the shared ranking list in place of the user's entry.
    /// </summary>
    Shared.UserScoreInfo myRankingInfo;
    /// <summary>
    /// Zero-based position of the local user in m_GlobalRankingList. It is -1 when FindIndex finds
    /// no match and 0 when the list is empty.
    /// </summary>
    int m_MyGlobalRank;

    /// <summary>
    /// Target and method name for SendMessage after a rebuild; while the object is null no message
    /// is sent.
    /// </summary>
    private GameObject m_objCallback = null;
    private string m_strCallback = null;

    void Start () {
    }

    public void SetCallBack(GameObject _m_objCallback, string _m_strCallback) {
        m_objCallback = _m_objCallback;
        m_strCallback = _m_strCallback;
    }

    /// <summary>
    /// Rebuilds only on the first call or whenever the mode is PvP. In other modes, once a list
    /// exists, later calls neither rebuild nor call Reposition.
    /// </summary>
    public void UpdateCardList () {

        if (m_GlobalRankingList == null || CommonDataCenter.GameMode == eGameMode.PvpModeGame) {
            myRankingInfo = new Shared.UserScoreInfo();
            switch(CommonDataCenter.GameMode) {
                case eGameMode.PvpModeGame:
                    {
                        m_GlobalRankingList = new List<Shared.UserScoreInfo>();

                        myRankingInfo.best_record = CommonDataCenter.m_userInfo.curr_pvp_score_info.best_record;
                        myRankingInfo.game_nick = CommonDataCenter.m_userInfo.gameNick;
                        myRankingInfo.user_code = PacketManager.Instance.userCode.Get();
                        myRankingInfo.exp = CommonDataCenter.GetEXP();
                        myRankingInfo.rank_point = CommonDataCenter.m_userInfo.rankPoint;
                        myRankingInfo.worldRank = CommonDataCenter.m_userInfo.curr_pvp_ranking_in_global;

                        // Copies the shared PvP list in order. When an entry's user_code equals
                        // the local user's, that entry is overwritten in CommonDataCenter itself,
                        // so later readers of the shared list also see these local values.
                        for (int i = 0; i < CommonDataCenter.m_globalRankingInfo.pvp_global_score_list.Count; ++i) {
                            if (myRankingInfo.user_code == CommonDataCenter.m_globalRankingInfo.pvp_global_score_list[i].user_code) {
                                CommonDataCenter.m_globalRankingInfo.pvp_global_score_list[i] = myRankingInfo;
                            }
                            m_GlobalRankingList.Add(CommonDataCenter.m_globalRankingInfo.pvp_global_score_list[i]);
                        }

                        if (m_GlobalRankingList.Count >= 1) {
                            // FindIndex gives the first matching index, e.g. 2 if the user is the
                            // third row, or -1 if absent.
                            m_MyGlobalRank = m_GlobalRankingList.FindIndex(a => {
                                if (a.user_code == PacketManager.Instance.userCode.Get()) {
                                    return true;
                                }
                                else {
                                    return false;
                                }
                            });
                        }
                        else {
                            m_MyGlobalRank = 0;
                        }

                        // SendMessage calls the method named m_strCallback on the registered
                        // object.
                        if (m_objCallback != null) {
                            m_objCallback.SendMessage(m_strCallback);
                        }
                    }
                    break;

                case eGameMode.ProModeGame:
                {
                    m_GlobalRankingList = new List<Shared.UserScoreInfo>();
                    
                    // The contest course index is turned into a string to use as the key into
                    // curr_pro_score_info.
                    string _course_index = CommonDataCenter.m_ProModeData.contest_course_index.ToString();
                    if (CommonDataCenter.m_userInfo.curr_pro_score_info.ContainsKey(_course_index)) {
                        myRankingInfo.best_record = CommonDataCenter.m_userInfo.curr_pro_score_info[_course_index].best_record;
                        myRankingInfo.sum_shot_count = CommonDataCenter.m_userInfo.curr_pro_score_info[_course_index].sum_shot_count;
                    }
                    else {
                        // With no stored score for this course, the user's row shows 0 for best
                        // record and shot count.
                        myRankingInfo.best_record = 0;
                        myRankingInfo.sum_shot_count = 0;
                    }
                    myRankingInfo.game_nick = CommonDataCenter.m_userInfo.gameNick;
                    myRankingInfo.user_code = PacketManager.Instance.userCode.Get();
                    myRankingInfo.exp = CommonDataCenter.GetEXP();
                    myRankingInfo.worldRank = CommonDataCenter.m_userInfo.curr_pro_ranking_in_global;
                    
                    for (int i = 0; i < CommonDataCenter.m_globalRankingInfo.pro_global_score_list.Count; ++i) {
                        if (myRankingInfo.user_code == CommonDataCenter.m_globalRankingInfo.pro_global_score_list[i].user_code) {
                            CommonDataCenter.m_globalRankingInfo.pro_global_score_list[i] = myRankingInfo;
                        }
                        m_GlobalRankingList.Add(CommonDataCenter.m_globalRankingInfo.pro_global_score_list[i]);
                    }
                    
                    if (m_GlobalRankingList.Count >= 1) {
                        m_MyGlobalRank = m_GlobalRankingList.FindIndex(a => {
                            // Unlike the PvP search, this one skips null entries before reading
                            // user_code.
                            if (a == null) return false;
                            
                            if (a.user_code == PacketManager.Instance.userCode.Get()) {
                                return true;
                            }
                            else {
                                return false;
                            }
                        });
                    }
                    else {
                            m_MyGlobalRank = 0;
                    }
                }
                break;

                case eGameMode.StageModeGame:
                    {
                        m_GlobalRankingList = new List<Shared.UserScoreInfo>();

                        // Stage rows are copied as they are; the local user's entry is not
                        // replaced.
                        for (int i = 0; i < CommonDataCenter.m_globalRankingInfo.stage_global_score_list.Count; ++i) {
                            m_GlobalRankingList.Add(CommonDataCenter.m_globalRankingInfo.stage_global_score_list[i]);
                        }

                        // Sorts ascending by worldRank, e.g. ranks 3, 1, 2 become 1, 2, 3.
                        // List.Sort is not stable, so rows with equal worldRank may change order.
                        m_GlobalRankingList.Sort((a, b) => a.worldRank.CompareTo(b.worldRank));

                        if (m_GlobalRankingList.Count >= 1) {
                            m_MyGlobalRank = m_GlobalRankingList.FindIndex(a => {
                                if (a.user_code == PacketManager.Instance.userCode.Get()) {
                                    return true;
                                }
                                else {
                                    return false;
                                }
                            });
                        }
                        else {
                            m_MyGlobalRank = 0;
                        }

                        if (m_objCallback != null) {
                            m_objCallback.SendMessage(m_strCallback);
                        }
                    }
                    break;
            }

            // Passes the row count and the user's index minus one, e.g. index 5 gives 4; false is
            // the third argument to the base Reposition.
            Reposition(m_GlobalRankingList.Count, m_MyGlobalRank - 1, false);
        }

    }


    protected override void SetListItem (int idx, GameObject list_item) {

        string _imgFlag = string.Empty;
    }
}
