/*
 * Animates a number label counting toward a target set through SetValue. Each frame Update moves
 * m_point toward m_target and writes it with thousands separators. An effect object can be shown
 * while the count rises.
 */
using UnityEngine;
using System.Collections;

public class Betting : MonoBehaviour {
	public UILabel Label_num;
	public GameObject Effect;
	public ParticleSystem particle;

	private int m_point = 0;
	private int m_target = 0;
	/// <summary>
	/// isPlayEffect is true only while EffectTimeCheck runs. isRisingPoint is set by Update while
	/// the count is short of the target. Together they stop SetValue from starting a second effect
	/// mid-count.
	/// </summary>
	private bool isPlayEffect = false;
	private bool isRisingPoint = false;
	private bool isNeedToUpdate = false;

	void Update()
	{
		if ( isNeedToUpdate )
		{
			// These three large steps add up within one frame. For example, with 0 toward 150000:
			// +20000 gives 20000, +2000 gives 22000, +200 gives 22200, then +20 below gives 22220.
			if ( m_point < m_target - 100000 )
			{
				m_point += 20000;
			}
			if ( m_point < m_target - 10000 )
			{
				m_point += 2000;
			}
			if ( m_point < m_target -1000 )
			{
				m_point += 200;
			}

			// Near the target the steps are 20, then 2, then 1, so the counter lands exactly on
			// the target. If the target is below the current value, the counter drops straight to
			// the target.
			if ( m_point < m_target - 100 )
			{
				m_point += 20;
			}
			else if ( m_point < m_target - 10 )
			{
				m_point += 2;
			}
			else if ( m_point < m_target )
			{
				m_point += 1;
			}
			else if ( m_point > m_target )
			{
				m_point = m_target;
			}


			if ( m_point == m_target )
			{
				if ( particle != null )
				particle.loop = false;
				isRisingPoint = false;
				isNeedToUpdate  = false;
			}
			else
			{
				isRisingPoint = true;
			}
			Label_num.text = string.Format ( "{0:n0}", m_point );
		}
	}

	/// <summary>
	/// When showEffect is false, the value jumps straight to the target. isNeedToUpdate is still
	/// set so the label is rewritten next frame. fromZero runs after the target is stored, so
	/// counting restarts from 0 even in that case.
	/// </summary>
	public void SetValue( int target, bool showEffect = true, bool fromZero = false )
	{
		if ( !showEffect )
		{
			m_point = target;
			m_target = target;
		}
		else
		{
			if ( !isPlayEffect && !isRisingPoint )
			{
				if ( particle == null )
				{
					if ( m_point < target )
					{
						// Without a particle system, the effect only flashes for two seconds, and
						// only when the count will rise.
						StartCoroutine( EffectTimeCheck() );
					}
				}
				else
				{
					Effect.SetActive ( true );
				}
			}
			m_target = target;
		}
		if ( fromZero ) 
		{
			m_point = 0;
		}
		isNeedToUpdate = true;
	}

	IEnumerator EffectTimeCheck()
	{
		isPlayEffect = true;
		Effect.SetActive ( true );
		yield return new WaitForSeconds(2f);
		Effect.SetActive ( false );
		isPlayEffect = false;
	}
}
