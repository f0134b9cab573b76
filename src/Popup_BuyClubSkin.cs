/*
 * Shows a purchase confirmation for a club skin. The "before" checkboxes reflect whether the skin
 * is acquired and in use, the "after" ones are always checked, and OK or Cancel runs its optional
 * callback before hiding the popup.
 */
using UnityEngine;
using System;

public class Popup_BuyClubSkin : MonoBehaviour {

	public UISprite Sprite_AcqCheckbox_Before;
	public UISprite Sprite_AcqCheckbox_After;
	public UISprite Sprite_UseCheckbox_Before;
	public UISprite Sprite_UseCheckbox_After;
	
	public System.Action Action_OnOK;
	public System.Action Action_OnCancel;

	private readonly string SPRITE_NAME_CHECKBOX_ON = "ob_72";
	private readonly string SPRITE_NAME_CHECKBOX_OFF = "ob_73";

	// Use this for initialization
	void Start () {
	
	}

	public void HidePopup()
	{
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Both callbacks are replaced on each show, so passing null clears any callback left from an
	/// earlier show.
	/// </summary>
	public void ShowPopup(bool isAccquired, bool isUsed, System.Action OnOK = null, System.Action OnCancel = null)
	{
		this.Action_OnOK = OnOK;
		this.Action_OnCancel = OnCancel;

		if(true == isAccquired)
		{
			this.Sprite_AcqCheckbox_Before.spriteName = SPRITE_NAME_CHECKBOX_ON;
		}
		else
		{
			this.Sprite_AcqCheckbox_Before.spriteName = SPRITE_NAME_CHECKBOX_OFF;
		}

		if(true == isUsed)
		{
			this.Sprite_UseCheckbox_Before.spriteName = SPRITE_NAME_CHECKBOX_ON;
		}
		else
		{
			this.Sprite_UseCheckbox_Before.spriteName = SPRITE_NAME_CHECKBOX_OFF;
		}

		this.Sprite_AcqCheckbox_After.spriteName = SPRITE_NAME_CHECKBOX_ON;
		this.Sprite_UseCheckbox_After.spriteName = SPRITE_NAME_CHECKBOX_ON;

		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// The callback runs before HidePopup, so if the callback reopens this popup, it is hidden
	/// again right away.
	/// </summary>
	public void OnButton_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		if(null != this.Action_OnOK)
		{
			this.Action_OnOK();
		}
		this.HidePopup ();
	}
	
	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		if(null != this.Action_OnCancel)
		{
			this.Action_OnCancel();
		}
		this.HidePopup ();
	}
}
