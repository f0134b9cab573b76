using UnityEngine;

public class Popup1 : MonoBehaviour {

	public GameObject PopupOriginator;
	public UILabel contentLabel;

	string m_panelName;
	System.Action m_confrimFunc;

	public void Initialize(string panelName, string content, System.Action confirmFunc)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		m_confrimFunc = confirmFunc;
	}

	/// <summary>
	/// The callback runs before the panel is removed, so it still sees this dialog on screen.
	/// </summary>
	public void OnButton_Confirm()
	{
		if (m_confrimFunc != null)
			m_confrimFunc();
		PanelManager.RemovePanel(m_panelName);
	}
}
