/*
 * Runs the tour game mode on top of ModeProcessor. ProcessHoleMetaInfo must run first: it stores
 * this object in the static instance, fills the mission-code dispatch table and loads the current
 * map info. GameSetting then calls the table entry for the map's mission code, which places the
 * shot start position and chooses the PlayStart packet result. Shot results go to the server
 * through SendPK_CS_SHOT_RESULT_SUB and come back through ShotResultResponseFunc. ShotResult marks
 * the hole as continuing or ended, and ExitGame moves to the next map of the tour or back to the
 * lobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;
using GARVEDEX;

public class TourModeProcessor: ModeProcessor
{
	Global_TourMode_Info	m_tour_info;
	GlobalMapInfo			m_map_info;
	/// <summary>
	/// Putting success count, loaded from the saved tour data in ProcessHoleMetaInfo and read or
	/// overwritten through GetSuccess and SetSuccess.
	/// </summary>
	byte					success = 0;
	StageModeCoursePutting	puttingInfo = null;
	StageModeCourseStepBy	StepByInfo = null;
	/// <summary>
	/// Key of the putting entry used as the start position; set back to 1 by ProcessHoleMetaInfo
	/// and ReplayGame.
	/// </summary>
	byte putting_num = 1;
	/// <summary>
	/// When true, the limited-putting setup starts from the entry's own position instead of the
	/// last shot position.
	/// </summary>
	bool isNextStep = true;
	/// <summary>
	/// Shots counted in the limited-putting mission, reset to 1 whenever a new entry starts.
	/// </summary>
	byte putting_limit_shot = 1;
	/// <summary>
	/// Next step-by entry key, counted from 1 and advanced on every step-by setup.
	/// </summary>
	int stepBy_num = 1;

	public static TourModeProcessor	instance	= null;				// インスタンスへの参照

	delegate void GameSettingProcessFunc();
	/// <summary>
	/// One setup function per mission code, indexed by the code cast to int, so codes 0 to 99 fit.
	/// The array is static, but its delegates are bound to whichever instance last ran
	/// Init_GameSettingProcess.
	/// </summary>
	static GameSettingProcessFunc[] m_GameSettingProcessFunc = new GameSettingProcessFunc[100];

	/// <summary>
	/// Every slot defaults to the common setup. Only the putting and step-by codes get their own
	/// function, and PUTTING_UPPER and PUTTING_CONTINUE share one.
	/// </summary>
	void Init_GameSettingProcess()
	{
		for ( int i = 0; i < m_GameSettingProcessFunc.Length; i++ )
		{
			m_GameSettingProcessFunc[i] = GameSettingProcess_Common;
		}
		m_GameSettingProcessFunc[(int)eStageMissionCode.PUTTING_UPPER]
			= m_GameSettingProcessFunc[(int)eStageMissionCode.PUTTING_CONTINUE]
			= GameSettingProcess_PuttingUpper;
		m_GameSettingProcessFunc[(int)eStageMissionCode.PUTTING_LIMIT]
			= GameSettingProcess_PuttingLimit;
		m_GameSettingProcessFunc[(int)eStageMissionCode.STEP_BY]
			= GameSettingProcess_StepBy;
	}
	public bool isCanOneMore = false;
	public bool isBuyOneMore = false;
	public bool isChangeTeeShot = false;
	public bool mission_complete = false;
	public byte getting_star = 0;
	private eStageMissionCode missionCode;
	private CS_TourShotResult tourPacket;

	public override void ProcessHoleMetaInfo()
	{
		modeName = "TourMode";
		// ロード時間を圧迫する要因を破棄
		if ( CommonDataCenter.m_PVPUserInfoUI_ItemList != null )
		{
			CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
		}

		this.putting_num = 1;
		this.stepBy_num = 1;
		// Set before the table is filled and before any early return, so the static accessors see
		// this instance even when map loading fails.
		instance = this;
		Init_GameSettingProcess();
		//通常データを流し込む

		m_tour_info	= Global_TourModeTable.GetInfo( CommonDataCenter.m_TourModeData.game_idx );
		if ( m_tour_info != null )
		{
			CommonDataCenter.m_TourModeData.map_info = Global_TourMapTable.GetMapList( m_tour_info.map_pattern );
			m_map_info = CommonDataCenter.m_TourModeData.CurrentMapInfo();
			// Without a current map, the packet result is set to a server error and the rest of
			// the setup, including the ability copy, is skipped.
			if ( m_map_info == null )
			{
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.Result] = (int)PEnum.ePacketResult_Result.GameServerError;
				return;
			}
		}

		// Integer math: a themeCode of 123456 divided by 10000 gives 12, and 12 % 11 gives sound
		// 1.
		GameManager.instance.m_ThemeSound = (m_map_info.themeCode / 10000) % 11;

		GameManager.gameIndex					= CommonDataCenter.m_TourModeData.game_idx;
		puttingInfo = null;
		isNextStep = true;
		StepByInfo = null;
		success = CommonDataCenter.m_TourModeData.putting_succeed;

		//基礎能力値
		if( GameManager.instance != null ) {
			GameManager.instance.CurrentAbilities = new int[4];
			int[] userStats = CommonDataCenter.GetUserStats();
			for( int i = 0 ; i < 4 ; i++ ) {
				// Stats that are missing or shorter than four entries leave those ability slots at
				// 0.
				if( userStats == null || userStats.Length <= i ) { continue; }
				GameManager.instance.CurrentAbilities[i]	= userStats[i];
			}
			GameManager.instance.characterInfo = CommonDataCenter.GetCharacterDetail();
			GameManager.instance.PacketResult[(int)PEnum.ePacketResult.Result] = (int)PEnum.ePacketResult_Result.Success;
		}
	}

	public override byte GameSetting()
	{
		//エフェクトワークを初期化
		Flying_ItemManager.SetObtainedCoinList( CommonDataCenter.m_obtained_object_list.ToArray() );

		// Cleared before dispatch, so a setup function that sets no position leaves the ball at
		// the origin.
		GameManager.shot_start_pos.Set(0f, 0f, 0f);
		
		if ( m_map_info != null )
		{
			m_GameSettingProcessFunc[(int)m_map_info.missionCode]();
			// The mission code is stored only when a map is loaded; IsMissionCode and
			// IsPuttingMission read this field.
			missionCode = m_map_info.missionCode;
		}
		else
		{
			m_GameSettingProcessFunc[0]();
		}

		BallManager.instance.Change_Ball(0);

		Ball.SetBallPos( GameManager.shot_start_pos );
		//ホールのスタートポジションを算出
		if ( m_map_info.startX != 0.0f || m_map_info.startY != 0.0f )
		{
			GameManager.hole_start_pos = Ground.IntersectPoint( m_map_info.startX, m_map_info.startY );
		}
		else
		{
			//ティーエリアのポジションを設定
			GameManager.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
		}

		return GameManager.shot_number;
	}

	void GameSettingProcess_Common()
	{
		int mapId = CommonDataCenter.m_TourModeData.map_id;
		// A shot number of 0 is raised to 1, so an unset count is handled as the first shot.
		byte shot_number = System.Math.Max( (byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number );
		
		// Only the first shot is placed from map data; later shots resume from the last recorded
		// shot position.
		if ( shot_number == 1 )
		{
			//使われているデータをスタートポジションにする
			if ( m_map_info.startX != 0.0f || m_map_info.startY != 0.0f )
			{
				// Marks that the hole starts away from the tee. Read back through GetChangeTeeShot
				// and cleared by ReplayGame.
				isChangeTeeShot = true;
				
				Vector3 start_pos = Ground.IntersectPoint( m_map_info.startX, m_map_info.startY );
				GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);
				m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
				m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;
				
				CommonDataCenter.m_LastShotInfo.Set( GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z );
			}
			else
			{
				//ティーエリアを使用する
				GameManager.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
				CommonDataCenter.m_LastShotInfo.Set( GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z );
			}
			// VS mode takes priority over the map's intro-skip flag.
			if( GameManager.instance.isVsMode ) {
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.VSMode_Common;
			} else if ( m_map_info.introSkip == 1 )
			{
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.Skip_ContinueOnTee;
			}
			else
			{
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueOnTee;
			}
		}
		else
		{
			//スタートポジションをショット結果にする
			GameManager.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueRandom;
		}
	}

	void GameSettingProcess_PuttingUpper()
	{
		int mapId = CommonDataCenter.m_TourModeData.map_id;
		byte shot_number = System.Math.Max( (byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number );
		
		//現在のショット数からデータを処理する
		if ( m_map_info.puttingInfo != null && shot_number <= m_map_info.puttingInfo.Count )
		{
			puttingInfo = m_map_info.puttingInfo[shot_number];
		}
		
		// puttingInfo is a field, so an entry found in an earlier call still passes this check.
		// When it is null, nothing here runs and the start stays at the origin set in GameSetting.
		if (puttingInfo != null)
		{
			Vector3 start_pos;
			string ground_tag = string.Empty;

			//使われているデータをスタートポジションにする
			if(m_map_info.puttingInfo.ContainsKey(putting_num))
			{
				puttingInfo = m_map_info.puttingInfo[putting_num];
			}

			start_pos		= Ground.IntersectPoint( puttingInfo.startPosX, puttingInfo.startPosZ, out ground_tag );

			GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);
			m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
			m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;
			// The ground under the start point is stored as the last shot result, mapped through
			// GetShotResultType.
			CommonDataCenter.m_LastShotInfo.Set(
				GameManager.shot_start_pos.x,
				GameManager.shot_start_pos.y,
				GameManager.shot_start_pos.z,
				(byte)GetShotResultType(ground_tag)
			);

			// The replay flag is cleared here, so only the first setup after a replay takes this
			// branch because of it.
			if( shot_number == 1 && !GameManager.replayFlag ) {
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueOnTee;
			} else {
				GameManager.replayFlag = false;
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueRandom;
			}
		}
	}

	void GameSettingProcess_PuttingLimit()
	{
		int mapId = CommonDataCenter.m_TourModeData.map_id;
		byte shot_number = System.Math.Max( (byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number );
		
		//現在のショット数からデータを処理する
		if ( m_map_info.puttingInfo != null && shot_number <= m_map_info.puttingInfo.Count )
		{
			puttingInfo = m_map_info.puttingInfo[shot_number];
		}
		
		if (puttingInfo != null)
		{
			Vector3 start_pos;
			string ground_tag = string.Empty;

			// The putting_num entry is read directly, replacing the one found by shot number.
			puttingInfo = m_map_info.puttingInfo[putting_num];
			if (isNextStep)
			{
				putting_limit_shot = 1;
				start_pos = Ground.IntersectPoint( puttingInfo.startPosX, puttingInfo.startPosZ, out ground_tag );
				// Flying_ItemManager is told to activate its next target only when a new entry
				// starts.
				Flying_ItemManager.Active_NextTarget();
			}
			else
			{
				if (CommonDataCenter.m_LastShotInfo.last_shot_result == (int)eShotResultType.BUNKER || CommonDataCenter.m_LastShotInfo.last_shot_result == (int)eShotResultType.WATER_HAZARD)
				{
					// A bunker or water-hazard result costs two shots and anything else costs one:
					// from 1, a bunker lie makes it 3.
					putting_limit_shot += 2;
				}
				else
				{
					putting_limit_shot++;
				}
				// ground_tag stays empty on this path, so GetShotResultType records the last shot
				// result as GREEN.
				start_pos = new Vector3(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			}

			//使われているデータをスタートポジションにする
			GameManager.shot_start_pos.Set( start_pos.x, start_pos.y, start_pos.z );
			m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
			m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;
			
			CommonDataCenter.m_LastShotInfo.Set( GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z,
				(byte)GetShotResultType(ground_tag) );

			if( shot_number == 1 && !GameManager.replayFlag ) {
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueOnTee;
			} else {
				GameManager.replayFlag = false;
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueRandom;
			}
		}
	}

	void GameSettingProcess_StepBy()
	{
		int mapId = CommonDataCenter.m_TourModeData.map_id;
		
		//現在のショット数からデータを処理する
		if ( m_map_info.stepByInfo != null )
		{
			Vector3 start_pos;
			string ground_tag = string.Empty;

			// Once stepBy_num passes the entry count, the previous StepByInfo is reused.
			if (stepBy_num <= m_map_info.stepByInfo.Count)
			{
				StepByInfo = m_map_info.stepByInfo[stepBy_num];
			}
			// Advanced on every call, so each GameSetting moves on to the next step; ReplayGame
			// and ProcessHoleMetaInfo reset it to 1.
			stepBy_num++;

			//使われているデータをスタートポジションにする
			start_pos		= Ground.IntersectPoint( StepByInfo.startPosX, StepByInfo.startPosZ, out ground_tag );

			GameManager.shot_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);
			m_GameManager.ShotInfo.shot_init.start_x = start_pos.x;
			m_GameManager.ShotInfo.shot_init.start_z = start_pos.z;

			CommonDataCenter.m_LastShotInfo.Set(
				GameManager.shot_start_pos.x,
				GameManager.shot_start_pos.y,
				GameManager.shot_start_pos.z,
				(byte)GetShotResultType(ground_tag)
			);

			// This check uses GameManager.shot_number, not the raised-to-1 local that the putting
			// setups use.
			if( GameManager.shot_number == 1 && !GameManager.replayFlag ) {
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueOnTee;
			} else {
				GameManager.replayFlag = false;
				GameManager.instance.PacketResult[(int)PEnum.ePacketResult.PlayStart]	= (int)PEnum.ePacketResult_PlayStart.ContinueRandom;
			}
		}
	}

	/// <summary>
	/// Maps a ground tag to a shot result. Unrecognized or empty tags fall through to GREEN.
	/// </summary>
	eShotResultType GetShotResultType( string ground_tag )
	{
		eShotResultType result;

		if ( ground_tag == "HoleCup" )
		{
			result = eShotResultType.HOLE_IN;
		}
		else if ( ground_tag == "Fairway" )
		{
			result = eShotResultType.FAIRWAY;
		}
		else if ( ground_tag == "Rough" )
		{
			result = eShotResultType.ROUGH;
		}
		else if ( ground_tag == "OB" )
		{
			result = eShotResultType.OB;
		}
		else if ( ground_tag == "Green" )
		{
			result = eShotResultType.GREEN;
		}
		else if ( ground_tag == "Bunker" )
		{
			result = eShotResultType.BUNKER;
		}
		else if ( ground_tag == "WaterHazard" )
		{
			result = eShotResultType.WATER_HAZARD;
		}
		else
		{
			result = eShotResultType.GREEN;
		}

		return result;
	}
	/// <summary>
	/// Resets the per-run counters so the next setup starts from the first putting and step-by
	/// entries. Target score and number are cleared even when there is no instance.
	/// </summary>
	public static void ReplayGame()
	{
		if ( instance != null )
		{
			instance.isChangeTeeShot = false;
			instance.success = 0;
			instance.isNextStep = true;
			instance.putting_num = 1;
			instance.stepBy_num = 1;
			instance.isCanOneMore = true;
		}
		GameManager.target_score	= 0;
		GameManager.target_number	= 0;
	}

	public static byte GetSuccess()
	{
		if ( instance != null )
		{
			return instance.success;
		}
		return 0;
	}
	/// <summary>
	/// Reads putting_number from the current putting entry. Returns 0 when there is no instance or
	/// no entry is loaded.
	/// </summary>
	public static byte GetPuttingNum()
	{
		if ( instance != null && instance.puttingInfo != null )
		{
			return instance.puttingInfo.putting_number;
		}
		return 0;
	}
	public static bool GetChangeTeeShot()
	{
		if ( instance != null )
		{
			return instance.isChangeTeeShot;
		}
		return false;
	}
	
	public static void SetSuccess( byte success )
	{
		if ( instance != null )
		{
			instance.success = success;
		}
	}
	/// <summary>
	/// Writes into the current putting entry, not into putting_num, and does nothing before an
	/// entry is loaded.
	/// </summary>
	public static void SetPuttingNum( byte puttingNum )
	{
		if ( instance != null && instance.puttingInfo != null )
		{
			instance.puttingInfo.putting_number = puttingNum;
		}
	}
	/// <summary>
	/// Any exception is reported as false rather than passed on.
	/// </summary>
	public static bool IsMissionCode( eStageMissionCode mission_code )
	{
		try 
		{
			if ( instance != null && instance.missionCode == mission_code )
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
	/// STEP_BY does not count as a putting mission.
	/// </summary>
	public static bool IsPuttingMission()
	{
		try 
		{
			if ( instance != null )
			{
				if ( instance.missionCode == eStageMissionCode.PUTTING_CONTINUE
				|| instance.missionCode == eStageMissionCode.PUTTING_LIMIT
				|| instance.missionCode == eStageMissionCode.PUTTING_UPPER )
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

	public override void SendPK_CS_SHOT_RESULT_SUB( CS_ShotResult spacket )
	{
		// Kept in tourPacket so SendPK_CS_SHOT_RESULT_AGAIN can bump its sequence; that method
		// needs this one to have run first.
		tourPacket	= new CS_TourShotResult( spacket );
		GameManager.target_score	= 0;
		GameManager.target_number	= 0;
		// Serialized with PacketManager's settings and posted to the tour endpoint. The reply is
		// handed to ShotResultResponseFunc.
		string requestMsg = LitJson.JsonMapper.ToPacketJson(this.tourPacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "TOUR/TourShotResult.aspx", requestMsg, ShotResultResponseFunc, false, true );
	}
	public void SendPK_CS_SHOT_RESULT_AGAIN()
	{
		tourPacket.packet_sequence++;
		PopupManager.ViewPopup1( Localization.Get("ERR_NOT_IMPLEMENT"), null, PopupColorType.Blue, false );
	}

	// ショットの結果処理
	public override System.Collections.IEnumerator ShotResultResponseFunc( WWW www )
	{
		yield return www;
		// On a network error, none of the steps below run.
		if(www.error == null)
		{
			SC_TourShotResult shotPacket = LitJson.JsonMapper.ToPacketObject<SC_TourShotResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if(shotPacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			// Memcached and missing-progress errors show a popup and stop. Other failures are only
			// reported, and processing continues.
			if( shotPacket.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME ) {
				PacketManager.Instance.ShowNotExistsProgressGame();
				yield break;
			}

			if( shotPacket.error_info.error_code != eErrorCode.ERR_SUCCEED ) {
				PacketManager.Instance.SendErrorReport( shotPacket.error_info );
			}

			for(int i=0; i<shotPacket.enchantStone.Count; ++i) {
				ItemInstance stoneInstance = shotPacket.enchantStone[ i ];
				CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance( stoneInstance, true );
			}

			GameManager.ProcessShotResult_Static( shotPacket );
			CommonDataCenter.game_environment.events = shotPacket.events;
			Flying_ItemManager.CalcObtainCoin();
		}
	}
	/// <summary>
	/// Turns a hole-in into SUCCESS for every listed mission code. PUTTING_CONTINUE and
	/// PUTTING_UPPER also turn any other result into FAILED, while PUTTING_LIMIT and STEP_BY leave
	/// misses unchanged. Both shot_result and shot_info.shot_result are written so the two stay
	/// equal.
	/// </summary>
	void SetShotResult_MissionCode()
	{
		if ( m_map_info == null )
		{
			return;
		}
		switch ( m_map_info.missionCode )
		{
		case eStageMissionCode.PUTTING_CONTINUE:
		{
			if ( GameManager.shot_result == eShotResultType.HOLE_IN )
			{
				GameManager.shot_result = eShotResultType.SUCCESS;
				GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
			}
			else
			{
				GameManager.shot_result = eShotResultType.FAILED;
				GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
			}
			break;
		}
		case eStageMissionCode.PUTTING_UPPER:
		{
			if ( GameManager.shot_result == eShotResultType.HOLE_IN )
			{
				GameManager.shot_result = eShotResultType.SUCCESS;
				GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
			}
			else
			{
				GameManager.shot_result = eShotResultType.FAILED;
				GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
			}
			break;
		}
		case eStageMissionCode.PUTTING_LIMIT:
		{
			if ( GameManager.shot_result == eShotResultType.HOLE_IN )
			{
				GameManager.shot_result = eShotResultType.SUCCESS;
				GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
			}
			break;
		}
		case eStageMissionCode.STEP_BY:
		{
			if ( GameManager.shot_result == eShotResultType.HOLE_IN )
			{
				GameManager.shot_result = eShotResultType.SUCCESS;
				GameManager.shot_info.shot_result = (byte)GameManager.shot_result;
			}
			break;
		}
		}
	}
	
	public override void ShotResult(SC_ShotResult packet)
	{
		CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();
		
		GameManager.instance.ShotInfo.shot_init.used_buff_idx = 0x00;
		//ゲームを終了するかどうか	
		if ( packet.is_hole_ended == 0 )
		{
			GameManager.instance.PacketResult[(int)PEnum.ePacketResult.ShotResult] = (int)PEnum.ePacketResult_ShotResult.Continue;
		}
		else //ホール終了
		{
			// Clearing the last shot info at hole end keeps its position out of the next hole's
			// setup.
			CommonDataCenter.m_LastShotInfo.Set( 0, 0, 0, 0 );
			GameManager.instance.PacketResult[(int)PEnum.ePacketResult.ShotResult] = (int)PEnum.ePacketResult_ShotResult.HoleEnd;
		}
	}
	public override void SendCS_GetFriendInfoList()
	{
		CS_GetFriendInfoList spacket = new CS_GetFriendInfoList();
		spacket.channeling_type	= (int)PEnum.ChannelingType_MAGINE.SWEETS;
		bool isSendGetState = true;
		// A recorded time above -1 that is newer than the charge time skips adding the stage score
		// mode; -1 or less means there was no earlier fetch.
		if ( CommonDataCenter.m_LastTimeWhenFriendInfo_STAGE > -1.0f && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_STAGE < Time_Handler.Instance.m_Frnd_Chargetime )
		{
			//通信を発行しない
			isSendGetState = false;
		}
		else
		{
			spacket.score_mode_cd.Add( eScoreCode.StageMode_Hole );
		}
		// isFriendInit is set whether or not the request is throttled.
		GameManager.instance.isFriendInit = true;
	}

	public override void ExitGame( string nextScene, int packet_result_retire_hole )
	{
		Global_TourMode_Info tour_info = Global_TourModeTable.GetInfo( CommonDataCenter.m_TourModeData.game_idx );
		List<int> map_list = Global_TourMapTable.GetMapList( tour_info.map_pattern );

		// maplist_idx counts from 0. With 3 maps, index 1 advances to 2 and reloads the in-game
		// scene, while index 2 returns to the lobby.
		if ( CommonDataCenter.m_TourModeData.maplist_idx < map_list.Count-1 )
		{
			// Retiring returns to the lobby without advancing the tour.
			if( packet_result_retire_hole != (int)PEnum.ePacketResult_RetireHole.Retire ) {
				CommonDataCenter.m_TourModeData.maplist_idx++;
				CommonDataCenter.m_progressHoleScore.Reset( CommonDataCenter.m_TourModeData.game_idx );
				SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
				SoundManager.StartBGMStageMain(0f);

			} else {
				SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
				SoundManager.StartBGMLobby(0f);
			}
		}
		else
		{
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
			SoundManager.StartBGMLobby(0f);
		}
	}

}
