using UnityEngine;
using Shared;

/// <summary>
/// One licence card of Popup_ViewLicense: the licence image, its theme icon and name, and a mark
/// when the licence is cleared.
/// </summary>
public class LicenseCard : MonoBehaviour
{
	public UISprite Sprite_Card;
	public UISprite Sprite_ThemeIcon;
	public UILabel Text_ThemeName;
	public UISprite Sprite_Clear;
	public GameObject Obj_Lock;

	public void InitCard(StageThemeInfo theme_info, StageLicenceInfo license)
	{
		Sprite_Card.spriteName = license.license_img;
		Sprite_ThemeIcon.spriteName = theme_info.img_mini;
		Sprite_ThemeIcon.MakePixelPerfect();
		Sprite_ThemeIcon.transform.localScale = Vector3.one * 0.82F;
		Text_ThemeName.text = Localization.Get(theme_info.name_key);
	}

	public void SetClearLicense(bool isClear)
	{
		if (Sprite_Clear != null)
			Sprite_Clear.enabled = isClear;
		if (Obj_Lock != null)
			Obj_Lock.SetActive(!isClear);
	}
}
