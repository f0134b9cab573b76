/*
 * Pending-request cell whose accept and reject buttons pass the stored friend info to the parent
 * add-friends popup.
 */
using UnityEngine;

public class Slot_FriendWaiting : Slot_FriendBase {

	public Popup_FriendsInfo_AddFriends parent;

	// Use this for initialization
	void Start () {
		
	}
	
	public void OnButton_Accept()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		parent.SocialAcceptFriend(m_info);
	}
	
	public void OnButton_Reject()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		parent.SocialRejectFriend(m_info);
	}
}
