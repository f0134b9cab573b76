/*
 * Runs the invite tab: it shows how many invite rewards were used, searches for a player by
 * nickname and lets the player view or recommend the found player. Start resets the search area
 * and calls RefreshGetInfo, whose throttled request fills the two count labels. A search fills the
 * result labels and reveals the info and suggest buttons; those buttons read the found nickname
 * back from Label_SResultNickname, which acts as the shared search state. A successful recommend
 * updates the same count labels from its own response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GARVEDEX;
using Shared;

public class Popup_FriendsInfo_Invite : MonoBehaviour
{
	public UIInput Input_Nickname;                  // 닉네임 입력 Input.
	public UILabel Label_SResultLevel;              // 특정 대상 검색 결과 레벨 Label.
	public UILabel Label_SResultNickname;           // 특정 대상 검색 결과 닉네임 Label.
	public UILabel Label_NicknameReward;            // 고유 유저코드 보상 Label.
	public UILabel Label_NicknameCount;             // 유저코드 입력 가능 회수.
	public UILabel Label_FriendReward;              // 친구 초대 보상 Label.
	public UILabel Label_FriendCount;               // 친구 초대 가능 회수.
	public UIButton Button_Search;					// 검색 버튼.
	public UILabel Label_SearchNicknameInfo;        // "추천할 친구의 정보가 검색됩니다." Label.
	public UIButton Button_Info;                    // 정보 버튼.
	public UIButton Button_Suggest;                 // 추천 버튼.
	private DateTime DateTime_LastReloaded = DateTime.MinValue; // 마지막으로 리로드한 시각.
	private float MaxReloadTime = 10.0f;     // 리로드할 수 있는 최소시간.

	/// <summary>
	/// Counts are shown against fixed limits, e.g. to_reward_count 0 gives "(0 / 1)" and
	/// from_reward_count 3 gives "(3 / 10)".
	/// </summary>
	private readonly string FORMAT_COUNT_INVITE_TO_FRIENDS = "({0} / 1)";
	private readonly string FORMAT_COUNT_INVITE_FROM_FRIENDS = "({0} / 10)";

	// 유아이 초기화.
	private void ResetUI()
	{
		// Emptying the nickname label is what makes the info and suggest handlers treat the state
		// as nothing searched yet.
		Label_SResultLevel.text = string.Empty;
		Label_SResultNickname.text = string.Empty;
		Button_Search.isEnabled = true;
		Label_SearchNicknameInfo.gameObject.SetActive(true);
		Button_Info.gameObject.SetActive(false);
		Button_Suggest.gameObject.SetActive(false);
	}

	private void Start()
	{
		ResetUI();
		RefreshGetInfo();
	}

	// 초대 현황 수신.
	private IEnumerator SocialGetInfoResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialGetInfo>(www.text,
				PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			// A null packet means the reply could not be turned into an object and is shown as a
			// network failure; non-success codes other than the memcached one only send an error
			// report and leave the labels as they were.
			if (spacket != null)
			{
				if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
				{
					Label_NicknameCount.text = string.Format(FORMAT_COUNT_INVITE_TO_FRIENDS
						, spacket.to_reward_count);
					Label_FriendCount.text = string.Format(FORMAT_COUNT_INVITE_FROM_FRIENDS
						, spacket.from_reward_count);
					yield break;
				}
				else
				{
					PacketManager.Instance.SendErrorReport(spacket.error_info);
				}
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), null, PopupColorType.Blue);
			}
		}
	}

	// 현황 리프레시.
	public void RefreshGetInfo()
	{
		// 너무 자주 요청하지 않도록 쿨타임체크.
		DateTime nowTime = DateTime.Now;
		TimeSpan diffTime = (nowTime - DateTime_LastReloaded);
		// Requests go out at most once per 10 seconds; MinValue lets the first call from Start
		// through, and a call inside the window does nothing and keeps the labels.
		if (diffTime.TotalSeconds > MaxReloadTime)
		{
			DateTime_LastReloaded = nowTime;

			CS_SocialGetInfo cpacket = new CS_SocialGetInfo();
			string data = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy,
				PacketManager.Instance.compressCD);
			// 패킷 요청.
			PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress
				+ Shared.eCategory.SOCIAL + "/" + eSocialProtocol.GetInfo + ".aspx"
				, data, SocialGetInfoResponseFunc);
		}
	}

	// 초대하기 버튼.
	public void OnButton_InviteFriends()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // If the invite panel is registered, its own popup is shown; otherwise the share goes
        // straight through Social_Manager on the default platform.
        UIPanel panel = PanelManager.GetPanel("Popup_InviteSocialFriends");
        if (panel != null)
        {
            Popup_InviteSocialFriends inviteScript = panel.GetComponent<Popup_InviteSocialFriends>();
            inviteScript.ShowPopup();
        }
        else
            SingletonComponent<Social_Manager>.Instance.InviteFriends( Social_Manager.SocialSharePlatform.DEFAULT );
	}

	// 닉네임 검색 버튼.
	public void OnButton_Search()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SEND_FIND_USER_PACKET();
	}

	// 특정 대상 정보 요청.
	public void SEND_FIND_USER_PACKET()
	{
		CS_SocialFindUser cpacket = new CS_SocialFindUser();
		// No check is made here, even for an empty value; failures come back as the response codes
		// handled in SEND_FIND_USER.
		cpacket.nickname = Input_Nickname.value;
		string data = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy,
			PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(
			GameServerInfo.ServerAddress + eCategory.SOCIAL + "/" + eSocialProtocol.FindUser + ".aspx"
			, data, SEND_FIND_USER);
		Button_Search.isEnabled = true;	// 요청 즉시 가능하도록 변경(배치프로그램에 딜레이)
	}

	// 특정 대상 정보 수신.
	private IEnumerator SEND_FIND_USER(WWW www)
	{
		yield return www;
		// Re-enabled as soon as the response arrives, whatever the result.
		Button_Search.isEnabled = true;
		if (www.error == null)
		{
			var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialFindUser>(www.text,
				PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			// Each known error shows a popup whose text is looked up by the enum name; codes not
			// listed only send an error report, with no popup. A failed search leaves the previous
			// result labels and buttons in place.
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_UNKNOWN)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_UNKNOWN.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_WRONG_PARAMS)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_WRONG_PARAMS.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_DB_CONN_FAILED)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_DB_CONN_FAILED.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_DB_ACCESS_EXCEPTION)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_DB_ACCESS_EXCEPTION.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				// Success reveals the info and suggest buttons; the nickname shown comes from the
				// server reply, not the input field, and is what later info and recommend calls
				// use.
				Label_SResultLevel.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), spacket.gameLevel);
				Label_SResultNickname.text = spacket.nickname;
				Label_SearchNicknameInfo.gameObject.SetActive(false);
				Button_Info.gameObject.SetActive(true);
				Button_Suggest.gameObject.SetActive(true);
				yield break;
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	// 검색된 친구의 상세정보 버튼.
	public void OnButton_SearchInfo()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// An empty nickname label means no successful search since ResetUI.
		if (string.IsNullOrEmpty(Label_SResultNickname.text))
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FRIEND_NEED_SEARCH"), null, PopupColorType.Blue);
		}
		else
		{
			// Both shared fields are written before the scene is pushed, so they already hold the
			// selected nickname when it loads.
			CommonDataCenter.beforePanelName = "Popup_FriendsInfo";
			CommonDataCenter.selectUserNickname = Label_SResultNickname.text;
			SceneChanger.instance.LoadLevelAndPushStack("Scene_ProfileInfo");
		}
	}

	// 검색된 친구의 추천 버튼.
	public void OnButton_SearchSuggest()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SEND_SUGGEST_USER_PACKET();
	}

	// 검색된 친구의 추천 버튼.
	public void SEND_SUGGEST_USER_PACKET()
	{
		if (string.IsNullOrEmpty(Label_SResultNickname.text))
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FRIEND_NEED_SEARCH"), null, PopupColorType.Blue);
		}
		else
		{
			CS_SocialRecommendUser cpacket = new CS_SocialRecommendUser();
			// The recommendation carries the searched nickname plus this device's identifier;
			// refusals per user or per device come back as the ERR_SOCIAL_ALREADY_RECOMMENDED_USER
			// and _DEVICE codes handled below.
			cpacket.nickname = Label_SResultNickname.text;
			cpacket.deviceID = AppManager.Instance.GetDeviceUniqueIdentifier();

			string data = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy,
				PacketManager.Instance.compressCD);
			// 패킷 요청 결과.
			PacketManager.Instance.SendMsgAndWaitResponse(
				GameServerInfo.ServerAddress + eCategory.SOCIAL + "/" + eSocialProtocol.RecommendUser + ".aspx"
				, data, SEND_SUGGEST_USER);
			// Stays disabled until SEND_SUGGEST_USER runs, which re-enables it first thing
			// whatever the outcome.
			Button_Suggest.isEnabled = false; // 중복 요청 방지.
		}
	}

	// 검색된 친구의 추천 버튼.
	private IEnumerator SEND_SUGGEST_USER(WWW www)
	{
		yield return www;
		Button_Suggest.isEnabled = true;
		if (www.error == null)
		{
			var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialRecommendUser>(www.text,
				PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_UNKNOWN)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_UNKNOWN.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_WRONG_PARAMS)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_WRONG_PARAMS.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_DB_CONN_FAILED)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_DB_CONN_FAILED.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_DB_ACCESS_EXCEPTION)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_DB_ACCESS_EXCEPTION.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_SELF_RELATION)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_SELF_RELATION.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FRIEND_RECOMMEND_SUCCESS"), null, PopupColorType.Blue);
				
				// 로깅
				BelmeLia.LOG_SOCIAL_RECOMMENDFRIEND logbody = new BelmeLia.LOG_SOCIAL_RECOMMENDFRIEND();
				// The logged ID is the nickname read from the result label at response time.
				logbody.RecommendUserID = Label_SResultNickname.text;
				BelmeLiaManager.Instance.SendLog_SOCIAL_RECOMMENDFRIEND( logbody );
				
				// 유아이 갱신.
				Label_NicknameCount.text = string.Format(FORMAT_COUNT_INVITE_TO_FRIENDS
					, spacket.to_reward_count);
				Label_FriendCount.text = string.Format(FORMAT_COUNT_INVITE_FROM_FRIENDS
					, spacket.from_reward_count);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_USER)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_USER.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else
			{
				// Unlisted codes here both show a popup keyed by the code's name and send an error
				// report, unlike the search response, which only reports.
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue);
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}
}
