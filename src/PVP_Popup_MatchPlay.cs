using UnityEngine;

/// <summary>
/// Mode-choice popup, shown and hidden through TweenShow/TweenHide messages sent to its own object.
/// </summary>
public class PVP_Popup_MatchPlay : MonoBehaviour
{
	void Awake()
	{		
	}
	
	void OnEnable()
	{
		this.gameObject.SendMessage("TweenShow");
	}

	void Update() 
	{	
	}
	
	public void OnClick_PlayChallengers()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		this.gameObject.SendMessage("TweenHide");
	}
	
	public void OnClick_PlayFriendly()
	{	
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if (PVPConnector.Instance.CheckAliveAndReconnect())
		{
			PVPConnector.Instance.SendCreateRoom();
		}
		else
		{
			// When the connection is down, no room is requested now. A reconnect starts instead,
			// which requests the room once it succeeds.
			PVPConnector.Instance.SuccessAction = new System.Action(() => PVPConnector.Instance.SendCreateRoom());
			PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
		}

		// The state becomes WithFriends whether or not the room request was sent.
		PVP_FriendlyMatch.instance.SetMatchState(eFriendlyMatchState.WithFriends);
		this.gameObject.SendMessage("TweenHide");
	}
	
	public void OnClick_PlayClose()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		this.gameObject.SendMessage("TweenHide");
	}
}
