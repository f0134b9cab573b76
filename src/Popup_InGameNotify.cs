/*
 * Scrolls a one-line notice across a clipped panel with a position tween, then hides itself and
 * removes its panel.
 */
using UnityEngine;

public class Popup_InGameNotify : MonoBehaviour {
    public  UILabel     notifyLabel;
    public UIPanel      clippingPanel;
    private string      m_panelName;

	public void Initialize ( string panelName, string message, float tweenDuration = 15.0f /* 단위 second */ ) {
        m_panelName = panelName;
        notifyLabel.text = message;

        float fontSize = notifyLabel.bitmapFont.defaultSize;
        float margin = 400.0f;

        TweenPosition pos = notifyLabel.GetComponent<TweenPosition>();

		// The label travels from right to left by one font size per character plus a 400 margin
		// each side; a 10-character message with font size 20 moves from x 600 to x -600.
		pos.to = new Vector3( fontSize * -message.Length - margin, 0.0f, 0.0f);
		pos.from = new Vector3( fontSize * message.Length + margin, 0.0f, 0.0f);

        pos.duration = tweenDuration;
        pos.enabled = true;
        pos.PlayForward();

	}

    void EndTweenAnimation()
    {
        gameObject.SetActive(false);

        // Panels are removed only when Initialize was given a name.
        if (m_panelName != null)
        {
            PanelManager.RemovePanel(m_panelName);
        }
    }
    private void Start() { }
    private void Update() { }
}
