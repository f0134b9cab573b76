/*
 * Runs the stage-mode side of a hole. It loads the map for the current stage step, places the ball
 * for each shot according to the map's mission, sends each shot result to the game server, folds
 * the reply back into its own state and picks the next scene when the hole ends.
 * ProcessHoleMetaInfo must run first, because it stores map_info, resets the counters and rebuilds
 * the per-mission setup table that GameSetting dispatches through. Progress between shots is
 * carried in success, putting_num and isNextStep: the server reply updates them and the next
 * GameSetting reads them. Static accessors expose that state to other classes through the last
 * instance that loaded a hole.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GARVEDEX;

public class StageModeProcessor : ModeProcessor
{
	/// <summary>
	/// Server reply for entering the stage; only its error code is read here, and a failure aborts
	/// hole setup.
	/// </summary>
	SC_EnterStageModeHoleCheck stagemodeData;
	Shared.StageModeCourse course_info = null;
	Shared.StageModeCourseHoleInfo hole_info = null;

	Shared.StageThemeInfo stagemode_info = null;
	Shared.GlobalMapInfo map_info = null;


	/// <summary>
	/// Success count kept from the server. A rise in it between replies is what lets a
	/// putting-limit mission move on to its next putting (see ProcessStageModeShotResult).
	/// </summary>
	byte success;
	/// <summary>
	/// Key of the putting entry to play next, starting at 1; the server reply sets it, with 99
	/// mapped back to 1.
	/// </summary>
	byte putting_num = 1;
	Shared.StageModeCoursePutting puttingInfo;

	/// <summary>
	/// When true, the next putting-limit setup starts a fresh putting at its stored position; when
	/// false, it resumes from the last ball position.
	/// </summary>
	bool isNextStep = true;
	/// <summary>
	/// Shots taken on the current putting-limit putting: reset to 1 on a new putting, then raised
	/// by one per retry, or by two when the last result was 3 or 4.
	/// </summary>
	byte putting_limit_shot = 1;


	Shared.StageModeCourseStepBy StepByInfo;
	/// <summary>
	/// 1-based key into map_info.stepByInfo for the step-by mission.
	/// </summary>
	int stepBy_num = 1;

	/// <summary>
	/// Last processor that ran ProcessHoleMetaInfo; every static accessor reads through it and
	/// returns a default while it is null.
	/// </summary>
	public static StageModeProcessor instance = null;


	/// <summary>
	/// Set to true by ReplayGame; isBuyOneMore is cleared on every shot reply.
	/// </summary>
	public bool isCanOneMore = false;
	public bool isBuyOneMore = false;
	public bool isChangeTeeShot = false;
	public bool mission_complete = false;
	public byte getting_star = 0; 
	/// <summary>
	/// Mission of the loaded map, stored by GameSetting; until then it holds the enum's default
	/// value, and IsMissionCode and IsPuttingMission compare against that.
	/// </summary>
	Shared.eStageMissionCode missionCode;

	/// <summary>
	/// Last shot packet sent, kept so SendPK_CS_SHOT_RESULT_AGAIN can bump its sequence number.
	/// </summary>
	CS_StageModeShotResult stagePacket;

	delegate void GameSettingProcessFunc();

	public StageModeProcessor()
		: base()
	{
	} 

	#region GameSetting

	/// <summary>
	/// Setup handler per mission code, indexed by the code's integer value, so every mission code
	/// must lie in 0–99.
	/// </summary>
	static GameSettingProcessFunc[] m_GameSettingProcessFunc = new GameSettingProcessFunc[100];
	/// <summary>
	/// Fills all 100 slots with the common setup, then overrides the four mission-specific ones;
	/// PUTTING_UPPER and PUTTING_CONTINUE share one handler. The array is static but its delegates
	/// are bound to this instance, so it is rebuilt each time a hole loads; otherwise GameSetting
	/// would run the handlers against an older processor's fields.
	/// </summary>
	void Init_GameSettingProcess()
	{
		for (int i = 0; i < 100; i++)
		{
			m_GameSettingProcessFunc[i] = GameSettingProcess_Common;
		}
		m_GameSettingProcessFunc[(int)Shared.eStageMissionCode.PUTTING_UPPER] = GameSettingProcess_PuttingUpper;
		m_GameSettingProcessFunc[(int)Shared.eStageMissionCode.PUTTING_CONTINUE] = GameSettingProcess_PuttingUpper;
		m_GameSettingProcessFunc[(int)Shared.eStageMissionCode.PUTTING_LIMIT] = GameSettingProcess_PuttingLimit;
		m_GameSettingProcessFunc[(int)Shared.eStageMissionCode.STEP_BY] = GameSettingProcess_StepBy;

	}


	/// <summary>
	/// Prepares a hole and reports the outcome in PacketResult[0]: -1 when the enter-stage reply
	/// carries an error or the map is not in the map table, 1 when setup finished. The map comes
	/// from the step table entry for game_idx, indexed by maplist_idx, so that index must be within
	/// the step's map list.
	/// </summary>
	public override void ProcessHoleMetaInfo()
	{
		modeName = "StageMode";
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

		stagemodeData = CommonDataCenter.m_StageModeData;
		// Counters and the instance pointer are reset before the error check, so even a failed
		// load leaves this processor active with fresh counters.
		putting_num = 1;
		stepBy_num = 1;
		instance = this;
		Init_GameSettingProcess();

		if(stagemodeData.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
		{
			GameManager.instance.PacketResult[0] = -1;
			return;
		}
        Shared.StageStepInfo stepinfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);

        CommonDataCenter.m_GlobalStageModeData.map_info = stepinfo.map;

        int mapindex = stepinfo.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx];

		map_info = Shared.Global_MapTable.GetGlobalMapInfo(mapindex);

		if (map_info == null)
		{
			GameManager.instance.PacketResult[0] = -1;
			return;
		}

		// Theme sound is the ten-thousands part of themeCode modulo 11; for example, 23456 / 10000
		// = 2, and 2 % 11 = 2.
		GameManager.instance.m_ThemeSound = map_info.themeCode / 10000 % 11;

		GameManager.gameIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;

		puttingInfo = null;
		isNextStep = true;
		StepByInfo = null;

		// Putting success is carried in from the global stage data, so a resumed hole keeps its
		// count.
		success = CommonDataCenter.m_GlobalStageModeData.putting_succeed;

		// Fresh four-slot ability array; slots missing from a null or short user stat array stay
		// 0.
		GameManager.instance.CurrentAbilities = new int[4];
		int[] userstats = CommonDataCenter.GetUserStats();
		for (int i = 0; i < 4; i++)
		{
			if (userstats != null && userstats.Length > i)
			{
				GameManager.instance.CurrentAbilities[i] = userstats[i];
			}
		}


		GameManager.instance.characterInfo = CommonDataCenter.GetCharacterDetail();

		GameManager.instance.PacketResult[0] = 1;
	    Tutorial_Manager.Instance.ProgressCheck_Tutorial();
	}

	// 여기서 인게임이 될 때마다 초기화 해줘야 값이 잘 들어갑니다.
	public override byte GameSetting()
	{
		// Runs on every entry into play. It resets the shot start to the origin, lets the mission
		// handler set the real start, then places the ball there and works out the hole start. If
		// the chosen handler leaves shot_start_pos alone, the ball is placed at the origin. The
		// return value is the current GameManager.shot_number.
		Flying_ItemManager.SetObtainedCoinList(CommonDataCenter.m_obtained_object_list.ToArray());
		GameManager.shot_start_pos.Set(0.0f, 0.0f, 0.0f);
		if (map_info != null)
		{
			// missionCode is stored only here, after dispatch, and only when map data exists.
			m_GameSettingProcessFunc[(int)map_info.missionCode].Invoke();
			missionCode = map_info.missionCode;
		}
		else
		{
			m_GameSettingProcessFunc[0].Invoke();
		}


		BallManager.instance.Change_Ball(0);
		Ball.SetBallPos(GameManager.shot_start_pos);

		// hole_start_pos uses the map's custom start when either coordinate is nonzero, and the
		// ground's tee otherwise.
		if (map_info.startX != 0.0f || map_info.startY != 0.0f)
		{
			GameManager.hole_start_pos = Ground.IntersectPoint(map_info.startX, map_info.startY);
		}
		else
		{
			GameManager.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
		}


		return GameManager.shot_number;
	}

	/// <summary>
	/// Shot start for maps without a putting or step-by mission; shot numbers below 1 count as 1.
	/// The first shot starts at the map's custom start, which also sets isChangeTeeShot, or else at
	/// the tee, and that spot is recorded as the last shot. Later shots resume from the recorded
	/// last shot position with PacketResult[2] = 2.
	/// </summary>
	void GameSettingProcess_Common()
	{
		int mapid = CommonDataCenter.m_GlobalStageModeData.map_id;
		byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);

		if (shot_number == 1)
		{
				if (map_info.startX != 0.0f || map_info.startY != 0.0f)
				{
					isChangeTeeShot = true;
					Vector3 start_pos = Ground.IntersectPoint(map_info.startX, map_info.startY);
					GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);

					m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
					m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;

					CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z);
				}
				else
				{
					GameManager.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
					CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z);
				}

			// 인게임서버에 보내는 처음 prevoius_shot_info보냅니다.
			//PacketResult[1] 의 값은 서버로 전송하는 previous_shot_info 값입니다.
			//byte 값이며 1 이면 1타 처음 시작. 2이면 이동된 위치 현재 결과에 따라 perfect shot 을 가질 수 있음. 
			//4이면 1타 스테이지미션으로 시작된 위치, 5이면 인트로스킵으로 시작 된 위치 입니다.
			//perfect shot은 받을수 없는 있는 상황 (1, 4, 5) 따로 패킷 코드를 구분 한 이유는. 
			//다양한 상황에서 1001로 퍼펙트 샷 결과가 전송되는 에러 문제가 있었음.    
			if (GameManager.instance.isVsMode)
			{
				GameManager.instance.PacketResult[2] = 1;
			}
			else if (map_info.introSkip == 1)
			{
				GameManager.instance.PacketResult[2] = 5;
			}
			else
			{
				GameManager.instance.PacketResult[2] = 4;
			}
		}
		else
		{
			GameManager.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			GameManager.instance.PacketResult[2] = 2;
		}
	}


	/// <summary>
	/// Putting setup shared by PUTTING_UPPER and PUTTING_CONTINUE. The shot number only decides
	/// whether a putting entry is picked at all; the entry actually used is the one keyed by
	/// putting_num, when it exists. Its start is projected onto the ground, and the ground tag
	/// there becomes the recorded last shot result. While puttingInfo is still null, nothing is set
	/// and GameSetting's origin start stands.
	/// </summary>
	void GameSettingProcess_PuttingUpper()
	{
		int mapid = CommonDataCenter.m_GlobalStageModeData.map_id;
		
		byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);

		if (map_info.puttingInfo != null && shot_number <= map_info.puttingInfo.Count)
		{
			puttingInfo = map_info.puttingInfo[shot_number];
		}

		if (puttingInfo != null)
		{
			Vector3 start_pos;
			string ground_tag = string.Empty;

			if (map_info.puttingInfo.ContainsKey(putting_num))
			{
				puttingInfo = map_info.puttingInfo[putting_num];
			}
			start_pos = Ground.IntersectPoint(puttingInfo.startPosX, puttingInfo.startPosZ, out ground_tag);



			GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);

			m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
			m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;

			CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z, (byte)GetShotResultType(ground_tag));

			// A replayed first shot takes the else branch, which clears replayFlag, so the flag
			// affects only one setup.
			if (shot_number == 1 && !GameManager.replayFlag)
			{
				GameManager.instance.PacketResult[2] = 4;
			}
			else
			{
				GameManager.replayFlag = false;
				GameManager.instance.PacketResult[2] = 2;
			}
		}
	}

	/// <summary>
	/// Putting setup for PUTTING_LIMIT. When isNextStep is set (a new hole or a rise in success),
	/// the putting keyed by putting_num starts at its stored position, its shot count is reset and
	/// the next target is activated. Otherwise the ball resumes where it stopped and the shot count
	/// grows.
	/// </summary>
	void GameSettingProcess_PuttingLimit()
	{
		int mapid = CommonDataCenter.m_GlobalStageModeData.map_id;
		byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);

		if (map_info.puttingInfo != null && shot_number <= map_info.puttingInfo.Count)
		{
			puttingInfo = map_info.puttingInfo[shot_number];
		}

		if (puttingInfo != null)
		{
			Vector3 start_pos;
			string ground_tag = string.Empty;

			puttingInfo = map_info.puttingInfo[putting_num];
			if (isNextStep)
			{
				putting_limit_shot = 1;
				start_pos = Ground.IntersectPoint(puttingInfo.startPosX, puttingInfo.startPosZ, out ground_tag);
				Flying_ItemManager.Active_NextTarget();
			}
			else
			{
				// 벙커나 오비로 나간경우 2타를 먹기 위해!!
				if(CommonDataCenter.m_LastShotInfo.last_shot_result == 4 || CommonDataCenter.m_LastShotInfo.last_shot_result == 3)
				{
					// Example: with putting_limit_shot at 1, a last result of 4 gives 3, while a
					// result of 2 would give 2.
					putting_limit_shot += 2;
				}
				else
				{
					putting_limit_shot++;
				}
				// Resuming starts from the recorded last ball position instead of the putting's
				// start.
				start_pos = new Vector3(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			}

			GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);

			m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
			m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;

			CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z, (byte)GetShotResultType(ground_tag));

			if (shot_number == 1 && !GameManager.replayFlag)
			{
				GameManager.instance.PacketResult[2] = 4;
			}
			else
			{
				GameManager.replayFlag = false;
				GameManager.instance.PacketResult[2] = 2;
			}
		}
	}

	/// <summary>
	/// Step-by setup: each shot starts at the stored position of the current step, projected onto
	/// the ground, and records that spot's ground type as the last shot result. It reads
	/// GameManager.shot_number and shot_result rather than the progress data the other handlers
	/// use.
	/// </summary>
	void GameSettingProcess_StepBy()
	{
		int mapid = CommonDataCenter.m_GlobalStageModeData.map_id;
		if (map_info.stepByInfo != null) 
		{
			Vector3 start_pos;
			string ground_tag = string.Empty;
				
			// The hole's first shot, a replayed one's too, takes the first step. After that, OB,
			// water hazard and failed shots repeat the same step, and any other result of the
			// previous shot advances to the next step before it is picked below.
			if (GameManager.shot_number == 1)
			{
				stepBy_num = 1;
			}
			else if (GameManager.shot_result == Shared.eShotResultType.OB ||
			    GameManager.shot_result == Shared.eShotResultType.WATER_HAZARD ||
			    GameManager.shot_result == Shared.eShotResultType.FAILED)
			{
			}
			else
			{
				stepBy_num++;
			}
			// Past the last step, the previous StepByInfo stays in use, so the ball keeps starting
			// from the final step.
			if (stepBy_num <= map_info.stepByInfo.Count)
			{
				StepByInfo = map_info.stepByInfo[stepBy_num];
				
			}
			start_pos = Ground.IntersectPoint(StepByInfo.startPosX, StepByInfo.startPosZ, out ground_tag);

			GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);
			
			m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
			m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;
			
			CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z, (byte)GetShotResultType(ground_tag));
			
			if (GameManager.shot_number == 1 && !GameManager.replayFlag)
			{
				GameManager.instance.PacketResult[2] = 4;
			}
			else
			{
				GameManager.replayFlag = false;
				GameManager.instance.PacketResult[2] = 2;
			}
		}
	}
	#endregion

	/// <summary>
	/// Maps a ground collider tag to a shot result; any tag not listed counts as GREEN.
	/// </summary>
	Shared.eShotResultType GetShotResultType(string ground_tag)
	{
		Shared.eShotResultType shot_result_type;

		if (ground_tag == "HoleCup")
		{
			shot_result_type = Shared.eShotResultType.HOLE_IN;
		}
		else if (ground_tag == "Fairway")
		{
			shot_result_type = Shared.eShotResultType.FAIRWAY;
		}
		else if (ground_tag == "Rough")
		{
			shot_result_type = Shared.eShotResultType.ROUGH;
		}
		else if (ground_tag == "OB")
		{
			shot_result_type = Shared.eShotResultType.OB;
		}
		else if (ground_tag == "Green")
		{
			shot_result_type = Shared.eShotResultType.GREEN;
		}
		else if (ground_tag == "Bunker")
		{
			shot_result_type = Shared.eShotResultType.BUNKER;
		}
        else if (ground_tag == "WaterHazard")
        {
            shot_result_type = Shared.eShotResultType.WATER_HAZARD;
        }
		else
		{
			shot_result_type = Shared.eShotResultType.GREEN;
		}

		return shot_result_type;
	}

	/// <summary>
	/// Resets stage progress for a replay: success goes back to 0, the next putting setup starts
	/// fresh at putting 1, and one more try is allowed. Target score and number are cleared even
	/// without an instance.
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
		GameManager.target_score = 0;
		GameManager.target_number = 0;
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
	/// Putting number of the current entry, or 0 when no hole or putting entry is loaded.
	/// </summary>
	public static byte GetPuttingNum()
	{
		if (instance != null)
		{
			if (instance.puttingInfo != null)
			{
				return instance.puttingInfo.putting_number;
			}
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
	/// <summary>
	/// Writes into the current putting entry, which SendPK_CS_SHOT_RESULT_SUB later copies into the
	/// packet; the call is ignored while no entry is loaded.
	/// </summary>
	public static void SetPuttingNum(byte puttingNum)
	{
		if (instance != null)
		{
			if (instance.puttingInfo != null)
			{
				instance.puttingInfo.putting_number = puttingNum;
			}
		}
	}

	/// <summary>
	/// Compares against the mission stored by GameSetting; any exception is reported as false.
	/// </summary>
	public static bool IsMissionCode(Shared.eStageMissionCode mission_code)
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
	/// True for the three putting missions; step-by and common missions return false.
	/// </summary>
	public static bool IsPuttingMission()
	{
		try
		{
			if (instance != null)
			{
				if (instance.missionCode == Shared.eStageMissionCode.PUTTING_CONTINUE ||
					instance.missionCode == Shared.eStageMissionCode.PUTTING_LIMIT ||
					instance.missionCode == Shared.eStageMissionCode.PUTTING_UPPER)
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
	/// Returns the hole's mission entry for the code, but only in stage mode; outside it, when
	/// nothing matches, or when the lookup throws, the result is null.
	/// </summary>
	public static Shared.StageMission GetStageMission(Shared.eStageMissionCode mission_code)
	{
		try
		{
			if (CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame)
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

	#region PK_CS_SHOT_RESULT
	/// <summary>
	/// Builds the stage shot packet from the common one, adds the putting entry's numbers when one
	/// is loaded, plus the success count and target score, then sends it and waits for
	/// ShotResultResponseFunc. Target score and number are cleared right after copying, so a target
	/// reaches the server only once.
	/// </summary>
	public override void SendPK_CS_SHOT_RESULT_SUB(CS_ShotResult spacket)
	{
		stagePacket = new CS_StageModeShotResult(spacket);

		if (puttingInfo != null)
		{
			stagePacket.hole_sub_number = (byte)puttingInfo.hole_sub_number;
			stagePacket.putting_number = puttingInfo.putting_number;
		}
        
	
		stagePacket.success = success;
		stagePacket.target_number = GameManager.target_number;
		stagePacket.target_score = GameManager.target_score;

		GameManager.target_score = 0;
		GameManager.target_number = 0;

		string json = JsonMapper.ToPacketJson(stagePacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StageShotResult.aspx", json, ShotResultResponseFunc);
	
	}

	/// <summary>
	/// Increments the stored packet's sequence number for a resend; stagePacket must already exist
	/// from an earlier send.
	/// </summary>
	public void SendPK_CS_SHOT_RESULT_AGAIN()
	{
		stagePacket.packet_sequence += 1;

		PopupManager.ViewPopup1(Localization.Get("ERR_NOT_IMPLEMENT"), null, PopupColorType.Blue);
	}


	/// <summary>
	/// Handles the shot reply. A transport error leaves everything unchanged. Memcached and
	/// missing-game errors show their popup and stop; any other error is reported, but the reply is
	/// still processed. Stage state is updated before the general shot handling, then events and
	/// coin totals follow.
	/// </summary>
	public override IEnumerator ShotResultResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			SC_StageModeShotResult responseShotResultPacket = JsonMapper.ToPacketObject<SC_StageModeShotResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			if(responseShotResultPacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if (responseShotResultPacket.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
			{
				PacketManager.Instance.ShowNotExistsProgressGame();
				yield break;
			}

			if (responseShotResultPacket.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(responseShotResultPacket.error_info);
			}
			ProcessStageModeShotResult(responseShotResultPacket);
			GameManager.ProcessShotResult_Static(responseShotResultPacket);
			CommonDataCenter.game_environment.events = responseShotResultPacket.events;
			Flying_ItemManager.CalcObtainCoin();
			
			
		}
	}

	void ProcessStageModeShotResult(SC_StageModeShotResult packet)
	{
		// Example: success 2 and a reply of 3 give isNextStep true, so the next putting-limit
		// setup starts a new putting; 3 and 3 give false and a retry from where the ball lies.
		isNextStep = success < packet.success;
		success = packet.success;
		// A putting_number of 99 in the reply is turned back into 1.
		putting_num = (packet.putting_number == 99) ? (byte)1 : packet.putting_number;
		mission_complete = packet.mission_complete;
		isBuyOneMore = false;
		SetShotResult_MissionCode();
	}

	/// <summary>
	/// Rewrites a hole-in result as SUCCESS for the missions below, keeping shot_info's byte in
	/// step. For the two putting-count missions, any other result becomes FAILED; putting-limit and
	/// step-by leave other results as they are. Nothing changes without map data or for other
	/// missions.
	/// </summary>
	void SetShotResult_MissionCode()
	{
		if (map_info == null)
		{
			return;
		}
		switch (map_info.missionCode)
		{
			case Shared.eStageMissionCode.PUTTING_CONTINUE:
			case Shared.eStageMissionCode.PUTTING_UPPER:
				if (GameManager.shot_result == Shared.eShotResultType.HOLE_IN)
				{
					GameManager.shot_result = Shared.eShotResultType.SUCCESS;
					GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
				}
				else
				{
					GameManager.shot_result = Shared.eShotResultType.FAILED;
					GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
				}
				break;
			case Shared.eStageMissionCode.PUTTING_LIMIT:
				if (GameManager.shot_result == Shared.eShotResultType.HOLE_IN)
				{
					GameManager.shot_result = Shared.eShotResultType.SUCCESS;
					GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
				}
				break;

			case Shared.eStageMissionCode.STEP_BY:
				if (GameManager.shot_result == Shared.eShotResultType.HOLE_IN)
				{
					GameManager.shot_result = Shared.eShotResultType.SUCCESS;
					GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
				}
				break;
		}
	}

	#endregion

	/// <summary>
	/// SC_SHOT_RESULT
	/// </summary>
	/// <param name="packet"></param>
	public override void ShotResult(SC_ShotResult packet)
	{
		// Stores a copy of the hole score, clears the used buff and tells the game flow through
		// PacketResult[4] whether the hole goes on (1) or has ended (2); an ended hole also resets
		// the recorded last shot to the origin with result 0.
		CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();
		GameManager.instance.ShotInfo.shot_init.used_buff_idx = 0;

		// SC_SHOT_RESULT -> SC_SHOT_RESULT_SUB -> SC_SHOT_END
		if (packet.is_hole_ended == 0)
		{
			GameManager.instance.PacketResult[4] = 1;
		}
		else
		{
			CommonDataCenter.m_LastShotInfo.Set(0.0f, 0.0f, 0.0f, 0);
			GameManager.instance.PacketResult[4] = 2;
		}
	}


	public override void SendCS_GetFriendInfoList()
	{
		// Prepares a friend-info request. A request made within m_Frnd_Chargetime seconds of the
		// last recorded one, measured in real time since startup, gets no score mode; a stored
		// time of -1 or lower counts as never requested. isFriendInit is set either way.
		CS_GetFriendInfoList gamein_packet = new CS_GetFriendInfoList();
		gamein_packet.channeling_type = 1;
		bool isServerSend = true;

        // 친구 정보를 일정 시간안에 요청 한 경우에는 서버에 패킷을 보내지 않도록 수정. 
		if (CommonDataCenter.m_LastTimeWhenFriendInfo_STAGE > -1f
			&& Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_STAGE < Time_Handler.Instance.m_Frnd_Chargetime)
		{
			isServerSend = false;
		}
		else
		{
			gamein_packet.score_mode_cd.Add(Shared.eScoreCode.StageMode_Hole);
		}

		GameManager.instance.isFriendInit = true;
	}

	/// <summary>
	/// Moves to the next map of the stage step unless this was the last map or the hole was retired
	/// (packet_result_retire_hole == 1); both of those cases go back to the game choice scene with
	/// lobby music. Example: in a step with 3 maps, maplist_idx 1 advances to 2 and reloads the
	/// in-game scene; at maplist_idx 2 the player leaves.
	/// </summary>
	public override void ExitGame(string nextScene, int packet_result_retire_hole)
	{
        Shared.StageStepInfo stepinfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);

        if (CommonDataCenter.m_GlobalStageModeData.maplist_idx < stepinfo.map.Count-1)
        {
            if (packet_result_retire_hole != 1)
            {
                CommonDataCenter.m_GlobalStageModeData.maplist_idx++;
                // The hole score is reset for game_idx before the scene reload.
                CommonDataCenter.m_progressHoleScore.Reset(CommonDataCenter.m_GlobalStageModeData.game_idx);
                SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                SoundManager.StartBGMStageMain();
            }
            else
            {
                SceneChanger.instance.LoadLevel("Scene_GameChoice");
                SoundManager.StartBGMLobby();
            }
        }
        else
        {
            SceneChanger.instance.LoadLevel("Scene_GameChoice");
            SoundManager.StartBGMLobby();
       }
	}
}
