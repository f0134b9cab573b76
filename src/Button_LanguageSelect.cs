/*
 * Language entry in the settings popup: the parent assigns a language string through SetLanguage
 * and a display state through SetButton, and a click reports the stored string back to
 * MainSetting_Language.ButtonSelect. NONE hides the whole content object, while SELECT and
 * DESELECT keep it visible and differ only in the button sprite.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <summary>
/// 언어 선택 : 설정 팝업에서 사용된다
/// </summary>
//------------------------------------------------------------------------------
public class Button_LanguageSelect : MonoBehaviour
{
	public MainSetting_Language		m_parent;
	public GameObject				Content;
	public UIButton					Button;
	public UISprite					Sprite_Flag;
	public UILabel					Text_Langauge;

	/// <summary>
	/// Stays empty until SetLanguage runs, so a click before that reports an empty string to the
	/// parent.
	/// </summary>
	string							m_language = string.Empty;

	//------------------------------------------------------------------------------
	#region < Basic >
	//------------------------------------------------------------------------------
	/// <summary>
	/// SetButton
	/// </summary>
	public void SetButton(eStateButtonLanguage state)
	{
		// States not listed in the switch leave the button unchanged.
		switch (state)
		{
			case eStateButtonLanguage.NONE		: SetButtonNone();		break;
			case eStateButtonLanguage.SELECT	: SetButtonSelect();	break;
			case eStateButtonLanguage.DESELECT	: SetButtonDeselect();	break;
		}
	}

	//------------------------------------------------------------------------------
	void SetButtonNone()
	{
		Content.SetActive( false );
	}

	//------------------------------------------------------------------------------
	void SetButtonSelect()
	{
		Content.SetActive( true );
		Button.normalSprite = "bt_01";
	}

	//------------------------------------------------------------------------------
	void SetButtonDeselect()
	{
		Content.SetActive( true );
		Button.normalSprite = "bt_04";
	}
	#endregion

	//------------------------------------------------------------------------------
	#region < SetLanguage >
	//------------------------------------------------------------------------------
	/// <summary>
	/// SetLanguage
	/// </summary>
	public void SetLanguage( string localizationStr)
	{
		m_language					= localizationStr;
		// The flag sprite is hidden, so only the localized language name shows.
		Sprite_Flag.enabled			= false;
		Text_Langauge.text			= NSUtils.GetLocalLanguageString( localizationStr );
	}

	//------------------------------------------------------------------------------
	public void OnBtn_Language()
	{	SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );		
		// Without a parent, a click only plays the sound.
		if (m_parent != null)
			m_parent.ButtonSelect( m_language );
	}

	//------------------------------------------------------------------------------
	public string GetLanguage()
	{	return m_language;	
	}
	#endregion
}
