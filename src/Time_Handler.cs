using System;
using UnityEngine;

/// <summary>
/// 서버 시간과 티펙(골프공) 충전, 친구목록 재요청 시간 관리.
/// ServerTime 은 패킷의 server_time 으로 맞추고, 그 뒤로는 흐른 시간만큼 더해서 돌려준다.
/// </summary>
public class Time_Handler
{
	static Time_Handler instance;
	public static Time_Handler Instance
	{
		get
		{
			if (instance == null)
				instance = new Time_Handler();
			return instance;
		}
	}

	static DateTime m_serverTime;
	static float m_serverTimeSetAt;
	static bool m_serverTimeSet;

	// 서버 시간을 받기 전에는 기기의 UTC 시간
	public static DateTime ServerTime
	{
		get
		{
			if (!m_serverTimeSet)
				return DateTime.UtcNow;
			return m_serverTime.AddSeconds(Time.realtimeSinceStartup - m_serverTimeSetAt);
		}
		set
		{
			m_serverTimeSet = true;
			m_serverTime = value;
			m_serverTimeSetAt = Time.realtimeSinceStartup;
		}
	}

	// 티펙 최대 보유 수(자동 충전 한도), 상단 메뉴에 "n/20" 으로 표시
	const int TEEPEG_MAX = 20;
	// 구매로 가질 수 있는 티펙 최대 수
	const int TEEPEG_MAX_COUNT = 999;

	// 친구 목록을 다시 요청하기까지의 시간(초)
	public float m_Frnd_Chargetime = 60f;
	// 최초 접속 후 친구 목록을 받기 전이면 true (씬 이동 대기)
	public bool m_is_new_frnd;

	public bool m_isSendDoShot;
	public bool m_isDoShotResponseSucceed;

	public int get_Teepeg_Max()
	{
		return TEEPEG_MAX;
	}

	public int get_Teepeg_Max_Count()
	{
		return TEEPEG_MAX_COUNT;
	}

	// 다음 티펙 충전까지 남은 시간(초): 마지막 충전 시각 + 충전까지 남은 시간 - 현재 서버 시간
	public float get_Teepeg_Remaintime()
	{
		Shared.UserInfo user = CommonDataCenter.m_userInfo;
		double elapsed = (ServerTime - user.ball_last_charged).TotalSeconds;
		double remain = user.time_left_to_charge - elapsed;
		return remain > 0 ? (float)remain : 0f;
	}

	// 친구 목록을 받았을 때
	public void Init_FrndListtime()
	{
		m_is_new_frnd = false;
	}
}
