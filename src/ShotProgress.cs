/*
 * Holds a shot's data with most numeric values inside CSecureVar wrappers, and converts it to and
 * from the plain Shared.ShotProgress and Shared.ShotInitInfo. Properties route every read and
 * write through a wrapper's Get and Set, so callers work with plain floats and bytes. The
 * conversions copy field by field, and list fields are assigned by reference, so both objects then
 * share the same list. FinalWindSpeed reduces the stored wind speed by enchant bonuses.
 */
using UnityEngine;

using System.Collections.Generic;

public class ShotProgress_Secure
{
	public byte						is_shot = 0;					// 샷 성공여부

	public byte						shot_result;//2014.01.24 추가 (성형 샷결과추가)

	// 샷 시작 정보(<- 이 데이터는 다른 게이머들에게 전달이 되어야 합니다.)
	public ShotInitInfo_Secure shot_init = new ShotInitInfo_Secure();			// particle_select

	// 샷 정보(<- 변조가 안되기 위해서 암호화 처리를 해둡니다.)	
	#region 암호화처리 위함
	public GALSATO.CSecureVar<float> 		cs_shot_angle				= new GALSATO.CSecureVar<float>();			// 0~360, part_cycle
	public GALSATO.CSecureVar<float> 		cs_power_gauge_amount		= new GALSATO.CSecureVar<float>();			// 파워 게이지  
	public GALSATO.CSecureVar<float> 		cs_timing_value				= new GALSATO.CSecureVar<float>();			// 줌인시 만약 타이밍 게이지가 있다면 그 value        
	public GALSATO.CSecureVar<float> 		cs_hit_value				= new GALSATO.CSecureVar<float>();			// 임팩트 맞춤 정도                                  
	public GALSATO.CSecureVar<float> 		cs_landing_area_value		= new GALSATO.CSecureVar<float>();			// 착지타격 맞춤 정도                                
	public GALSATO.CSecureVar<float> 		cs_decided_shot_distance	= new GALSATO.CSecureVar<float>();			// 결정된 샷 거리
	public GALSATO.CSecureVar<byte> 			cs_shot_type				= new GALSATO.CSecureVar<byte>();			// 00 : NONE, 01 : BEST, 02 : CENTRE, 03 : MISS
	public GALSATO.CSecureVar<byte> 			cs_shot_club_number			= new GALSATO.CSecureVar<byte>();
	public GALSATO.CSecureVar<short> 		cs_skill_point				= new GALSATO.CSecureVar<short>();			// 사용된 스킬 포인트
	
	#endregion

	#region properties
	/// <summary>
	/// Each property below reads and writes only its CSecureVar, so setting shot_angle stores the
	/// value in cs_shot_angle and nowhere else.
	/// </summary>
	public float shot_angle
	{
		get { return cs_shot_angle.Get(); }
		set { cs_shot_angle.Set(value); }
	}
	public float power_gauge_amount
	{
		get { return cs_power_gauge_amount.Get(); }
		set { cs_power_gauge_amount.Set(value); }
	}
	public float timing_value
	{
		get { return cs_timing_value.Get(); }
		set { cs_timing_value.Set(value); }
	}
	public float hit_value
	{
		get { return cs_hit_value.Get(); }
		set { cs_hit_value.Set(value); }
	}
	public float landing_area_value
	{
		get { return cs_landing_area_value.Get(); }
		set { cs_landing_area_value.Set(value); }
	}
	public float decided_shot_distance
	{
		get { return cs_decided_shot_distance.Get(); }
		set { cs_decided_shot_distance.Set(value); }
	}
	/// <summary>
	/// Backed by cs_shot_type rather than a field with its own name; the value is the shot-type
	/// code.
	/// </summary>
	public byte is_perfect_shot
	{
		get { return cs_shot_type.Get(); }
		set { cs_shot_type.Set(value); }
	}
	public byte shot_club_number
	{
		get { return cs_shot_club_number.Get(); }
		set { cs_shot_club_number.Set(value); }
	}
	#endregion

