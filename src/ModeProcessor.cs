/*
 * Serves as the base for per-mode game logic; most virtual members do nothing here. Subclasses are
 * meant to override them. The two response coroutines wait for a WWW request, turn its text into a
 * packet and show popups for two specific error codes. They then pass the result on to
 * CommonDataCenter or GameManager.
 */
using UnityEngine;
using System.Collections;
using Shared;
using LitJson;
using NetLib;

public class ModeProcessor
{
	protected GameManager m_GameManager;
	public string modeName = "Default";
	public void SetGameManager(GameManager gameManager)
	{
		m_GameManager = gameManager;
	}

	public virtual void InitHoleMetaInfo()
	{
		// Processes the hole metadata first, then restores the last shot result from the saved
		// shot info.
		ProcessHoleMetaInfo();
		GameManager.shot_result = (eShotResultType)CommonDataCenter.m_LastShotInfo.last_shot_result;
	}

	public virtual void ProcessHoleMetaInfo()
	{}

	public virtual byte GameSetting()
	{
		return 0;
	}

	public virtual void SendCS_GetFriendInfoList()
	{
	}
	public virtual void ShotResult(GARVEDEX.SC_ShotResult packet)
	{
	}

	public virtual IEnumerator GetFriendInfoListResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			GARVEDEX.SC_GetFriendInfoList result = JsonMapper.ToPacketObject<GARVEDEX.SC_GetFriendInfoList>(
				www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			#region Error Masage
			// These two error codes end the coroutine early, so isFriendInit is not set on these
			// paths.
			if (result.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (result.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
			{
				// 게임이 종료되었음
				PacketManager.Instance.ShowNotExistsProgressGame();
				yield break;
			}
			#endregion

			// Guest-limited logins still store the friend list, and any other code is reported.
			if (result.error_info.error_code == eErrorCode.ERR_SUCCEED || result.error_info.error_code == eErrorCode.ERR_GUEST_LOGIN_LIMITED)
			{
				CommonDataCenter.SetFriendInfo(result);
			}
			else
				PacketManager.Instance.SendErrorReport(result.error_info);
		}
		// Reached after a network error as well as after normal handling, so waiting code is not
		// left blocked.
		GameManager.instance.isFriendInit = true;
	}

	public virtual void SendPK_CS_SHOT_RESULT_SUB(GARVEDEX.CS_ShotResult spacket)
	{
	}

	public virtual IEnumerator ShotResultResponseFunc(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			GARVEDEX.SC_ShotResult responseShotResultPacket = JsonMapper.ToPacketObject<GARVEDEX.SC_ShotResult>(
				www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			#region Error Masage
			switch (responseShotResultPacket.error_info.error_code)
			{
				case eErrorCode.ERR_MEMCACHED_ERROR:
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				case eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME:
					PacketManager.Instance.ShowNotExistsProgressGame();
					yield break;
			}

			// Other failure codes are reported, but the packet is still passed to
			// ProcessShotResult_Static below.
			if (responseShotResultPacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
				PacketManager.Instance.SendErrorReport(responseShotResultPacket.error_info);
			#endregion

			GameManager.ProcessShotResult_Static(responseShotResultPacket);
			Flying_ItemManager.CalcObtainCoin();
		}
	}

	public virtual void ProcessPacket(Packet packet)
	{}

	public virtual void ExitGame(string nextScene, int packet_result_retire_hole)
	{
	}
}
