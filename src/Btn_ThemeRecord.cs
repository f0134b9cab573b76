/*
 * Row button for one stage theme: SetButton stores the theme and the owning panel and fills the
 * label and icon, and a click passes the stored theme to the panel's record view.
 */
using UnityEngine;

//------------------------------------------------------------------------------
public class Btn_ThemeRecord : MonoBehaviour
{
	public UIButton			Button;
	public UISprite			Sprite_ThemeIcon;
	public UILabel			Text_ThemeName;
	//
	Info_Theme				m_parent;
	Shared.StageThemeInfo	m_theme_info;

	//------------------------------------------------------------------------------
	public void SetButton ( Shared.StageThemeInfo theme_info, Info_Theme parent)
	{
		m_parent		= parent;
		m_theme_info	= theme_info;

		Text_ThemeName.text = Localization.Get( theme_info.name_key );
		Sprite_ThemeIcon.spriteName = theme_info.themeIcon;
		Sprite_ThemeIcon.MakePixelPerfect();
	}

	//------------------------------------------------------------------------------
	public void OnBtn_ThemeRecord()
	{	SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );
		// Guards clicks that arrive before SetButton has supplied a parent.
		if (m_parent != null)
		{
			// 최고기록
			m_parent.SetThemeRecord( m_theme_info );
		}
	}
}
