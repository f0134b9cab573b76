using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GARVEDEX;
using Shared;

/// <summary>
/// Shows either the login prompt or the social-login friend list, and merges the server's friend
/// records with the cached profile list to attach picture URLs.
/// </summary>
public class Popup_FriendsInfo_Facebook : MonoBehaviour
{
	public GameObject GameObject_LoginRequired;		// 페이스북 로그인 관련 UI.
	public GameObject GameObject_FBFriendList;		// 페이스북 동의된 친구목록 관련 UI.
	public UILabel Label_FacebookLogin;				// 로그인 버튼 Label.
	public UILabel Label_Acceptance;				// 동의된 친구 수.
	public UILabel Label_SortButton;				// 정렬 버튼 Label.
	public UIButton Button_Sort;					// 리스트 정렬 버튼.
	public UIWrapContent_FriendDetail WC_FriendDetail;	// 친구 WrapContet 컴포넌트.

	private DateTime DateTime_LastReloaded = DateTime.MinValue;	// 마지막으로 리로드한 시각.
	private float MaxReloadTime = 10.0f;	// 리로드할 수 있는 최소시간.

	/// <summary>
	/// Filled only by a successful friend request and cleared on each reload; the response handler
	/// indexes into it by position.
	/// </summary>
	private List<NMFacebookProfile> List_FacebookProfile = null;

