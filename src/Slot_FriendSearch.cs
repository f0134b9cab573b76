/*
 * Search result cell: the info button opens the profile scene for this user, and the request
 * button asks the parent popup to send a friend request.
 */
using UnityEngine;

public class Slot_FriendSearch : Slot_FriendBase {

	public Popup_FriendsInfo_AddFriends parent;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void OnButton_Info()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		CommonDataCenter.beforePanelName = "Popup_FriendsInfo";
		CommonDataCenter.selectUserNickname = m_info.nickName;
		
		SceneChanger.instance.LoadLevelAndPushStack("Scene_ProfileInfo");
	}	
	
	public void OnButton_Request()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		
		parent.SocialRequestFriend(m_info);
	}
}