	/// <summary>
	/// Both conversions assign this list by reference, so the secure and plain objects share it;
	/// the same holds for obtained_coin_list.
	/// </summary>
	public List<int> 				available_consumable = new List<int>();		// 사용 가능한 소모성 템	//2014.01.24 소모성템 체크에 사용
	public int						picked_random_skill	= 0;

	public List<byte>				obtained_coin_list = new List<byte>();		//	table_idx byte list 

	/// <summary>
	/// Creates a new secure object. shot_init goes through ShotInitInfo_Secure.OriginToSecure, the
	/// wrapped values through their property setters, and the remaining fields by plain assignment.
	/// </summary>
	public static ShotProgress_Secure OriginToSecure(Shared.ShotProgress org)
	{
		ShotProgress_Secure item = new ShotProgress_Secure();

		item.shot_init				= ShotInitInfo_Secure.OriginToSecure(org.shot_init);
		item.is_shot				= org.is_shot;
		item.shot_angle				= org.shot_angle;
		item.power_gauge_amount		= org.power_gauge_amount;
		item.timing_value			= org.timing_value;
		item.hit_value				= org.hit_value;
		item.landing_area_value		= org.landing_area_value;
		item.decided_shot_distance	= org.decided_shot_distance;
		item.is_perfect_shot		= org.is_perfect_shot;
		item.shot_club_number		= org.shot_club_number;
		item.shot_result			= org.shot_result;//2014.01.24 추가 (성형 샷결과추가)
		item.available_consumable	= org.available_consumable;
		item.picked_random_skill	= org.picked_random_skill;
		item.obtained_coin_list		= org.obtained_coin_list;
		

		return item;
	}

	/// <summary>
	/// Mirrors OriginToSecure, reading the wrapped values through the property getters so the plain
	/// object receives decoded numbers.
	/// </summary>
	public static Shared.ShotProgress SecureToOrigin(ShotProgress_Secure sec)
	{
		Shared.ShotProgress item = new Shared.ShotProgress();

		item.shot_init				= ShotInitInfo_Secure.SecureToOrigin(sec.shot_init);
		item.is_shot				= sec.is_shot;
		item.shot_angle				= sec.shot_angle;
		item.power_gauge_amount		= sec.power_gauge_amount;
		item.timing_value			= sec.timing_value;
		item.hit_value				= sec.hit_value;
		item.landing_area_value		= sec.landing_area_value;
		item.decided_shot_distance	= sec.decided_shot_distance;
		item.is_perfect_shot		= sec.is_perfect_shot;
		item.shot_club_number		= sec.shot_club_number;
		item.shot_result			= sec.shot_result;//	2014.01.24 추가 (성형 샷결과추가)
		item.available_consumable	= sec.available_consumable;	// 사용 가능한 소모성 템	//2014.01.24 소모성템 체크에 사용
		item.picked_random_skill	= sec.picked_random_skill;
		item.obtained_coin_list		= sec.obtained_coin_list;
		return item;
	}
}

/// <summary>
/// Starting state of a shot: the start position is wrapped in CSecureVar, next to plain wind,
/// power-up, buff, skill and auto-putt fields.
/// </summary>
public class ShotInitInfo_Secure
{
	public byte						shot_number = 0;				// particle_select	
	#region 암호화처리 위함
	public GALSATO.CSecureVar<float> cs_start_x	= new GALSATO.CSecureVar<float>();
	public GALSATO.CSecureVar<float> cs_start_y	= new GALSATO.CSecureVar<float>();
	public GALSATO.CSecureVar<float> cs_start_z	= new GALSATO.CSecureVar<float>();
	#endregion
	public byte						is_in_green		= 0;			// particle_select	
	public byte						wind_dir;						// particle_select
	public byte						wind_speed;						// particle_select
	public byte						distance_powerup;				// 비거리 부스트 아이템 사용
	public short					skill_gauge_amount;				// 스킬 게이지
	public int						used_buff_idx;					// 사용된 커맨드소모성(숙달버프,적중버프 등)
	
