/*
 * Fills an accepted-friend row with a grade icon, level, nickname, the time since the last login
 * and, when a URL exists, a profile image; the info button opens the profile scene for that
 * friend.
 */
using UnityEngine;

public class Slot_FriendList : MonoBehaviour {
	
	protected Shared.FriendInfoAccepted m_info = null;

	public UISprite Sprite_Grade;
	public UILabel Label_Level;
	public UILabel Label_Nickname;
	public UISprite Sprite_NoUserImage;
	public ProfileImage Image_ProfileImage;
	public UILabel Label_LastConnect;
	
	public UIButton Button_Info;
	
	public GameObject parent;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public virtual void SetCellInfoFromSeq(Shared.FriendInfoAccepted info)
	{ 
		m_info = info;
		
		Sprite_NoUserImage.gameObject.SetActive(true);		
		
		Sprite_Grade.spriteName = CommonDataCenter.GetGradeIconNameByCode(info.rankGrade);
		Label_Level.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), info.gameLevel.ToString());
		Label_Nickname.text = info.nickName;
		
		// Both sides are in local time: a login 3 hours before now gives a 3-hour span, which is
		// formatted and followed by a localized suffix.
		System.TimeSpan tsDate = System.DateTime.Now - info.lastLoginTime.ToLocalTime();
		Label_LastConnect.text = string.Format("{0} {1}", NSUtils.ToStringTimeSpan(tsDate), Localization.Get("MAIN_FRIENDS_DESC_TIME_AGO"));
		
		if(Image_ProfileImage != null)
		{
			if(string.IsNullOrEmpty(info.profileImgUrl)) 
			{
				Image_ProfileImage.gameObject.SetActive(false);
			}
			else
			{
				Image_ProfileImage.gameObject.SetActive(true);

				// 한번 비워준다.
				Image_ProfileImage.RemoveProfileImage();				
				
				Image_ProfileImage.SetProfileImage(info.profileImgUrl, 40.0f, true, false, 9);
			}
		}
	}
	
	public virtual void OnButton_Info()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		// Set before the scene load so the pushed scene can read which friend was picked.
		CommonDataCenter.beforePanelName = "Popup_FriendsInfo";
		CommonDataCenter.selectUserNickname = m_info.nickName;
		SceneChanger.instance.LoadLevelAndPushStack("Scene_ProfileInfo");
	}	
	
	public virtual void OnClick_Cell()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	}
}
