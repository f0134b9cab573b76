/*
 * Holds a player's golf statistics as plain counters and distances, plus two small standalone data
 * holders. PlayerRecordStatisticsHandler fills PlayerRecordStatistics in two stages. One instance
 * gathers a single hole, and that hole is then folded into a running summary instance. Set
 * restores fields from StatisticsCode/value pairs like those written by SummaryString. The ratio
 * methods turn counters into percentages or averages rounded to two decimals.
 * StageStatisticsRecord and PVPReconnectKey are used by nothing else in this file.
 */
using System;

namespace Shared
{
	/// <summary>
	/// Per-theme tally; the byte fields hold only 0 to 255 and the short fields up to 32767, so
	/// callers must keep counts within those ranges.
	/// </summary>
	public class StageStatisticsRecord
	{
		public int themeId;
		public int playCount;
		public int clearCount;
		public byte missionCount;
		public byte clearMissionCount;
		public short starCount;
		public short ownedStarCount;
		public byte licenceCount;
		public byte ownedLicenceCount;
	}

    /// <summary>
    /// Every field is a value type, so Reset and Clone need no care for shared references; counts
    /// are ints and distances are floats.
    /// </summary>
    public class PlayerRecordStatistics {
        public float longest_drive_dist;		// 가장 먼거리 샷 성공한 거
        public float longest_chipin_dist;		// 가장 먼거리 칩인 온 성공한 거
        public float longest_putt_dist;			// 가장 먼거리 Putt 성공한 거

        /// <summary>
        /// Although the existing comment calls this an average, the handler adds each tee-shot
        /// distance into it, so it is a running sum; AvgTeeShotDist divides it by teeshot_cnt.
        /// </summary>
        public float teeshot_dist;			    // 전체 티샷 평균 비거리
        public int teeshot_cnt;				    // 전체 티샷 횟수
        public int fairway_hit_cnt;			    // 명중한 페어웨이 횟수
        public int fairway_try_cnt;			    // PAR4,5 하고 있는 홀만 계산됨
        public int putt_cnt;					// 퍼트 횟수
        public int clear_cnt;					// clear 했나!!! (gameresult nextstep clear 인가?)
        public int hole_cnt;					// 몇개 홀까지 진행했는지 little game usage 계산에 필요,, clear_cnt 만으로는 계싼이 안됨
        public int shot_cnt;					// 진행한 샷(full, wedge) 횟수
        public int parsave_cnt;
        public int parbreak_cnt;
        public int niceshot_cnt;
        public int perfectshot_cnt;
        public int approach_cnt;
        public int longputt_cnt;
        public int chipin_cnt;
        public int hole_in_one_cnt;
        public int albatross_cnt;
        public int eagle_cnt;
        public int birdie_cnt;
        public int par_cnt;
        public int bogey1_cnt;
        public int bogey2_cnt;
        public int bogey3_cnt;
        public int p4_cnt;
        public int p5_cnt;
        public int giveup_cnt;
        /// <summary>
        /// Longest non-putt shot; Set has no StatisticsCode case for it, so code/value pairs cannot
        /// restore it.
        /// </summary>
        public float longest_dist;               // 가장 긴 거리 샷

        /// <summary>
        /// Runs Reset so a new instance starts with every counter and distance at zero.
        /// </summary>
        public PlayerRecordStatistics()
        {
            Reset();
        }

        /// <summary>
        /// The handler calls this after each fold-in, so the per-hole instance starts empty for the
        /// next hole.
        /// </summary>
        public void Reset() {
            this.longest_drive_dist = 0.0f;
            this.longest_chipin_dist = 0.0f;
            this.longest_putt_dist = 0.0f;

            this.teeshot_dist = 0.0f;
            this.teeshot_cnt = 0;
            this.fairway_hit_cnt = 0;
            this.fairway_try_cnt = 0;
            this.putt_cnt = 0;
            this.clear_cnt = 0;
            this.hole_cnt = 0;
            this.shot_cnt = 0;
            this.parsave_cnt = 0;
            this.parbreak_cnt = 0;
            this.niceshot_cnt = 0;
            this.perfectshot_cnt = 0;
            this.approach_cnt = 0;
            this.longputt_cnt = 0;
            this.chipin_cnt = 0;
            this.hole_in_one_cnt = 0;
            this.albatross_cnt = 0;
            this.eagle_cnt = 0;
            this.birdie_cnt = 0;
            this.par_cnt = 0;
            this.bogey1_cnt = 0;
            this.bogey2_cnt = 0;
            this.bogey3_cnt = 0;
            this.p4_cnt = 0;
            this.p5_cnt = 0;
            this.giveup_cnt = 0;
            this.longest_dist = 0.0f;
        }

