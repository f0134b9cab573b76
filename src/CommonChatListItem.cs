/*
 * One chat line: it shows the text in its color and keeps its message type, and a double-click
 * forwards its userCode to a CommonChatListGlobal on the parent object.
 */
using UnityEngine;
using Shared;

public class CommonChatListItem : MonoBehaviour
{
	public UILabel			Label_message;

	public	GameObject		parent;			//더블클릭시 inviteFriend - CommonChatList
	public	int				userCode = -1;			//이 아이템 user code
	public  Shared.eChatMsgType messageType = Shared.eChatMsgType.OTHER_USER;

	private readonly float PROFILE_IMAGE_WIDTH = 33;

	public void Set(string message, Color color, Shared.eChatMsgType type, string profileImageURL = null)
	{
		Label_message.text = message;
		Label_message.color = color;
		messageType = type;
	}

	public virtual void OnDoubleClick_ChatListItem()
	{
		// parent is assigned by CommonChatList.SetListItem; the double-click does nothing when
		// parent is missing or has no CommonChatListGlobal.
		if(parent == null) return;

		CommonChatListGlobal chatList = parent.GetComponent<CommonChatListGlobal>();
		if(chatList != null)
		{
			chatList.OnDoubleClick_ChatListItem(userCode);
		}
	}
}
