/*
 * Defines the PvP chat row type, adding nothing to CommonChatListItem.
 */
using UnityEngine;
using Shared;

public class PVPChatListItem : CommonChatListItem
{

}