		/// <summary>
		/// Field-by-field copy into a fresh instance; because every field is a value type, the copy
		/// shares nothing with the source.
		/// </summary>
		public PlayerRecordStatistics Clone()
		{
			PlayerRecordStatistics instance = new PlayerRecordStatistics ();
			instance.longest_drive_dist = this.longest_drive_dist;
			instance.longest_chipin_dist = this.longest_chipin_dist;
			instance.longest_putt_dist = this.longest_putt_dist;
			instance.teeshot_dist = this.teeshot_dist;
			instance.teeshot_cnt = this.teeshot_cnt;
			instance.fairway_hit_cnt = this.fairway_hit_cnt;
			instance.fairway_try_cnt = this.fairway_try_cnt;
			instance.putt_cnt = this.putt_cnt;
			instance.clear_cnt = this.clear_cnt;
			instance.hole_cnt = this.hole_cnt;
			instance.shot_cnt = this.shot_cnt;
			instance.parsave_cnt = this.parsave_cnt;
			instance.parbreak_cnt = this.parbreak_cnt;
			instance.niceshot_cnt = this.niceshot_cnt;
			instance.perfectshot_cnt = this.perfectshot_cnt;
			instance.approach_cnt = this.approach_cnt;
			instance.longputt_cnt = this.longputt_cnt;
			instance.chipin_cnt = this.chipin_cnt;
			instance.hole_in_one_cnt = this.hole_in_one_cnt;
			instance.albatross_cnt = this.albatross_cnt;
			instance.eagle_cnt = this.eagle_cnt;
			instance.birdie_cnt = this.birdie_cnt;
			instance.par_cnt = this.par_cnt;
			instance.bogey1_cnt = this.bogey1_cnt;
			instance.bogey2_cnt = this.bogey2_cnt;
			instance.bogey3_cnt = this.bogey3_cnt;
			instance.p4_cnt = this.p4_cnt;
			instance.p5_cnt = this.p5_cnt;
			instance.giveup_cnt = this.giveup_cnt;
			instance.longest_dist = this.longest_dist;
			return instance;
		}

        /// <summary>
        /// Writes the single field selected by cd, and every code that SummaryString emits has a
        /// case here. Count fields take (int)val, which truncates toward zero (3.9 becomes 3). A
        /// code with no case leaves all fields unchanged.
        /// </summary>
        public void Set(StatisticsCode cd, float val) {
            switch (cd) {
            case StatisticsCode.LONGEST_DRIVE_DIST:		longest_drive_dist = val;	break;
            case StatisticsCode.LONGEST_CHIPIN_DIST:	longest_chipin_dist = val;	break;
            case StatisticsCode.LONGEST_PUTT_DIST:		longest_putt_dist = val;		break;

            case StatisticsCode.SUM_TEESHOT_DIST:		teeshot_dist = val;			break;
            case StatisticsCode.SUM_TEESHOT_CNT:		teeshot_cnt = (int)val;				break;
            case StatisticsCode.SUM_PARSAVE_CNT:		parsave_cnt = (int)val;				break;
            case StatisticsCode.SUM_PARBREAK_CNT:		parbreak_cnt = (int)val;			break;
            case StatisticsCode.SUM_FAIRWAY_HIT_CNT:	fairway_hit_cnt = (int)val;			break;
            case StatisticsCode.SUM_FAIRWAY_TRY_CNT:	fairway_try_cnt = (int)val;			break;
            case StatisticsCode.SUM_HOLE_CNT:			hole_cnt = (int)val;				break;
            case StatisticsCode.SUM_SHOT_CNT:			shot_cnt = (int)val;				break;
            case StatisticsCode.SUM_PUTT_CNT:			putt_cnt = (int)val;				break;
            case StatisticsCode.SUM_PERFECTSHOT_CNT:	perfectshot_cnt = (int)val;			break;
            case StatisticsCode.SUM_NICESHOT_CNT:		niceshot_cnt = (int)val;			break;

            case StatisticsCode.HOLE_IN_ONE_CNT:		hole_in_one_cnt = (int)val;			break;
            case StatisticsCode.ALBATROSS_CNT:			albatross_cnt = (int)val;			break;
            case StatisticsCode.EAGLE_CNT:				eagle_cnt = (int)val;				break;
            case StatisticsCode.BIRDIE_CNT:				birdie_cnt = (int)val;				break;
            case StatisticsCode.PAR_CNT:				par_cnt = (int)val;					break;
            case StatisticsCode.BOGEY1_CNT:				bogey1_cnt = (int)val;				break;
            case StatisticsCode.BOGEY2_CNT:				bogey2_cnt = (int)val;				break;
            case StatisticsCode.BOGEY3_CNT:				bogey3_cnt = (int)val;				break;
            case StatisticsCode.P4_CNT:					p4_cnt = (int)val;					break;
            case StatisticsCode.P5_CNT:					p5_cnt = (int)val;					break;
            case StatisticsCode.GIVE_UP_CNT:			giveup_cnt = (int)val;				break;
            }
        }

