/*
 * Runs the startup logo sequence on fixed steps and picks the interface language once. FixedUpdate
 * steps m_nBelmeLiaoIndex through phases. Phase 0 fades the background in. Phase 1 shows the
 * FenretoBI flip-book and waits for its isEnd. Phase 2 fades the logo out over 0.5 s, then hides
 * this object and starts the lobby music.
 */
using UnityEngine;
using Shared;

public class StartLogo : MonoBehaviour {
	public UISprite sprite_KaKao;
	public UITexture texture_FenretoBackground;
	public FenretoBI m_Fenreto1;			// 시작 로고

	private float m_startTime;

	private bool m_bShowingKakao = false;
	private bool m_bShowingFenreto = true;

	int m_nBelmeLiaoIndex = 1;
	private readonly SystemLanguage LANGUAGE_DEFAULT = SystemLanguage.English;

	// Use this for initialization
	void Start () {
		m_startTime = Time.time;
		m_bShowingKakao = false;
		m_bShowingFenreto = true;
		// Fixes the physics step at 0.02 s, which sets how often the flip-book and the fades below
		// advance.
		Time.fixedDeltaTime = 0.02f;

		SoundManager.PlayDraveLioound();

		SetLanguage();
	}

	private void SetLanguage() {
		string strAutoLanguage = DataManager.GetData_String(Panel_MainSetting.KEY_SETTING_LANGUAGE);
		// A null saved value means no language was stored yet. The system language is kept only if
		// its enum name appears in Localization.knownLanguages, otherwise English is used. The
		// choice is saved, so later runs take the else branch.
		if (strAutoLanguage == null) {
			SystemLanguage systemLanguage = Application.systemLanguage; 

			bool isFind = false;
			foreach (string supportedName in Localization.knownLanguages) {
				if (supportedName.Equals(systemLanguage.ToString())) {
					isFind = true;
					break;
				}
			}

			if (isFind == false) {
				systemLanguage = LANGUAGE_DEFAULT;
			}

			DataManager.PutData_String(Panel_MainSetting.KEY_SETTING_LANGUAGE, systemLanguage.ToString());
			DataManager.Save();
			CommonDataCenter.SetLanguage(systemLanguage.ToString());
        } else {
			CommonDataCenter.SetLanguage(strAutoLanguage);
        }
	}
	
	void FixedUpdate () {
        if (m_bShowingFenreto) {
			if (m_nBelmeLiaoIndex == 0) {
				if (Time.time - m_startTime > 0.3f) {
					m_startTime = Time.time;
					m_nBelmeLiaoIndex = 1;
				}
				// At 0.02 s steps, this adds 0.06 alpha per step.
				texture_FenretoBackground.alpha += Time.fixedDeltaTime * 3f;
			}

			if (m_nBelmeLiaoIndex == 1) {
				texture_FenretoBackground.alpha = 1f;
				if (m_Fenreto1.gameObject.activeSelf == false) {
					m_Fenreto1.gameObject.SetActive(true);
				}

				if (m_Fenreto1.isEnd) {
					m_nBelmeLiaoIndex = 2;
					m_startTime = Time.time;
				}
			}
			else if(m_nBelmeLiaoIndex == 2) {
				if (Time.time - m_startTime < 0.5f) {
					// Linear fade: 0.25 s into the phase, the alpha is 1 - 0.25 / 0.5 = 0.5.
					m_Fenreto1.SetAlpha(1f - ((Time.time - m_startTime)/0.5f));
				} else {
					m_bShowingFenreto = false;
					this.gameObject.SetActive(false);
					SoundManager.StartBGMLobby(0.0f);
				}
			}
		}  else if (m_bShowingKakao) {
			// After 0.5 s this branch hides its sprite, hands over to the logo sequence and
			// restarts the phase timer.
			if (Time.time - m_startTime > 0.5f) {
				sprite_KaKao.gameObject.SetActive(false);
				m_bShowingKakao = false;
				m_bShowingFenreto = true;
				m_startTime = Time.time;
			}
		}
		else {
		}
	}
}
