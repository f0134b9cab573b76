/*
 * Defines the messages for one golf shot and what follows it. CS_DoShot sends the client's shot
 * inputs and SC_DoShot returns the eight settled values; CS_ShotResult then reports where the ball
 * stopped, and SC_ShotResult returns the hole score and the hole-end and game-end flags. Stage and
 * tour modes extend the common shot-result pair with their own fields, and their requests are
 * built from a finished CS_ShotResult through its copy constructor. Further classes carry the
 * stage end-of-game summary, a cheat message that stacks a whole shot, stage retirement, and
 * hole-entry checks that report per-course progress.
 */
using System;
using System.Collections.Generic;
using Shared;

namespace GARVEDEX
{
    //------------------------------------------------------------------------
    // 샷 : 샷 값을 보내고, 서버가 확정한 값을 받는다.
    public class CS_DoShot : CSPacket
    {
        public byte hole_number;
        public byte shot_number;
        public byte shot_ground;                // eShotResultType
        public float shot_angle;
        public float power_gauge_amount;
        public float timing_value;
        public float hit_value;
        public float decided_shot_distance;
        public byte is_perfect_shot;
        public byte shot_club_number;
        public float landing_area_value;
        public byte is_autoputt;
        /// <summary>
        /// The start point travels as three separate floats here, whereas CS_StackWholeShot carries
        /// its start as a float3.
        /// </summary>
        public float start_x;
        public float start_y;
        public float start_z;
        public int skill_item_index;
        public int ball_index;
        public int club_index;

        public CS_DoShot() { }
    }

    public class SC_DoShot : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Each value repeats a CS_DoShot field with the same name and type, so request and
        /// response can be matched field by field.
        /// </summary>
        public float shot_angle;
        public float power_gauge_amount;
        public float timing_value;
        public float hit_value;
        public float decided_shot_distance;
        public byte is_perfect_shot;
        public byte shot_club_number;
        public float landing_area_value;

