/*
 * Counts down to an end time on the server clock, redrawing an hours, minutes and seconds label
 * each frame and invoking an optional callback once when the time is reached.
 */
using UnityEngine;
using System;

public class Slot_RemainTime : MonoBehaviour
{
	public UILabel Text_RemainTime;
	/// <summary>
	/// Starts at the current server time, so until SetRemainTime is called the countdown is already
	/// over and a set callback runs on the next Update.
	/// </summary>
	private	DateTime	m_endTime	= Time_Handler.ServerTime;
	private	Action		callback_endtime;

	void Update()
	{
		if( m_endTime.CompareTo(Time_Handler.ServerTime) > 0 ) {
			UpdateRemainTime();
		}
		else if( callback_endtime != null ) {
			callback_endtime();
			callback_endtime = null;
		}
	}

	void UpdateRemainTime()
	{
		if( Text_RemainTime == null ) {
			return;
		}

		TimeSpan remainTime = m_endTime - Time_Handler.ServerTime;
		// Days are not shown: 1 day 2 h 5 min 9 s remaining renders as 02 : 05 : 09.
		string tempText = string.Format( "[FFF000]{0:D2} : {1:D2} : {2:D2}[-]", remainTime.Hours, remainTime.Minutes, remainTime.Seconds );
		Text_RemainTime.text = string.Format( Localization.Get("CHALLENGE_REMAIN_TIME"), tempText );
	}

	public void SetRemainTime( DateTime endTime ) {
		m_endTime	= endTime;
	}

	public void SetCallback( Action callback ) {
		callback_endtime	= callback;
	}
}
