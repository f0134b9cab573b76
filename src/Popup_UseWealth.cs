/*
 * Drives a confirm/cancel popup for a buy or sell deal priced in one of two currencies. Initialize
 * fills the labels and the currency sprite, and stores the panel name and both callbacks. Each
 * button handler plays the click sound, runs its callback if one was given, and then removes the
 * panel by the stored name, so Initialize must run before either button is pressed.
 */
using UnityEngine;
using Shared;
public class Popup_UseWealth : MonoBehaviour 
{
	
	public	UILabel				contentLabel;
	public	UILabel				Label_DealType;		// Buy or Sell
	public	UILabel				Label_WealthValue;	// value of what you have
	public	UISprite			Sprite_WealthType; 	// the Cash or Gold sprite

	private string				m_panelName;

	private System.Action		m_confrimFunc;
	private System.Action		m_cancelFunc;	

	// initial
	public void Initialize (string panelName, string content, bool isBuy, eGlobal_ItemType wealthType, int wealthValue, System.Action confirmFunc, System.Action cancelFunc)
	{
		m_panelName			= panelName;
		contentLabel.text = content;

		Label_WealthValue.text = wealthValue.ToString ();

		m_confrimFunc	= confirmFunc;
		m_cancelFunc	= cancelFunc;

		if (isBuy == true)
		{
			Label_DealType.text 	= "BUY";
		}
		else
		{
			Label_DealType.text 	= "SELL";
		}

		// sprite Cash or Gold
		if (wealthType == eGlobal_ItemType.CASH) 
		{
			Sprite_WealthType.spriteName = "jewelry";
		} 
		else 
		{
			Sprite_WealthType.spriteName = "gold";	
		}

	}
	
	public void OnButton_Confirm()
	{	
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0f);

		if (m_confrimFunc != null) 
		{
			m_confrimFunc.Invoke();
		}

		// The callback runs before the panel is removed.
		PanelManager.RemovePanel (m_panelName);
	}

	public void OnButton_Cancel()
	{		
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0f);

		if (m_cancelFunc != null) 
		{
			m_cancelFunc.Invoke();
		}

		PanelManager.RemovePanel (m_panelName);
	}
}
