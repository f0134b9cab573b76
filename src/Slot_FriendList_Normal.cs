/*
 * Friend row with a delete button that passes its stored friend to the
 * Popup_FriendsInfo_FriendsList on the parent object.
 */
using UnityEngine;

public class Slot_FriendList_Normal : Slot_FriendList {
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void OnButton_Delete()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
			Popup_FriendsInfo_FriendsList parentObj = parent.GetComponent<Popup_FriendsInfo_FriendsList>();

			parentObj.SocialDeleteFriend(m_info);	
	}
}
