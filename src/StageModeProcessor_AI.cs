/*
 * Runs the stage (theme) mode of the AI game. ProcessHoleMetaInfo must run first: it sets the
 * static instance, builds the mission dispatch table, reports errors through PacketResult[0] and
 * loads map_info from the stage step table. GameSetting then calls the handler for the map's
 * mission code, which places the ball, records the start in m_LastShotInfo and writes a follow-up
 * code to PacketResult[2]. ProcessStageModeShotResult stores success, putting_num and isNextStep,
 * which the next putting handler reads, and rewrites HOLE_IN per mission. Static helpers such as
 * ReplayGame, GetSuccess and IsPuttingMission read or reset the same per-hole state through
 * instance, and ExitGame advances to the step's next map or returns to game choice.
 */
using UnityEngine;
using Shared;

public class StageModeProcessor_AI : ModeProcessor_AI
{
    /// <summary>
    /// Key into map_info.puttingInfo for the current putting; set to 1 by ProcessHoleMetaInfo and
    /// ReplayGame, and copied from each stage result packet, where 99 is turned back into 1.
    /// </summary>
    byte putting_num = 1;
    /// <summary>
    /// True when the last stage result raised success; PUTTING_LIMIT then starts the next putting
    /// fresh instead of continuing from the last ball position.
    /// </summary>
    bool isNextStep = true;

	#region GameSettingProcessFunc
	
	/// <summary>
	/// Indexed by the mission code cast to byte, so every mission code must be below 100. The table
	/// is static, so all instances share it, and each ProcessHoleMetaInfo call rebuilds it.
	/// </summary>
	private static GameSettingProcessFunc[] m_GameSettingProcessFunc = new GameSettingProcessFunc[100];
	private delegate void GameSettingProcessFunc();
	
	/// <summary>
	/// Fills every slot with the common handler and then overrides four codes. PUTTING_UPPER and
	/// PUTTING_CONTINUE share one handler; NONE and any other code fall to
	/// GameSettingProcess_Common.
	/// </summary>
	private void Init_GameSettingProcess() {
		for(int i = 0; i < 100; i++) {
			m_GameSettingProcessFunc[i] = new GameSettingProcessFunc(GameSettingProcess_Common);
		}
		m_GameSettingProcessFunc[(byte)eStageMissionCode.PUTTING_UPPER] = new GameSettingProcessFunc(GameSettingProcess_PuttingUpper);
		m_GameSettingProcessFunc[(byte)eStageMissionCode.PUTTING_CONTINUE] = new GameSettingProcessFunc(GameSettingProcess_PuttingUpper);
		m_GameSettingProcessFunc[(byte)eStageMissionCode.PUTTING_LIMIT] = new GameSettingProcessFunc(GameSettingProcess_PuttingLimit);
		m_GameSettingProcessFunc[(byte)eStageMissionCode.STEP_BY] = new GameSettingProcessFunc(GameSettingProcess_StepBy);
	}
	
	#endregion

	GARVEDEX.SC_EnterStageModeHoleCheck stagemodeData;
    /// <summary>
    /// Shots taken on the current PUTTING_LIMIT putting: 1 on a new putting, +2 after OB or water,
    /// +1 otherwise, so 1 followed by an OB and a normal shot gives 4.
    /// </summary>
    byte putting_limit_shot = 1;
	/// <summary>
	/// One-based key into map_info.stepByInfo, chosen from the previous shot's result in
	/// GameSettingProcess_StepBy.
	/// </summary>
	int stepBy_num = 1;
    Shared.StageModeCourse course_info = null;
    Shared.StageModeCourseHoleInfo hole_info = null;
    Shared.StageThemeInfo stagemode_info = null;
    /// <summary>
    /// Map of the current hole, taken from the step's map list at maplist_idx; if it is missing,
    /// ProcessHoleMetaInfo reports -1.
    /// </summary>
    Shared.GlobalMapInfo map_info=null;
    /// <summary>
    /// 0:실패, 1:설정, 2:목표, 3:달성
    /// </summary>
    byte success;
	/// <summary>
	/// Current putting entry; GetPuttingNum and SetPuttingNum go through it, and it is cleared on
	/// each ProcessHoleMetaInfo so a new hole does not reuse the last one.
	/// </summary>
	Shared.StageModeCoursePutting puttingInfo = null;
	Shared.StageModeCourseStepBy StepByInfo = null;

