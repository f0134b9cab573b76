/*
 * Controls an invite popup whose scale and alpha tweens play forward each time it is enabled and
 * in reverse when it is closed. Each platform button plays the click sound and asks the social
 * manager to invite friends on that platform. The isExit flag links the close button to
 * FinishTweenScale: that method deactivates the object only after OnBtn_Close has set the flag, so
 * the reversed tween can play before the popup disappears.
 */
using UnityEngine;


public class Popup_InviteSocialFriends : MonoBehaviour
{
	bool isExit;
	
	void OnEnable()
	{
		isExit = false;
		
		//각 버튼 효과연출 한번씩 재생
		gameObject.GetComponent<TweenScale>().PlayForward();
		gameObject.GetComponent<TweenAlpha>().PlayForward();
		gameObject.GetComponent<TweenScale>().enabled = true;
		gameObject.GetComponent<TweenAlpha>().enabled = true;
		// Resetting after PlayForward restarts both tweens, so every opening animates from the
		// first frame.
		gameObject.GetComponent<TweenScale>().ResetToBeginning();
		gameObject.GetComponent<TweenAlpha>().ResetToBeginning();		
	}
	
	void OnDisable()
	{
		isExit = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void ShowPopup()
	{
		gameObject.SetActive(true);
	}
	
	public void HidePopup()
	{
		// Deactivates at once with no reverse tween; OnDisable then clears isExit.
		gameObject.SetActive(false);
	}
	
	public void OnButton_Facebook()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.FACEBOOK);
	}

	public void OnButton_WhatsApp()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.WHATSAPP);
	}

	public void OnButton_Twitter()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.TWITTER);
	}
	
	public void OnButton_WeChat()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.WECHAT);
	}	
	
	public void OnButton_LINE()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.LINE);
	}
	
	public void OnButton_KakaoStory()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.KAKAO_STORY);
	}
	
	public void OnButton_KakaoTalk()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);		
		
		Social_Manager.Instance.InviteFriends(Social_Manager.SocialSharePlatform.KAKAO_TALK);
	}
	
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		isExit = true;
		gameObject.GetComponent<TweenScale>().PlayReverse();
		gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	public void FinishTweenScale()
	{
		if(isExit)
		{
			gameObject.SetActive(false);
			isExit = false;
		}
	}
}
