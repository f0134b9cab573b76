using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	public class GameProgressData
	{
		public byte game_type;
		public byte current_hole;
		public GameScore_SingleGame score_list = new GameScore_SingleGame();
	}

	public class ShotInitInfo : ICloneable
	{
		// 모든 타수에서 기록해야 하는 정보
		public byte shot_number;    // 타수
		public byte shot_ground;

		public float start_x;       // 타구 시작 지점
		public float start_y;       // 타구 시작 지점
		public float start_z;       // 타구 시작 지점
		public byte wind_dir;
		public byte wind_speed;
		public byte distance_powerup;  // 타수의 거리 증가에 사용된 거리증가량

		public int used_skill_idx;
		public byte used_skill_level;
		public int used_buff_idx;
		
		public int ball_index;
		public int club_index;
		public byte is_autoputt;

		public int remain_skill_count;

		public ShotInitInfo()
		{
		}

		#region ICloneable
		/// <summary>
		/// Returns an independent copy. All fields are value types, so no later edit to one object
		/// reaches the other.
		/// </summary>
		public object Clone()
		{
			return new ShotInitInfo(this);
		}
		#endregion
		
		private ShotInitInfo(ShotInitInfo orginalObject)
		{
			this.shot_number			= orginalObject.shot_number;
			this.shot_ground			= orginalObject.shot_ground;
			this.start_x				= orginalObject.start_x;
			this.start_y				= orginalObject.start_y;
			this.start_z				= orginalObject.start_z;
			this.wind_dir				= orginalObject.wind_dir;
			this.wind_speed				= orginalObject.wind_speed;
			this.distance_powerup		= orginalObject.distance_powerup;
			this.used_skill_idx			= orginalObject.used_skill_idx;
			this.used_skill_level		= orginalObject.used_skill_level;
			this.used_buff_idx			= orginalObject.used_buff_idx;
			this.ball_index				= orginalObject.ball_index;
			this.club_index				= orginalObject.club_index;
			this.is_autoputt			= orginalObject.is_autoputt;
			this.remain_skill_count		= orginalObject.remain_skill_count;
		}

		// 숏의 정보를 초기화 한다
		public void Reset()
		{
			// shot_number, shot_ground, used_skill_level and is_autoputt keep their values across
			// a reset.
			start_x = 0;
			start_y = 0;
			start_z = 0;
			wind_dir = 0;
			wind_speed = 0;
			distance_powerup = 0;
			used_skill_idx = 0;
			used_buff_idx = 0;
			ball_index = 0;
			club_index = 0;
			remain_skill_count = 0;
		}
		
		// 현재 바람의 방향성
		public byte FinalWindDir
		{
			get
			{
				return wind_dir;
			}
		}
		
		public byte FinalWindSpeed
		{
			get
			{
				return wind_speed;
			}
		}
	}

	// 샷 결과 정보를 저장해  놓는 용도.
	public class ShotProgress : ICloneable
	{
		// 매번 결정되어야 하며 샷 결과에 따라 기록해야 하는 목록
		public ShotInitInfo shot_init = new ShotInitInfo();

		public byte is_shot;        // 해당 타수에서 샷이 성공했는가?
		public float shot_angle;    // 타격 각도
		/// <summary>
		/// Range 0.0 to 1.0.
		/// </summary>
		public float power_gauge_amount;        // 해당 타수에서 파워 게이지 수치 기록. 0.0 ~ 1.0 값으로 나타냄
		public float timing_value;  // 비거리 비율
		public float hit_value;     // 좌우 방향
		public float landing_area_value; // 착지 구역
		public float decided_shot_distance; // 결정된 샷 거리
		public byte is_perfect_shot; // 완벽한 샷이었는지?                                  

		public eShotType shot_type;      // 샷 타입
		public byte shot_club_number;   // 사용된 클럽 넘버
		public byte shot_result;  // 샷 결과

		public float end_x; // 타구 끝난 지점
		public float end_y; // 타구 끝난 지점
		public float end_z; // 타구 끝난 지점

		public int picked_random_skill;

		public List<int> available_consumable = new List<int>();  // 스킬 등 사용 가능 목록 기록.


		public List<byte> obtained_coin_list = new List<byte>();  //이번 타구에서 주운 코인

		public ShotProgress()
		{
		}

		#region ICloneable
		/// <summary>
		/// Deep copy: shot_init is cloned and both lists are rebuilt with ToList. A logged copy
		/// therefore does not change when the live shot is edited afterwards.
		/// </summary>
		public object Clone()
		{
			return new ShotProgress(this);
		}
		#endregion

		// 중복 할당하여 함수 호출에서 활용할 때
		private ShotProgress(ShotProgress originObject)
		{
			this.shot_init = originObject.shot_init.Clone() as ShotInitInfo;
			this.is_shot = originObject.is_shot;
			shot_angle = originObject.shot_angle;
			power_gauge_amount = originObject.power_gauge_amount;
			timing_value = originObject.timing_value;
			hit_value = originObject.hit_value;
			landing_area_value = originObject.landing_area_value;
			decided_shot_distance = originObject.decided_shot_distance;
			is_perfect_shot = originObject.is_perfect_shot;
			shot_type = originObject.shot_type;
			shot_club_number = originObject.shot_club_number;
			shot_result = originObject.shot_result;
			end_x = originObject.end_x;
			end_y = originObject.end_y;
			end_z = originObject.end_z;
			picked_random_skill = originObject.picked_random_skill;
			available_consumable = originObject.available_consumable.ToList<int>();
			obtained_coin_list = originObject.obtained_coin_list.ToList<byte>();

		}


		public void SetStopBallPos(float3 pos)
		{
			end_x = pos.x;
			end_y = pos.y;
			end_z = pos.z;
		}
	}

	// 샷 결과들을 연속적으로 저장할 구조
	public class ShotProgressList
	{
		private List<ShotProgress> list = new List<ShotProgress>();

		public ShotProgressList()
		{
		}

		/// <summary>
		/// Null when no shot has been recorded.
		/// </summary>
		public ShotProgress FIRST
		{
			get
			{
				if (list.Count == 0)
				{
					return null;
				}
				return list[0];
			}
		}

		/// <summary>
		/// The most recently added shot, or null when the list is empty.
		/// </summary>
		public ShotProgress LAST
		{
			get
			{
				if (list.Count == 0)
				{
					return null;
				}
				return list[list.Count - 1];
			}
		}

		/// <summary>
		/// Null entries are dropped silently, so FIRST and LAST never return a stored null.
		/// </summary>
		public void Add(ShotProgress shot_progress)
		{
			if (shot_progress != null)
			{
				list.Add(shot_progress);
			}
		}

		public bool Empty()
		{
			if (list.Count == 0)
			{
				return true;
			}
			return false;
		}
	}

}
