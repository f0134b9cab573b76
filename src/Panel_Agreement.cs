/*
 * Shows two policy texts fetched over the web beside two agreement checkboxes, and closes itself
 * only once both boxes are checked. Each fetched page is converted from HTML to plain text by its
 * own callback. A failed fetch shows a popup that is given SetData as its callback.
 */
using System;
using System.Text;
using UnityEngine;
using System.Xml.Schema;

/// <summary>
/// 로그인 동의합니다.
/// </summary>
public class Panel_Agreement : MonoBehaviour {
	public UIToggle Checkbox_Left;
	public UIToggle Checkbox_Right;

	public UILabel Text_LeftPolicy;
	public UILabel Text_RightPolicy;

	string strLeftPolicy;
	string strRightPolicy;

	HtmlToText m_htmlToText;

	void Start() {
		SetData();
	}

	public void SetData() {
		Text_LeftPolicy.text = string.Empty;
		Text_RightPolicy.text = string.Empty;

		if (m_htmlToText == null) {
			m_htmlToText = new HtmlToText();
		}

		// Both requests share ErrorCallback, so each failed request can raise its own popup. The
		// labels were blanked above, so a repeated SetData starts from empty text.
		WebManager.EnqueueWebRequestCallback("http://img.policy.example/mobile/help/html/policy_kakao.html", RightPolicyCallback, ErrorCallback);
		WebManager.EnqueueWebRequestCallback("http://img.policy.example/mobile/help/html/policy02_2_kakao.html", LeftPolicyCallback, ErrorCallback);
	}

	void ErrorCallback(string str) {
		PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), SetData, PopupColorType.Blue);
	}

	void LeftPolicyCallback(string data) {
		strLeftPolicy = m_htmlToText.Convert(data);
		Text_LeftPolicy.text = "\n" + strLeftPolicy;
	}

	void RightPolicyCallback(string data) {
		strRightPolicy = m_htmlToText.Convert(data);
		Text_RightPolicy.text = "\n" + strRightPolicy;
	}
	
	public void OnButton_CheckboxLeft() {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Checkbox_Left.value = !Checkbox_Left.value;

		string strMessage = string.Empty;
		if (Checkbox_Left.value) {
			// The message is filled with today's date in year.month.day form, without zero
			// padding.
			strMessage = string.Format(Localization.Get("MSG_AGREE_GAME_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		} else {
			strMessage = string.Format(Localization.Get("MSG_DISAGREE_GAME_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		}

		PopupManager.ViewAgreeAlarm(strMessage, 2, 0.5f);
	}
	
	public void OnButton_CheckboxRight() {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Checkbox_Right.value = !Checkbox_Right.value;
	}

	public void OnButton_OK() {
		if ((Checkbox_Left.value == false) || (Checkbox_Right.value == false)) {
			PopupManager.ViewPopup1(Localization.Get("POPUP_NEED_AGREEMENT"), null);
			return;
		}

		// Both boxes are cleared before hiding, so the panel starts unchecked if it is shown
		// again.
		Checkbox_Right.value = false;
		Checkbox_Left.value = false;

		this.gameObject.SetActive(false);
	}
}
