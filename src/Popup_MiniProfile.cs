/*
 * A small toggleable profile panel. InitPopup fills the stat box from the user's stats, and the
 * level box from nickname, level, exp and a grade derived from tournament prize money. Show and
 * Hide set Content and this object together, and Toggle chooses between them by activeSelf.
 */
using UnityEngine;

public class Popup_MiniProfile : MonoBehaviour 
{
	public StatBox			Box_Stat;
	public LevelBox			Box_Level;
	public UISprite 		Sprite_ButtonIcon;	
	public GameObject 		Content;
	
	public void InitPopup()
	{		
		Box_Stat.SetStat (CommonDataCenter.GetUserStats(), 300.0f, 0);
		Box_Level.SetLevelBox (CommonDataCenter.m_userInfo.gameNick, CommonDataCenter.GetLevel (), CommonDataCenter.GetEXP (), NSUtils.GetGrade(CommonDataCenter.m_userInfo.golfTournament.prizeMoney));
	}

	public void OnBtn_CharacterStat()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);
		Toggle();
	}

	public void Toggle()
	{
		if(!gameObject.activeSelf)
			Show();
		else
			Hide();
	}

	public void Show()
	{
		Content.SetActive(true);
		gameObject.SetActive (true);
	}

	public void Hide()
	{
		Content.SetActive(false);
		gameObject.SetActive (false);
	}
}
