using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// Keeps two levels of totals. statistics gathers the current hole and summary holds the game
    /// totals. Summary() adds the hole into the game totals and then clears statistics.
    /// </summary>
    public class PlayerRecordStatisticsHandler
    {
        private	PlayerRecordStatistics	statistics = new PlayerRecordStatistics();				// 홀맴 스코어
        private PlayerRecordStatistics	summary = new PlayerRecordStatistics();					// 게임맴 스코어

        public PlayerRecordStatisticsHandler()
        {
        }

        public void Reset()
        {
            statistics.Reset();
            summary.Reset();
        }
        
        /// <summary>
        /// Called once per shot. A shot that starts on the GREEN is a putt; any other start is a
        /// full or wedge shot. _shotScores is read at the LONG_PUTTING, CHIP_IN and APPROACH indexes (eGlobalScoreType), so
        /// it must be long enough to hold them.
        /// </summary>
        public void UpdateOnShotStatistics(eShotType _shotType, eShotResultType _groundBefore, 
            eShotResultType _groundNow, int _par, int _shotNum, float _dist, List<int> _shotScores)
        {
            // Nice and perfect shots are counted only off the green, so they share the shot_cnt
            // base that NiceShotRatio and PerfectShotRatio divide by.
            if (_groundBefore != eShotResultType.GREEN) {
				switch (_shotType) {
				case eShotType.NICESHOT:			statistics.niceshot_cnt++;			break;
				case eShotType.PERFECTSHOT:			statistics.perfectshot_cnt++;		break;
				}
			}

			if (_groundBefore == eShotResultType.GREEN) {
				statistics.putt_cnt++;
			} else {
				statistics.shot_cnt++;
			}

			// Shot number 1 is the tee shot. A fairway try counts only on par 4 and par 5 holes
			// (_par > 3).
			if (_shotNum == 1) {
				if (_par > 3) {
					statistics.fairway_try_cnt++;
					if (_groundNow == eShotResultType.FAIRWAY) {
						statistics.fairway_hit_cnt++;
					}
				}
				statistics.teeshot_cnt++;
                statistics.teeshot_dist += _dist;
                statistics.longest_drive_dist = Math.Max(summary.longest_drive_dist, _dist);
			}

			// 홀인 했을 경우
			if (_groundNow == eShotResultType.HOLE_IN) {
				// A hole-in on the first shot, or from off the green, is recorded as a chip-in
				// distance. A hole-in from the green is recorded as a putt distance.
				if (_shotNum == 1) {
					statistics.longest_chipin_dist = _dist;
				}
				else if (_groundBefore != eShotResultType.GREEN) {
					statistics.longest_chipin_dist = _dist;
				} else {
                    statistics.longest_putt_dist = Math.Max(summary.longest_putt_dist, _dist);
				}
			}
            // Putts are left out of longest_dist.
            if (_groundBefore != eShotResultType.GREEN) {
                statistics.longest_dist = Math.Max(statistics.longest_dist, _dist);
            }

            // Each reward adds at most 1 per shot, whatever size its score is.
            statistics.longputt_cnt += ((_shotScores[(int)eGlobalScoreType.LONG_PUTTING]) > 0) ? 1 : 0;
			statistics.chipin_cnt += ((_shotScores[(int)eGlobalScoreType.CHIP_IN]) > 0) ? 1 : 0;
			statistics.approach_cnt += ((_shotScores[(int)eGlobalScoreType.APPROACH]) > 0) ? 1 : 0;
        }

		/// <summary>
		/// This depends on the order of eHoleResultType: every value at or below PAR counts as a
		/// par save, and every value at or below BIRDIE as a par break. For example, an EAGLE adds
		/// to both counts and to eagle_cnt.
		/// </summary>
		public void UpdateOnHoleStatistics(eHoleResultType _holeResult, int _cleardHoleCount)
		{
			statistics.parsave_cnt += ((_holeResult <= eHoleResultType.PAR)) ? 1 : 0;
            statistics.parbreak_cnt += ((_holeResult <= eHoleResultType.BIRDIE)) ? 1 : 0;
			switch (_holeResult) {
			case eHoleResultType.HOLE_IN_ONE:		statistics.hole_in_one_cnt++;		break;
			case eHoleResultType.ALBATROSS:			statistics.albatross_cnt++;			break;
			case eHoleResultType.EAGLE:				statistics.eagle_cnt++;				break;
			case eHoleResultType.BIRDIE:			statistics.birdie_cnt++;			break;
			case eHoleResultType.PAR:				statistics.par_cnt++;				break;
			case eHoleResultType.BOGEY:				statistics.bogey1_cnt++;			break;
			case eHoleResultType.DOUBLE_BOGEY:		statistics.bogey2_cnt++;			break;
			case eHoleResultType.TRIPLE_BOGEY:		statistics.bogey3_cnt++;			break;
			case eHoleResultType.P4:				statistics.p4_cnt++;				break;
			case eHoleResultType.P5:				statistics.p5_cnt++;				break;
			case eHoleResultType.GIVE_UP:			statistics.giveup_cnt++;			break;
			}

            // This is assigned, not added. The caller passes the running count of cleared holes.
            statistics.hole_cnt = _cleardHoleCount;

            // Folds this hole into summary. Without this call the hole's counts would be lost at
            // the next Reset.
            Summary();
		}

		/// <summary>
		/// Any result other than COMPLETE counts as one more give-up before the totals are folded in.
		/// </summary>
		public void UpdateGameStatistics(BattleResultType _gameResult, int _clearHoleCount)
		{
            if (_gameResult != BattleResultType.COMPLETE) {
                statistics.giveup_cnt++;
            }

            statistics.hole_cnt = _clearHoleCount;

            Summary();
		}
        
        /// <summary>
        /// Counts are added and the longest values keep the larger one. hole_cnt is overwritten
        /// because it is already a running total. Since statistics is reset at the end, a second
        /// call with no new shots adds only zeros.
        /// </summary>
        public void Summary()
        {
            if (statistics.longest_drive_dist > summary.longest_drive_dist) {
                summary.longest_drive_dist = statistics.longest_drive_dist;
            }
            if (statistics.longest_chipin_dist > summary.longest_chipin_dist) {
                summary.longest_chipin_dist = statistics.longest_chipin_dist;
            }
            if (statistics.longest_putt_dist > summary.longest_putt_dist) {
                summary.longest_putt_dist = statistics.longest_putt_dist;
            }
            summary.teeshot_dist +=				statistics.teeshot_dist;
            summary.teeshot_cnt +=				statistics.teeshot_cnt;
            summary.fairway_hit_cnt +=			statistics.fairway_hit_cnt;
            summary.fairway_try_cnt +=			statistics.fairway_try_cnt;
            summary.putt_cnt +=					statistics.putt_cnt;
            summary.hole_cnt =					statistics.hole_cnt;
            summary.shot_cnt +=					statistics.shot_cnt;
            summary.parsave_cnt +=				statistics.parsave_cnt;
            summary.parbreak_cnt +=				statistics.parbreak_cnt;
            summary.niceshot_cnt +=				statistics.niceshot_cnt;
            summary.perfectshot_cnt +=			statistics.perfectshot_cnt;
            summary.approach_cnt +=				statistics.approach_cnt;
            summary.longputt_cnt +=				statistics.longputt_cnt;
            summary.chipin_cnt +=				statistics.chipin_cnt;
            summary.hole_in_one_cnt +=			statistics.hole_in_one_cnt;
            summary.albatross_cnt +=			statistics.albatross_cnt;
            summary.eagle_cnt +=				statistics.eagle_cnt;
            summary.birdie_cnt +=				statistics.birdie_cnt;
            summary.par_cnt +=					statistics.par_cnt;
            summary.bogey1_cnt +=				statistics.bogey1_cnt;
            summary.bogey2_cnt +=				statistics.bogey2_cnt;
            summary.bogey3_cnt +=				statistics.bogey3_cnt;
            summary.p4_cnt +=					statistics.p4_cnt;
            summary.p5_cnt +=					statistics.p5_cnt;
            summary.giveup_cnt +=				statistics.giveup_cnt;
            summary.longest_dist = Math.Max(summary.longest_dist, statistics.longest_dist);

            statistics.Reset();
        }

        /// <summary>
        /// Returns the live summary object, so changes made by the caller show up in later totals
        /// and in SummaryString.
        /// </summary>
        public PlayerRecordStatistics GetStatistics()
        {
            return summary;
        }

		/// <summary>
		/// Replaces the game totals with the given object itself. Later Summary() calls add onto
		/// it.
		/// </summary>
		public void OverwriteStatistics(PlayerRecordStatistics _stat)
		{
			summary = _stat;
		}

        /// <summary>
        /// Writes "code/value," for every entry, including a trailing comma after the last one, for
        /// example "1/250.5,". The numbers use the current culture's formatting.
        /// </summary>
        public string SummaryString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder ();
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.LONGEST_DRIVE_DIST, summary.longest_drive_dist);	// 가장 먼거리 샷 성공한 거
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.LONGEST_CHIPIN_DIST, summary.longest_chipin_dist);// 가장 먼거리 칩인 온 성공한 거
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.LONGEST_PUTT_DIST, summary.longest_putt_dist);	// 가장 먼거리 퍼트 성공한 거

            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_TEESHOT_DIST, summary.teeshot_dist);			// 전체 티샷 평균 비거리 - 애프터 샷 정보에 있음, 홀 끝났을 때 사용할 수 있는 정보
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_TEESHOT_CNT, summary.teeshot_cnt);			// 전체 티샷 횟수 - 애프터 샷 정보에 있음, 홀 끝났을 때 사용할 수 있는 정보
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_PARSAVE_CNT, summary.parsave_cnt);				// 파 세이브 비율 - 홀 끝났을 때 사용할 수 있는 정보
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_PARBREAK_CNT, summary.parbreak_cnt);			// 파 브레이크 비율 - 홀 끝났을 때 사용할 수 있는 정보
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_FAIRWAY_TRY_CNT, summary.fairway_try_cnt);	// PAR4,5 하고 있는 홀만 계산됨 - 애프터 샷 정보에 있음, 홀 끝났을 때 사용할 수 있는 정보
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_FAIRWAY_HIT_CNT, summary.fairway_hit_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_HOLE_CNT, summary.hole_cnt);					// hole-by-hole 진행한 홀 카운트
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_SHOT_CNT, summary.shot_cnt);					// hole-by-hole 진행한 샷 카운트 (wedge, full)
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_PUTT_CNT, summary.putt_cnt);					// hole-by-hole 진행한 퍼트 카운트
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_PERFECTSHOT_CNT, summary.perfectshot_cnt);	// 퍼펙트샷 비율 계산하기 위해서... - 애프터 샷 정보에 있음, 홀 끝났을 때 사용할 수 있는 정보
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.SUM_NICESHOT_CNT, summary.niceshot_cnt);			// 나이스샷 비율 계산하기 위해서 - 애프터 샷 정보에 있음, 홀 끝났을 때 사용할 수 있는 정보

            // 홀 끝났을 떄
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.HOLE_IN_ONE_CNT, summary.hole_in_one_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.ALBATROSS_CNT, summary.albatross_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.EAGLE_CNT, summary.eagle_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.BIRDIE_CNT, summary.birdie_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.PAR_CNT, summary.par_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.BOGEY1_CNT, summary.bogey1_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.BOGEY2_CNT, summary.bogey2_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.BOGEY3_CNT, summary.bogey3_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.P4_CNT, summary.p4_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.P5_CNT, summary.p5_cnt);
            buf.AppendFormat ("{0}/{1},", (int)StatisticsCode.GIVE_UP_CNT, summary.giveup_cnt);

            return buf.ToString();
        }
	}
}