    /// <summary>
    /// Loads hole data and sets PacketResult[0] to -1 on a server error or an unknown map id, or to
    /// 1 once abilities and character detail are copied into GameManager_AI.
    /// </summary>
    public override void ProcessHoleMetaInfo()
    {

        modeName = "StageMode";
        CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

        stagemodeData = CommonDataCenter.m_StageModeData;
        putting_num = 1;
        stepBy_num = 1;

		// Assigned before either early return, so the static helpers see this processor even when
		// loading fails.
		instance = this;
		
		Init_GameSettingProcess();
		
        if (stagemodeData.error_info.error_code != eErrorCode.ERR_SUCCEED)
        {
            GameManager_AI.instance.PacketResult[0] = -1;
            return;
        }

        StageStepInfo step_info = null;
        step_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
        CommonDataCenter.m_GlobalStageModeData.map_info = step_info.map;
        // maplist_idx picks which map of the step is played; ExitGame increments it to move on.
        int map_id = step_info.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx];
        map_info = Global_MapTable.GetGlobalMapInfo(map_id);
        if (map_info == null)
        {
            GameManager_AI.instance.PacketResult[0] = -1;
            return;
        }
        // Theme sound comes from the game index: 30512 / 10000 = 3, then 3 % 11 = 3; 150000 gives
        // 15 % 11 = 4.
        GameManager_AI.instance.m_ThemeSound=CommonDataCenter.m_GlobalStageModeData.game_idx / 10000 %11;
        GameManager_AI.instance.gameIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;

		puttingInfo = null;
		isNextStep = true;
		
		StepByInfo = null;
		
        // Seeds success from the stored value, so the first result packet's success is compared
        // against progress already made.
        success = CommonDataCenter.m_GlobalStageModeData.putting_succeed;
        GameManager_AI.instance.CurrentAbilities = new byte[(int)Shared.eAbility.MAX];
        int[] temp_stats = CommonDataCenter.GetUserStats();
        // Abilities missing from the stats array, or all of them when it is null, stay 0; each
        // value is cast to byte, so in the default unchecked context 300 becomes 44.
        for (int i = 0; i < (int)Shared.eAbility.MAX; i++)
        {
            if ((temp_stats != null) && (temp_stats.Length > i))
            {
                GameManager_AI.instance.CurrentAbilities[i] = (byte)temp_stats[i];
            }
        }

        GameManager_AI.instance.characterInfo = CommonDataCenter.GetCharacterDetail();

