using UnityEngine;
using System.Collections.Generic;

public class Panel_MainEquip_Ball : MonoBehaviour
{
	public UIWrapContent_Locker_InClubBagItem WrapContent_BallItem;


	void OnEnable()
	{
		RefreshWrapContentByCurrentPlayerBall();
	}

	/// <summary>
	/// Reads the ball list and character detail; nothing is passed to the wrap content here.
	/// </summary>
	public void RefreshWrapContentByCurrentPlayerBall()
	{
		List<long> ballSeqs = CommonDataCenter.m_Inventory.GetPlayerBalls();
		Shared.CharacterInstanceDetail characterDetail = CommonDataCenter.GetCharacterDetail();
	}
}
