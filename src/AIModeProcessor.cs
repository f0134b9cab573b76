/*
 * Runs the client side of an AI-mode match. ProcessHoleMetaInfo registers the server-notification
 * handlers in a static table indexed by packet sub-code and seeds GameManager_AI from the current
 * map, character and stats, and ProcessPacket then routes each incoming packet through that table.
 * GameSetting places the ball at the tee or at the player's saved position before a shot, and
 * ShotResult reports each shot's outcome to the server. The notification handlers update per-user
 * scoreboard entries in CommonDataCenter and set reserve flags on GameManager_AI. ExitGame chooses
 * between retiring, leaving the room and reloading scenes. Progress codes are written into
 * GameManager_AI.instance.PacketResult slots 0, 2 and 4.
 */
using UnityEngine;
using NetLib;

using Shared;
using PVPServer;
using GARVEDEX;

public class AIModeProcessor : ModeProcessor_AI
{
    public delegate void PacketProcessFunc(string message);
    /// <summary>
    /// Handlers are looked up by packet sub-code, so only sub-codes below 100 can have a handler,
    /// and ProcessPacket drops the rest. Slots stay null until ProcessHoleMetaInfo fills them.
    /// Because the table is static, the entries stay bound to whichever instance registered them
    /// last.
    /// </summary>
    public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
    public static bool toogleFriendPos = true;
    public static bool isOverTimePopupShow = false;
    private GlobalMapInfo map_info;
    
    /// <summary>
    /// Handlers are registered before the map check, so they stay in place even when the map is
    /// missing. In that case PacketResult[0] is set to -1 and the rest of the setup is skipped.
    /// </summary>
    public override void ProcessHoleMetaInfo()
    {
        modeName = "AiMode";

        m_ProcessFunc[(int)PVPPacket.SUB.SC_RetireGameRes] = ProcessSC_RetireGame;
        m_ProcessFunc[(int)PVPPacket.SUB.SC_UserEndGameNotiAll] = ProcessSC_UserEndGameNotify;
        m_ProcessFunc[(int)PVPPacket.SUB.SC_UserEndHoleNotiAll] = ProcessSC_UserEndHoleNotify;
        m_ProcessFunc[(int)PVPPacket.SUB.SC_UserShotResultNotiAll] = ProcessSC_UserShotResultNotify;
        m_ProcessFunc[(int)PVPPacket.SUB.SC_NextHoleNoti] = ProcessSC_NextHole;
        m_ProcessFunc[(int)PVPPacket.SUB.SC_GameRoomLimitTimeNotiAll] = ProcessSC_GameRoomLimitTime;      

        map_info = CommonDataCenter.Provider.CurrentMapInfo();
        
        if(map_info == null)
        {
            GameManager_AI.instance.PacketResult[0] = -1;
            return;
        }

        // The theme code is divided by 10000 and then taken modulo 11, which gives 0 to 10 for a
        // non-negative code. For example, 30512 gives 3 % 11 = 3, and 125000 gives 12 % 11 = 1.
        GameManager_AI.instance.m_ThemeSound = ((CommonDataCenter.Provider.GetThemeCode() / 10000) % 11);
        GameManager_AI.instance.HoleNumber = 0;
        GameManager_AI.instance.HoleIndex = 0;

        GameManager_AI.instance.characterInfo = CommonDataCenter.GetCharacterDetail();
        
        // The array is sized to eAbility.MAX, but only the first four slots are filled below. Any
        // further slots stay 0.
        GameManager_AI.instance.CurrentAbilities = new byte[(int)Shared.eAbility.MAX ];

        GameManager_AI.instance.PacketResult[0] = 1;

        int[] __userstats = CommonDataCenter.GetUserStats();

        // At most four stats are copied. A null or shorter stats array leaves the unmatched slots
        // at 0. The byte cast keeps only the low 8 bits, so a stat of 300 is stored as 44.
        for(int i = 0; i < 4; ++i)
        {
            if(__userstats != null && __userstats.Length > i)
                GameManager_AI.instance.CurrentAbilities[i] = (byte)__userstats[i];
        }
    }

