/*
 * Wrap-content list that keeps chat lines in chatItemList and maps scroll indices onto them.
 * refreshChatList sets the index range from the item count and resets the wrap, and SetListItem,
 * registered in Awake as the item initializer, fills each visible row. Wrap indices run from
 * -(Count-1) to 0, and SetListItem uses their absolute value, so real index -3 shows item 3.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Shared;

public class CommonChatListGlobal : UIWrapContent
{
	public GameObject parent;
	
	protected List<ChatItem>	chatItemList		= new List<ChatItem>();

	private void Awake()
	{
		this.onInitializeItem = new OnInitializeItem(SetListItem);
	}
	
	private void Start()
	{
		refreshChatList();
		base.Start();
	}

	private void OnEnable()
	{
		refreshChatList();
	}
	
	private void refreshChatList()
	{
		// Example: with 5 items, minIndex is -4 and maxIndex is 0.
		this.minIndex = -( chatItemList.Count - 1 );
		this.maxIndex = 0;
		Reset( true );
	}
	
	public void Clear()
	{
		chatItemList.Clear();
		refreshChatList();
	}

	public virtual void OnDoubleClick_ChatListItem( int userCode )
	{
	}


	//------------------------------------------------------------------------------
	public virtual void addChatListItem( string message, Color color, eChatMsgType type, string profileURL = null, int order = -1 )
	{
		ChatItem newItem	= new ChatItem();
		
		newItem.message			= message;
		newItem.color			= color;
		newItem.type			= type;
		newItem.profileImageURL	= profileURL;
		
		// -1 appends; any other value inserts at that position and shifts later items.
		if( -1 == order )
		{
			chatItemList.Add( newItem );
		}
		else
		{
			chatItemList.Insert( order, newItem );
		}

		//
		if (null != parent && parent.activeSelf)
		{
			refreshChatList();
		}
	}

	
	//------------------------------------------------------------------------------
	public void addNewItem()
	{
		int listCount = chatItemList.Count;
		if( listCount <= 0 )
			return;
		
		refreshChatList();
	}
	
	private void SetListItem(GameObject listObj , int wrapIndex , int realIndex)
	{
		int realIdx = Mathf.Abs( realIndex );
		
		// Indices beyond the item count hide the row instead of showing stale content.
		if( 0 > realIdx || chatItemList.Count <= realIdx )
		{
			listObj.SetActive( false );
			return;
		}

		listObj.SetActive( true );
		
		CommonChatListItem item = listObj.GetComponent< CommonChatListItem >();
		if( item == null )
			return;

		item.parent				= this.gameObject;

		ChatItem chatItem		= chatItemList[ realIdx ];
		item.Set( chatItem.message, chatItem.color, chatItem.type, chatItem.profileImageURL );
	}
	
	//------------------------------------------------------------------------------
	public string GetRecentlyChatMessage()
	{
		// Takes at most the last 20 items. SYSTEM lines are skipped but keep their index slot, so
		// the numbers in the "i.|.message'|'" records can have gaps.
		int maxSize = Mathf.Min(chatItemList.Count, 20);
		int startIdx = chatItemList.Count - maxSize;
		
		List<ChatItem> lastestItems = chatItemList.GetRange(startIdx, maxSize);

		if (maxSize > 0)
		{	
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < lastestItems.Count; i++)
			{
				if (lastestItems[i].type != eChatMsgType.SYSTEM)
				{
					sb.AppendFormat("{0}.|.{1}'|'", i, lastestItems[i].message);
				}
			}

			return sb.ToString();
		}
		
		return string.Empty;
	}
	
}
