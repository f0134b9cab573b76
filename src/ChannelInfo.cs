/*
 * Drives one row of a channel list. Show and Hide toggle the row's widgets and swap its background
 * sprite, Set fills the row from server info, and the join handler compares the stored server ID
 * with the current connection.
 */
using UnityEngine;

public class ChannelInfo : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel statusLabel;
	public UISprite backgroundSprite;
	public UISprite statusSprite;
	public UIButton joinButton;
	string channelAddress = string.Empty;

	public ChannelInfo () {

	}

	void Start () {

	}

	void Update () {

	}

	public void Show() {
		nameLabel.gameObject.SetActive (true);
		statusLabel.gameObject.SetActive (true);
		statusSprite.gameObject.SetActive (true);
		joinButton.gameObject.SetActive (true);
		backgroundSprite.spriteName = "chat_box09";
	}

	public void Hide() {
		nameLabel.gameObject.SetActive (false);
		statusLabel.gameObject.SetActive (false);
		statusSprite.gameObject.SetActive (false);
		joinButton.gameObject.SetActive (false);
		backgroundSprite.spriteName = "chat_box09_off";
	}

	/// <summary>
	/// The join button's visibility doubles as the row's enabled flag, so Hide also makes this read
	/// false.
	/// </summary>
	public bool isEnabled {
		get { return joinButton.gameObject.activeSelf; }
		set { joinButton.gameObject.SetActive (value); }
	}

	public void Set(Shared.ConnectedServerInfo info, string channelName)
	{
		channelAddress = info.serverID;
		nameLabel.text = channelName;
		statusLabel.text = "원활";
		statusSprite.spriteName = "chat_box11";
	}

	private void OnClick_JoinButton() {

		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		// Nothing happens until Set has stored a server ID. Clicking the channel already in use
		// shows a popup.
		if (string.IsNullOrEmpty (channelAddress))
			return;

		if( PVPConnector.Instance.m_ServerID == channelAddress ) {
			PopupManager.ViewPopup1( Localization.Get("POPUP_JOIN_CURRENT_CHANNEL"), null, PopupColorType.Blue, false);
		}
	}
}
