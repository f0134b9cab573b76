/*
 * Lists game friends who can be invited into a friendly-match slot. SendGetGameFriendList stores
 * the slot and requests the list. The response coroutine rebuilds the grid with one PVP_FriendItem
 * per eligible friend, then clears the stored slot and index. SetInviteIndex records the slot
 * being invited and resets other items' buttons. InviteError passes a failure to the matching item
 * and ends the invite on the main screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVP_Popup_PVPFriendInvite : MonoBehaviour
{
	public UIGrid grid;
	public PVP_FriendItem pfFriendItem;
	public UIScrollView scrollView;
	
	private List<Shared.PvpFriendStatusInfo> friendStatusList = new List<Shared.PvpFriendStatusInfo>();
	private List<PVP_FriendItem> friendItemList = new List<PVP_FriendItem>();
	
	/// <summary>
	/// -1 means no slot. It is reset after each successful rebuild, so GetInviteSlot returns -1
	/// until SetInviteIndex or a new request sets it.
	/// </summary>
	private int currentInviteSlot = -1;
	private int currentInviteIndex = -1;

	void OnEnable()
	{
		this.gameObject.SendMessage("TweenAlphaShow");
	}
	
	void Start()
    {

	}

	void Update() 
	{
		
	}
	
	public void SetInviteIndex(int indexNumber, int slotNumber)
	{
		currentInviteIndex = indexNumber;
		currentInviteSlot = slotNumber;
		
		for(int i = 0; i < friendItemList.Count; i++)
		{
			PVP_FriendItem item = friendItemList[i];
			
			// Items already in the invite state keep their button, and every other item goes back
			// to the neutral state.
			if(item.user_invite_status != Shared.USER_STATUS.US_INVITE)
			{
				item.ChangeButtonState(Shared.USER_STATUS.US_NONE);
			}
		}
	}
	
	public void InviteError(int slot, string friendName, string errString)
	{
		// Matches on the displayed nickname text. If no item matches, only the slot's invite is
		// ended.
		PVP_FriendItem foundItem = friendItemList.Find(item=>{return friendName == item.text_NickName.text;});
		
		if(foundItem != null)
		{
			foundItem.InviteError(errString);
		}
		
		if(slot >= 0)
			PVP_FriendlyMatch.instance.InviteEnd(slot, false);
	}
	
	public int GetInviteSlot()
	{
		return currentInviteSlot;
	}
	
	public void SendGetGameFriendList(int inviteSlot)
	{
		if(inviteSlot == -1) return;
		
		currentInviteSlot = inviteSlot;
		
		GARVEDEX.CS_GetGameFriendList getGameFriendListPacket = new GARVEDEX.CS_GetGameFriendList();
        string getGameFriendListJson = LitJson.JsonMapper.ToPacketJson(getGameFriendListPacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
       	
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetGameFriendList.aspx", getGameFriendListJson,
			new PacketManager.ResponseFunc(GetGameFriendListResponseFunc), true, false);
	}
	
	private IEnumerator GetGameFriendListResponseFunc(WWW www)
	{
		yield return www;
		
		// A transport error, a null packet or a non-success error code leaves the existing grid
		// and lists untouched.
		if (www.error == null)
		{
			GARVEDEX.SC_GetGameFriendList getGameFriendListPacket =
					LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetGameFriendList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if (getGameFriendListPacket != null)
            {
				if (getGameFriendListPacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
				{
					grid.DeleteAllItem();
				
					friendStatusList = getGameFriendListPacket.friends_status;
					friendItemList.Clear();

					int count = 0;
					bool isAddPossible = false;

					// A friend is added only when no room member has the same nickname and the
					// friend's status is not US_INVITE. The index given to SetData is the position
					// in the full server list, not the display order.
					for(int i = 0; i < friendStatusList.Count; i++)
					{
						for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
						{
                            // 이미 채팅방에 들어 가 있는 친구들은 빼버린다.
							if (friendStatusList[i].nickName == CommonDataCenter.m_PVPUserInfoUI_ItemList[j].userNickname ||
								friendStatusList[i].userStatus == Shared.USER_STATUS.US_INVITE)
							{
								isAddPossible = false;
								break;
							}
                            // 그렇지 않으면 패스
							isAddPossible = true;
						}

						if (isAddPossible)
						{
							isAddPossible = false;

							// Each item is parented to the grid. Reposition below lays the items
							// out, and ResetPosition returns the scroll view to its start.
							PVP_FriendItem friendItem = (PVP_FriendItem)Instantiate(pfFriendItem);
							friendItem.SetData(i, currentInviteSlot, friendStatusList[i].prizeGrade, friendStatusList[i].nickName, friendStatusList[i].userStatus);
							friendItem.transform.parent = grid.transform;
							friendItem.transform.localScale = Vector3.one;
							friendItem.name = "FriendItem_" + count;
							
							friendItemList.Add(friendItem);
							
							++count;
						}
	                }

					grid.Reposition();
					
					scrollView.ResetPosition();
					
					currentInviteSlot = -1;
					currentInviteIndex = -1;
				}
			}
		}
	}
	
	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		this.gameObject.SendMessage("TweenAlphaHide");
	}
}
