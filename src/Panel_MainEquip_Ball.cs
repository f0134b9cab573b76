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
	/// Hands the player's balls to the wrap content, four to a row.
	/// </summary>
	public void RefreshWrapContentByCurrentPlayerBall()
	{
		List<long> ballSeqs = CommonDataCenter.m_Inventory.GetPlayerBalls();
		Shared.CharacterInstanceDetail characterDetail = CommonDataCenter.GetCharacterDetail();
		WrapContent_BallItem.UpdateSeqsList(ballSeqs, 4);
	}
}