    /// <summary>
    /// The first shot is detected when the first AI user's first count is zero. In that case every
    /// user's ball is reset to the tee and PacketResult[2] is set to 1. Otherwise the shot starts
    /// from the ball position of the user at aiUserOrder and PacketResult[2] is set to 2. The
    /// method always returns 1.
    /// </summary>
    public override byte GameSetting()
    {
        if(CommonDataCenter.m_AIUserInfoList[0].count[0] == 0)
        {
            GameManager_AI.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
            // The tee position is also recorded as the last shot position, so the first shot has a
            // starting point.
            CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z);
            GameManager_AI.instance.PacketResult[2] = 1;

            for(int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; ++i)
            {
                CommonDataCenter.m_AIUserInfoList[i].ball_pos.x = Ground.TEE_POSITION.x;
                CommonDataCenter.m_AIUserInfoList[i].ball_pos.y = Ground.TEE_POSITION.y;
                CommonDataCenter.m_AIUserInfoList[i].ball_pos.z = Ground.TEE_POSITION.z;
            }
        }
        else
        {
            GameManager_AI.shot_start_pos.Set(CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].ball_pos.x, CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].ball_pos.y, CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].ball_pos.z);
            GameManager_AI.instance.PacketResult[2] = 2;
        }

        // The equipped ball is reselected and activated first, then SetBallPos places it at
        // shot_start_pos.
        BallManager_AI.instance.Change_Ball();

        Ball_AI.SetBallPos(GameManager_AI.shot_start_pos);

        // The hole start is always the tee, whichever branch chose the shot start.
        GameManager_AI.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
        return 1;
    }
     
    /// <summary>
    /// Both branches send the same shot report to the server. When the hole has ended, the method
    /// also stores the hole score and the exp and gold bonuses, clears picked_random_box and
    /// last_shot_result, and sets PacketResult[4] to 2 instead of 1.
    /// </summary>
    public override void ShotResult(SC_ShotResult packet)
    {
        // The cloned hole score is stored first because both branches read shot_count and
        // shot_score from it.
        CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();
        int MapId = CommonDataCenter.Provider.CurrentMapID();
        
        CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;

        // eBoolean.F means the hole is still in progress.
        if (packet.is_hole_ended == (byte)eBoolean.F)
        {
            GameManager_AI.instance.PacketResult[4] = 1;
            CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
            CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;

            int club_cd = 0;
            int club_item_idx = 0;

            // With no selected club, the club code and item index are sent as 0. With no skill
            // changer or no selected skill, the skill level defaults to 1.
            Global_BaseClubItemInfo clubInfo = GameManager_AI.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
            if (clubInfo != null)
            {
                club_cd = clubInfo.club_detail_kind_cd;
                club_item_idx = clubInfo.item_index;
            }
            byte skillLv = 1;
            if(InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
            {
                skillLv = (byte)InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;
            }

            PVPConnector.Instance.SendUserShotResult(
            GameManager_AI.shot_start_pos
            , Ball_AI.GetBallPos()
            , packet.ground_before
            , (eShotResultType)packet.shot_info.shot_result
            , (eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get()
            , GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx
            , GameManager_AI.instance.ShotInfo.shot_init.used_skill_idx
            , skillLv
            , club_item_idx
            , club_cd
            , CommonDataCenter.GetCharacterDetail().ball_instance.item_index
            , 0
            , packet.is_hole_ended
            , packet.scores
            , packet.use_cheat
            );
        }
        else
        {
            CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
            CommonDataCenter.m_PVPModeData.m_HoleScore = CommonDataCenter.m_progressHoleScore.shot_score;
            
            CommonDataCenter.m_PVPModeData.m_SumGainExp = packet.bonus_exp;
            // Only the HOLEIN_GOLD slot of the bonus gold values is taken as the gained gold.
            CommonDataCenter.m_PVPModeData.m_SumGainGold = packet.bonus_gold.values[(int)eIngameBonusGoldType.HOLEIN_GOLD];

            // 마지막 홀 입력 후 넘어갈 때. 
            CommonDataCenter.m_userInfo.picked_random_box = 0;
            CommonDataCenter.m_LastShotInfo.last_shot_result = 0;

            GameManager_AI.instance.PacketResult[4] = 2;
            CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
            CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
            
            int club_cd = 0;
            int club_item_idx = 0;

            Global_BaseClubItemInfo clubInfo = GameManager_AI.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
            if (clubInfo != null)
            {
                club_cd = clubInfo.club_detail_kind_cd;
                club_item_idx = clubInfo.item_index;
            }
            byte skillLv = 1;
            if(InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
            {
                skillLv = (byte)InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;
            }


            PVPConnector.Instance.SendUserShotResult(
            GameManager_AI.shot_start_pos
            , Ball_AI.GetBallPos()
            , packet.ground_before
            , (eShotResultType)packet.shot_info.shot_result
            , (eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get()
            , GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx
            , GameManager_AI.instance.ShotInfo.shot_init.used_skill_idx
            , skillLv
            , club_item_idx
            , club_cd
            , CommonDataCenter.GetCharacterDetail().ball_instance.item_index
            , 0
            , packet.is_hole_ended
            , packet.scores
            , packet.use_cheat
            );
        }

        // The buff index is cleared after the report is sent, so the next shot reports 0 unless a
        // buff is set again.
        GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx = 0;
    }
    
    /// <summary>
    /// Sub-codes of 100 or more are dropped so they never index past the handler table. Sub-codes
    /// whose slot is null are ignored.
    /// </summary>
    public override void ProcessPacket(Packet packet)
    {
        if (packet.m_SUB >= 100)
        {
            return;
        }
        if (m_ProcessFunc[packet.m_SUB] != null)
        {
            m_ProcessFunc[packet.m_SUB](packet.m_Message);
        }
    }

    /// <summary>
    /// For the local user's packet, the end-hole score is appended to arrMyEndHoleScore and the
    /// end-hole reserve flag is set. The end-game reserve flag is also set while the stored count
    /// is at most m_TotalHoleCount. The packet's user then has their scoreboard entry updated.
    /// </summary>
    public void ProcessSC_UserEndHoleNotify(string message)
    {
        SC_UserEndHoleNotiAll packet = null;
        packet = LitJson.JsonMapper.ToPacketObject<SC_UserEndHoleNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

        if (packet.m_EndHoleUserCode == PacketManager.Instance.userCode.Get())
        {
            // When no hole has finished yet, the list is cleared first so a new round does not
            // append to the previous round's scores.
            if (CommonDataCenter.Provider.FinishHoleCount == 0)
                CommonDataCenter.arrMyEndHoleScore.Clear();
            CommonDataCenter.arrMyEndHoleScore.Add(packet);

            NSUtils.Log(string.Format("ProcessSC_UserEndHoleNotify : arrMyEndHoleScore({0})", CommonDataCenter.arrMyEndHoleScore.Count), eHTMLColor.red);

            GameManager_AI.instance.isReservePVP_UserEndHole_PK = true;

            if (CommonDataCenter.arrMyEndHoleScore.Count <= CommonDataCenter.m_TotalHoleCount)
            { //홀아웃 
                GameManager_AI.instance.isReservePVP_UserEndGameNotify_PK = true;
            }
        }

        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (pui.userCode == packet.m_EndHoleUserCode)
            {
                // Hole counts are 1-based, so a packet for hole 3 writes index 2.
                pui.score[packet.m_CurrentHoleCount - 1] = packet.m_HoleScore;
                pui.count[packet.m_CurrentHoleCount - 1] = packet.m_ShotScore;
                pui.exp = packet.m_CurrExp;
                pui.playHoleCount = packet.m_CurrentHoleCount;
                break;
            }
        }
    }

    /// <summary>
    /// The whole handler runs inside a try block, and any exception is sent as an error report
    /// together with asy. The matching user's entry is marked finished. It is also marked as given
    /// up when the holes played differ from the total, for example 5 of 9.
    /// </summary>
    public void ProcessSC_UserEndGameNotify(string message)
    {
        try
        {
            SC_UserEndGameNotiAll packet = LitJson.JsonMapper.ToPacketObject<SC_UserEndGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet == null)
                return;

            PVPUserInfoUI_Item pui = null;
            int userIndex = -1;
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == packet.m_EndGameUserCode)
                {
                    pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                    userIndex = i;
                    break;
                }
            }

            // When no entry matches the user code, pui is still null here, so this access throws
            // and the catch below sends the error report.
            pui.statistics_handler.OverwriteStatistics(packet.m_Statistics);
            pui.exp = packet.m_Exp;
            pui.playHoleCount = CommonDataCenter.m_TotalHoleCount;
            pui.is_playing = false;
            pui.game_clear = true;

            if (packet.m_PlayHoleCount != CommonDataCenter.m_TotalHoleCount)
            {//포기
                pui.is_give_up = true;
            }
            
            // Only for the local user are the end-game reserve flag set and the connected game and
            // room indexes reset to 0.
            if (pui.userCode == PacketManager.Instance.userCode.Get())
            {
                GameManager_AI.instance.isReservePVP_UserEndGameNotify_PK = true;

                // 게임 종료했으니. 
                CommonDataCenter.m_ConnectedGameIndex = 0;
                CommonDataCenter.m_ConnectedRoomIndex = 0;
            }

            // PvP Lobby
            if(PVP_Friendly.instance != null)
            {
                PVP_Friendly.instance.SetUserInfo(pui);
            }

        }
        catch (System.Exception e)
        {
            string errMsg = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.ProcessSC_UserEndGameNotify", errMsg);
        }
    }

    /// <summary>
    /// Writes the running sum score and shot count into the matching user's entry by 1-based hole
    /// number, and queues the packet on that entry's shotResultNotifyQueue. An
    /// IndexOutOfRangeException is caught per entry.
    /// </summary>
    public void ProcessSC_UserShotResultNotify(string message)
    {
        SC_UserShotResultNotify packet = LitJson.JsonMapper.ToPacketObject<SC_UserShotResultNotify>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            try
            {
                if (pui.userCode == packet.uc)
                {
                    pui.score[packet.holenum - 1] = packet.sumscore;
                    pui.count[packet.holenum - 1] = packet.shotcnt;

                    pui.shotResultNotifyQueue.Add(packet);
                    // The local user is recognised here by nickname rather than by user code.
                    if (pui.userNickname == CommonDataCenter.m_userInfo.gameNick)
                        CommonDataCenter.m_PVPShotCount = packet.shotnum;
                    break;
                }
            }
            catch (System.IndexOutOfRangeException e)
            {
                string message2 = string.Format("pui.userCode={0}, packet.holenum={1}, packet.shotcnt={2}, pui.shotResultNotifyQueue.Length={3}, ex={4}", pui.userCode, packet.holenum, packet.shotcnt, pui.shotResultNotifyQueue.Count, e.Message);
            }
        }
    }
    /// <summary>
    /// The next-hole data is replaced only when parsing succeeds. Otherwise the previous value is
    /// kept.
    /// </summary>
    public void ProcessSC_NextHole(string message)
    {
        SC_NextHoleNoti packet = LitJson.JsonMapper.ToPacketObject<SC_NextHoleNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
        if (packet != null)
        {
            CommonDataCenter.m_PVPNextHoleData = packet;
        }
    }

    /// <summary>
    /// Only a SUCCESS result resets mode data, the last shot and chat, zeroes the room and game
    /// indexes, and loads the PvP main scene. Social games also clear the friendly invite. Cleared
    /// mission IDs are then reported as achievements.
    /// </summary>
    public void ProcessSC_RetireGame(string message)
    {
        SC_RetireGameRes packet = LitJson.JsonMapper.ToPacketObject<SC_RetireGameRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
        if (packet != null && packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
        {
            CommonDataCenter.m_PVPModeData.Init();
            CommonDataCenter.m_LastShotInfo.Init();
            CommonDataCenter.ClearChatList();
            
            CommonDataCenter.m_PVPModeData.roomIndex = 0;
            CommonDataCenter.m_PVPModeData.gameIndex = 0;
            SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
            if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
            {
                CommonDataCenter.m_IsFriendlyInvite = false;
                if (PVP_MainGlobal.instance != null)
                {
                    PVP_MainGlobal.instance.CallBack_Friendly(false);
                }
            }
            
            AppManager.Instance.ReportClearedAchievements(packet.m_ClearedMissionIDs);
        }
    }

    public void ProcessSC_GameRoomLimitTime(string message)
    {
        SC_GameRoomLimitTimeNotiAll packet = LitJson.JsonMapper.ToPacketObject<SC_GameRoomLimitTimeNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        if(packet != null)
        {
            // 게임 종료했으니. 
            CommonDataCenter.m_ConnectedGameIndex = 0;
            CommonDataCenter.m_ConnectedRoomIndex = 0;
            GameManager_AI.SendMessageStatic(InGameMessage.PVP_TIMEOUT);
        }
    }

    /// <summary>
    /// There are four paths. A retire flag of T sends a retire request. When every hole is
    /// finished, the state is reset, the main scene is loaded and the room is left. A TimeOut
    /// request loads the main scene and sends a retire request only in social games. Any other case
    /// resets and reloads the in-game scene. Afterwards rankPoint is taken from the stored end-game
    /// result.
    /// </summary>
    public override void ExitGame(string nextScene, int packet_result_retire_hole)
    {
        if (packet_result_retire_hole == (int)eBoolean.T)
        {
            // 포기 처리.             
            PVPConnector.Instance.SendRetireGame();
            SoundManager.StartBGMLobby();
        }
        else
        {
            if (CommonDataCenter.Provider.FinishHoleCount == CommonDataCenter.m_TotalHoleCount)
            {
                CommonDataCenter.m_PVPModeData.Init();
                CommonDataCenter.m_LastShotInfo.Init();
                CommonDataCenter.ClearChatList();
                
                SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");

                // When nextScene is already the main scene, this return skips both SendLeaveRoom
                // and the rankPoint update below.
                if (nextScene != null && nextScene.CompareTo("Scene_PVPMainGlobal") == 0)
                {
                    return;
                }

                PVPConnector.Instance.SendLeaveRoom();
            }
            else
            {
                if (nextScene != null && nextScene.CompareTo("TimeOut") == 0)
                {
                    SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
                    SoundManager.StartBGMLobby();

                    if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
                    {
                        // 포기 처리.             
                        PVPConnector.Instance.SendRetireGame();
                    }
                }
                else
                {
                    CommonDataCenter.m_PVPModeData.Init();
                    CommonDataCenter.m_LastShotInfo.Init();
                    SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                }
            }
        }
        if (CommonDataCenter.m_PVPEndGame != null)
        {
            SC_EndGameNotiAll packet = CommonDataCenter.m_PVPEndGame;
            UserGameResult gr = null;
            // The loop does not break, so if several results match the local user, the last one
            // wins.
            for (int i = 0; i < packet.m_ListGameResults.Count; i++)
            {
                if (packet.m_ListGameResults[i].m_UserCode == PacketManager.Instance.userCode.Get())
                {
                    gr = packet.m_ListGameResults[i];
                }
            }
            if (gr != null)
            {
                CommonDataCenter.m_userInfo.rankPoint = gr.m_PrizeMoney;
            }
        }
    }

    public void SetPvpUserBallPosition(PVPUserInfoUI_Item pui)
    {
        GameManager_AI.GetInGameUI().SetPVPUserLabel(); //-- InGame에서 Pvp 전위치 보여주기 + 친구네 볼 위치 보여주기 
    }
}
