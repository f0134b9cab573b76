/*
 * Lobby variant of CommonChatList whose item list is the shared CommonDataCenter.chatItemList,
 * assigned in the constructor, with rows filled through LobbyChatListItem.
 */
using UnityEngine;

public class LobbyChatList : CommonChatList
{
	
	public LobbyChatList()
	{
		chatItemList = CommonDataCenter.chatItemList;
	}
	
	private void Start()
	{
		Reposition( chatItemList.Count, 0, false );
	}
	
	protected override void SetListItem( int idx, GameObject listObj )
	{
		LobbyChatListItem item = listObj.GetComponent< LobbyChatListItem >();
		item.parent = this.gameObject;
		
		Shared.ChatItem chatItem = chatItemList[ idx ];
		item.Set( chatItem.message, chatItem.color, chatItem.type, chatItem.profileImageURL );
	}
}
