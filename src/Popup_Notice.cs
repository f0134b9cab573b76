/*
 * Notice popup that shows a text, runs an optional confirm action on confirm and then removes its
 * own panel.
 */
using UnityEngine;

public class Popup_Notice : PopupAnimation
{
    public UILabel contentLabel;
    private string m_panelName;
    private System.Action m_confrimFunc;

    public void Initialize(string panelName, string content, System.Action confirmFunc)
    {
        m_panelName = panelName;
        contentLabel.text = content;
        m_confrimFunc = confirmFunc;
    }

	public void OnButton_Confirm ()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // The confirm action runs before the panel is removed.
        if (m_confrimFunc != null)
        {
            m_confrimFunc();
        }

        PanelManager.RemovePanel(m_panelName);
	}

}