        GameManager_AI.instance.PacketResult[0] = 1;
        Tutorial_Manager.Instance.ProgressCheck_Tutorial();
    }

    /// <summary>
    /// Resets the shot start to the origin, lets the mission handler place it, puts ball 0 there
    /// and sets the hole start, returning the current shot number.
    /// </summary>
    public override byte GameSetting()
    {
        Flying_ItemManager.SetObtainedCoinList(CommonDataCenter.m_obtained_object_list.ToArray());

        GameManager_AI.shot_start_pos.Set(0, 0, 0);

		if(map_info != null)
		{
			// missionCode is stored only after the handler runs and only when a map exists;
			// otherwise it keeps its previous value.
			m_GameSettingProcessFunc[(byte)map_info.missionCode]();
            missionCode = map_info.missionCode;
		}
		else
		{
			m_GameSettingProcessFunc[(byte)eStageMissionCode.NONE]();
		}
		
        BallManager_AI.instance.Change_Ball(0);
        Ball_AI.SetBallPos(GameManager_AI.shot_start_pos);

        // A nonzero startX or startY means the map has its own start point; (0, 0) falls back to
        // the tee, the same rule GameSettingProcess_Common uses.
        if ((map_info.startX != 0) || (map_info.startY != 0))
            GameManager_AI.hole_start_pos = Ground.IntersectPoint(map_info.startX, map_info.startY);
        else
            GameManager_AI.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);

        return GameManager_AI.shot_number;
    }

	#region GameSettingProcess

	/// <summary>
	/// Non-putting start: the first shot begins at the map's start point or the tee, and later
	/// shots resume at the last recorded shot position. PacketResult[2] gets 1 in versus mode, 5
	/// when the map skips its intro, 4 for other first shots and 2 for later shots.
	/// </summary>
	private void GameSettingProcess_Common() {
		int map_id = CommonDataCenter.m_GlobalStageModeData.map_id;

        // A stored shot number of 0 is clamped to 1, so it is handled as the first shot.
        byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
        if (shot_number == 1)
        {
            if ((map_info.startX != 0) || (map_info.startY != 0))
            {
                // Flags that the tee was moved; GetChangeTeeShot reports it and ReplayGame clears
                // it.
                isChangeTeeShot = true;
                Vector3 hole_start_vec = Ground.IntersectPoint(map_info.startX, map_info.startY);
                GameManager_AI.shot_start_pos.Set(hole_start_vec.x, hole_start_vec.y, hole_start_vec.z);
                m_GameManager.ShotInfo.shot_init.start_x = hole_start_vec.x;
                m_GameManager.ShotInfo.shot_init.start_z = hole_start_vec.z;

                CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z);
            }
            else
            {
                GameManager_AI.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
                CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z);
            }

            if (GameManager_AI.instance.isVsMode == true)
            {
                GameManager_AI.instance.PacketResult[2] = 1;
            }
            else if (map_info.introSkip == 1)
            {
                GameManager_AI.instance.PacketResult[2] = 5;
            }
            else
            {
                GameManager_AI.instance.PacketResult[2] = 4;
            }
        }
        else
        {
            GameManager_AI.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
            GameManager_AI.instance.PacketResult[2] = 2;
        }
    }

    /// <summary>
    /// shot_number only gates whether a putting entry is taken; the entry actually used is the one
    /// at putting_num when that key exists. Because puttingInfo is a field, an entry found on an
    /// earlier shot keeps the handler running when shot_number passes the dictionary's Count.
    /// </summary>
    private void GameSettingProcess_PuttingUpper() {
        
        int map_id = CommonDataCenter.m_GlobalStageModeData.map_id;

        byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);

        if ((map_info.puttingInfo != null) && (shot_number <= map_info.puttingInfo.Count))
        {
            puttingInfo = map_info.puttingInfo[shot_number];
        }

        if (puttingInfo != null)
        {
            Vector3 putting_start_vec;
            string ground_tag = string.Empty;
            // 퍼팅 미션 중 Grid 초기화 문제로 해당 코드 추가.
            if (map_info.puttingInfo.ContainsKey(putting_num))
            {
                puttingInfo = map_info.puttingInfo[putting_num];
            }
           
            putting_start_vec = Ground.IntersectPoint(puttingInfo.startPosX, puttingInfo.startPosZ,out ground_tag);
            GameManager_AI.shot_start_pos.Set(putting_start_vec.x, putting_start_vec.y, putting_start_vec.z);
            m_GameManager.ShotInfo.shot_init.start_x = putting_start_vec.x;
            m_GameManager.ShotInfo.shot_init.start_z = putting_start_vec.z;
            // Stores the start point together with the surface type found under it, which
            // GetShotResultType derives from the ground tag.
            CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z, (byte)GetShotResultType(ground_tag));
            

            // The first shot without a replay gets 4; every other case gets 2 and consumes
            // replayFlag by clearing it.
            if (shot_number == 1 && !GameManager_AI.replayFlag)
            {
                GameManager_AI.instance.PacketResult[2] = 4;
            }
            else
            {
                GameManager_AI.replayFlag = false;
                GameManager_AI.instance.PacketResult[2] = 2;
            }
        }
    }

    /// <summary>
    /// Like the PUTTING_UPPER handler, but the putting_num entry is read without a key check, and
    /// the start depends on isNextStep: a new putting resets the shot count and shows the next
    /// target, while a repeat continues from the last ball position.
    /// </summary>
    private void GameSettingProcess_PuttingLimit() {
        
        int map_id = CommonDataCenter.m_GlobalStageModeData.map_id;

        byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
        if ((map_info.puttingInfo != null) && (shot_number <= map_info.puttingInfo.Count))
        {
            puttingInfo = map_info.puttingInfo[shot_number];
        }

        if (puttingInfo != null)
        {
            Vector3 putting_start_vec;
            string ground_tag = string.Empty;
            puttingInfo = map_info.puttingInfo[putting_num];
            if (isNextStep)
            {
                putting_limit_shot = 1;
                putting_start_vec = Ground.IntersectPoint(puttingInfo.startPosX, puttingInfo.startPosZ,out ground_tag);
                Flying_ItemManager.Active_NextTarget();
            }
            else
            {
                if ((CommonDataCenter.m_LastShotInfo.last_shot_result == (byte)eShotResultType.OB) ||
                    (CommonDataCenter.m_LastShotInfo.last_shot_result == (byte)eShotResultType.WATER_HAZARD))
                {
                    // OB or water costs two shots on the putting limit, and any other result costs
                    // one.
                    putting_limit_shot += 2;
                }
                else
                {
                    putting_limit_shot++;
                }
                putting_start_vec = new Vector3(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
            }
            
            GameManager_AI.shot_start_pos.Set(putting_start_vec.x, putting_start_vec.y, putting_start_vec.z);
            m_GameManager.ShotInfo.shot_init.start_x = putting_start_vec.x;
            m_GameManager.ShotInfo.shot_init.start_z = putting_start_vec.z;
            CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z, (byte)GetShotResultType(ground_tag));
            

            if (shot_number == 1 && !GameManager_AI.replayFlag)
            {
                GameManager_AI.instance.PacketResult[2] = 4;
            }
            else
            {
                GameManager_AI.replayFlag = false;
                GameManager_AI.instance.PacketResult[2] = 2;
            }
        }
    }
    
    private void GameSettingProcess_StepBy() {
        
        int map_id = CommonDataCenter.m_GlobalStageModeData.map_id;

        if (map_info.stepByInfo != null)
        {
            Vector3 putting_start_vec;
            string ground_tag = string.Empty;

            // The hole's first shot, a replayed one's too, takes the first step. After that, OB,
            // water or a failed shot keeps the same step, and any other result of the previous
            // shot moves to the next one before the step is picked below.
            if (GameManager_AI.shot_number == 1)
            {
                stepBy_num = 1;
            }
            else if((GameManager_AI.shot_result==eShotResultType.OB)||(GameManager_AI.shot_result==eShotResultType.WATER_HAZARD)||(GameManager_AI.shot_result==eShotResultType.FAILED))
            {
				// nothing
            }
            else
			{
                stepBy_num++;
            }
           
            // When stepBy_num passes the number of steps, StepByInfo keeps its previous entry;
            // with 3 steps and stepBy_num 4, step 3 is replayed.
            if (stepBy_num <= map_info.stepByInfo.Count)
            {
                StepByInfo = map_info.stepByInfo[stepBy_num];
            }
            

            putting_start_vec = Ground.IntersectPoint(StepByInfo.startPosX, StepByInfo.startPosZ, out ground_tag);
            GameManager_AI.shot_start_pos.Set(putting_start_vec.x, putting_start_vec.y, putting_start_vec.z);
            m_GameManager.ShotInfo.shot_init.start_x = putting_start_vec.x;
            m_GameManager.ShotInfo.shot_init.start_z = putting_start_vec.z;
            CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z, (byte)GetShotResultType(ground_tag));

            // Unlike the putting handlers, this test uses GameManager_AI.shot_number without
            // clamping it to at least 1.
            if(GameManager_AI.shot_number == 1 && !GameManager_AI.replayFlag)
			{
				GameManager_AI.instance.PacketResult[2] = 4;
			}
			else
			{
                GameManager_AI.replayFlag = false;
				GameManager_AI.instance.PacketResult[2] = 2;
			}
        }
    }
	#endregion

    #region holecup

    /// <summary>
    /// Maps a ground tag to a shot result by exact, case-sensitive comparison; any other tag, null
    /// included, yields GREEN.
    /// </summary>
    private eShotResultType GetShotResultType(string ground_tag)
	{
		eShotResultType shot_result = eShotResultType.ROUGH;
		if(ground_tag == "HoleCup")
			shot_result = eShotResultType.HOLE_IN;
		else if(ground_tag == "Fairway")
			shot_result = eShotResultType.FAIRWAY;
		else if(ground_tag == "Rough")
			shot_result = eShotResultType.ROUGH;
		else if(ground_tag == "OB")
			shot_result = eShotResultType.OB;
		else if(ground_tag == "Green")
			shot_result = eShotResultType.GREEN;
		else if(ground_tag == "Bunker")
			shot_result = eShotResultType.BUNKER;
        else if (ground_tag == "WaterHazard")
			shot_result = eShotResultType.WATER_HAZARD;
		else
            shot_result = eShotResultType.GREEN;
		return shot_result;
	}

    #endregion

    /// <summary>
    /// Resets the per-hole mission state so a replay starts at the first putting; the
    /// GameManager_AI targets are cleared even when no processor exists.
    /// </summary>
    public static void ReplayGame()
    {
        if (instance != null)
        {
            instance.isChangeTeeShot = false;
            instance.success = 0;
            instance.isNextStep = true;
            instance.putting_num = 1;
            instance.isCanOneMore = true;
        }
        GameManager_AI.target_score = 0;
        GameManager_AI.target_number = 0;
    }

    public static byte GetSuccess()
    {
        if (instance != null)
        {
            return instance.success;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when there is no processor or no putting is active.
    /// </summary>
    public static byte GetPuttingNum()
    {
        if ((instance != null) && (instance.puttingInfo != null))
        {
            return instance.puttingInfo.putting_number;
        }
        return 0;
    }

    public static bool GetChangeTeeShot()
    {
        if (instance != null)
        {
            return instance.isChangeTeeShot;
        }
        return false;
    }

    public static void SetSuccess(byte success)
    {
        if (instance != null)
        {
            instance.success = success;
        }
    }

    public static void SetPuttingNum(byte puttingNum)
    {
        if ((instance != null) && (instance.puttingInfo != null))
        {
            instance.puttingInfo.putting_number = puttingNum;
        }
    }
    /// <summary>
    /// Returns false when there is no processor, and also if the comparison throws.
    /// </summary>
    public static bool IsMissionCode(eStageMissionCode mission_code)
    {
        try
        {
            if (instance != null && instance.missionCode == mission_code)
            {
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Counts only the three putting codes as putting missions; STEP_BY is not one.
    /// </summary>
    public static bool IsPuttingMission()
    {
        try
        {
            if (instance != null)
            {
                if( instance.missionCode == eStageMissionCode.PUTTING_CONTINUE || 
                    instance.missionCode == eStageMissionCode.PUTTING_LIMIT || 
                    instance.missionCode == eStageMissionCode.PUTTING_UPPER
                    ) 
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 테마 미션 타입을 반환합니다. [8:benefit_radar, 15:benefit_magnet]
    /// </summary>
    /// <param name="mission_code">조회할 테마 게임 미션 종류</param>
    public static StageMission GetStageMission(eStageMissionCode mission_code)
    {
        try
        {
            if (CommonDataCenter.GameMode == eGameMode.StageModeGame)
            {
                if (instance.hole_info.StageHoleInfo.missionArray.Find(mission => mission.missionCode == mission_code) != null)
                {
                    return instance.hole_info.StageHoleInfo.missionArray.Find(mission => mission.missionCode == mission_code);
                }
            }
            return null;
        }
        catch
        {
            return null;
        }
    }

	#region TCP/IP 통신

    /// <summary>
    /// Kept as a field so packet_sequence keeps rising across resends.
    /// </summary>
    GARVEDEX.CS_StageModeShotResult stagePacket = new GARVEDEX.CS_StageModeShotResult();
    public void SendPK_CS_SHOT_RESULT_AGAIN()
    {
        // Raises the sequence so a resend is seen as a new attempt.
        stagePacket.packet_sequence++;

        PopupManager.ViewPopup1(Localization.Get("ERR_NOT_IMPLEMENT"),
        null,
        PopupColorType.Blue,
        false
        );
    }

    /// <summary>
    /// isNextStep becomes true only when success strictly rises: a stored 1 followed by a packet
    /// with 2 advances, and a second packet with 2 does not. The mission rewrite runs last, on the
    /// current shot result.
    /// </summary>
    private void ProcessStageModeShotResult(GARVEDEX.SC_StageModeShotResult packet)
    {
        if(success<packet.success)
            isNextStep = true;
        else
            isNextStep = false;
        success = packet.success;
        putting_num = packet.putting_number == 99 ? (byte)1 : packet.putting_number;
        mission_complete = packet.mission_complete;

        isBuyOneMore = false;

        SetShotResult_MissionCode();
    }
    #endregion

    /// <summary>
    /// Turns HOLE_IN into SUCCESS for the putting and step missions and keeps shot_result and its
    /// byte copy in shot_info in step. PUTTING_UPPER and PUTTING_CONTINUE also turn any other
    /// result into FAILED, which GameSettingProcess_StepBy treats like OB. Other codes, and a null
    /// map, leave the result unchanged.
    /// </summary>
    private void SetShotResult_MissionCode()
    {
        if(map_info == null)
        {
            return;
        }

        switch(map_info.missionCode)
        {
            case eStageMissionCode.PUTTING_CONTINUE:
            case eStageMissionCode.PUTTING_UPPER:
                if(GameManager_AI.shot_result == eShotResultType.HOLE_IN)
                {
                    GameManager_AI.shot_result = eShotResultType.SUCCESS;
                    GameManager_AI.shot_info.shot_result = (byte)GameManager_AI.shot_result;
                }
				else
				{
                    GameManager_AI.shot_result = eShotResultType.FAILED;
                    GameManager_AI.shot_info.shot_result = (byte)GameManager_AI.shot_result;
                }
                break;
            case eStageMissionCode.PUTTING_LIMIT:
                if(GameManager_AI.shot_result == eShotResultType.HOLE_IN)
                {
                    GameManager_AI.shot_result = eShotResultType.SUCCESS;
                    GameManager_AI.shot_info.shot_result = (byte)GameManager_AI.shot_result;
                }
                break;
            case eStageMissionCode.STEP_BY:
                if (GameManager_AI.shot_result == eShotResultType.HOLE_IN)
                {
                    GameManager_AI.shot_result = eShotResultType.SUCCESS;
                    GameManager_AI.shot_info.shot_result = (byte)GameManager_AI.shot_result;
                }
                break;
        }
    }

    /// <summary>
    /// Set to true by ReplayGame.
    /// </summary>
    public bool isCanOneMore = false;
    /// <summary>
    /// Cleared each time a stage shot result is processed.
    /// </summary>
    public bool isBuyOneMore = false;
    public bool isChangeTeeShot = false;
    public bool mission_complete = false;

    public byte getting_star;

	#region AI method
	
    /// <summary>
    /// Read by IsMissionCode and IsPuttingMission.
    /// </summary>
    eStageMissionCode missionCode;
	
    /// <summary>
    /// Stores a copy of the hole score and sets PacketResult[4] to 1 while the hole goes on, or to
    /// 2 after clearing the last-shot record to the origin with result NONE.
    /// </summary>
    public override void ShotResult(GARVEDEX.SC_ShotResult packet)
    {
        CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();

        GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx = 0;
        if (packet.is_hole_ended == 0)
        {
            GameManager_AI.instance.PacketResult[4] = 1;
        }
        else
        {
            CommonDataCenter.m_LastShotInfo.Set(0, 0, 0, (byte)eShotResultType.NONE);
            GameManager_AI.instance.PacketResult[4] = 2;
        }
    }
	
    /// <summary>
    /// Assigned only in ProcessHoleMetaInfo; the static helpers read the processor through it.
    /// </summary>
    public static StageModeProcessor_AI instance = null;
    public override void ExitGame(string nextScene,int packet_result_retire_hole)
    {
        // 해당 스테이지에서 끝닌 홀이 아닌 다른홀로 넘어갈경우
        StageStepInfo step_info = null;
        step_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
        // More maps remain while maplist_idx < Count - 1: with 3 maps, index 1 moves on to index 2
        // with a reset hole score, while index 2, or a retired hole (packet_result_retire_hole ==
        // 1), goes back to game choice.
        if (CommonDataCenter.m_GlobalStageModeData.maplist_idx < step_info.map.Count-1)
        {
            if (packet_result_retire_hole != 1)
            {
                CommonDataCenter.m_GlobalStageModeData.maplist_idx++;
                CommonDataCenter.m_progressHoleScore.Reset(CommonDataCenter.m_GlobalStageModeData.game_idx);
                SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                SoundManager.StartBGMStageMain(0f);
            }
            else
            {
                SceneChanger.instance.LoadLevel("Scene_GameChoice");
                SoundManager.StartBGMLobby(0f);
            }
        }
        else
        {
            SceneChanger.instance.LoadLevel("Scene_GameChoice");
            SoundManager.StartBGMLobby(0f);
        }
    }
	#endregion

}
