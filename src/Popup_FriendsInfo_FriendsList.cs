/*
 * Shows the accepted-friends list and lets the player re-sort it or delete a friend. Enabling the
 * object calls ReloadList, which at most once per 10 seconds clears the cached list and asks the
 * server for it. SocialGetInfoResponseFunc stores the reply in List_AcceptFriends and calls
 * RefreshFriendsList, which updates the count and sort labels and pushes a sorted copy to
 * WC_FriendList. SocialDeleteFriend keeps its target in FInfo_Saved until the response removes it
 * from the cache, and OnButton_Sort cycles the sort mode; both paths end in RefreshFriendsList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;
using GARVEDEX;

public class Popup_FriendsInfo_FriendsList : MonoBehaviour
{
	public UILabel Label_Acceptance;			// 친구 수.
	public UIWrapContent_FriendDetail
		WC_FriendList;							// 친구 WrapContet 컴포넌트.
	public UIButton Button_Sort;                // 리스트 정렬 버튼.
    public UILabel  Label_SortType;             // 정렬 버튼 Label.

    /// <summary>
    /// MinValue makes the first ReloadList always pass the 10-second check.
    /// </summary>
    private DateTime DateTime_LastReloaded = DateTime.MinValue; // 마지막으로 리로드한 시각.
    private float MaxReloadTime = 10.0f;     // 리로드할 수 있는 최소시간.

    private List<FriendInfoAccepted> List_AcceptFriends = new List<FriendInfoAccepted>();   // 친구 목록.
	/// <summary>
	/// LEVEL aliases FIRST (0) and LAST aliases LAST_CONNECT (2), so the three real modes are 0, 1
	/// and 2, and FIRST/LAST are the bounds OnButton_Sort wraps between.
	/// </summary>
	private enum eFriendsSort
	{
		FIRST = 0,
		LEVEL = eFriendsSort.FIRST,
		GRADE,
		LAST_CONNECT,
		LAST = eFriendsSort.LAST_CONNECT,
	}
	private eFriendsSort Sort_Friends = eFriendsSort.LEVEL;

	// 해당 인덱스와 정렬 대상을 반대로 바꾼다.
	private void Swap(ref List<FriendInfoAccepted> list, int indexA, int indexB)
	{
		var tmpInfo = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = tmpInfo;
	}

	// 친구 목록 정렬.
	private List<FriendInfoAccepted> SortFriendsList(List<FriendInfoAccepted> unsortedList, eFriendsSort sortType)
	{
		// Sorts a copy so that List_AcceptFriends keeps server order.
		List<FriendInfoAccepted> sortedList = new List<FriendInfoAccepted>(unsortedList);

		// Selection sort, O(n²): for each position i the inner loop finds the best remaining entry
		// and swaps it into i; comparisons are strict, so on a tie the earlier candidate is kept.
		// Example for LEVEL with levels 3, 7, 5: i=0 picks 7 giving 7, 3, 5; i=1 picks 5 giving 7,
		// 5, 3; i=2 swaps with itself.
		int todoIndex = 0;
		for (int i = 0; i < sortedList.Count; ++i)
		{
			todoIndex = i;
			// 정렬 우선순위 높은 것을 찾는다.
			for (int j = (i + 1); j < sortedList.Count; ++j)
			{
				var nextInfo = sortedList[j];
				var todoInfo = sortedList[todoIndex];
				// The order is picked by the Sort_Friends field: LEVEL puts higher gameLevel
				// first, GRADE puts lower rankGrade first, LAST_CONNECT puts the later
				// lastLoginTime first.
				switch (Sort_Friends)
				{
					case eFriendsSort.LEVEL:
						{
							// Int이기 때문에 CompareTo를 써도 상관은 없지만 연산비용을 좀 줄여본다.
							if (nextInfo.gameLevel > todoInfo.gameLevel)
								todoIndex = j;
						}
						break;
					case eFriendsSort.GRADE:
						{
							// Int이기 때문에 CompareTo를 써도 상관은 없지만 연산비용을 좀 줄여본다.
							if (nextInfo.rankGrade < todoInfo.rankGrade)
								todoIndex = j;
						}
						break;
					case eFriendsSort.LAST_CONNECT:
						{
							if (nextInfo.lastLoginTime > todoInfo.lastLoginTime)
								todoIndex = j;
						}
						break;
				}
			}

			Swap(ref sortedList, i, todoIndex);
		}

		return sortedList;
	}

	// 친구 목록 새로갱신.
	private void RefreshFriendsList()
	{
		// 수락된 친구 레이블 갱신.
		Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FRIENDS_LIST_COUNT"), List_AcceptFriends.Count.ToString());

        // 정렬 방식에 따른 레이블 변경.
		switch (Sort_Friends)
        {
            case eFriendsSort.LEVEL:
                Label_SortType.text = Localization.Get("FRIEND_TITLE_BUTTON_SORT_LEVEL");
                break;
            case eFriendsSort.GRADE:
                Label_SortType.text = Localization.Get("FRIEND_TITLE_BUTTON_SORT_GRADE");
                break;
            case eFriendsSort.LAST_CONNECT:
                Label_SortType.text = Localization.Get("FRIEND_TITLE_BUTTON_SORT_LAST_CONNECT");
                break;
        }

		// The cache itself stays unsorted; each refresh sorts a fresh copy, so changing mode needs
		// no new server request.
		var sortedList = SortFriendsList(List_AcceptFriends, Sort_Friends);
		WC_FriendList.UpdateSeqsList(sortedList);
	}

	// 수락 친구 목록 수신.
	private IEnumerator SocialGetInfoResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialGetInfo>(www.text,
				PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (spacket != null)
			{
				if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
				{
					// The server list replaces the cache by reference; on any other code the cache
					// stays as ReloadList left it, empty, and the view is not refreshed.
					List_AcceptFriends = spacket.m_acceptedFriendList;
					RefreshFriendsList();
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

	// 수락 친구 목록 리로드.
	private void ReloadList()
	{
		// 중복 리로드 방지.
		DateTime nowTime = DateTime.Now;
		TimeSpan diffTime = (nowTime - DateTime_LastReloaded);
		// Within 10 seconds of the last accepted reload, re-enabling the panel sends nothing and
		// keeps the current list.
		if (diffTime.TotalSeconds > MaxReloadTime)
		{
			// Clearing before sending means a delete response that arrives after a reload finds no
			// saved entry to remove.
			FInfo_Saved = null;
			List_AcceptFriends.Clear();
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

	private void OnEnable()
	{
		ReloadList();
	}

	private IEnumerator SocialDeleteFriendResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialRequestFriend>(www.text,
				PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_PENDING_ACCEPT)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_PENDING_ACCEPT.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SOCIAL_SELF_RELATION)
			{
				PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_SOCIAL_SELF_RELATION.ToString()), null, PopupColorType.Blue);
				yield break;
			}
			else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				// Removal is by reference to the saved entry; the refreshed view keeps the current
				// sort order.
				List_AcceptFriends.Remove(FInfo_Saved);
				FInfo_Saved = null;
				RefreshFriendsList();
				PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FRIEND_DELETE_SUCCESS"), null, PopupColorType.Blue);
				yield break;
			}
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	// 현재 저장되어 있는 FriendInfo를 참조.
	FriendInfoAccepted FInfo_Saved = null;
	/// <summary>
	/// Only the nickname goes to the server; the entry waits in FInfo_Saved because the cache
	/// changes only after the server confirms. A second call before the response replaces the saved
	/// entry.
	/// </summary>
	public void SocialDeleteFriend(FriendInfoAccepted info)
	{
		// 지워진 뒤에 List상에서 삭제될 것이기 때문에 일단 임시로 보관해둔다.
		FInfo_Saved = info;
		CS_SocialDeleteFriend cpacket = new CS_SocialDeleteFriend();
		cpacket.nickname = info.nickName;
		string data = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy,
			PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(
			GameServerInfo.ServerAddress + eCategory.SOCIAL + "/" + eSocialProtocol.DeleteFriend + ".aspx"
			, data, SocialDeleteFriendResponseFunc);
	}

	// 클릭하면 정렬을 변경.
	public void OnButton_Sort()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Cycles LEVEL, GRADE, LAST_CONNECT and back to LEVEL, re-sorting the cached list without
		// contacting the server.
		if (Sort_Friends == eFriendsSort.LAST)
			Sort_Friends = eFriendsSort.FIRST;
		else
			++Sort_Friends;
		RefreshFriendsList();
	}
}
