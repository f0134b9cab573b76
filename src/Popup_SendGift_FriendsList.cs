/*
 * Lists the friends from CommonDataCenter.m_FriendInfoList in a lazy-loading grid. Each row gets a
 * one-based rank and the parent popup's current mode, and a row's gift request is passed up to the
 * parent popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

public class Popup_SendGift_FriendsList : LazyLoadingGrid
{
	public Popup_SendGift parent;

    private List<Shared.FriendInfo> friendsList;

    public class SendGiftFriends
	{
		private long   kakao_id;
		private string user_name;
		private int	   user_level;
		private int	   score;


	}
	
	void Start () {
		displayMaxCount = 15;
	}

	public void SetData () {
		// Keeps a reference to the shared list, not a copy; Reposition sizes the grid to its
		// count.
		friendsList = CommonDataCenter.m_FriendInfoList.friend_info_list;
		Reposition(friendsList.Count);
	}

	protected override void SetListItem (int idx, GameObject list_item) {

		FriendInfo _friendInfo = friendsList[idx];
		Popup_SendGift_FriendsListItem _slotInfo = list_item.GetComponent<Popup_SendGift_FriendsListItem>();
        _slotInfo.parent = this;
        // Rank is the index plus one, e.g. idx 0 shows 1. Rows filled here take the parent's
        // isGift at that moment.
        _slotInfo.SetData( (idx + 1), _friendInfo, parent.isGift);
	}

	public void ChangeMode()
	{
		// Flips only the row objects that currently exist under the grid.
		for(int i = 0; i <grid.transform.childCount; ++i) {

		Popup_SendGift_FriendsListItem _item =
		grid.transform.GetChild(i).gameObject.GetComponent<Popup_SendGift_FriendsListItem>();

		_item.ChangeMode();
			
		}
	}

	public void SendGift(long kakao_id) {
		parent.SendGift(kakao_id);
	}
}
