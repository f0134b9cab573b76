using UnityEngine;

namespace Shared
{
	// 강화 보너스 종류
	public enum eEnchantBonusType
	{
		/// <summary>
		/// Values are grouped in bands of ten by effect family (stats, gain, penalties, distance,
		/// landing area, wind, putting, gauge, hole skills), and the gaps are left open, so a new
		/// kind belongs in its family's band.
		/// </summary>
		NONE = 0,
		ADD_STAT_POWER = 1,                  // 아이템 능력치 상승 : PANG
		ADD_STAT_MENTAL = 2,                  // 아이템 능력치 상승 : PANG
		ADD_STAT_IMPACT = 3,                  // 아이템 능력치 상승 : PANG
		ADD_STAT_CONTROL = 4,                  // 아이템 능력치 상승 : PANG
		/// <summary>
		/// Unlike values 1 to 4, this one raises all four stats at once rather than a single stat.
		/// </summary>
		GB_ADD_STAT_ALL = 5,						// 아이템 능력치 전체 상승
		GB_GOLD_GAIN = 10,                 // 골드 획득량 상승 : 수치
		GB_EXP_GAIN = 11,                 // 경험치 획득량 상승 : 수치
		/// <summary>
		/// Unlike the separate rough and bunker kinds 21 to 24, this value covers both penalties in
		/// one.
		/// </summary>
		NERF_BUNKER_ROUGH_PANELTY = 20,           // 러프 벙커 불이익 저하 : 수치 % (효과 종료 이후부터 영향력 상실)
		GB_DEC_ROUGH_PENALTY = 21,                         // 러프 불이익 감소 : %
		GB_DEC_BUNKER_PENALTY = 22,                         // 벙커 불이익 감소 : %
		/// <summary>
		/// The _BALL variants carry their own caps in the trailing comments (20, 15, 0.3, 40),
		/// separate from the uncapped club and buff kinds.
		/// </summary>
		GB_DEC_ROUGH_PENALTY_BALL = 23,                       // 러프 불이익 감소 : % MAX 20
		GB_DEC_BUNKER_PENALTY_BALL = 24,                       // 벙커 불이익 감소 : % MAX 20
		GB_INC_DISTANCE_METER = 30,                         // 비거리 증가 : 미터
		GB_INC_TEESHOT_DISTANCE = 31,                           // 티샷 비거리 증가 : 미터
		GB_INC_DISTANCE_PERCENTAGE = 32,                             // 비거리 수치 : %
		GB_INC_DISTANCE_METER_BALL = 33,                           // 비거리 증가 : 미터
		GB_INC_TEESHOT_DISTANCE_BALL = 34,                         // 티샷 비거리 증가 : 미터
		GB_INC_DISTANCE_METER_BUFF = 35,                           // 비거리 증가 : 미터
		GB_DEC_DISTANCE_THEME_PERCENTAGE = 36,                     // 스테이지 비거리 감소 : % (효과 스테이지 종료 시 스테이지만 영향력 상실)
		GB_DEC_LANDING_AREA = 40,                             // 낙하지점 범위 감소 : %
		GB_DEC_LANDING_AREA_PERCENTAGE = 41,                       // 낙하지점 범위 감소 : %
		GB_DEC_LANDING_AREA_PERCENTAGE_BALL = 42,                    // 낙하지점 범위 감소 : % MAX 20
		GB_DEC_LANDING_AREA_PERCENTAGE_BUFF = 43,                    // 낙하지점 범위 감소 : %
		/// <summary>
		/// Despite the INC in its name, the existing comment calls this a decrease; the name and
		/// meaning do not agree.
		/// </summary>
		GB_INC_LANDING_AREA_THEME_PERCENTAGE = 44,                   // 스테이지 낙하지점 감소 : % (효과 스테이지 종료 시 스테이지만 영향력 상실)
		GB_DEC_WIND = 46,                             // 풍향 보정 감소 : %
		GB_DEC_WIND_BALL = 47,                                // 풍향 보정 감소 : % MAX 15
		GB_WIND_USELESS = 48,                             // 풍향 무효 - 확률 : %
		GB_DEC_WIND_CLUB = 49,                             // 바람 불이익 감소 : 미터
		GB_INC_PUTTING_GUIDE_LENGTH = 50,                       // 퍼팅 가이드 길이 증가 : 미터
		GB_INC_PUTTING_GUIDE_LENGTH_BALL = 51,                     // 퍼팅 가이드 길이 증가 : 미터 MAX 0.3
		GB_INC_PUTTING_GUIDE_LENGTH_BUFF = 52,						// 퍼팅 가이드 길이 증가 : 미터
		GB_DEC_PUTTING_GUIDE_LENGTH_THEME = 53,					// 스테이지 퍼팅 가이드 길이 감소 : 미터
		GB_DEC_PUTTING_GUIDE_LENGTH_SKILL = 54,					// 홀마다 퍼팅 가이드 길이 감소 : 미터
		GB_DEC_POWER_GAUGE_SPEED = 56,                           // 파워 게이지 속도 감소 : %
		GB_DEC_POWER_GAUGE_SPEED_BALL = 57,                         // 파워 게이지 속도 감소 : %
		GB_DEC_POWER_GAUGE_SPEED_PERCENT = 58,						// 스테이지 파워게이지 속도 감소 : %
		/// <summary>
		/// Despite the INC in its name, the existing comment calls this a slowdown, the same as 56
		/// to 58.
		/// </summary>
		GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE = 59,            // 파워 게이지 속도 감소 : %
		GB_INC_NICE_SHOT_ZONE_LENGTH = 60,                         // 파워 게이지 나이스 샷 지점 길이 증가 : %
		GB_INC_NICE_SHOT_ZONE_LENGTH_BALL = 61,                        // 파워 게이지 나이스 샷 지점 길이 증가 : % MAX 40
		GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF = 62,						// 파워 게이지 나이스 샷 지점 길이 증가 : %
		GB_INC_AUTO_PUTTING_LENGTH = 66,                       // 자동 퍼팅 길이 증가 : 미터
		/// <summary>
		/// From 100 upward the values are per-hole effects tied to hole-condition skills.
		/// </summary>
		GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL = 100,				// 홀마다 러프, 벙커 불이익 감소
		GB_DEC_CON_WIND_SKILL = 101,                       // 홀마다 바람의 세기 감소 : %
		GB_INC_CON_RIGHT_CURVE_SKILL = 102,                        // eHOLE_CONDITION_SKILL_TYPE_CON 스킬 마다 x unit 만큼 우측으로 휘어짐
		GB_INC_CON_LEFT_CURVE_SKILL = 103,                        // eHOLE_CONDITION_SKILL_TYPE_CON 스킬 마다 x unit 만큼 좌측으로 휘어짐
		GB_INC_CON_DISTANCE_SKILL = 104,						// 홀마다 비거리 증가
		GB_INC_CON_SHOT_ZONE_LENGTH_SKILL = 105,                       // 홀마다 나이스 샷 지점 길이 증가 : % MAX 40
		GB_DEC_CON_POWER_GAUGE_SPEED_SKILL = 106,                        // 홀마다 파워게이지 이동 속도 감소 %
		GB_INC_CON_PUTTING_GUIDE_LENGTH_SKILL = 107,					// 홀마다 퍼팅 가이드 길이 증가 : 미터
		GB_DEC_PER_LANDING_AREA_SKILL = 108,						// 홀마다 낙하지점 결정 범위가 x 만큼 감소
		/// <summary>
		/// This value is one past the highest kind, 108, so it can serve as an exclusive upper
		/// bound.
		/// </summary>
		MAX = 109,
	};
}