        public SC_DoShot(long _seq) { packet_sequence = _seq; }
        public SC_DoShot() { }
    }

    //------------------------------------------------------------------------
    // 샷 결과 : 공이 멈춘 자리와 결과를 보내고, 홀 스코어를 받는다.
    public class CS_ShotResult : CSPacket
    {
        public float3 ball_stop_pos = new float3();
        public float3 holecup_pos = new float3();
        public byte shot_result;                // eShotResultType
        public bool use_cheat;
        /// <summary>
        /// Each obtained object is one byte, and the list starts empty.
        /// </summary>
        public List<byte> obtained_object_list = new List<byte>();
        public byte shot_type;                  // 1: normal, 2: nice, 3: perfect

        public CS_ShotResult() { }

        /// <summary>
        /// Copies the common shot result (header included) into a mode's own request.
        /// </summary>
        public CS_ShotResult(CS_ShotResult src)
        {
            // Header fields are copied first, so the derived request carries the same token, node,
            // sequence, market code and version as the source.
            access_token = src.access_token;
            shared_node = src.shared_node;
            packet_sequence = src.packet_sequence;
            market_code = src.market_code;
            version_info = src.version_info;
            ball_stop_pos = src.ball_stop_pos;
            holecup_pos = src.holecup_pos;
            shot_result = src.shot_result;
            use_cheat = src.use_cheat;
            // The list is copied into a new List, so adding to the derived request's list later
            // leaves src unchanged.
            obtained_object_list = new List<byte>(src.obtained_object_list);
            shot_type = src.shot_type;
        }
    }

    public class SC_ShotResult : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public HoleScoreList.HoleScore current_hole_score = new HoleScoreList.HoleScore();
        public byte is_hole_ended;              // 1: 홀 종료
        public byte isGameEnd;                  // 1: 게임 종료
        public ShotProgress shot_info = new ShotProgress();
        /// <summary>
        /// Carried as the enum type itself, while the request carries the same enum as a byte in
        /// shot_result.
        /// </summary>
        public eShotResultType ground_before;
        public List<int> scores = new List<int>();
        public bool use_cheat;
        public int bonus_exp;
        /// <summary>
        /// Created with the response alongside bonus_exp, so both bonus parts can be read without
        /// null checks.
        /// </summary>
        public GoldReward bonus_gold = new GoldReward();

        public SC_ShotResult(long _seq) { packet_sequence = _seq; }
        public SC_ShotResult() { }
    }

    public class CS_StageModeShotResult : CS_ShotResult
    {
        /// <summary>
        /// Stage-only fields that the copy constructor leaves at zero, so the caller must set them
        /// after building the request from a CS_ShotResult.
        /// </summary>
        public byte hole_sub_number;
        public byte putting_number;
        public byte success;
        public byte target_number;
        public int target_score;

        public CS_StageModeShotResult() { }
        /// <summary>
        /// Copies only the common part, through the base copy constructor.
        /// </summary>
        public CS_StageModeShotResult(CS_ShotResult src) : base(src) { }
    }

    public class SC_StageModeShotResult : SC_ShotResult
    {
        public Global_StageStep globalScore = new Global_StageStep();
        /// <summary>
        /// Unlike every other reference field in these results, missionProgress is not initialised
        /// and stays null until it is assigned.
        /// </summary>
        public StageMissionProgressList missionProgress;
        public bool mission_complete;
        public byte putting_number;
        public byte success;
        public List<OccurInGameEventInfo> events = new List<OccurInGameEventInfo>();

        public SC_StageModeShotResult(long _seq) { packet_sequence = _seq; }
        public SC_StageModeShotResult() { }
    }

    public class CS_TourShotResult : CS_ShotResult
    {
        public CS_TourShotResult() { }
        /// <summary>
        /// The tour request adds no fields, so it is a retyped copy of the common result.
        /// </summary>
        public CS_TourShotResult(CS_ShotResult src) : base(src) { }
    }

    public class SC_TourShotResult : SC_ShotResult
    {
        public Global_TourStep globalScore = new Global_TourStep();
        public List<ItemInstance> enchantStone = new List<ItemInstance>();
        public List<OccurInGameEventInfo> events = new List<OccurInGameEventInfo>();

        public SC_TourShotResult(long _seq) { packet_sequence = _seq; }
        public SC_TourShotResult() { }
    }

    //------------------------------------------------------------------------
    // 스테이지 게임 종료 결과 (CS_EndGame 의 응답)
    public class SC_EndGame : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int money;
        public short cash;
        public short token;
        public int star;
        public byte progress;                   // StageLicenseType
        public byte ownedLicence;
        public int licenceMaxReward;
        /// <summary>
        /// Set to the UTC time at which the object is constructed, so an unfilled response carries
        /// that moment rather than DateTime.MinValue.
        /// </summary>
        public DateTime standardTime = DateTime.UtcNow;
        public Global_StageStep score = new Global_StageStep();
        public List<int> cleared_missions = new List<int>();
        public List<int> cleared_stages = new List<int>();

        public ePlayMode playMode;
        public long gameSeq;
        public int playTime;
        public long totalTicks;
        public int usedCash;
        public int usedTeeAtThisMode;
        public int playCountAtThisMode;
        public int totalPlayCount;
        public int topStageClear;
        public int resentlyStageIndex;
        public bool resentlyStageResult;
        public bool firstClear;
        public bool firstFail;
        public List<GenericItemInfo> usedItems = new List<GenericItemInfo>();
        public List<UsedSkillInfo> usedSkills = new List<UsedSkillInfo>();
        public List<GenericItemInfo> rewardItems = new List<GenericItemInfo>();
        public GenericItemInfo basicEssenMissionReward = new GenericItemInfo();
        public GenericItemInfo realEssenMissionReward = new GenericItemInfo();

        public SC_EndGame(long _seq) { packet_sequence = _seq; }
        public SC_EndGame() { }
    }

    //------------------------------------------------------------------------
    // 치트 : 한 샷을 통째로 쌓는다 (응답 없음)
    public class CS_StackWholeShot : CSPacket
    {
        public float3 start_pos = new float3();
        public float3 stop_pos = new float3();
        public byte start_shot_ground;          // eShotLandType
        public byte stop_shot_ground;           // eShotResultType
        public byte shot_club_number;
        public byte shot_type;                  // 2: nice, 3: perfect
        public byte is_autoputt;
        public int skill_item_index;
        public int buff_item_index;
        public int ball_index;
        public int club_index;

        public CS_StackWholeShot() { }
    }

    //------------------------------------------------------------------------
    // 스테이지 게임 기권
    public class CS_RetireStageGame : CSPacket
    {
        public CS_RetireStageGame() { }
    }

    public class SC_RetireStageGame : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// These fields repeat SC_EndGame's play summary under the same names and in the same
        /// order, but without totalTicks, the first-clear flags and the rewards.
        /// </summary>
        public ePlayMode playMode;
        public long gameSeq;
        public int playTime;
        public int usedCash;
        public int usedTeeAtThisMode;
        public int playCountAtThisMode;
        public int totalPlayCount;
        public int topStageClear;
        public int resentlyStageIndex;
        public bool resentlyStageResult;
        public List<GenericItemInfo> usedItems = new List<GenericItemInfo>();
        public List<UsedSkillInfo> usedSkills = new List<UsedSkillInfo>();

        public SC_RetireStageGame(long _seq) { packet_sequence = _seq; }
        public SC_RetireStageGame() { }
    }

    //------------------------------------------------------------------------
    // 스테이지 모드 홀 입장 확인
    public class SC_EnterStageModeHoleCheck : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int course_index;
        public int current_hole_idx;
        public byte current_hole_number;
        public Dictionary<string, CourseProgressInfo> dic_course_info = new Dictionary<string, CourseProgressInfo>();

        public SC_EnterStageModeHoleCheck(long _seq) { packet_sequence = _seq; }
        public SC_EnterStageModeHoleCheck() { }
    }

    //------------------------------------------------------------------------
    // 아마/프로 모드 홀 입장 확인 : 코스별 진행 (selected_course_index 가 지금 코스)
    public class SC_EnterCourseHoleCheck : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int selected_course_index;
        public Dictionary<string, CourseProgressInfo> dic_course_info = new Dictionary<string, CourseProgressInfo>();

        /// <summary>
        /// Converts the index to its decimal string before the lookup, so course 3 reads key "3".
        /// An index with no entry returns null, so callers must check the result.
        /// </summary>
        public CourseProgressInfo Get_CourseInfo(int course_index)
        {
            CourseProgressInfo info;
            return dic_course_info.TryGetValue(course_index.ToString(), out info) ? info : null;
        }

        /// <summary>
        /// Returns null when selected_course_index has no entry in dic_course_info.
        /// </summary>
        public CourseProgressInfo Get_CurrCourseInfo()
        {
            return Get_CourseInfo(selected_course_index);
        }
    }

    /// <summary>
    /// Adds only constructors. SC_EnterCourseHoleCheck declares none, so packet_sequence is stamped
    /// only through this class or SC_EnterProModeHoleCheck.
    /// </summary>
    public class SC_EnterAmaModeHoleCheck : SC_EnterCourseHoleCheck
    {
        public SC_EnterAmaModeHoleCheck(long _seq) { packet_sequence = _seq; }
        public SC_EnterAmaModeHoleCheck() { }
    }

    public class SC_EnterProModeHoleCheck : SC_EnterCourseHoleCheck
    {
        public int contest_round_no;            // 대회 회차
        public int contest_course_index;
        public SC_EnterProModeHoleCheck(long _seq) { packet_sequence = _seq; }
        public SC_EnterProModeHoleCheck() { }
    }

    /// <summary>
    /// A course being played: its index, the hole reached and the scores so far.
    /// </summary>
    public class CourseProgressInfo
    {
        public int course_index;
        public byte current_hole;
        /// <summary>
        /// Starts as an empty HoleScoreList, so a course with no holes played still has a score
        /// object.
        /// </summary>
        public HoleScoreList score_info = new HoleScoreList();
    }
}
