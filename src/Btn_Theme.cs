using UnityEngine;
using Shared;

/// <summary>
/// Theme button in the theme list of Popup_ViewLicense (UIWrapContent_ThemeButton). Clicking it
/// shows that theme's licence cards.
/// </summary>
public class Btn_Theme : MonoBehaviour
{
	public UIButton Button;
	public UISprite Sprite_Icon;
	public UILabel Text_ThemeName;

	StageThemeInfo m_theme_info;

	public void SetButton(StageThemeInfo theme_info)
	{
		m_theme_info = theme_info;
		Sprite_Icon.spriteName = theme_info.img_mini;
		Text_ThemeName.text = Localization.Get(theme_info.name_key);
	}

	public void SelectButton(bool isSelect)
	{
		// Same look as ThemeButton: bt_01 for the selected theme, bt_02 for the others.
		Button.normalSprite = isSelect ? "bt_01" : "bt_02";
		Button.gameObject.transform.localScale = isSelect ? new Vector3(1.1f, 1.18f, 1f) : Vector3.one;
	}

	public void OnBtn_Theme()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		Popup_ViewLicense popup = GetComponentInParent<Popup_ViewLicense>();
		if (popup != null)
			popup.SelectTheme(m_theme_info);
	}
}
