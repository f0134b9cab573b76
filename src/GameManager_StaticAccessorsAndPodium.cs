/*
 * Static accessors that forward to the single GameManager instance, its userData and ShotInfo, and
 * CommonDataCenter, plus the derived shot numbers: lie checks, maximum shot distance and
 * power-gauge fill time. The distance and gauge getters re-read the selected club, abilities and
 * enchant bonuses on every call, so they reflect the current UI selection and shot state. The PVP
 * podium state ranks every player from the shared PVP user list, then places the top three on the
 * podium. ApplyShotInfo, StaticExitGame and ForceState change the state machine. Most members
 * dereference instance directly, so they need a live GameManager.
 */
using Shared;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
	/// <summary>
	/// Per-body correction values, looked up through CorrectionValueDict by body index. fHeight is
	/// added to a Y position, and the distance fields multiply the stance offset, so their defaults
	/// of 0 and 1 leave a character unchanged.
	/// </summary>
	public class CorrectionValue
	{
		public float fHeight;

		public float fDistance = 1f;

		public float fDistance_Putting = 1f;

		public float fClubScale_WD = 1f;

		public float fClubScale_P = 1f;

		public float fClubScale_I = 1f;

		public float fClubScale_WE = 1f;

		public CorrectionValue()
		{
		}

		/// <summary>
		/// The argument order (distance, putting distance, height, WD, WE, I, P) differs from the
		/// field order, so positional calls must follow this signature rather than the
		/// declarations.
		/// </summary>
		public CorrectionValue(float fDist, float fDist_P, float fH, float fClub_WD, float fClub_WE, float fClub_I, float fClub_P)
		{
			fHeight = fH;
			fDistance = fDist;
			fDistance_Putting = fDist_P;
			fClubScale_WD = fClub_WD;
			fClubScale_P = fClub_P;
			fClubScale_I = fClub_I;
			fClubScale_WE = fClub_WE;
		}
	}

	public delegate void InGameMsgFunc();

	public static Ball ball
	{
		get
		{
			return instance.userData.ball;
		}
		set
		{
			instance.userData.ball = value;
		}
	}

	public static GameObject ball_trail_obj => instance.BallTrailObj;

	public static GameObject ball_trail_obj_pvp => instance.BallTrailObjPvp;

	public static MainChar mainChar
	{
		get
		{
			return instance.userData.mainChar;
		}
		set
		{
			instance.userData.mainChar = value;
		}
	}

	public static Character character
	{
		get
		{
			return instance.userData.character;
		}
		set
		{
			instance.userData.character = value;
		}
	}

	public static CharacterSequencer characterSequencer
	{
		get
		{
			return instance.userData.characterSequencer;
		}
		set
		{
			instance.userData.characterSequencer = value;
		}
	}

	public static ShotPredictor shotPredictor => instance.ShotPredictor;

	/// <summary>
	/// Returns the first match or null. With order false, idx is compared to slotNum. With order
	/// true, it is compared to currentOrder, and idx 0 returns null at once because order 0 never
	/// matches.
	/// </summary>
	public static InGameUserMeta GetUserData(int idx, bool order = false)
	{
		for (int i = 0; i < instance.pvpUserData.Count; i++)
		{
			if (!order)
			{
				if (instance.pvpUserData[i].slotNum == idx)
				{
					return instance.pvpUserData[i];
				}
			}
			else
			{
				if (idx == 0)
				{
					return null;
				}
				if (instance.pvpUserData[i].currentOrder == idx)
				{
					return instance.pvpUserData[i];
				}
			}
		}
		return null;
	}

	public static HoleGuideCone hole_guide_cone => instance.holeGuideCone;

	public static List<Vector3> GetGuidePointList()
	{
		return instance.holeGuideCone.GetPointList();
	}

	public static Vector3 GetGuideConePos()
	{
		return instance.holeGuideCone.transform.position;
	}

	public static Vector3 GetGuideConeCamDir()
	{
		return instance.holeGuideCone.GetCameraDirection();
	}

	public static Vector3 bone_putter_position
	{
		get
		{
			return instance.bone_putterPosition;
		}
		set
		{
			instance.bone_putterPosition = value;
		}
	}

	public static Vector3 bone_putter_eulerAngle
	{
		get
		{
			return instance.bone_putterEulerAngle;
		}
		set
		{
			instance.bone_putterEulerAngle = value;
		}
	}

	public static Vector3 bone_putter_scale
	{
		get
		{
			return instance.bone_putterScale;
		}
		set
		{
			instance.bone_putterScale = value;
		}
	}

	public static InGameUIGlobal GetInGameUI()
	{
		return instance.InGameUI;
	}

	public static InGameState GetCurrentState()
	{
		return instance.GetState();
	}

	public static bool IsInMapView()
	{
		return instance.m_is_in_mapview;
	}

	public static bool IsInTopViewPutt()
	{
		return instance.CameraManager.GetState() == eCameraState.TopViewPutt;
	}

	public static bool IsRotating()
	{
		return instance.m_is_rotating;
	}

	public static IGolfCourse course_info => instance.CourseInfo;

	public static short hole_number => instance.HoleNumber;

	public static short hole_index => instance.HoleIndex;

	public static int myAbility(eAbility type)
	{
		return instance.CurrentAbilities[(int)type];
	}

	public static GameScore_SingleGame score_list_before_this_hole => instance.ScoreListBeforeThisHole;

	public static byte shot_number
	{
		get
		{
			byte shot_number = CommonDataCenter.m_progressHoleScore.shot_number;
			return shot_number;
		}
	}

	public static byte shot_count => CommonDataCenter.m_progressHoleScore.shot_count;

	public static byte mapinfo_par
	{
		get
		{
			byte par = CommonDataCenter.Provider.CurrentMapInfo().par;
			return par;
		}
	}

	/// <summary>
	/// hitTag starts empty, so with no ball instance the result is false rather than a ground test.
	/// </summary>
	public static bool is_in_green
	{
		get
		{
			string hitTag = string.Empty;
			if (Ball.instance != null)
			{
				Ground.IntersectPoint(Ball.GetBallPos().x, Ball.GetBallPos().z, out hitTag);
			}
			return hitTag == "Green";
		}
	}

	/// <summary>
	/// Unlike is_in_green, this probes the shot start position, so it needs no ball and reports the
	/// lie the current shot is taken from.
	/// </summary>
	public static bool is_start_green
	{
		get
		{
			Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out string hitTag);
			return hitTag == "Green";
		}
	}

	public static bool is_in_bunker
	{
		get
		{
			string hitTag = string.Empty;
			if (Ball.instance != null)
			{
				Ground.IntersectPoint(Ball.GetBallPos().x, Ball.GetBallPos().z, out hitTag);
			}
			return "Bunker" == hitTag;
		}
	}

	public static bool is_start_bunker
	{
		get
		{
			Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out string hitTag);
			return "Bunker" == hitTag;
		}
	}

	public static Vector3 recommended_dest
	{
		get
		{
			return instance.RecommendedDestination;
		}
		set
		{
			instance.RecommendedDestination = value;
		}
	}

	/// <summary>
	/// The getter returns the derived FinalWindDir, but the setter writes the raw wind_dir byte, so
	/// a set followed by a get returns whatever FinalWindDir yields, not necessarily the value
	/// written. wind_speed behaves the same way.
	/// </summary>
	public static eWindDir wind_dir
	{
		get
		{
			return (eWindDir)instance.ShotInfo.shot_init.FinalWindDir;
		}
		set
		{
			instance.ShotInfo.shot_init.wind_dir = (byte)value;
		}
	}

	public static byte wind_speed
	{
		get
		{
			return instance.ShotInfo.shot_init.FinalWindSpeed;
		}
		set
		{
			instance.ShotInfo.shot_init.wind_speed = value;
		}
	}

	public static byte distance_powerup => instance.ShotInfo.shot_init.FinalDistancePowerUp;

	public static eShotLandType shot_land_type => instance.ShotLandType;

	public static int random_skill_index => instance.ShotInfo.picked_random_skill;

	/// <summary>
	/// True when index appears in the shot's available consumable list; a null list counts as no
	/// items.
	/// </summary>
	public static bool item_state(int index)
	{
		if (instance.ShotInfo.available_consumable == null)
		{
			return false;
		}
		for (int i = 0; i < instance.ShotInfo.available_consumable.Count; i++)
		{
			if (index == instance.ShotInfo.available_consumable[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up the table club for the selected item's detail code, then overwrites its distance,
	/// gauge speeds and zone with the item's own stats. Null when nothing is selected or the table
	/// has no such club. Each read repeats the lookup.
	/// </summary>
	public static Club selected_club
	{
		get
		{
			Global_BaseClubItemInfo selectedToolInfo = instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			if (selectedToolInfo == null)
			{
				return null;
			}
			Club club = ClubListTable.GetClubByTableIndex(selectedToolInfo.club_detail_kind_cd);
			if (club == null)
			{
				return null;
			}
			club.item_index = selectedToolInfo.item_index;
			club.shot_max_distance = selectedToolInfo.driving_distance;
			club.base_gauge_speed = selectedToolInfo.power_gauge_speed;
			club.base_gauge_speed_pro = selectedToolInfo.landing_modify_factor;
			club.zone_area_init = selectedToolInfo.nice_shot_zone_area_init;
			return club;
		}
	}

	public static int selected_club_kind_detail
	{
		get
		{
			Global_BaseClubItemInfo selectedToolInfo = instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			if (selectedToolInfo == null)
			{
				return -1;
			}
			return selectedToolInfo.club_detail_kind_cd;
		}
	}

	public static int select_club_group
	{
		get
		{
			Global_BaseClubItemInfo selectedToolInfo = instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			if (selectedToolInfo == null)
			{
				return -1;
			}
			return selectedToolInfo.club_kind_cd;
		}
	}

	/// <summary>
	/// Base maximum distance before lie penalties and temporary buffs. On the green or with club
	/// group 4, it is the club distance plus the flat meter bonus. Otherwise, power and mental
	/// adjust the club distance, then come flat, tee-shot and percentage bonuses.
	/// </summary>
	public static float shot_max_distance_base
	{
		get
		{
			float distance = 0f;
			if (is_in_green || select_club_group == 4)
			{
				if (selected_club != null)
				{
					distance = selected_club.shot_max_distance;
				}
				distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER);
			}
			else
			{
				int power = 0;
				// A non-zero TestPower or TestMental overrides the character's ability, and the
				// null check lets the override test run before abilities are read.
				if (instance != null && instance.TestPower != 0)
				{
					power = instance.TestPower;
				}
				else
				{
					power = myAbility(eAbility.POWER);
				}
				int mental = 0;
				if (instance != null && instance.TestMental != 0)
				{
					mental = instance.TestMental;
				}
				else
				{
					mental = myAbility(eAbility.MENTAL);
				}
				InGameStatVars vars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_INC_DISTANCE_METER);
				float incValue = 0f;
				float decValue = 0f;
				if (vars != null)
				{
					incValue = vars.inc_value;
					decValue = vars.dec_value;
				}
				if (selected_club != null)
				{
					// Power gain saturates as power*inc*600/(600+power), and mental costs a linear
					// mental*dec/4. Example: club 200, power 200, inc 0.1, mental 40, dec 0.5
					// gives 200 + 200*0.1*600/800 - 40*0.5/4 = 200 + 15 - 5 = 210.
					distance = selected_club.shot_max_distance + power * incValue * 600f / (600 + power) - mental * decValue / 4f;
				}
				distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER);
				// The tee-shot bonus applies on the first shot of the hole or whenever the lie is
				// classed as TEESHOT.
				if (shot_number == 1 || instance.ShotLandType == eShotLandType.TEESHOT)
				{
					distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_TEESHOT_DISTANCE);
				}
				// The percentage bonus scales everything added so far. Example: 210 with a 5
				// percent bonus becomes 210 * 1.05 = 220.5.
				distance *= 1f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_PERCENTAGE) * 0.01f;
			}
			return distance;
		}
	}

	/// <summary>
	/// Same chain as shot_max_distance without the lie penalty from CalcDistPanelty. The green or
	/// club-group-4 case returns the base unchanged.
	/// </summary>
	public static float shot_max_distance_full
	{
		get
		{
			float distance = shot_max_distance_base;
			if (is_in_green || select_club_group == 4)
			{
				return distance;
			}
			// The percentage factors are applied before the flat buff, ball and skill meters, so
			// those flat amounts are never scaled. Reordering these lines changes the result.
			distance *= 1f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_DISTANCE_THEME_PERCENTAGE) * 0.01f;
			distance *= 1f - CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_RIGHT_CURVE_SKILL) * 0.01f;
			distance *= 1f - CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_LEFT_CURVE_SKILL) * 0.01f;
			distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF);
			distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BALL);
			if (shot_number == 1 || instance.ShotLandType == eShotLandType.TEESHOT)
			{
				distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL);
			}
			return distance + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_DISTANCE_SKILL);
		}
	}

	/// <summary>
	/// The full maximum distance for the current lie. The green branch repeats the base getter's
	/// green case. Off the green, the theme factor, the lie penalty from CalcDistPanelty (using
	/// mental and the used buff) and the curve-skill reductions multiply the base, and the flat
	/// meter bonuses are added last.
	/// </summary>
	public static float shot_max_distance
	{
		get
		{
			float distance = 0f;
			if (is_in_green || select_club_group == 4)
			{
				if (selected_club != null)
				{
					distance = selected_club.shot_max_distance;
				}
				return distance + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER);
			}
			int mental = 0;
			if (instance != null && instance.TestMental != 0)
			{
				mental = instance.TestMental;
			}
			else
			{
				mental = myAbility(eAbility.MENTAL);
			}
			distance = shot_max_distance_base;
			distance *= 1f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_DISTANCE_THEME_PERCENTAGE) * 0.01f;
			distance *= NSUtils.CalcDistPanelty(selected_club, shot_land_type, mental, used_buff_idx);
			distance *= 1f - CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_RIGHT_CURVE_SKILL) * 0.01f;
			distance *= 1f - CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_LEFT_CURVE_SKILL) * 0.01f;
			distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF);
			distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BALL);
			if (shot_number == 1 || instance.ShotLandType == eShotLandType.TEESHOT)
			{
				distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL);
			}
			return distance + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_DISTANCE_SKILL);
		}
	}

	/// <summary>
	/// Skill points earned by the last shot. This is always 0 on the green. Off the green, a
	/// perfect shot is checked first and takes the "sp_per_shot_type_3" option (default 20);
	/// otherwise nice timing takes "sp_per_shot_type_2" (default 10); otherwise 0.
	/// </summary>
	public static int get_skillpoint
	{
		get
		{
			int result = 0;
			if (!is_in_green)
			{
				if (is_perfect_shot)
				{
					result = CommonDataCenter.m_Main.game_settings.GetOptValue_Int("sp_per_shot_type_3", 20);
					return result;
				}
				if (!is_in_green && NSUtils.IsNiceShotTiming(timing_value))
				{
					result = CommonDataCenter.m_Main.game_settings.GetOptValue_Int("sp_per_shot_type_2", 10);
					return result;
				}
				return result;
			}
			return result;
		}
	}

	public static ShotProgress_Secure shot_info
	{
		get
		{
			return instance.ShotInfo;
		}
		set
		{
			instance.ShotInfo = value;
		}
	}

	public static float current_angle => instance.ShotInfo.shot_angle;

	/// <summary>
	/// current_angle is in radians: it is converted with 57.29578 (180/pi) in SetReadyToShotAngle.
	/// The direction is -forward turned about Y by that angle.
	/// </summary>
	public static Vector3 shot_direction => NSUtils.RotateVectorYAxis(-Vector3.forward, current_angle);

	public static float gauge_value => instance.ShotInfo.power_gauge_amount;

	public static float timing_value => instance.ShotInfo.timing_value;

	public static float hit_value => instance.ShotInfo.hit_value;

	public static float decided_shot_distance => instance.ShotInfo.decided_shot_distance;

	public static bool is_perfect_shot => instance.ShotInfo.is_perfect_shot == 1;

	/// <summary>
	/// Requires being off the green, so a putt is never a nice shot regardless of timing.
	/// </summary>
	public static bool is_nice_shot => !is_in_green && NSUtils.IsNiceShotTiming(timing_value);

	public static Vector3 shot_hit_point => instance.ShotPredictor.landingArea.transform.localPosition;

	public static float landing_value => instance.ShotInfo.landing_area_value;

	public static int[] packet_result
	{
		get
		{
			return instance.PacketResult;
		}
		set
		{
			instance.PacketResult = value;
		}
	}

	/// <summary>
	/// Seconds for the power gauge to fill. Used skill index 510 fixes it at 1.5 and a putter fixes
	/// it at 1.8. Otherwise, the club base speed plus bonus gets a saturating mental increase,
	/// mental*inc*600/(600+mental), and a linear power decrease. The lie, theme, ball and skill
	/// adjustments below apply in every branch.
	/// </summary>
	public static float gauge_full_time
	{
		get
		{
			float fullTime = 0f;
			if (used_skill_idx == 510)
			{
				fullTime = 1.5f;
			}
			else if (InGameUI_ClubChanger.instance.GetSelectedClub() != null && InGameUI_ClubChanger.instance.GetSelectedClub().model_type == eClubModelType.PUTTER)
			{
				fullTime = 1.8f;
			}
			else
			{
				InGameStatVars vars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED);
				fullTime = selected_club.base_gauge_speed + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED) + myAbility(eAbility.MENTAL) * vars.inc_value * 600f / (600f + myAbility(eAbility.MENTAL)) - myAbility(eAbility.POWER) * vars.dec_value;
			}
			float nerf = CommonDataCenter.GetBonusVars(eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);
			nerf += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL);
			if (shot_land_type == eShotLandType.ROUGH)
			{
				nerf += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_ROUGH_PENALTY);
				// The club's lie penalty shortens the time, softened by the accumulated nerf
				// percent. Example: penalty 0.2 with nerf 50 gives a factor of 1 - 0.2*(1 - 0.5) =
				// 0.9.
				fullTime *= 1f - selected_club.rough_panelty.power_gage * (1f - nerf * 0.01f);
			}
			else if (shot_land_type == eShotLandType.BUNKER)
			{
				nerf += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_BUNKER_PENALTY);
				fullTime *= 1f - selected_club.bunker_panelty.power_gage * (1f - nerf * 0.01f);
			}
			fullTime *= 1f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE) * 0.01f;
			// The ball bonus is added after scaling by 0.01, not applied as a percentage factor.
			fullTime += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL) * 0.01f;
			return fullTime + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_CON_POWER_GAUGE_SPEED_SKILL);
		}
	}

	public static short skill_gauge_value => instance.ShotInfo.shot_init.skill_gauge_amount;

	public static int used_skill_idx => instance.ShotInfo.shot_init.used_skill_idx;

	public static int used_buff_idx => instance.ShotInfo.shot_init.used_buff_idx;

	public static float map_size => instance.mapSize;

	public static Vector2 map_center => instance.mapCenterPosition;

	/// <summary>
	/// Ranks each player in the shared PVP list, then positions the top three characters on the
	/// podium at the hole cup. The arrays are parallel and indexed like m_PVPUserInfoUI_ItemList.
	/// </summary>
	private void OnEnter_PVP_PODIUM()
	{
		int[] ranks = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
		int[] totalScores = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
		int[] strokeCounts = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
		bool[] gaveUp = new bool[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
		int[] playingTimes = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
		int[] slotNums = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
		for (int i = 0; i < ranks.Length; i++)
		{
			Shared.PVPUserInfoUI_Item pvpUser = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
			gaveUp[i] = pvpUser.is_give_up;
			// Players who gave up start at rank 0 and never increment, so they always fall to the
			// hidden default case. Their stroke count of 100 and score of 0 are what the other
			// players are compared against.
			ranks[i] = (gaveUp[i] ? 0 : 1);
			totalScores[i] = (gaveUp[i] ? 0 : pvpUser.GetTotalScore());
			strokeCounts[i] = (gaveUp[i] ? 100 : pvpUser.GetTotalCount());
			playingTimes[i] = pvpUser.m_TotalPlayingTimeSecs;
			slotNums[i] = pvpUser.slotNum;
		}
		// Each player's rank is 1 plus the number of others who beat them. Fewer strokes wins,
		// then a higher total score, then less playing time, then the lower slot number. Example:
		// strokes A 70, B 72, C 70 with scores A 5 and C 3 give A 1, C 2 and B 3.
		for (int j = 0; j < ranks.Length; j++)
		{
			for (int k = 0; k < ranks.Length; k++)
			{
				if (j != k)
				{
					if (strokeCounts[j] > strokeCounts[k] && !gaveUp[j])
					{
						ranks[j]++;
					}
					else if (strokeCounts[j] == strokeCounts[k])
					{
						if (totalScores[j] < totalScores[k] && !gaveUp[j])
						{
							ranks[j]++;
						}
						else if (totalScores[j] == totalScores[k])
						{
							if (playingTimes[j] > playingTimes[k] && !gaveUp[j])
							{
								ranks[j]++;
							}
							else if (playingTimes[j] == playingTimes[k] && slotNums[j] > slotNums[k] && !gaveUp[j])
							{
								ranks[j]++;
							}
						}
					}
				}
			}
		}
		Podium.gameObject.SetActive(value: true);
		Podium.transform.localPosition = Ground.HOLECUP_POSITION;
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		for (int l = 0; l < ranks.Length; l++)
		{
			int slotNum = CommonDataCenter.m_PVPUserInfoUI_ItemList[l].slotNum;
			InGameUserMeta userData = GetUserData(slotNum);
			userData.mainChar.DeactiveTool();
			userData.character.PvpArrangementCheck(isCheck: false, -1);
			localPosition = Podium.transform.localPosition;
			// Each character is raised by its body's fHeight before the place offset is added, so
			// different bodies stand level on the steps.
			localPosition.y += CorrectionValueDict[userData.mainChar.body_index].fHeight;
			switch (ranks[l])
			{
			case 1:
				// Only the local user, matched by user code, hears the podium sound: the special
				// one for first place and the normal one for second and third.
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[l].userCode == PacketManager.Instance.userCode.Get())
				{
					SoundManager.PlayEffectSound(eEffectSound.PODIUM_SPECIAL, 0f);
				}
				userData.character.gameObject.SetActive(value: true);
				localPosition += new Vector3(0f, 1.85f, 0.66f);
				userData.character.transform.localPosition = localPosition;
				userData.character.transform.localEulerAngles = Vector3.zero;
				// Label slots 0, 1 and 2 belong to places 1, 2 and 3. OnExit hides them all
				// together.
				InGameUI.PodiumLabelObject[0].SetActive(value: true);
				InGameUI.PodiumLabelText[0].text = CommonDataCenter.m_PVPUserInfoUI_ItemList[l].userNickname;
				GetUserData(slotNum).character.PlayAnimation(eAnimation.PVP_PODIUM_1);
				break;
			case 2:
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[l].userCode == PacketManager.Instance.userCode.Get())
				{
					SoundManager.PlayEffectSound(eEffectSound.PODIUM_NOMAL, 0f);
				}
				userData.character.gameObject.SetActive(value: true);
				localPosition += new Vector3(1.27785f, 1.669f, 0.3564f);
				userData.character.transform.localPosition = localPosition;
				userData.character.transform.localEulerAngles = Vector3.zero;
				InGameUI.PodiumLabelObject[1].SetActive(value: true);
				InGameUI.PodiumLabelText[1].text = CommonDataCenter.m_PVPUserInfoUI_ItemList[l].userNickname;
				GetUserData(slotNum).character.PlayAnimation(eAnimation.PVP_PODIUM_2);
				break;
			case 3:
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[l].userCode == PacketManager.Instance.userCode.Get())
				{
					SoundManager.PlayEffectSound(eEffectSound.PODIUM_NOMAL, 0f);
				}
				userData.character.gameObject.SetActive(value: true);
				localPosition += new Vector3(-1.3f, 1.46f, 0.66f);
				userData.character.transform.localPosition = localPosition;
				userData.character.transform.localEulerAngles = Vector3.zero;
				InGameUI.PodiumLabelObject[2].SetActive(value: true);
				InGameUI.PodiumLabelText[2].text = CommonDataCenter.m_PVPUserInfoUI_ItemList[l].userNickname;
				GetUserData(slotNum).character.PlayAnimation(eAnimation.PVP_PODIUM_3);
				break;
			// Players ranked 0 (gave up) or 4 and below are hidden rather than placed.
			default:
				userData.SetMetaActive(isTrue: false);
				break;
			}
		}
		CameraManager.SendMessage(eCameraMessage.Transit_PVP_Podium);
		InGameUI.OnMsg_PVPPodium();
		// Resets the timer that the podium scene's elapsed time is measured from.
		pvp_scene_elapsed_time = 0f;
	}

	private void OnUpdate_PVP_PODIUM()
	{
	}

	private void OnExit_PVP_PODIUM()
	{
		InGameUI.PodiumLabel_SetActive(active: false);
	}

	public static GameObject tutorial_teeshot_sequencer
	{
		get
		{
			return instance.TutorialTeeShotSequencer;
		}
		set
		{
			instance.TutorialTeeShotSequencer = value;
		}
	}

	public static GameObject tutorial_putting_sequencer
	{
		get
		{
			return instance.TutorialPuttingSequencer;
		}
		set
		{
			instance.TutorialPuttingSequencer = value;
		}
	}

	public static GameObject stage01_teeshot_sequencer
	{
		get
		{
			return instance.Stage01TutorialTeeShotSequencer;
		}
		set
		{
			instance.Stage01TutorialTeeShotSequencer = value;
		}
	}

	/// <summary>
	/// True in any of the three shot steps. in_putt_step, in_flying_step and in_rolling_step test
	/// their own state groups the same way.
	/// </summary>
	public static bool in_shot_step
	{
		get
		{
			if (instance.GetState() != InGameState.SHOT_STEP_1 && instance.GetState() != InGameState.SHOT_STEP_2)
			{
				return instance.GetState() == InGameState.SHOT_STEP_3;
			}
			return true;
		}
	}

	public static bool in_putt_step
	{
		get
		{
			if (instance.GetState() != InGameState.PUTT_STEP_1 && instance.GetState() != InGameState.PUTT_STEP_2)
			{
				return instance.GetState() == InGameState.PUTT_STEP_3;
			}
			return true;
		}
	}

	public static bool in_flying_step
	{
		get
		{
			if (instance.GetState() != InGameState.BEFORE_FLYING && instance.GetState() != InGameState.FLYING && instance.GetState() != InGameState.FLYING_END && instance.GetState() != InGameState.NICE_SHOT && instance.GetState() != InGameState.NICE_SHOT_FLYING)
			{
				return instance.GetState() == InGameState.NICE_SHOT_STOP;
			}
			return true;
		}
	}

	public static bool in_rolling_step
	{
		get
		{
			if (instance.GetState() != InGameState.BEFORE_PUTT_ROLLING && instance.GetState() != InGameState.PUTT_ROLLING)
			{
				return instance.GetState() == InGameState.PUTT_ROLLING_END;
			}
			return true;
		}
	}

	/// <summary>
	/// Maps the provider's theme code to the stage table's theme index. Returns -1 when the table
	/// has no entry.
	/// </summary>
	public static int theme_code
	{
		get
		{
			int themeCode = CommonDataCenter.Provider.GetThemeCode();
			StageThemeInfo themeInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(themeCode);
			if (themeInfo != null)
			{
				return themeInfo.index;
			}
			return -1;
		}
	}

	public static CharacterInstanceDetail character_info => instance.characterInfo;

	public static bool is_rotbtn_pressed
	{
		get
		{
			return instance.m_drag_pressed;
		}
		set
		{
			instance.m_drag_pressed = value;
		}
	}

	/// <summary>
	/// Clears isPuttingGuide and does nothing else.
	/// </summary>
	public static void SetPuttingGuideCount()
	{
		instance.isPuttingGuide = false;
	}

	/// <summary>
	/// Installs a shot snapshot, snaps its start Y to the ground height at the start X/Z, and
	/// copies its wind into the game environment. With bRewindGame, it also records the last shot,
	/// classifies the lie and restarts the ready state.
	/// </summary>
	public static void ApplyShotInfo(ShotProgress_Secure info, bool bRewindGame = false)
	{
		// The state is captured before SetState below, so the PUTT_STEP_1 test later sees the
		// state that was active before the rewind.
		InGameState currentState = instance.GetState();
		instance.ShotInfo = info;
		string hitTag = string.Empty;
		Vector3 groundPoint = Ground.IntersectPoint(instance.ShotInfo.shot_init.start_x, instance.ShotInfo.shot_init.start_z, out hitTag);
		instance.ShotInfo.shot_init.start_y = groundPoint.y;
		CommonDataCenter.game_environment.wind_dir = info.shot_init.wind_dir;
		CommonDataCenter.game_environment.wind_speed = info.shot_init.wind_speed;
		if (bRewindGame)
		{
			bRewindFlag = true;
			CommonDataCenter.m_LastShotInfo.last_shot_x = info.shot_init.start_x;
			CommonDataCenter.m_LastShotInfo.last_shot_y = groundPoint.y;
			CommonDataCenter.m_LastShotInfo.last_shot_z = info.shot_init.start_z;
			CommonDataCenter.m_LastShotInfo.last_shot_result = info.shot_result;
			prev_wind_dir = info.shot_init.wind_dir;
			prev_wind_speed = info.shot_init.wind_speed;
			// The tee-zone check comes first, so it wins over the ground tag. An unrecognised tag
			// leaves ShotLandType as it was.
			if (Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z))
			{
				instance.ShotLandType = eShotLandType.TEESHOT;
			}
			else if (hitTag == "Fairway")
			{
				instance.ShotLandType = eShotLandType.FAIRWAY;
			}
			else if (hitTag == "Rough")
			{
				instance.ShotLandType = eShotLandType.ROUGH;
			}
			else if (hitTag == "Bunker")
			{
				instance.ShotLandType = eShotLandType.BUNKER;
			}
			else if (hitTag == "Green")
			{
				instance.ShotLandType = eShotLandType.GREEN;
			}
			// The ready state is chosen from the raw tag: only a "Green" tag gives READY_TO_PUTT,
			// even when the tee-zone check set the lie to TEESHOT.
			if (hitTag != "Green")
			{
				instance.SetState(InGameState.READY_TO_SHOT);
			}
			else
			{
				instance.SetState(InGameState.READY_TO_PUTT);
			}
			// Rewinding from the first putt step to a position off the green stops the green loop
			// and returns to the theme music.
			if (currentState == InGameState.PUTT_STEP_1 && hitTag != "Green")
			{
				SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
				SoundManager.StartBGM(instance.m_ThemeSound);
			}
		}
	}

	public static void SendMessageStatic(InGameMessage msg)
	{
		instance.SendMessage(msg);
	}

	/// <summary>
	/// Picks the camera state after a shot. Perfect takes precedence over nice, and anything else
	/// uses the normal flight.
	/// </summary>
	public static InGameState DecideShotCamState()
	{
		if (is_perfect_shot)
		{
			return InGameState.PERFECT_SHOT;
		}
		if (is_nice_shot)
		{
			return InGameState.NICE_SHOT;
		}
		return InGameState.BEFORE_FLYING;
	}

	public static GARVEDEX.SC_ShotResult GetShotResult()
	{
		return shot_result_packet;
	}

	/// <summary>
	/// Leaves the round: it stops music, resets the state to NONE, then loads the next scene and
	/// starts its music. An explicit nextScene skips the mode logic. Otherwise stage mode compares
	/// hole_index, and other modes compare hole_number, against their maximum hole count. The sound
	/// list is reset in every case.
	/// </summary>
	private static void StaticExitGame(string nextScene = null)
	{
		SoundManager.StopBGM();
		instance.SetState(InGameState.NONE);
		if (nextScene == null)
		{
			if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
			{
				if (hole_index < constants.MAX_HOLE_STAGE_GAME)
				{
					// Course index 12345 is routed to the game choice scene instead of the hidden
					// mode scene.
					if (CommonDataCenter.m_StageModeData.course_index == 12345)
					{
						SceneChanger.instance.LoadLevel("Scene_GameChoice");
					}
					else
					{
						SceneChanger.instance.LoadLevel("Scene_HiddenMode");
					}
					SoundManager.StartBGMStageMain();
				}
				else
				{
					SceneChanger.instance.LoadLevel("Scene_MainGlobal");
					SoundManager.StartBGMLobby();
				}
			}
			else
			{
				if (hole_number < constants.MAX_HOLE_SINGLE_GAME)
				{
					SceneChanger.instance.LoadLevel("Scene_CheckCourse");
				}
				else
				{
					SceneChanger.instance.LoadLevel("Scene_MainGlobal");
				}
				SoundManager.StartBGMLobby();
			}
		}
		else
		{
			SceneChanger.instance.LoadLevel(nextScene);
			SoundManager.StartBGMLobby();
		}
		SoundManager.InitSoundList();
	}

	/// <summary>
	/// Silently does nothing when no GameManager exists, unlike most members here.
	/// </summary>
	public static void ForceState(InGameState state)
	{
		if (instance != null)
		{
			instance.SetState(state);
		}
	}

	/// <summary>
	/// Snapshots the current shot's wind as the previous values. ApplyShotInfo does the same on
	/// rewind.
	/// </summary>
	public static void SetWindControl()
	{
		prev_wind_dir = instance.ShotInfo.shot_init.wind_dir;
		prev_wind_speed = instance.ShotInfo.shot_init.wind_speed;
	}

	/// <summary>
	/// Stands the main character at the ball for the current angle. In PVP or vs mode it first
	/// re-points mainChar to the local user's character, found by matching the user code.
	/// </summary>
	public static void SetReadyToShotAngle()
	{
		Vector3 defaultOffset = CHAR_OFFSET_DEFAULT;
		Vector3 puttOffset = CHAR_OFFSET_PUTT;
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || instance.isVsMode)
		{
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				Shared.PVPUserInfoUI_Item pvpUser = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				InGameUserMeta userData = GetUserData(pvpUser.slotNum);
				if (pvpUser.userCode == PacketManager.Instance.userCode.Get())
				{
					mainChar = userData.mainChar;
					break;
				}
			}
		}
		// The putter offset is used only when a club is selected and it is a putter; with no club
		// the default offset applies.
		Vector3 baseOffset = ((selected_club != null) ? ((selected_club.model_type == eClubModelType.PUTTER) ? puttOffset : defaultOffset) : defaultOffset);
		Vector3 standOffset = NSUtils.RotateVectorYAxis(baseOffset, current_angle);
		// The offset is scaled by the local character's body correction, using the putting factor
		// on the green. fHeight is then added. The lookup uses m_currentCharacterInstance even
		// when mainChar was switched above.
		standOffset = ((!is_in_green) ? (standOffset * CorrectionValueDict[CommonDataCenter.m_currentCharacterInstance.body.index].fDistance) : (standOffset * CorrectionValueDict[CommonDataCenter.m_currentCharacterInstance.body.index].fDistance_Putting));
		standOffset.y += CorrectionValueDict[CommonDataCenter.m_currentCharacterInstance.body.index].fHeight;
		Vector3 offsetPosition = shot_start_pos + standOffset;
		if (mainChar != null)
		{
			// The yaw is the shot angle in degrees plus 90, negated about up, so the character
			// faces across the shot line.
			mainChar.transform.localEulerAngles = -Vector3.up * (current_angle * 57.29578f + 90f);
			mainChar.SetOffsetPosition(offsetPosition);
		}
		// The ball is shown only once m_ball_ready is set, and only if a ball exists.
		if (instance.m_ball_ready && ball != null)
		{
			ball.gameObject.SetActive(value: true);
		}
	}
}
