/*
 * Stores chat messages as ChatItem records and shows them in a lazy-loading grid. A new message is
 * appended to the list or inserted at a given order. While the parent is active, an appended item
 * gets one new cell and an inserted one triggers a full reposition. Enabling the list always
 * repositions it from the stored items.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

#region ChatItem

namespace Shared
{
	public class ChatItem
	{
		public string			message;
		public Color			color;
		public eChatMsgType		type;
		public string			profileImageURL;

		public ChatItem()
		{
		}

		public ChatItem(string msg, eChatMsgType msg_type)
		{
			message = msg;
			type = msg_type;
		}
	}
}

#endregion


public class CommonChatList : LazyLoadingGrid
{
	public	GameObject					parent;
	public	int							cellPerDisplay = 7;
	public	int							cellMaxCount = 150;
	protected List<Shared.ChatItem>		chatItemList = new List<Shared.ChatItem>();
	
	void Start ()
	{
		displayMaxCount = 15;
		Reposition(chatItemList.Count, 0);
	}

	void refreshChatList()
	{
		int showIdx = 0;
		
		if ( chatItemList.Count > cellPerDisplay )
		{
			// With more than cellPerDisplay items, the view starts half a page from the end: 20
			// items and 7 per display give 20 - 7/2 = 20 - 3 = 17.
			showIdx = chatItemList.Count - cellPerDisplay/2;			//하나 남겨놔야 조각 똑뜸 아니면 3/4박스에 2조각 딱 등분됨
		}
		
		Reposition(chatItemList.Count, showIdx);
		
		UIScrollView uiScrollView = this.GetComponent<UIScrollView>();
		uiScrollView.ResetPosition();
	}

	// addChatListItem을 호출하려면 refreshChatList가 오픈시 호출되어 전체리스트를 다 읽어들인 후여야함.
	void OnEnable() 
	{
		refreshChatList();
	}

	public virtual void OnDoubleClick_ChatListItem( int userCode )
	{
	}
	
	public virtual void addChatListItem( string message, Color color, Shared.eChatMsgType type, string profileURL = null, int order = -1 )
	{		
		// Once 150 items are stored, the whole list is emptied and the new item goes to index 0.
		if ( chatItemList.Count > cellMaxCount - 1 ) 		// limit
		{
			chatItemList.RemoveRange(0, 1);					// first item remove
			chatItemList.Clear();
			order = 0;
		}

		Shared.ChatItem newItem = new Shared.ChatItem();
		newItem.message 	= message;
		newItem.color 		= color;
		newItem.type 		= type;
		newItem.profileImageURL = profileURL;

		if(order == -1) chatItemList.Add(newItem);
		else chatItemList.Insert(order, newItem);
		
		// Display updates run only while parent is active; otherwise the item is only stored and
		// appears at the next OnEnable refresh.
		if(parent != null && parent.activeSelf)
		{
			if(order == -1) addNewItem();
			else refreshChatList();
		}
	}

	public void addNewItem(){
				
		if(chatItemList.Count <= 0) return;

		// The first item falls back to a full refresh. After that, each new cell is named by its
		// index padded to five digits, so index 12 becomes "00012".
		if(chatItemList.Count == 1) {
			refreshChatList();
			return;
		}

		var idx = chatItemList.Count - 1;
		GameObject item = Instantiate(listItemPrefab) as GameObject;
		item.transform.parent = grid.transform;
		item.name = string.Format("{0:D5}", idx);
		item.transform.localPosition = new Vector3(0, 0, 0);
		item.transform.localScale = new Vector3(1, 1, 1);

		m_ItemDic.Add(idx, item);

		SetListItem(idx, item);

		grid.Reposition();
		UIScrollView uiScrollView = this.GetComponent<UIScrollView>();
		uiScrollView.ResetPosition();

		// Once the items exceed one display, the base grid gets a scroll value of 0.99999 to
		// apply.
		if(idx + 1 > cellPerDisplay)
		{
			fUpdateScrollValue = 0.99999f;
			isInitScrollValueUpdate = false;
		}
	}

	protected override void SetListItem(int idx, GameObject listObj)
	{
		CommonChatListItem item = listObj.GetComponent<CommonChatListItem>();

		item.parent = this.gameObject;

		Shared.ChatItem newItem = chatItemList[idx];
		item.Set(newItem.message, newItem.color, newItem.type, newItem.profileImageURL);
	}
}
