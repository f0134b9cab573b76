/*
 * Shows a pair of touch hint sprites seven seconds after activation, but only in stage mode on
 * holes whose index is below 7; elsewhere they stay hidden and activation is ignored.
 */
using UnityEngine;
using System.Collections;

public class TouchButton : MonoBehaviour {

	public UISprite touch;
	public UISprite touch01;

	private bool isUsed;

	void Start()
	{
		if (CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame && CommonDataCenter.m_StageModeData.current_hole_idx < 7)
		{
			isUsed = true;
		}
		else
		{
			isUsed = false;
			touch.enabled = false;
			touch01.enabled = false;
		}
	}

	public void SetActive(bool active)
	{
		if (!isUsed)
		{
			return;
		}

		if (active)
		{
			StartCoroutine("Active");
		}
		else
		{
			StopCoroutine("Active");
			touch.enabled = false;
			touch01.enabled = false;
		}
	}

	IEnumerator Active()
	{
		yield return new WaitForSeconds(7.0f);
		touch.enabled = true;
		touch01.enabled = true;
	}

}
