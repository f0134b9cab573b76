using UnityEngine;
using System.Collections.Generic;
using Shared;

public class PvpUserEffectManager_AI : MonoBehaviour
{
	private Dictionary<int, Vector3> currentUserShot = new Dictionary<int, Vector3>(); // slotNum, vector

	// fx
	public PvpUserEffect[] Obj_UserEffect = new PvpUserEffect[4];	// fx 오브젝트

	/// <summary>
	/// Shows landing effects only in PVP or vs mode; all effects are hidden before the current ones
	/// are rebuilt.
	/// </summary>
	public void Show()
	{
		if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager_AI.instance.isVsMode)
		{
			return;
		}
		Hide();							// 하나 켜기전에 비활성화부터 시켜줌.
		MakeCurrentShotDictionary();	// 현재 샷 딕셔너리를 만들어줌.
		ActiveEffect();					// 만들어진 딕셔너리를 활용해 해당하는 이펙트를 찾은뒤 활성화 시켜줌.
	}

	public void Hide()
	{
		if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager_AI.instance.isVsMode)
		{
			return;
		}
		for (int i = 0; i < Obj_UserEffect.Length; i++)
		{
			Obj_UserEffect[i].Deactivate();
		}
	}

	// 현재샷 딕셔너리.
	private void MakeCurrentShotDictionary()
	{
		currentUserShot.Clear();	// 딕셔너리 비우기.
		int myCurrentShot = CommonDataCenter.m_PVPModeData.m_ShotCount;	// 현재 샷수.

		// 각 유저를 뒤지면서 딕셔너리에 넣어줌.
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

			// 자기는 빼준다.
			if (pui.userCode == PacketManager.Instance.userCode.Get()) continue;

			// ShotNotify안에 현재 Shot이 있으면 딕셔너리에 넣어준다.
			for (int j = 0; j < pui.shotResultNotifyQueue.Count; j++)
			{
				SC_UserShotResultNotify packet = pui.shotResultNotifyQueue[j];
				if (myCurrentShot == packet.shotcnt && pui.userCode != PacketManager.Instance.userCode.Get())
				{
					// Add throws if two players share a slot number.
					currentUserShot.Add(pui.slotNum, TypeCast.Cast(packet.epos));
					break;
				}
			}
		}
	}

	// 현재 게임 순서.
	private void ActiveEffect()
	{
		int mycurrentOrder = GetMyCurrentOrder();

		for (int i = 0; i < 4; i++)
		{
			Vector3 pos;
			if (currentUserShot.TryGetValue(i, out pos))
			{
				InGameUserMeta_AI userMeta = GameManager_AI.GetUserData(i);
				if(mycurrentOrder > userMeta.currentOrder) // 자기 차례보다 이전 유저의 결과만 fx를 들어냄.
				{
					if (i < Obj_UserEffect.Length) Obj_UserEffect[i].Activate(pos);
				}
			}
		}
	}

	// 현재 게임 순서를 가져옴.
	private int GetMyCurrentOrder()
	{
		for (int i = 0; i < 4; i++)
		{
			InGameUserMeta_AI userMeta = GameManager_AI.GetUserData(i);
			if(userMeta.isMe)
			{
				return userMeta.currentOrder;
			}
		}
		return 0;
	}
}