        /// <summary>
        /// Percentage of par-4-or-longer tee shots that landed on the fairway, rounded to two
        /// decimals: 7 hits in 9 tries gives 700/9 = 77.777…, which becomes 77.78. Zero tries
        /// returns 0 before any division.
        /// </summary>
        public float FairwayHitRatio() {
			if (fairway_try_cnt == 0) return 0;
            return ((float)Math.Round((((float)fairway_hit_cnt*100) / (Math.Max(fairway_try_cnt,1))),2));
        }
        /// <summary>
        /// Dividing the summed distance by the shot count gives the mean: 750 over 3 tee shots
        /// yields 250. With no tee shots the result is 0.
        /// </summary>
        public float AvgTeeShotDist() {
			if (teeshot_cnt == 0) return 0;
            return (float)Math.Round(teeshot_dist / (Math.Max (this.teeshot_cnt,1)),2);
        }
        /// <summary>
        /// Computes the same value as FairwayHitRatio from the same two counters.
        /// </summary>
        public float AvgFairwayHitRatio() {
			if (fairway_try_cnt == 0) return 0;
            return (float)Math.Round((((float)fairway_hit_cnt*100) / (Math.Max(fairway_try_cnt,1))),2);
        }

        /// <summary>
        /// The early return tests hole_cnt, while the divisor is clear_cnt clamped to at least 1.
        /// So 36 putts with clear_cnt 18 gives 2, and with clear_cnt 0 the raw putt count comes
        /// back.
        /// </summary>
        public float AvgPuttCnt() {
            if (hole_cnt == 0) return 0;
            return (float)Math.Round((((float)putt_cnt*1) / (Math.Max(clear_cnt,1))),2);
        }
        /// <summary>
        /// Percentage of holes whose result counted as a par save: 5 saves over 8 holes gives 62.5.
        /// </summary>
        public float ParSaveRatio() {
            if (hole_cnt == 0) return 0;
            return (float)Math.Round((((float)this.parsave_cnt*100) / (Math.Max(hole_cnt, 1))), 2);
        }
        /// <summary>
        /// Same formula over parbreak_cnt, which the handler raises for results at or before BIRDIE
        /// in eHoleResultType order.
        /// </summary>
        public float ParBreakRatio() {
            if (hole_cnt == 0) return 0;
            return (float)Math.Round((((float)this.parbreak_cnt * 100) / (Math.Max(hole_cnt, 1))), 2);
        }
        /// <summary>
        /// Nice shots as a percentage of non-putt shots, because the handler counts putts
        /// separately from shot_cnt: 3 of 12 gives 25.
        /// </summary>
        public float NiceShotRatio() {
            if (shot_cnt == 0) return 0;
            return (float)Math.Round((((float)niceshot_cnt*100) / (Math.Max(shot_cnt,1))),2);
        }
        /// <summary>
        /// Same calculation as NiceShotRatio, applied to perfect shots.
        /// </summary>
        public float PerfectShotRatio() {
            if (shot_cnt == 0) return 0;
            return (float)Math.Round((((float)perfectshot_cnt*100) / (Math.Max(shot_cnt,1))),2);
        }
    }

    public struct PVPReconnectKey
    {
        public string reconnectEndPoint;
        public long m_SeqRoomID;
        public long m_SeqGameID;

        public PVPReconnectKey(long room, long game, string endpoint)
        {
            m_SeqRoomID = room;
            m_SeqGameID = game;
            reconnectEndPoint = endpoint;
        }

        /// <summary>
        /// Only the two IDs are checked, and both must be positive; a default struct holds zeros
        /// and is invalid whatever the endpoint string contains.
        /// </summary>
        public bool IsValid() { return m_SeqRoomID > 0 && m_SeqGameID > 0; }
    }
}
