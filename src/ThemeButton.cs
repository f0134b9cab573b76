/*
 * Sets up one licence button in a theme popup. SetButtonState stores the parent, state and licence
 * and picks the look for OPEN, LOCK or DEACTIVE. A click reports the licence to the parent, and
 * ActiveButton toggles the highlighted look.
 */
using UnityEngine;

public class ThemeButton : MonoBehaviour {

	public UIButton Btn_Theme;
	public UISprite Sprite_Icon;
	public UILabel Text_ThemeName;

	eThemeButtonState m_state;
	int m_license_idx;
	
	Panel_ThemePopup m_parent = null;

	public void SetButtonState( Panel_ThemePopup parent, eThemeButtonState state, int license )
	{
		m_state = state;
		m_license_idx = license;
		m_parent = parent;

		// This takes the thousands digit of the converted index. For example, 123456 / 1000 gives
		// 123, and % 10 gives 3.
		int licence_num = Shared.GlobalStageModeData.transfer_gameidx ( m_license_idx, Shared.GlobalStageModeData.StageGameDigit.LICENSE ) / (int)Mathf.Pow ( 10f, 3f ) % 10;

		switch ( state )
		{
		case eThemeButtonState.OPEN:
		{
			this.gameObject.SetActive(true);
			Sprite_Icon.spriteName = "ob_21";
			Sprite_Icon.MakePixelPerfect();
			Btn_Theme.normalSprite = "bt_02";
			Btn_Theme.enabled = true;
			Text_ThemeName.text = string.Format ( Localization.Get ( "STAGE_THEME_LICENSE_OPEN" ), licence_num );
			Text_ThemeName.color = Color.white;

			break;
		}
		case eThemeButtonState.LOCK:
		{
			this.gameObject.SetActive(true);
			Sprite_Icon.spriteName = "map_lock";
			Sprite_Icon.MakePixelPerfect();
			// After MakePixelPerfect, the lock icon is shrunk to 60%, so a width of 50 becomes 30.
			Sprite_Icon.width = (int)(Sprite_Icon.width * 0.6f);
			Sprite_Icon.height = (int)(Sprite_Icon.height * 0.6f);
			Btn_Theme.normalSprite = "bt_04";
			Btn_Theme.enabled = true;
			Text_ThemeName.text = string.Format ( Localization.Get ( "STAGE_THEME_LICENSE_CLOSE" ), licence_num );
			Text_ThemeName.color = new Color ( 55f/255f, 55f/255f, 55f/255f );
			break;
		}
		case eThemeButtonState.DEACTIVE:
		{
			this.gameObject.SetActive(false);
			break;
		}
		}
	}

	public eThemeButtonState GetButtonState()
	{
		return m_state;
	}

	#region OnBtn
	public void OnBtn_SelectTheme()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if ( m_parent != null )
		{
			m_parent.SetSelectLicence( m_license_idx );
		}
	}
	#endregion
	public void ActiveButton( bool isActive )
	{
		if ( isActive )
		{
			Btn_Theme.normalSprite = "bt_01";
			// The selected button uses bt_01 and grows slightly. Deselecting restores the sprite
			// for its state and a scale of one, and DEACTIVE keeps its sprite.
			Btn_Theme.gameObject.transform.localScale = new Vector3(1.1f, 1.18f, 1f);
		}
		else
		{
			switch ( m_state )
			{
			case eThemeButtonState.OPEN:
			{
				Btn_Theme.normalSprite = "bt_02";
				break;
			}
			case eThemeButtonState.LOCK:
			{
				Btn_Theme.normalSprite = "bt_04";
				break;
			}
			}
			Btn_Theme.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public int GetLicenseIndex()
	{
		return m_license_idx;
	}
}
