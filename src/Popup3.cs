/*
 * Titled one-button popup that shows its message in either a normal or a large label. Confirming
 * plays the click sound, runs the optional callback and removes the panel registered under the
 * stored name.
 */
using UnityEngine;

public class Popup3 : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel largeContentLabel;
	public UILabel contentLabel;
	public UITable table;

	string m_panelName;
	System.Action m_confrimFunc;

	public void Initialize(string panelName, string title, string content, System.Action confirmFunc, bool isLarge = false)
	{
		m_panelName = panelName;
		titleLabel.text = title;

		contentLabel.text = content;
		largeContentLabel.text = content;

		contentLabel.gameObject.SetActive(!isLarge);
		largeContentLabel.gameObject.SetActive(isLarge);

		m_confrimFunc = confirmFunc;

		// Reposition runs after the label toggle so the table lays out only the label that is
		// active.
		table.Reposition();
	}

	public void OnButton_Confirm()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (m_confrimFunc != null)
			m_confrimFunc();
		PanelManager.RemovePanel(m_panelName);
	}
}
