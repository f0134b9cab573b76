/*
 * Shows the card awarded when a licence is obtained. InitCard loads the localized format strings,
 * stores the theme and licence, and fills every label through ReplceString, which swaps
 * placeholder tokens for player, theme and licence values. Show activates the popup and plays its
 * animation. Closing after the animation hands control back to the map main through its hole-open
 * callback.
 */
using System;
using System.Text;
using UnityEngine;
using Shared;

// 면허 획득 팝업
public class Popup_GetLicense : MonoBehaviour
{
	// 타이틀
	public UILabel Text_Title;
	// 날짜
	public UILabel Text_DateTime;
	// 캐릭터
	public UISprite Sprite_Character;
	// 스왕 문구
	public UILabel Text_SponsorDesc;

	// 서브 타이틀
	public UILabel Text_SubTitle;
	// 설명
	public UILabel Text_Description;

	// 트위닝 플레이어
	public Animation Ani_Popup;

	// 맵 메인
	private StageGlobal_Main m_main = null;
	// 현재 맵 테마
	private StageThemeInfo m_theme_info = null;
	// 현재 라이센스
	private StageLicenceInfo m_license_info = null;

	private string strFormatTitle = string.Empty;
	private string strFormatSubTitle = string.Empty;
	private string strFormatSponsorDesc = string.Empty;

	// 언어 설정 변경시
	public void OnLocalize()
	{
		strFormatTitle = Localization.Get("STAGE_GETLICENSE_TITLE");
		strFormatSubTitle = Localization.Get("STAGE_GETLICENSE_SUBTITLE");
		strFormatSponsorDesc = Localization.Get("STAGE_GETLICENSE_SPONSER");
	}
	
	// 면허 카드 초기화
	public void InitCard(StageThemeInfo theme_info, StageLicenceInfo license_info)
	{
		OnLocalize();
		
		m_theme_info = theme_info;
		m_license_info = license_info;

		// The licence number is the thousands digit of the licence index, e.g. 123000 / 1000 = 123
		// and 123 % 10 = 3.
		int licence_num = (license_info.index / 1000) % 10;
		
		this.Text_DateTime.text = DateTime.Now.ToString("D");
		// ReplceString needs m_theme_info and m_license_info, which are set above; with either one
		// null it returns an empty string.
		this.Text_Title.text = ReplceString(string.Format(strFormatTitle, CommonDataCenter.m_userInfo.gameNick, licence_num));
		this.Text_SponsorDesc.text = ReplceString(string.Format(strFormatSponsorDesc, CommonDataCenter.m_GlobalStageModeData.aquired_license));
		this.Text_SubTitle.text = ReplceString(string.Format(strFormatTitle, CommonDataCenter.m_userInfo.gameNick, licence_num));
		string desc = Localization.Get("STAGE_GETLICENSE_DESC");
		this.Text_Description.text = ReplceString(desc);	
		
		SetCharacter();
	}
	
	/// <summary>
	/// Replaces tokens in this order: _DAY becomes a localized year, month and day string, then the
	/// shared nickname, gear score and star tokens, then the theme name, licence number, reward and
	/// difficulty name.
	/// </summary>
	private string ReplceString(string desc)
	{
		if (m_theme_info == null)
			return string.Empty;
		if (m_license_info == null)
			return string.Empty;
		
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(desc);

		string str_day_format = string.Format(Localization.Get("STAGE_GETLICENSE_DAY"), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		
		stringBuilder.Replace("_DAY", str_day_format);
		
		stringBuilder.Replace(StoryScriptUI.STR_STORY_USER_NICKNAME, CommonDataCenter.m_userInfo.gameNick);
		stringBuilder.Replace(StoryScriptUI.STR_STORY_USER_CURRENT_GEAR_SCORE, string.Format("{0:N0}", CommonDataCenter.m_Inventory.GetGearScore()));
		stringBuilder.Replace(StoryScriptUI.STR_STORY_USER_CURRENT_STAGE_STAR, string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star));

		stringBuilder.Replace("_THEME", Localization.Get(m_theme_info.name_key));
		int licence_index = (m_license_info.index / 1000 % 10);
		
		stringBuilder.Replace("_LICENSENUM", licence_index.ToString());
		// The reward shown is 600 per licence number, e.g. licence number 3 gives 1800.
		stringBuilder.Replace("_REWARD", (licence_index * 600).ToString());
		stringBuilder.Replace("_MODE", NSUtils.GetDifficultyName(m_license_info.difficulty));	// 난이도
		
		return stringBuilder.ToString();
	}

	void SetCharacter()
	{
		if (CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GIRL)
			Sprite_Character.spriteName = "license_back_g";
		else
			Sprite_Character.spriteName = "license_back_m";
		Sprite_Character.MakePixelPerfect();
	}

	// 보여주기
	public void Show(StageGlobal_Main main)
	{
		m_main = main;
		
		this.gameObject.SetActive(true);
		SoundManager.PlayEffectSound(eEffectSound.GET_LICENSE);
		Ani_Popup.Rewind();
		Ani_Popup.Play();
	}
	
	/// <summary>
	/// Clicks are ignored while the popup animation plays; after closing, the map main passed to
	/// Show, if any, starts its hole-open effect.
	/// </summary>
	public void OnBtn_Close()
	{
		if (Ani_Popup.isPlaying == false)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			this.gameObject.SetActive(false);
			
			// 홀 오픈 시작
			if (m_main != null)
			{
				m_main.Callback_HoleOpenEffect();				
			}
		}
	}
}
