/*
 * Builds a sorted ranking list of the current user plus their friends for the active game mode and
 * reports the user's position to a callback object. UpdateFriendsList is the entry point: on the
 * first call the list is still null, so it goes through the request path. Later calls rebuild the
 * list from CommonDataCenter data for stage and amateur modes only. MakeList assembles and sorts
 * the entries. In amateur mode it hands off to Set_Ranking, which assigns tie-aware ranks. Results
 * reach the caller only through Unity SendMessage on the GameObject and method name given to
 * SetCallBack, so SetCallBack should be called before any update.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;

/// <summary>
/// 친구들, 친구들(나 자신 포함) 목록을 받아 내 랭킹을 계산함
/// 가능하다면 내 바로 앞, 내 뒤에 있는 사람들의 정보를 빠르게 표기하기 위해 만들었음.
/// </summary>
public class RankingFriendsReceiver
{
    /// <summary>
    /// Null until the first MakeList run, which UpdateFriendsList uses to tell a first fetch from a
    /// rebuild; entry 0 is the user's own record before sorting.
    /// </summary>
    List<FriendInfo> m_FriendInfoList;
    int prevCourseIndex;
    int m_stage_num;
    GameObject m_objCallback;
    string m_strCallback;

    /// <summary>
    /// Stores the target that receives results; SendMessage calls the named method on every
    /// component of this GameObject, and a null object suppresses all notifications.
    /// </summary>
    public void SetCallBack(GameObject _m_objCallback, string _m_strCallback)
    {
        m_objCallback = _m_objCallback;
        m_strCallback = _m_strCallback;
    }

    /// <summary>
    /// After the first list exists, calls in modes other than stage or amateur do nothing, so the
    /// previous list and rank stay in place.
    /// </summary>
    public void UpdateFriendsList(int stage_num = 0)
    {
        m_stage_num = stage_num;

        if (m_FriendInfoList == null)
            SendCS_GetFriendInfoList();
        else
            if (CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame || CommonDataCenter.GameMode == Shared.eGameMode.AmaModeGame)
                MakeList();
    }

    /// <summary>최소한 friend정보로 평범한 리스트는 만들었다고 가저하자. </summary>
    public void MakeList()
    {
        // A fresh list is allocated on each call, so earlier entries and ranks are discarded
        // rather than merged.
        FriendInfo me_fi = new FriendInfo();
        m_FriendInfoList = new List<FriendInfo>();
        me_fi.user_code = PacketManager.Instance.userCode.Get();
        me_fi.exp = CommonDataCenter.GetEXP();
        me_fi.game_nickname = CommonDataCenter.m_userInfo.gameNick;
        me_fi.friendpoint_message_receive = CommonDataCenter.m_userInfo.allow_friendpoint_message;

        int best_record = 0;
        int sum_shot = 0;

        // If no course info exists for this stage, the user's amateur entry keeps best_record and
        // sum_shot_count at 0.
        if (CommonDataCenter.m_AmaModeData.Get_CourseInfo(m_stage_num) != null)
        {
            HoleScoreList tScore = CommonDataCenter.m_AmaModeData.Get_CourseInfo(m_stage_num).score_info;
            best_record = tScore.AggregateScore();
            sum_shot = tScore.AggregateShot();
        }


        BaseScoreInfo bi = new BaseScoreInfo();
        bi.theme_code = m_stage_num;
        bi.best_record = best_record;
        bi.sum_shot_count = sum_shot;

        // The amateur score map holds only the current stage, keyed by its number as a string;
        // Set_Ranking looks up entries with the same key format.
        Dictionary<string, BaseScoreInfo> _bi = new Dictionary<string, BaseScoreInfo>();
        _bi.Add(m_stage_num.ToString(), bi);
        me_fi.curr_ama_score_info = _bi;
        me_fi.curr_pro_score_info = CommonDataCenter.m_userInfo.curr_pro_score_info;
        me_fi.curr_pvp_score_info = CommonDataCenter.m_userInfo.curr_pvp_score_info;

        if (CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame)
        {
            // Replaces the hole list for the current course with fresh values, so repeated calls
            // do not append duplicate holes.
            me_fi.dic_stage_hole_score_info[CommonDataCenter.m_StageModeData.course_index.ToString()].Clear();

            // Reads holes 1 through Count of the course's score_info, copying each hole's
            // shot_score into best_record and shot_count into sum_shot_count.
            for (int i = 1; i <= CommonDataCenter.m_StageModeData.dic_course_info[CommonDataCenter.m_StageModeData.course_index.ToString()].score_info.Count(); i++)
            {
                BaseScoreInfo b = new BaseScoreInfo();
                b.best_record = CommonDataCenter.m_StageModeData.dic_course_info[CommonDataCenter.m_StageModeData.course_index.ToString()].score_info[i].shot_score;
                b.sum_shot_count = CommonDataCenter.m_StageModeData.dic_course_info[CommonDataCenter.m_StageModeData.course_index.ToString()].score_info[i].shot_count;
                me_fi.dic_stage_hole_score_info[CommonDataCenter.m_StageModeData.course_index.ToString()].Add(b);
            }
        }


        m_FriendInfoList.Add(me_fi);

        for (int i = 0; i < CommonDataCenter.m_FriendInfoList.friend_info_list.Count; i++)
        {
            m_FriendInfoList.Add(CommonDataCenter.m_FriendInfoList.friend_info_list[i]);
        }

        // The comparer receives the mode and stage, so the order depends on the score type of the
        // current mode.
        m_FriendInfoList.Sort(new FriendInfoRankingInfoFriendScoreComparer(CommonDataCenter.GameMode, m_stage_num));

        if (CommonDataCenter.GameMode == Shared.eGameMode.AmaModeGame)
        {
            Set_Ranking();
            return;
        }

        // Zero-based position of the user after sorting; FindIndex gives -1 if no entry carries
        // the user's code.
        int ranking_index = m_FriendInfoList.FindIndex(fi => fi.user_code == PacketManager.Instance.userCode.Get());

        if (m_objCallback != null)
            m_objCallback.SendMessage(m_strCallback, ranking_index);
    }




    /// <summary>
    /// Holds one rank per entry, in the same order as m_FriendInfoList after sorting.
    /// </summary>
    List<int> m_FriendRankList;

    /// <summary>
    /// Uses competition ranking: tied scores share the one-based position of the first entry in the
    /// tie. For example, sorted amateur best_records 70, 72, 72, 75 give ranks 1, 2, 2, 4. The
    /// callback first receives the user's zero-based rank, then one final message with the
    /// one-based rank, which is 0 if the user was never matched.
    /// </summary>
    private void Set_Ranking() //캐쉬형으로 이전 랭킹을 바로 계산해 돌려줌.
    {
        m_FriendRankList = new List<int>();

        int me_rnk = 0;
        int rnk = 0;
        int fail_rnk = 0;

        switch (CommonDataCenter.GameMode)
        {
            case Shared.eGameMode.PvpModeGame:
                for (int i = 0; i < m_FriendInfoList.Count; i++)
                {
                    // The i == 0 test seeds rnk from the first entry, so its default of 0 cannot
                    // be mistaken for a real score.
                    if (i == 0 || rnk != m_FriendInfoList[i].rankPoint)
                    {
                        fail_rnk = i + 1;
                        rnk = m_FriendInfoList[i].rankPoint;
                    }
                    if (m_FriendInfoList[i].user_code == PacketManager.Instance.userCode.Get())
                    {
                        me_rnk = fail_rnk;
                        if (m_objCallback != null)
                            m_objCallback.SendMessage(m_strCallback, me_rnk - 1);
                    }
                    m_FriendRankList.Add(fail_rnk);
                }
                break;

            case Shared.eGameMode.ProModeGame:
                string round_key = CommonDataCenter.m_ProModeData.contest_round_no.ToString();
                for (int i = 0; i < m_FriendInfoList.Count; i++)
                {
                    // Ranking stops at the first entry without a score for this round; that entry
                    // and every one after it go to the loop below.
                    if (m_FriendInfoList[i].curr_pro_score_info.ContainsKey(round_key))
                    {
                        if (i == 0 || rnk != m_FriendInfoList[i].curr_pro_score_info[round_key].best_record)
                        {
                            fail_rnk = i + 1;
                            rnk = m_FriendInfoList[i].curr_pro_score_info[round_key].best_record;
                        }
                        if (m_FriendInfoList[i].user_code == PacketManager.Instance.userCode.Get())
                        {
                            me_rnk = fail_rnk;
                            if (m_objCallback != null)
                                m_objCallback.SendMessage(m_strCallback, me_rnk - 1);
                        }
                        m_FriendRankList.Add(fail_rnk);
                    }
                    else
                    {
                        break;
                    }
                }
                // Unscored entries all share one rank, one more than the last assigned rank. With
                // ranks 1, 2, 2 that gives 3, regardless of how many scored entries came before.
                fail_rnk++;
                for (int i = m_FriendRankList.Count; i < m_FriendInfoList.Count; i++)
                {
                    if (m_FriendInfoList[i].user_code == PacketManager.Instance.userCode.Get())
                    {
                        me_rnk = fail_rnk;
                        if (m_objCallback != null)
                            m_objCallback.SendMessage(m_strCallback, me_rnk - 1);
                    }
                    m_FriendRankList.Add(fail_rnk);
                }
                break;

            case Shared.eGameMode.AmaModeGame:
                string stage_key = m_stage_num.ToString();
                for (int i = 0; i < m_FriendInfoList.Count; i++)
                {
                    // Uses the same scheme as the pro case, but keyed by the stage number instead
                    // of the contest round.
                    if (m_FriendInfoList[i].curr_ama_score_info.ContainsKey(stage_key))
                    {
                        if (i == 0 || rnk != m_FriendInfoList[i].curr_ama_score_info[stage_key].best_record)
                        {
                            fail_rnk = i + 1;
                            rnk = m_FriendInfoList[i].curr_ama_score_info[stage_key].best_record;
                        }
                        if (m_FriendInfoList[i].user_code == PacketManager.Instance.userCode.Get())
                        {
                            me_rnk = fail_rnk;
                            if (m_objCallback != null)
                                m_objCallback.SendMessage(m_strCallback, me_rnk - 1);
                        }
                        m_FriendRankList.Add(fail_rnk);
                    }
                    else
                    {
                        break;
                    }
                }
                fail_rnk++;
                for (int i = m_FriendRankList.Count; i < m_FriendInfoList.Count; i++)
                {
                    if (m_FriendInfoList[i].user_code == PacketManager.Instance.userCode.Get())
                    {
                        me_rnk = fail_rnk;
                        if (m_objCallback != null)
                            m_objCallback.SendMessage(m_strCallback, me_rnk - 1);
                    }
                    m_FriendRankList.Add(fail_rnk);
                }
                break;
        }

        if (m_objCallback != null)
            m_objCallback.SendMessage(m_strCallback, me_rnk);
    }



    /// <summary>
    /// Builds a request packet and fills score_mode_cd with the score codes for the current mode. A
    /// mode's codes are added only when its last-fetch time is -1 or at least m_Frnd_Chargetime
    /// seconds old. Amateur and pro modes check both the amateur and pro timers. Both the guest and
    /// non-guest branches end by calling MakeList directly.
    /// </summary>
    void SendCS_GetFriendInfoList()
    {
        GARVEDEX.CS_GetFriendInfoList sendPacket = new GARVEDEX.CS_GetFriendInfoList();

        bool req = true;


        if (CommonDataCenter.GameMode == Shared.eGameMode.AmaModeGame || CommonDataCenter.GameMode == Shared.eGameMode.ProModeGame)
        {
            if (CommonDataCenter.m_LastTimeWhenFriendInfo_AMA > -1 && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_AMA < Time_Handler.Instance.m_Frnd_Chargetime)
            {
                req = false;
            }
            else
            {
                sendPacket.score_mode_cd.Add(eScoreCode.AmaMode);
                sendPacket.score_mode_cd.Add(eScoreCode.AmaMode_Hole);
            }

            if (CommonDataCenter.m_LastTimeWhenFriendInfo_PRO > -1 && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_PRO < Time_Handler.Instance.m_Frnd_Chargetime)
            {
                req = false;
            }
            else
            {
                sendPacket.score_mode_cd.Add(eScoreCode.ProMode);
            }
        }
        else if (CommonDataCenter.GameMode == Shared.eGameMode.PvpModeGame)
        {
            if (CommonDataCenter.m_LastTimeWhenFriendInfo_PVP > -1 && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_PVP < Time_Handler.Instance.m_Frnd_Chargetime)
            {
                req = false;
            }
            else
            {
                sendPacket.score_mode_cd.Add(eScoreCode.PvpMode);
            }
        }
        else if (CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame)
        {
            if (CommonDataCenter.m_LastTimeWhenFriendInfo_STAGE > -1 && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_STAGE < Time_Handler.Instance.m_Frnd_Chargetime)
            {
                req = false;
            }
            else
            {
                sendPacket.score_mode_cd.Add(eScoreCode.StageMode_Hole);
            }
        }
        if (CommonDataCenter.m_IsGuestMode)
        {
            MakeList();
            return; //게스트는 랭킹 리시브 안함.
        }
        else
        {
            MakeList();
        }
    }
    /// <summary>
    /// Coroutine that waits for the WWW request to finish. If there is a transport error, it stores
    /// nothing and sends no callback.
    /// </summary>
    IEnumerator GetFriendInfoListResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            GARVEDEX.SC_GetFriendInfoList result = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetFriendInfoList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            // On a memcached error it shows a popup and stops, leaving the stored friend data and
            // the list unchanged.
            if (result.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (result.error_info.error_code == eErrorCode.ERR_SUCCEED || result.error_info.error_code == eErrorCode.ERR_GUEST_LOGIN_LIMITED) //게스트 로그인 시에 username=0을 넣고 클라와 통신하는게 귀찮은 작업이되기에, 포지션에 null이 들어갔음을 감안하고 추가해 줌.
            {
                // The friend data is stored before MakeList runs, because MakeList reads the
                // friend entries from CommonDataCenter.
                CommonDataCenter.SetFriendInfo(result);
                MakeList();
            }
            else
            {
                PacketManager.Instance.SendErrorReport(result.error_info);
            }
        }
    }
}