	// 페이스북 친구 정보 수신.
	private IEnumerator ReceiveSocialFriendInfoResponseFunc(WWW www)
	{
		// Waits for the request to finish; a transport error skips all handling and leaves the UI
		// unchanged.
		yield return www;
		if (www.error == null)
		{
			var spacket = LitJson.JsonMapper.ToPacketObject<SC_GetSocialFriendInfo>(www.text,
				PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else if (spacket.error_info.error_code == eErrorCode.ERR_NOTEXIST_USERCODE)
				{
					// These error codes show a localized popup and stop; any other failure code is
					// reported and nothing is refreshed.
					PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_NOTEXIST_USERCODE.ToString()),
						null, PopupColorType.Blue);
					yield break;
				}
				else if (spacket.error_info.error_code == eErrorCode.ERR_DB_ACCESS_EXCEPTION)
				{
					PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_DB_ACCESS_EXCEPTION.ToString()),
						null, PopupColorType.Blue);
					yield break;
				}
				else
				{
					PacketManager.Instance.SendErrorReport(spacket.error_info);
				}
			}
			else
			{
				// Each server friend at index i is paired with the cached profile at the same
				// index, so the server is assumed to return friends in request order and never
				// more of them than were sent.
				List<FriendInfoAccepted> newList = new List<FriendInfoAccepted>();
				for (int i = 0; i < spacket.friends.Count; ++i)
				{
					FriendInfoAccepted tmpFriendInfo = spacket.friends[i];
					// If the list was cleared by a reload before this response arrived, this
					// throws.
					NMFacebookProfile tmpProfileInfo = List_FacebookProfile[i];
					// 프로필 이미지 URL 추가.
					tmpFriendInfo.profileImgUrl = tmpProfileInfo.ProfileThumbnailImageURL;
					newList.Add(tmpFriendInfo);
				}
				// 수신된 친구 정보 갱신.
				Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FB_FRIENDS")
					, newList.Count.ToString());
				WC_FriendDetail.UpdateSeqsList(newList);
			}
		}
	}

	// 수신된 페이스북 친구 정보를 이용한 소셜 친구 정보 요청.
	private void ReceiveSocialFriendInfo(string friendIDsStr)
	{
		// The IDs are sent as a single comma-separated string built by OnRequestFriends.
		CS_GetSocialFriendInfo cpacket = new CS_GetSocialFriendInfo();
		cpacket.friendsIDs = friendIDsStr;
		string data = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy,
			PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress
			+ Shared.eCategory.SOCIAL + "/" + eSocialProtocol.GetSocialFriendInfo + ".aspx"
			, data, ReceiveSocialFriendInfoResponseFunc);
	}

	// 페이스북 친구 리스트 요청 결과 수신.
	private void OnRequestFriends(NMResult result, List<NMFacebookProfile> facebookProfileList)
	{
		// On failure nothing is cached or sent, and the list keeps whatever it showed before.
		if (result.IsSuccess())
		{
			// ID 통합.
			StringBuilder totalIDs = new StringBuilder();
			for (int i = 0; i < facebookProfileList.Count; ++i)
			{
				NMFacebookProfile tmpProfileInfo = facebookProfileList[i];
				// The comma goes before every ID except the first, so three IDs give "a,b,c" with
				// no trailing comma; an empty profile list sends an empty string.
				if (totalIDs.Length > 0)
					totalIDs.AppendFormat(",{0}", tmpProfileInfo.PlayerID.ToString());
				else
					totalIDs.Append(tmpProfileInfo.PlayerID.ToString());
			}
			// 페이스북 정보는 한번 저장.
			List_FacebookProfile = facebookProfileList;
			// 소셜에 등록된 정보 수신 요청.
			ReceiveSocialFriendInfo(totalIDs.ToString());
		}
	}

	// 페이스북 친구 리스트 요청.
	private void RefreshFBFriend()
	{
		// 중복 리로드 방지.
		DateTime nowTime = DateTime.Now;
		// DateTime.MinValue makes the first call always pass; later calls within 10 seconds are
		// ignored, so reopening the screen quickly shows the previous list.
		TimeSpan diffTime = (nowTime - DateTime_LastReloaded);
		if (diffTime.TotalSeconds > MaxReloadTime)
		{
			DateTime_LastReloaded = nowTime;
			// The old profiles are dropped before the new request so that a stale list is never
			// paired with the new response.
			if (List_FacebookProfile != null)
			{
				List_FacebookProfile.Clear();
				List_FacebookProfile = null;
			}
            NMFacebook.RequestFriends(OnRequestFriends);
		}
	}

	/// <summary>
	/// Runs every time the panel is activated, so the login state and the list are checked again on
	/// each open.
	/// </summary>
	private void OnEnable()
	{
		// 페이스북으로 로그인 했는지 체크하여 페이스북 로그인 관련 UI, 페이스북 친구리스트 관련 UI
		// 오브젝트 제어.
		if (AppManager.Instance.IsSignedFacebook)
		{
			// 페이스북 친구리스트 보여준다.
			GameObject_LoginRequired.SetActive(false);
			GameObject_FBFriendList.SetActive(true);
			// 리스트 갱신 필요하다
			RefreshFBFriend();
		}
		else
		{
			// 로그인 버튼 보여준다.
			GameObject_LoginRequired.SetActive(true);
			GameObject_FBFriendList.SetActive(false);
			// 링크 보상이 있는지 체크.
			if (CommonDataCenter.FindEventByType(eEventType.EVENT_FACEBOOK_AUTHENTY) == null)
			{
				// 보상 없음.
				Label_FacebookLogin.text = Localization.Get
					("MAIN_FRIENDS_TITLE_BUTTON_FACEBOOK_LOGIN");
			}
			else
			{
				// 보상 있음.
				Label_FacebookLogin.text = Localization.Get
					("MAIN_FRIENDS_TITLE_BUTTON_FACEBOOK_LOGIN_REWARD");
			}
		}
	}

	// (FB) 연결 버튼을 통해 들어온 성공 메세지 처리.
	private bool isConnectingFacebook = false;
	/// <summary>
	/// Also reached from logins started elsewhere; the popups and refresh below happen only when
	/// this screen's button started the login.
	/// </summary>
	private void OnSuccessed_LoginFacebook()
	{
		// 로그인 UI 끄기.
		GameObject_LoginRequired.SetActive(false);
		GameObject_FBFriendList.SetActive(true);

		// 연결 버튼을 통해 들어온 요청인지 확인.
		if (isConnectingFacebook)
		{
			// The flag is cleared first so that a later callback from another login source does
			// not show a second popup.
			isConnectingFacebook = false;

			// 채널 변경 중이라면
			if (CommonDataCenter.isChangedChannel == true)
			{
				// 채널이 변경되었음.
				CommonDataCenter.isChangedChannel = false;
				// After a channel change the scene goes back to login on confirm, so there is no
				// friend refresh on this path.
				var message = string.Format("{0}\n{1}"
					, Localization.Get("POPUP_DESC_FB_LOGIN_SUCCESS")
					, Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"));
				PopupManager.ViewPopup1(message,
					SceneChanger.instance.GoToLoginScene, PopupColorType.Blue);
			}
			else
			{
				// Subject to the 10-second cooldown, so a login soon after opening the screen may
				// not reload the list.
				RefreshFBFriend();
				// 완료 메세지 출력.
				PopupManager.ViewPopup1(Localization.Get
					("POPUP_DESC_FB_LOGIN_SUCCESS"), null, PopupColorType.Blue);
			}
		}
	}

	// (FB) 연결 버튼을 통해 들어온 실패 메세지 처리.
	private void OnFailed_LoginFacebook(string message)
	{
		// 연결 버튼을 통해 들어온 요청인지 확인.
		if (isConnectingFacebook)
		{
			isConnectingFacebook = false;
			PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FB_LOGIN_FAIL"), null, PopupColorType.Blue);
		}
	}

	// 페이스북 로그인 버튼 클릭.
	public void OnButton_LoginFacebook()
	{
		// The flag must be set before connecting because the callbacks may fire during this call.
		isConnectingFacebook = true;
		AppManager.Instance.ConnectToChannel(NMChannel.Facebook,
			OnSuccessed_LoginFacebook, OnFailed_LoginFacebook);
	}
}
