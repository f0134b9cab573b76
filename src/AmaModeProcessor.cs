/*
 * Sets up and scores holes for the mode it names "AmaMode", keeping its state in the static
 * CommonDataCenter and the GameManager singleton. ProcessHoleMetaInfo reads the entered hole data
 * into GameManager and writes -1 or 1 to PacketResult[0]. GameSetting puts the ball at the tee or
 * at the stored last shot and marks PacketResult[2]. ShotResult stores each shot's score and, when
 * the hole ends, merges it into the course score list, recomputes the course totals for the user
 * and sets PacketResult[4] to 1 or 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmaModeProcessor : ModeProcessor
{
    #region process methods
    public override void ProcessHoleMetaInfo()
    {
        // The mode name and the cleared item list are set before the error check, so they change
        // even when setup fails.
        modeName = "AmaMode";
        CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
        GARVEDEX.SC_EnterAmaModeHoleCheck amaModeData = CommonDataCenter.m_AmaModeData;
        // Any nonzero error code fails setup with -1 and returns before the hole number, abilities
        // or character info are touched.
        if (amaModeData.error_info.error_code != 0)
        {
            GameManager.instance.PacketResult[0] = -1;
            return;
        }
        // Only the last three digits of the course index choose the theme sound, e.g. course_index
        // 2007 gives 7.
        GameManager.instance.m_ThemeSound = amaModeData.Get_CurrCourseInfo().course_index % 1000;
        // The as-cast yields null for hole info of any other type, and that case fails setup the
        // same way as an error code.
        Shared.ProModeCourseHoleInfo proHoleInfo = GameManager.instance.CourseInfo.GetHoleInfo(amaModeData.Get_CurrCourseInfo().current_hole) as Shared.ProModeCourseHoleInfo;
        if ( proHoleInfo == null )
        {
            GameManager.instance.PacketResult[0] = -1;
            return;
        }
        GameManager.instance.HoleNumber = amaModeData.Get_CurrCourseInfo().current_hole;
        GameManager.instance.HoleIndex = amaModeData.Get_CurrCourseInfo().current_hole;

        // A fresh array is built on each call, and slots the stats array does not cover stay 0;
        // with a null stats array every ability is 0.
        GameManager.instance.CurrentAbilities = new int[(int)Shared.eAbility.MAX];
        int[] _stat = CommonDataCenter.GetUserStats();
        for (int i = 0; i < (int)Shared.eAbility.MAX; ++i)
        {
            if (_stat != null && _stat.Length > i)
            {
                GameManager.instance.CurrentAbilities[i] = _stat[i];
            }
        }

        GameManager.instance.characterInfo = CommonDataCenter.GetCharacterDetail();
        // The success flag is written only after every GameManager field above has been set.
        GameManager.instance.PacketResult[0] = 1;
    }


    public override byte GameSetting()
    {
        Flying_ItemManager.SetObtainedCoinList( CommonDataCenter.m_obtained_object_list.ToArray());

        // A shot_count of 1 is the first shot of the hole, so the ball starts at the tee; any
        // later shot resumes from the stored last-shot coordinates.
        if (CommonDataCenter.m_progressHoleScore.shot_count == 1)
        {
            GameManager.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
            // The tee position is also stored as the last shot, so the stored position matches the
            // ball from the first shot on.
            CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z);
            GameManager.instance.PacketResult[2] = 1;
        }
        else
        {
            GameManager.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
            GameManager.instance.PacketResult[2] = 2;
        }
        // The ball is moved to the start position in both branches.
        Ball.SetBallPos(GameManager.shot_start_pos);

        return CommonDataCenter.m_progressHoleScore.shot_count;
    }
    #endregion
    
    public override void SendCS_GetFriendInfoList()
    {
        GARVEDEX.CS_GetFriendInfoList _cs_packet = new GARVEDEX.CS_GetFriendInfoList();
        _cs_packet.channeling_type = 1;

        bool is_send = true;
        // Throttles requests: with a recorded time (above -1), a request within m_Frnd_Chargetime
        // seconds of it is skipped, e.g. last 100, now 130, charge time 60 gives 30 < 60, so no
        // mode codes are added.
        if (CommonDataCenter.m_LastTimeWhenFriendInfo_AMA > -1 && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_AMA < Time_Handler.Instance.m_Frnd_Chargetime)
        {
            is_send = false;
        }
        else
        {//AMA 모드에서는 ModeCode를 추가해서 알고리즘에 사용함으로 ModeCode를 리스트로 보낸다.
            _cs_packet.score_mode_cd.Add(Shared.eScoreCode.AmaMode);
            _cs_packet.score_mode_cd.Add(Shared.eScoreCode.AmaMode_Hole);
        }

        // isFriendInit is set whether or not the request was throttled.
        GameManager.instance.isFriendInit = true;
    }

    public override void ShotResult(GARVEDEX.SC_ShotResult packet)
    {
        // Every shot result, ended or not, replaces the in-progress hole score, and the used buff
        // index is reset to 0.
        CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();
        GameManager.instance.ShotInfo.shot_init.used_buff_idx = 0;
        if (packet.is_hole_ended == 0)
        {
            GameManager.instance.PacketResult[4] = 1;
        }
        else
        {
            // At hole end the last-shot position is zeroed; GameSetting sets it from the tee again
            // when the next shot_count is 1.
            CommonDataCenter.m_LastShotInfo.Set(0, 0, 0, 0);

            string logs = string.Format("현재홀: {0}.. ScoreCount: {1}", CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().current_hole, CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info.Count());
            // A hole already in the course score list is compared with the new score; a hole not
            // yet listed is added with AddScore and isBestScore is left unchanged.
            if (CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info.GetHoleScore(CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().current_hole) != null)
            {
                // The stored record is replaced only when the new shot_score is higher than the
                // stored one.
                if (CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info[CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().current_hole].shot_score < packet.current_hole_score.shot_score)
                {
                    // At or beyond twice par without holing in, e.g. par 4 and 8 shots, the hole
                    // never counts as a best score and the stored record is kept.
                    if (GameManager.course_info.GetHoleInfo(GameManager.hole_index).Par * 2 <= packet.current_hole_score.shot_count && GameManager.shot_result != Shared.eShotResultType.HOLE_IN)
                    {
                        GameManager.instance.isBestScore = false;
                    }
                    else
                    {
				        // A stored shot_score of 0 is replaced without flagging a best score; any
				        // other stored value flags one.
				        if (CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info[CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().current_hole].shot_score == 0)
                        {
                            GameManager.instance.isBestScore = false;
                        }
                        else
                        {
                            GameManager.instance.isBestScore = true;
                        }
						CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info.UpdateScore(packet.current_hole_score.Clone());

					    // Best Record 계산
                        int _sum_shot_count = 0;
                        int totalScore = 0;
				        foreach( KeyValuePair<string, Shared.HoleScoreList.HoleScore> isi in CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info.holeScoreDic)
                        {
                            Shared.HoleScoreList.HoleScore _score_info = isi.Value;

                            if (_score_info == null)
                            {
                                continue;
                            }

                            if ( _score_info.step_index > Shared.constants.MAX_HOLE_SINGLE_GAME )
                            {
                                continue;
                            }

                            _sum_shot_count += _score_info.shot_count;
                            totalScore += _score_info.shot_score;
                        }                        

                        // The user's record is keyed by the selected course index as a string,
                        // created empty on first use and then overwritten with the new totals.
                        string _key = CommonDataCenter.m_AmaModeData.selected_course_index.ToString();
                        if( !CommonDataCenter.m_userInfo.curr_ama_score_info.ContainsKey( _key ) )
                        {
                            CommonDataCenter.m_userInfo.curr_ama_score_info.Add(_key, new Shared.BaseScoreInfo());
                        }

                        Shared.BaseScoreInfo _info = CommonDataCenter.m_userInfo.curr_ama_score_info[_key];
                        _info.best_record = totalScore;
                        _info.sum_shot_count = _sum_shot_count;    

                    }
                }
                else
                {
                    // A new shot_score equal to or lower than the stored one is not a best score.
                    GameManager.instance.isBestScore = false;
                }
            }
            else
            {
                CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().score_info.AddScore(packet.current_hole_score.Clone());
            }          

            // Reaching hole 9 sets is_finished_ninehole; nothing here clears it.
            if( CommonDataCenter.m_AmaModeData.Get_CurrCourseInfo().current_hole == 9 )
            {
                CommonDataCenter.is_finished_ninehole = true;
            }

            GameManager.instance.PacketResult[4] = 2;
            // The picked random box is reset to 0 at the end of every hole.
            CommonDataCenter.m_userInfo.picked_random_box = 0;
        }
    }

}