	public int						used_skill_idx;					// 사용된 스마트풋 스킬
	public int						remain_skill_count = 0;			// 남은 사용 횟수	
	public byte is_autoputt = 0;

	#region properties
	public float start_x
	{
		get { return cs_start_x.Get(); }
		set { cs_start_x.Set(value); }
	}
	public float start_y
	{
		get { return cs_start_y.Get(); }
		set { cs_start_y.Set(value); }
	}
	public float start_z
	{
		get { return cs_start_z.Get(); }
		set { cs_start_z.Set(value); }
	}
	//2014.01.23 추가(콘 무력화스킬 추가)
	public byte FinalWindDir
	{
		get
		{
			return this.wind_dir;
		}
	}
	/// <summary>
	/// Subtracts two enchant wind reductions from wind_speed and clamps the result at 0; wind 5
	/// with reductions 3 and 4 gives 5 - 7 = -2, which is returned as 0. The subtraction runs in
	/// int, so it can go below zero before the clamp.
	/// </summary>
	public byte FinalWindSpeed
	{
		get
		{
			byte excludeWindAmount = 0;
			
			//Enchant로 부스팅
			excludeWindAmount += (byte)CommonDataCenter.GetBonusVars (Shared.eEnchantBonusType.GB_DEC_WIND_CLUB);
			excludeWindAmount += (byte)CommonDataCenter.GetBonusVars (Shared.eEnchantBonusType.GB_DEC_CON_WIND_SKILL);
			
			return (byte)Mathf.Max (wind_speed - excludeWindAmount, 0);
		}
	}
	public byte FinalDistancePowerUp
	{
		get
		{
			byte finalValue = 0;

			return finalValue;
		}
	}
	#endregion

	public static ShotInitInfo_Secure OriginToSecure(Shared.ShotInitInfo org)
	{
		// Creates a fresh object; the start coordinates pass through the wrapped properties, and
		// every other field is assigned directly.
		ShotInitInfo_Secure item = new ShotInitInfo_Secure();
		item.shot_number = org.shot_number;
		item.start_x = org.start_x;
		item.start_y = org.start_y;
		item.start_z = org.start_z;
		item.wind_dir = org.wind_dir;
		item.wind_speed = org.wind_speed;
		item.distance_powerup = org.distance_powerup;
		item.used_buff_idx = org.used_buff_idx;
		item.used_skill_idx = org.used_skill_idx;
		item.remain_skill_count = org.remain_skill_count;
		item.is_autoputt = org.is_autoputt;
		
		return item;
	}

	public static Shared.ShotInitInfo SecureToOrigin(ShotInitInfo_Secure sec)
	{
		Shared.ShotInitInfo item = new Shared.ShotInitInfo();
		item.shot_number =  sec.shot_number;
		item.start_x = sec.start_x;
		item.start_y = sec.start_y;
		item.start_z = sec.start_z;
		item.wind_dir = sec.wind_dir;
		item.wind_speed = sec.wind_speed;
		item.distance_powerup = sec.distance_powerup;
		item.used_buff_idx = sec.used_buff_idx;
		item.used_skill_idx = sec.used_skill_idx;
		item.remain_skill_count = sec.remain_skill_count;
		item.is_autoputt = sec.is_autoputt;
		return item;
	}

	/// <summary>
	/// Zeroes the shot number, start position, power-up, buff, skill and auto-putt fields;
	/// wind_dir, wind_speed and remain_skill_count keep their values.
	/// </summary>
	public void Reset()
	{	
		shot_number = 0;                              
		start_x = 0;                       
		start_y = 0;                       
		start_z = 0;                        
		distance_powerup = 0;     
		used_buff_idx = 0;
		used_skill_idx = 0;
		is_autoputt = 0;
	}
}
