/*
 * Lobby-specific chat row type that adds no members to CommonChatListItem.
 */
using UnityEngine;

public class LobbyChatListItem : CommonChatListItem
{
}
