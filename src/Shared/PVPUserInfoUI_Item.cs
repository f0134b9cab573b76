/*
 * Holds one player's state for the PvP room and game screens: per-hole scores and stroke counts,
 * identity, room flags, equipment and shot-result histories. CopyFrom overwrites this instance
 * from another, and the Get methods then read those lists. Lists are refilled and shot
 * notifications cloned, so later edits to the source don't reach the copy. The getters return
 * totals, running totals up to a hole, a single shot's recorded score, and the room status label.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 한 명의 유저의 정보 Wrapper
/// </summary>
/// 

namespace Shared
{
	public class PVPUserInfoUI_Item
	{
		//< 스코어
		public List<int>	score = new List<int>();
		public List<int>	count = new List<int>();
		public int			userCode = -1;
		public int			exp;
		public bool			game_clear = false;
		public string		userNickname = string.Empty;
		public string		profileImageUrl = string.Empty;
		public int			prizeMoney = -1;
		public ePVPRank		rank_grade;						// PVP 계급.
		public string		countryCode = "kr";
		public int[]		stat = new int[4];
		public bool			is_ready;
		public bool			is_playing;
		public bool			is_master;
		public bool			self;
		public bool			bot;
		public int			playHoleCount = 0;
		public int			slotNum = 0;
		public bool			is_give_up;
		public Vec3			ball_pos = new Vec3();

		public int			m_TotalPlayingTimeSecs = int.MaxValue;

        public CharacterInstance          character_info = new CharacterInstance();
        public List<int>                  club_item_indics = new List<int>();
        public List<int>                  ball_item_indics = new List<int>();

        public List<SC_UserShotResultNotify> shotResultNotifyQueue = new List<SC_UserShotResultNotify>();
        public List<SC_UserShotResultNotify> shotResultNotifyQueueAll = new List<SC_UserShotResultNotify>();

		public PlayerRecordStatisticsHandler statistics_handler = new PlayerRecordStatisticsHandler();


		// 정보 가져오기
		public void CopyFrom(PVPUserInfoUI_Item _pui)
		{
			// Lists are cleared and refilled rather than replaced, so any other holder of these
			// list references sees the new values.
			score.Clear();		score.AddRange(_pui.score);
			count.Clear();		count.AddRange(_pui.count);

			userCode			= _pui.userCode;
			exp					= _pui.exp;
			game_clear			= _pui.game_clear;
			userNickname		= _pui.userNickname;
			profileImageUrl		= _pui.profileImageUrl;
			prizeMoney			= _pui.prizeMoney;
			rank_grade			= _pui.rank_grade;
			// string.Copy throws on null, so the source countryCode must be set.
			countryCode			= string.Copy( _pui.countryCode );
			// This copies stat.Length (4) elements, so the source array needs at least that many.
			System.Array.Copy( _pui.stat, stat, stat.Length);
			is_ready			= _pui.is_ready;
			is_playing			= _pui.is_playing;
			is_master			= _pui.is_master;
			self				= _pui.self;
			bot					= _pui.bot;

			playHoleCount		= _pui.playHoleCount;		// 타수가 있는 스코어를 알기위해 플레이한 홀 개수는 저장은 새로운 유저 정보로 유지
			slotNum				= _pui.slotNum;
			is_give_up			= _pui.is_give_up;

			ball_pos.CopyFrom( _pui.ball_pos ); 

			// 유저 플레이 총 시간
			m_TotalPlayingTimeSecs = _pui.m_TotalPlayingTimeSecs;

			// 클럽정보
			character_info.CopyFrom(_pui.character_info);
			club_item_indics.Clear(); club_item_indics.AddRange(_pui.club_item_indics);
			ball_item_indics.Clear(); ball_item_indics.AddRange(_pui.ball_item_indics);

			// 샷 이벤트
			shotResultNotifyQueue.Clear();
			// Each notification is cloned, so the two instances never share shot result objects.
			_pui.shotResultNotifyQueue.ForEach( x => shotResultNotifyQueue.Add(x.Clone()) );

			// 전체 샷 이벤트
			shotResultNotifyQueueAll.Clear();
			_pui.shotResultNotifyQueueAll.ForEach( x => shotResultNotifyQueueAll.Add(x.Clone()) );
		}


		public int GetTotalScore()
		{
			return score.Sum();
		}

		public int GetTotalCount()
		{
			return count.Sum();
		}

		/// 누적 타수
		public int GetResult(int hole_num)
		{
			int total_num = 0;
			
			// Only holes before hole_num are counted. With hole_num 3 it adds count[0] and
			// count[1], and a hole_num of 1 or less returns 0.
			for(int i = 0; i < hole_num - 1; ++i)
			{
				total_num += count[i];
			}

			return total_num;
		}

		/// 누적 스코어
		public int GetPointResult(int hole_num)
		{
			int total_num = 0;
			
			// Unlike GetResult, this includes hole_num's own entry: hole_num 3 adds score[0]
			// through score[2]. score must hold at least hole_num entries.
			for(int i = 0; i < hole_num; ++i)
			{
				total_num += score[i];
			}

			return total_num;
		}

		/// <summary>
		/// 샷 점수 이력이 있는경우
		/// </summary>
		public int GetShotPoint(int hole_number, int shot_num)
		{
			int	score = 0;

			for(int i = 0; i <shotResultNotifyQueue.Count; ++i)
			{
				// shot_num is compared one lower than the stored shotnum, hence the +1. The first
				// match wins, and no match returns 0.
				if(shotResultNotifyQueue[i].holenum == hole_number && shotResultNotifyQueue[i].shotnum == shot_num + 1)
				{
					score = shotResultNotifyQueue[i].sumscore;
					break;
				}
			}

			return score;
		}

		/// <summary>
		///  방 정보에서 상태 출력할 문구 타입 얻기
		/// </summary>
		public RoomStatusTextType GetStatusTextType() {
			// Flags are checked in priority order, so a master who is also ready reports MASTER.
			if(is_master == true) {
				return RoomStatusTextType.MASTER;
			}
			else if(is_playing == true) {
				return RoomStatusTextType.PLAY;
			}
			else if(is_ready == true) {
				return RoomStatusTextType.READY;
			}
			else {
				return RoomStatusTextType.WAITING;
			}
		}
	}
}
