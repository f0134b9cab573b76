/*
 * Shows a message popup that stays for showingSec seconds, then fades out over fadeOutSec and
 * removes itself through PanelManager under the panel name passed to Initialize.
 */
using UnityEngine;

public class Popup_AgreeAlarm : MonoBehaviour
{
	public TweenAlpha Effect_TweenAlpha;
	public UISprite Sprite_Background;
	public UILabel Label_Message;

	string m_panelName;

	void OnEnable()
	{
	}

	public void Hide()
	{
		PanelManager.RemovePanel(m_panelName);
	}

	public void OnFinished_TweenHide()
	{
		Hide();
	}

	public void Initialize(string panelName, string content, float showingSec, float fadeOutSec)
	{
		Label_Message.text = content;
		m_panelName = panelName;
		this.gameObject.SetActive(true);
		Effect_TweenAlpha.delay = showingSec;
		Effect_TweenAlpha.duration = fadeOutSec;
		Effect_TweenAlpha.ResetToBeginning();
		Effect_TweenAlpha.PlayForward();
	}
}
