/*
 * Shows a credit roll that starts the credit tween and plays a theme BGM picked at random.
 * Clicking BGM cycles through the five themes, and hiding restores the lobby BGM.
 */
using UnityEngine;

public class Panel_Credit : MonoBehaviour {
	
	public UISprite Sprite_Blur;
	
	public TweenPosition Tween_CreditRoll;
	public UILabel Label_CreditRoll;

	public UILabel Label_BGMName;
	private int m_currentBGMIndex = 0;
	/// <summary>
	/// The array position is also the track index passed to SoundManager.StartBGM, so the order
	/// must match the sound list.
	/// </summary>
	private string[] m_bgmStr = new string[] {"ALL_NAME_STAGE_THEME_ROMANTIC",
											  "ALL_NAME_STAGE_THEME_BURNING",
											  "ALL_NAME_STAGE_THEME_SNOW",
											  "ALL_NAME_STAGE_THEME_SWEET",
											  "ALL_NAME_STAGE_THEME_CHILLY"};
	void Start () {
		
	}
	
	
	public void Show() {
		m_currentBGMIndex = UnityEngine.Random.Range(0, m_bgmStr.Length);

		StartBGMMedley();

		Tween_CreditRoll.ResetToBeginning();
		Tween_CreditRoll.enabled = true;
		Tween_CreditRoll.PlayForward();
		
		this.gameObject.SetActive(true);
	}
	
	public void Hide() {
		SoundManager.StopBGM();
		SoundManager.StartBGMLobby(0.0f);
		this.gameObject.SetActive(false);
	}

	public void StartBGMMedley()
	{
		SoundManager.StopBGMLobby();
		PlayBGM();
	}

	public void PlayBGM()
	{
		Label_BGMName.text = string.Format("BGM : {0}", Localization.Get(m_bgmStr[m_currentBGMIndex]));
		SoundManager.StartBGM(m_currentBGMIndex);
	}

	public void SwitchBGM()
	{
		int bgm_count = m_bgmStr.Length;
		// Wraps at the end, so index 4 of 5 goes back to 0.
		if (m_currentBGMIndex + 1 >= bgm_count)
		{
			m_currentBGMIndex = 0;
		}
		else 
		{
			m_currentBGMIndex++;
		}
		
		PlayBGM();
	}
	
	public void OnClick_BGM()
	{
		SwitchBGM();
	}
	
	
	
	public void OnButton_CreditRoll()
	{
		Hide();
	}
	
}
