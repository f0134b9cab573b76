/*
 * Drives a panel that asks the player to confirm spending gold. Initialize fills the labels and
 * stores the callbacks, and both buttons remove the panel by the name given there.
 */
using UnityEngine;

public class Popup_UseGold : MonoBehaviour 
{
	public UILabel Label_Content;
	public UILabel Label_GoldAmount;
	
	public UISprite Sprite_BuyButton;
	
	private string[] BuyButtonSpriteName = {
		"button03_normal",
		"button03_over",
	};
	
	private string m_panelName;
	private System.Action m_buyFunc;
	private System.Action m_closeFunc;
	
	public void Initialize(string panelName, string content, int goldAmount, bool ableToBuy, System.Action buyFunc, System.Action closeFunc)
	{
		m_panelName = panelName;
		Label_Content.text = content;
		Label_GoldAmount.text = goldAmount.ToString();
		
		// When buying is not allowed, the second sprite is shown and the buy callback is dropped,
		// so OnButton_Buy then only plays its sound and leaves the panel open.
		if(ableToBuy)
		{
			Sprite_BuyButton.spriteName = BuyButtonSpriteName[0];
			m_buyFunc = buyFunc;
		}
		else
		{
			Sprite_BuyButton.spriteName = BuyButtonSpriteName[1];
			m_buyFunc = null;
		}
			
		m_closeFunc = closeFunc;
	}

	public void OnButton_Buy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(m_buyFunc != null)
		{
			m_buyFunc();
			PanelManager.RemovePanel(m_panelName);
		}
	}
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(m_closeFunc != null)
			m_closeFunc();
			
		PanelManager.RemovePanel(m_panelName);
	}
}
