/*
 * Titled two-button popup. Initialize stores the panel name, title, message and both callbacks.
 * Either button plays the click sound, runs its callback when one is set, and then removes the
 * panel registered under the stored name.
 */
using UnityEngine;

public class Popup4 : MonoBehaviour {

	public UILabel TitleLabel;
	public UILabel contentLabel;
	string m_panelName;
	System.Action m_confrimFunc;
	System.Action m_cancelFunc;

	public void Initialize(string panelName, string title, string content, System.Action confirmFunc, System.Action cancelFunc)
	{
		m_panelName = panelName;
		TitleLabel.text = title;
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
