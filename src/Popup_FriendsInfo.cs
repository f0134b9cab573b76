/*
 * Friends popup with four content panels; each category button leaves exactly one of them active,
 * and Start opens on the invite panel. Opening restarts the scale and alpha tweens on this object,
 * and closing plays them backwards with isExit set. FinishTweenScale deactivates the popup only
 * when it runs after a close.
 */
using UnityEngine;

public class Popup_FriendsInfo : MonoBehaviour
{
	public RadioButton RadioButton_Category = null;
	
	public Popup_FriendsInfo_Invite Info_Invite = null;
	public Popup_FriendsInfo_Facebook Info_Facebook = null;
	public Popup_FriendsInfo_AddFriends Info_AddFriends = null;
	public Popup_FriendsInfo_FriendsList Info_FriendsList = null;

	bool isExit = false;


	/// <summary>
	/// Both tweens are fetched with GetComponent on each call, so they must sit on the popup's own
	/// GameObject.
	/// </summary>
	void  OnEnable()
	{
		isExit = false;
		
		this.gameObject.GetComponent<TweenScale>().PlayForward();
		this.gameObject.GetComponent<TweenAlpha>().PlayForward();
		this.gameObject.GetComponent<TweenScale>().enabled = true;
		this.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		
	}
	
	void  OnDisable()
	{
		isExit = false;
	}

	/// <summary>
	/// Start runs only once per component, so later openings keep whichever panel was selected last
	/// rather than returning to invite.
	/// </summary>
	void Start()
	{
		this.Info_Invite.gameObject.SetActive(true);
		this.Info_Facebook.gameObject.SetActive(false);
		this.Info_AddFriends.gameObject.SetActive(false);
		this.Info_FriendsList.gameObject.SetActive(false);
	}

	public void OnButton_Category_Invite()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		this.Info_Invite.gameObject.SetActive(true);
		this.Info_Facebook.gameObject.SetActive(false);
		this.Info_AddFriends.gameObject.SetActive(false);
		this.Info_FriendsList.gameObject.SetActive(false);
	}

	public void OnButton_Category_Facebook()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		this.Info_Invite.gameObject.SetActive(false);
		this.Info_Facebook.gameObject.SetActive(true);
		this.Info_AddFriends.gameObject.SetActive(false);
		this.Info_FriendsList.gameObject.SetActive(false);
	}

	public void OnButton_Category_AddFriends()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		this.Info_Invite.gameObject.SetActive(false);
		this.Info_Facebook.gameObject.SetActive(false);
		this.Info_AddFriends.gameObject.SetActive(true);
		this.Info_FriendsList.gameObject.SetActive(false);
	}

	public void OnButton_Category_FriendsList()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		this.Info_Invite.gameObject.SetActive(false);
		this.Info_Facebook.gameObject.SetActive(false);
		this.Info_AddFriends.gameObject.SetActive(false);
		this.Info_FriendsList.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Only reverses the tweens; deactivation waits for FinishTweenScale.
	/// </summary>
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		isExit = true;
		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	/// <summary>
	/// Without isExit set by OnBtn_Close, a call leaves the popup open; after a close it hides the
	/// popup and clears the flag for the next opening.
	/// </summary>
	public void FinishTweenScale()
	{
		if (isExit == true)
		{
			gameObject.SetActive(false);
			isExit = false;
		}
	}
}
