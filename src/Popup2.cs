/*
 * Two-button confirmation popup. Initialize stores the panel name, message text and both
 * callbacks. Each button plays the click sound, runs its own callback if one was given, and then
 * removes its own panel by the stored name.
 */
using UnityEngine;

public class Popup2 : MonoBehaviour {

	public UILabel contentLabel;
	string m_panelName;
	System.Action m_confrimFunc;
	System.Action m_cancelFunc;

	public void Initialize(string panelName, string content, System.Action confirmFunc, System.Action cancelFunc)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		m_confrimFunc = confirmFunc;
		m_cancelFunc = cancelFunc;
	}

	public void OnButton_Confirm()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (m_confrimFunc != null)
			m_confrimFunc();
		PanelManager.RemovePanel(m_panelName);
	}

	public void OnButton_Cancel()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (m_cancelFunc != null)
			m_cancelFunc();
		PanelManager.RemovePanel(m_panelName);
	}
}
