/*
 * Add-friends panel with two lists: incoming requests waiting for an answer, and search results
 * that start out as the server's recommendations. Enabling the panel requests social info unless
 * the last request was sent within ten seconds; refresh forces it, and the reply fills both lists.
 * A nickname search replaces the search list with a single result. Request, reject and accept
 * store their target in FInfo_Saved before sending, and each success handler removes that entry
 * from its list and redraws it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_FriendsInfo_AddFriends : MonoBehaviour
{
#region INSPECTOR_MEMBER
	public UILabel Label_Acceptance = null;
	public UIWrapContent_Friend WC_WaitingFriend = null;

	public UIButton Button_Search = null;
	public UIInput Input_SearchFriend = null;
	public UIWrapContent_Friend WC_SearchFriend = null;
#endregion

#region MEMBER
	private List<Shared.FriendInfoBase> List_WaitingFriends = new List<Shared.FriendInfoBase>();
	private List<Shared.FriendInfoBase> List_SearchFriends = new List<Shared.FriendInfoBase>();
	
	/// <summary>
	/// Target of the latest request, reject or accept, removed by List.Remove in the matching
	/// success handler, so it should be an object taken from that list; each new call overwrites
	/// it.
	/// </summary>
	private Shared.FriendInfoBase FInfo_Saved = null;

	/// <summary>
	/// MinValue lets the first non-forced reload pass the age check.
	/// </summary>
	private System.DateTime DateTime_LastReloaded = System.DateTime.MinValue;
	/// <summary>
	/// Seconds a loaded list counts as fresh: reopening 4 seconds after a send sends nothing,
	/// reopening after 11 seconds reloads.
	/// </summary>
	private float MaxReloadTime = 10.0f;
#endregion
	private IEnumerator SocialGetInfoResponseFunc(WWW www)
	{
		yield return www;

		if(www.error == null)
		{
			GARVEDEX.SC_SocialGetInfo spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_SocialGetInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			//DB통신 실패하면 새로하기
			//memcached 에러 체크하고 나머지 에러는 닫는다
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
				// Each waiting entry is upcast to the base type so both wrap contents take the
				// same list type.
				List<Shared.FriendInfoBase> waitingInfoList = new List<Shared.FriendInfoBase>();
				for(int i = 0;i < spacket.m_waitingFriendList.Count; i++)
				{
					Shared.FriendInfoWaiting tmpInfo = spacket.m_waitingFriendList[i];

					Shared.FriendInfoBase convInfo = tmpInfo;
					waitingInfoList.Add(convInfo);
				}

				// The waiting count fills the first format slot, e.g. three pending requests give
				// "3".
				Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_ADD_FRIENDS_ACCEPTANCE"), spacket.m_waitingFriendList.Count.ToString());
				List_WaitingFriends = waitingInfoList;

				WC_WaitingFriend.UpdateSeqsList(List_WaitingFriends);

				// The server's recommendation list serves as the search list until a search
				// replaces it.
				List_SearchFriends = spacket.m_recommendFriendList;
				WC_SearchFriend.UpdateSeqsList(List_SearchFriends);
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}
	
	private void ReloadList(bool isForceUpdate = false)
	{
		System.DateTime nowDate = System.DateTime.Now;
		
		System.TimeSpan diff = nowDate - DateTime_LastReloaded;
		
		// The timestamp is set when the request is sent, so even a failed request holds off
		// non-forced reloads for ten seconds, and the cleared lists stay empty until a reply fills
		// them.
		if(isForceUpdate || diff.TotalSeconds > MaxReloadTime)
		{
			FInfo_Saved = null;
			List_SearchFriends.Clear();
			List_WaitingFriends.Clear();
			DateTime_LastReloaded = nowDate;

			GARVEDEX.CS_SocialGetInfo spacket = new GARVEDEX.CS_SocialGetInfo();

			string sendPacket = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetInfo.aspx", sendPacket, SocialGetInfoResponseFunc, true, false);
		}
	}
	
	/// <summary>
	/// Non-forced, so quick reopenings reuse the lists already loaded.
	/// </summary>
	void OnEnable()
	{
		ReloadList();
	}
	
	//새로고침
	public void OnButton_Refresh()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		ReloadList(isForceUpdate : true);
	}

	IEnumerator SEND_FIND_USER(WWW www)
	{
		yield return www;

		// Re-enabled before any check, so every reply, including transport errors and server
		// failures, allows a new search.
		Button_Search.isEnabled = true;

		if(www.error == null)
		{
			GARVEDEX.SC_SocialFindUser spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_SocialFindUser>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			//DB통신 실패하면 새로하기
			//memcached 에러 체크하고 나머지 에러는 닫는다
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			// Each listed error code shows a popup under its own localization key; unlisted codes
			// go to SendErrorReport without a popup.
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_WRONG_PARAMS)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_WRONG_PARAMS"), null, PopupColorType.Blue, false);
			}
			else if (spacket.error_info.error_code == Shared.eErrorCode.ERR_UNKNOWN)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_UNKNOWN"), null, PopupColorType.Blue, false);
			}
			else if(spacket.error_info.error_code == Shared.eErrorCode.ERR_DB_CONN_FAILED)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_DB_CONN_FAILED"), null, PopupColorType.Blue, false);
			}
			else if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_TARG_USER_NOT_FOUND"), null, PopupColorType.Blue, false);
			}
			else if(spacket.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_DB_ACCESS_EXCEPTION"), null, PopupColorType.Blue, false);
			}
			else if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
				// The result carries only level and nickname and replaces the whole search list,
				// hiding the recommendations until the next reload.
				Shared.FriendInfoBase resultInfo = new Shared.FriendInfoBase();
				resultInfo.gameLevel = spacket.gameLevel;
				resultInfo.nickName = spacket.nickname;

				List_SearchFriends.Clear();
				List_SearchFriends.Add(resultInfo);
				WC_SearchFriend.UpdateSeqsList(List_SearchFriends);
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	void SearchUserByNickname(string nickname)
	{
		GARVEDEX.CS_SocialFindUser spacket = new GARVEDEX.CS_SocialFindUser();

		spacket.nickname = nickname;

		string sendPacket = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/FindUser.aspx", sendPacket, SEND_FIND_USER, true, false);
	}
	
	//검색일경우
	public void OnButton_Search()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Stays disabled until SEND_FIND_USER runs; the input value is sent as typed, empty text
		// included.
		Button_Search.isEnabled = false;

		//Send Data To Server (Search)
		SearchUserByNickname(Input_SearchFriend.value);
	}

	IEnumerator SocialRequestFriendResponseFunc(WWW www)
	{
		yield return www;
		
		if(www.error == null)
		{
			GARVEDEX.SC_SocialRequestFriend spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_SocialRequestFriend>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			//DB통신 실패하면 새로하기
			//memcached 에러 체크하고 나머지 에러는 닫는다
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
				// The invited user leaves the search list; on failure the error code's name is
				// used as the localization key and the error is also reported.
				List_SearchFriends.Remove(FInfo_Saved);
				FInfo_Saved = null;

				WC_SearchFriend.UpdateSeqsList(List_SearchFriends);

				PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_SUCCESS_INVITE"), null, PopupColorType.Blue, false);
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue, false);
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}
	
	/// <summary>
	/// Expects an entry from the search list so the success handler can remove it.
	/// </summary>
	public void SocialRequestFriend(Shared.FriendInfoBase info)
	{
		FInfo_Saved = info;

		GARVEDEX.CS_SocialRequestFriend spacket = new GARVEDEX.CS_SocialRequestFriend();

		spacket.nickname = info.nickName;

		string sendPacket = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/RequestFriend.aspx", sendPacket, SocialRequestFriendResponseFunc, true, false);
	}

	IEnumerator SocialRejectFriendResponseFunc(WWW www)
	{
		yield return www;
		
		if(www.error == null)
		{
			GARVEDEX.SC_SocialRejectFriend spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_SocialRejectFriend>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			//DB통신 실패하면 새로하기
			//memcached 에러 체크하고 나머지 에러는 닫는다
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			
			// This error shows a popup and returns, leaving the list and FInfo_Saved unchanged.
			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_WATING_NOT_FOUND)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_WATING_NOT_FOUND"), null, PopupColorType.Blue, false);
				yield break;
			}

			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
				// Removing the rejected entry lowers the label count, e.g. 3 pending becomes 2.
				List_WaitingFriends.Remove(FInfo_Saved);
				FInfo_Saved = null;

				Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_ADD_FRIENDS_ACCEPTANCE"), List_WaitingFriends.Count.ToString());
				WC_WaitingFriend.UpdateSeqsList(List_WaitingFriends);
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	public void SocialRejectFriend(Shared.FriendInfoBase info)
	{
		FInfo_Saved = info;
		
		GARVEDEX.CS_SocialRejectFriend spacket = new GARVEDEX.CS_SocialRejectFriend();
		
		spacket.nickname = info.nickName;
		
		string sendPacket = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/RejectFriend.aspx", sendPacket, SocialRejectFriendResponseFunc, true, false);
	}

	IEnumerator SocialAcceptFriendResponseFunc(WWW www)
	{
		yield return www;
		
		if(www.error == null)
		{
			GARVEDEX.SC_SocialAcceptFriend spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_SocialAcceptFriend>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			//DB통신 실패하면 새로하기
			//memcached 에러 체크하고 나머지 에러는 닫는다
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			// These four errors each end with a popup and change no list or field.
			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_SELF_RELATION)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_SELF_RELATION"), null, PopupColorType.Blue, false);
				yield break;
			}

			//대상이 없다
			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_WATING_NOT_FOUND)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_WATING_NOT_FOUND"), null, PopupColorType.Blue, false);
				yield break;
			}

			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_COUNT_EXCEED)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_COUNT_EXCEED"), null, PopupColorType.Blue, false);
				yield break;
			}

			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_ALREADY_ACCEPT)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SOCIAL_ALREADY_ACCEPT"), null, PopupColorType.Blue, false);
				yield break;
			}

			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
				// Same removal and recount as a reject, since an accepted request also leaves the
				// waiting list.
				List_WaitingFriends.Remove(FInfo_Saved);
				FInfo_Saved = null;

				Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_ADD_FRIENDS_ACCEPTANCE"), List_WaitingFriends.Count.ToString());
				WC_WaitingFriend.UpdateSeqsList(List_WaitingFriends);
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}
	
	/// <summary>
	/// Expects an entry from the waiting list; like reject, only its nickname is sent.
	/// </summary>
	public void SocialAcceptFriend(Shared.FriendInfoBase info)
	{
		FInfo_Saved = info;

		GARVEDEX.CS_SocialAcceptFriend spacket = new GARVEDEX.CS_SocialAcceptFriend();

		spacket.nickname = info.nickName;
		
		string sendPacket = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/AcceptFriend.aspx", sendPacket, SocialAcceptFriendResponseFunc, true, false);
	}
}
