/*
 * Shows license-collection progress: a total of acquired versus all licenses, plus one card per
 * license of the selected theme with its clear state. InitPopup counts licenses over all themes
 * and selects the first theme that has any. SelectTheme fills the fixed card slots, hides unused
 * ones and reports cleared cards against the number of slots. Opening and closing use the same
 * tween-and-flag pattern as the download popup.
 */
using UnityEngine;

public class Popup_ViewLicense : UnityEngine.MonoBehaviour 
{
	public UILabel Text_ClearLicenseTotal;
	public UILabel Text_ClearLicense;

	public UILabel Text_ThemeName;

	public UIWrapContent_ThemeButton WrapContent_ThemeButton;

	public LicenseCard[] Card_License;

	/// <summary>
	/// Starts at 0, so a theme whose index is 0 would be ignored by SelectTheme until another theme
	/// is selected.
	/// </summary>
	int m_select_theme_index = 0;

	bool isExit = false;

//─────────────────────────────────────────────────────────────

	void OnEnable()
	{
		isExit = false;
		//-------------------------------------
		this.gameObject.GetComponent<TweenScale>().PlayForward();
		this.gameObject.GetComponent<TweenAlpha>().PlayForward();
		
		this.gameObject.GetComponent<TweenScale>().enabled = true;
		this.gameObject.GetComponent<TweenAlpha>().enabled = true;
		
		this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	void OnDisable()
	{
		isExit = false;
	}

	public void InitPopup ()
	{
		int total = 0;

		var wholeInfo = Shared.ThreadSafeSingleton < Shared.Global_StageTable >.Instance.GetWholeInfo();
		foreach ( var itemData in wholeInfo.Values )
		{
			// The theme with index 910000 is left out of both the total and the initial selection.
			if ( itemData.index == 910000 )
				continue;

			foreach ( var license in itemData.licence.Values )
			{
				// Only the first license overall triggers a selection, so the first theme with at
				// least one license becomes selected.
				if ( total == 0 )
				{
					SelectTheme ( itemData );
				}
				total++;
			}
		}

		// NGUI color tags highlight the acquired count, e.g. "7 / 20" with 7 colored.
		Text_ClearLicenseTotal.text = string.Format ( "[FFFF00]{0}[FFFFFF] / {1}", CommonDataCenter.m_GlobalStageModeData.aquired_license, total );
	}

	public void SelectTheme ( Shared.StageThemeInfo theme_info )
	{
		if ( theme_info == null )
			return;

		// Reselecting the current theme does nothing.
		if ( m_select_theme_index == theme_info.index )
			return;

		Text_ThemeName.text = Localization.Get ( theme_info.name_key );

		WrapContent_ThemeButton.UpdateList ( theme_info.index );

		m_select_theme_index = theme_info.index;

		for ( int i=0; i<Card_License.Length; i++ )
		{
			// Only as many slots as the theme has licenses stay visible; the rest are hidden but
			// still refreshed below.
			if ( i < theme_info.licence.Count )
				Card_License[i].gameObject.SetActive ( true );
			else
				Card_License[i].gameObject.SetActive ( false );

			Card_License[i].SetClearLicense ( true );
		}

		int number = 0;
		int clear = 0;
		foreach ( var license in theme_info.licence.Values )
		{
			// Licenses beyond the number of card slots are not shown.
			if ( number < Card_License.Length )
			{
				Card_License[number].InitCard ( theme_info, license );

				Shared.Global_StageLicence license_info = CommonDataCenter.m_GlobalStageModeData.get_license_info ( license.index );

				if ( license_info != null )
				{
					Card_License[number].SetClearLicense ( license_info.isClear );

					if ( license_info.isClear )
						clear++;
				}
				else
				{
					// No saved progress for a license counts as not cleared.
					Card_License[number].SetClearLicense ( false );
				}

				number++;
			}
		}

		// Hidden slots after the last filled one get a placeholder: card 0's icon and name, and a
		// numbered card sprite, e.g. index 2 gives "lc_03".
		for ( int i=number; i<Card_License.Length; i++ )
		{
			Card_License[i].Sprite_ThemeIcon.spriteName = Card_License[0].Sprite_ThemeIcon.spriteName;
			Card_License[i].Sprite_ThemeIcon.MakePixelPerfect();
			Card_License[i].Sprite_ThemeIcon.transform.localScale = Vector3.one * 0.82F;
			
			Card_License[i].Sprite_Card.spriteName = "lc_0" + (i+1).ToString ();

			Card_License[i].Text_ThemeName.text = Card_License[0].Text_ThemeName.text;
		}

		// The denominator is the slot count, not the license count: 2 licenses with 1 cleared on 3
		// slots shows "1 / 3".
		Text_ClearLicense.text = string.Format ( "[FFFF00]{0}[FFFFFF] / {1}", clear, Card_License.Length );
	}
	public void OnBtn_Close ()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON, 0.0F );

		isExit = true;
		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();	

	}

	public void FinishTweenScale()
	{
		if( true == isExit )
		{
			this.gameObject.SetActive(false);
			isExit = false;
		}
	}
}
