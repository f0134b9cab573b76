using UnityEngine;
using System;

/// <summary>
/// 업데이트가 필요할 때 띄워지는 팝업입니다.
/// 슈퍼클래스의 Animation 함수를 재정의합니다.
/// </summary>
public class Panel_Notice : PopupAnimation {
	public UILabel Text_Contents;

	private string update_url;
	private bool isForceUpdate;
	private Action callback;

	/// <summary>
	/// 팝업의 내용을 설정합니다.
	/// </summary>
	/// <param name="contents">Contents.</param>
	/// <param name="update_url">Update_URL.</param>
	/// <param name="is_force_update">If set to <c>true</c> is_force_update.</param>
	public void SetContents(string contents, string update_url, bool is_force_update, Action _callback) {
		// The contents argument is a localization key, not display text; it is looked up before
		// being placed into the notice format.
		string strNotice = string.Format(Localization.Get("LOGIN_UPDATE_NOTICE_FORMAT"), Localization.Get(contents));
		Text_Contents.text = strNotice;

		isForceUpdate = is_force_update;
		this.update_url = update_url;
		callback = _callback;
	}
	
	/// <summary>
	/// 마켓으로 연결합니다.
	/// </summary>
	public void OnBtn_OK() {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL(update_url);
	}

	/// <summary>
	/// 강제 업데이트인 경우 게임을 종료합니다.
	/// </summary>
	public void OnBtn_Close() {
		// The base close runs first, then a forced update quits the app instead of calling back,
		// so the caller's continuation never runs in that case.
		base.OnBtn_Close();
		if (isForceUpdate) {
			Application.Quit();
		} else {
			if (callback != null) {
				callback();
			}
		}
    }
}
