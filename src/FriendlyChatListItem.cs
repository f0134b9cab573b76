/*
 * Declares no members, so it behaves exactly like its CommonChatListItem base.
 */
using UnityEngine;

public class FriendlyChatListItem : CommonChatListItem
{
}
