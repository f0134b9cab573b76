/*
 * Lists PvP chat using the shared chat items in CommonDataCenter. Each row's PVPChatListItem is
 * filled from the matching ChatItem.
 */
using UnityEngine;
using System;
using Shared;

public class PVPChatList : CommonChatList
{
	public PVPChatList()
	{
		chatItemList = CommonDataCenter.chatItemList;
	}

	void Start()
	{
		// Lays out one row per chat item present at start.
		Reposition(chatItemList.Count, 0, false);
	}

	protected override void SetListItem(int idx, GameObject listObj)
	{
		PVPChatListItem item = listObj.GetComponent<PVPChatListItem>();
		ChatItem ci = chatItemList[idx];
		item.Set(ci.message, ci.color, ci.type, ci.profileImageURL);
	}
}
