/*
 * Shows a message with one confirm button. Empty content hides the popup at once; confirming runs
 * the optional callback, then removes the panel by the name given to Initialize.
 */
using UnityEngine;
using System;

public class Popup1 : MonoBehaviour {

	public GameObject PopupOriginator;
	public UILabel contentLabel;

	private string m_panelName;
	private Action m_confrimFunc;

	public void Initialize(string panelName, string content, Action confirmFunc)
	{
		if (content == string.Empty)
		{
			this.gameObject.SetActive(false);
			return;
		}

		m_panelName = panelName;

		contentLabel.text = content;

		m_confrimFunc = confirmFunc;
	}

	public void OnButton_Confirm()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_confrimFunc != null)
		{
			m_confrimFunc();
		}

		PanelManager.RemovePanel(m_panelName);
	}
}
