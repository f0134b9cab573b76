/*
 * One entry in the challenge list. It shows a challenge's name, images and open or locked state,
 * and passes that challenge to Panel_ChallengeMode when its go button is pressed.
 */
using UnityEngine;

public class Slot_ChallengeMode : MonoBehaviour 
{
	public Panel_ChallengeMode m_parent;

	public UILabel Text_SlotTitle;
	public UISprite Sprite_Img;
	public UISprite Sprite_Reward;
	public UISprite Sprite_State;
	public UISprite Sprite_Lock;

	public GameObject Obj_Background;
	private GameObject Img_Background;
	private string pre_theme_background_img = string.Empty;

	private Shared.ChallengeInfo m_challenge_info;


	public void SetSlot(Shared.ChallengeInfo challenge_info)
	{
		m_challenge_info = challenge_info;
		
		Text_SlotTitle.text = Localization.Get(challenge_info.name);
		Sprite_Img.spriteName = challenge_info.mainImg;
		Sprite_Reward.spriteName = challenge_info.rewardImg;

		// Find returns 0 when the index is absent, so the slot opens only when
		// availableChallengeMode contains this index and the index is positive.
		if (CommonDataCenter.m_ChallengeInfo.availableChallengeMode.Find(x => x == challenge_info.index) > 0)
		{
			SetSlotState(true);
		}
		else 
		{
			SetSlotState(false);
		}
	}
	
	/// <summary>
	/// The background object is rebuilt, and the old one destroyed, only when the theme's image
	/// name changes; an unknown theme changes nothing.
	/// </summary>
	private void SetBackground(int themeIndex)
	{
		Shared.StageThemeInfo themeInfo = Shared.Global_StageTable.Instance.GetThemeInfo(themeIndex);
		if (themeInfo == null)
		{
			return;
		}
		
		string backgroundImg = themeInfo.backgroundImg;
		if (pre_theme_background_img.CompareTo(backgroundImg) != 0)
		{
			this.pre_theme_background_img = backgroundImg;
			
			if (this.Img_Background != null)
			{
				Destroy(this.Img_Background);
			}
			
			Img_Background = CDNImageDrawer.instance.MakeStageImageObject(backgroundImg,
			                                                              CDNImageDrawer.eStageImageDrawerType.BACKGROUND,
			                                                              this.Obj_Background, 
			                                                              Color.white, 
			                                                              -1);
		}
	}

	private void SetSlotState(bool isOpen)
	{
		// An open slot uses cm_03 and hides the lock; a locked slot uses cm_04 and shows it.
		if (isOpen)
		{
			Sprite_State.spriteName = "cm_03";
			Sprite_Lock.gameObject.SetActive(false);
		}
		else 
		{
			Sprite_State.spriteName = "cm_04";
			Sprite_Lock.gameObject.SetActive(true);
		}
	}

	public void OnBtn_Go()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Does nothing until SetSlot has run.
		if (m_challenge_info != null)
		{
			m_parent.ShowChallengeLevel(m_challenge_info);
		}
	}
}
