/*
 * Runs the stage-mode retry ("one more") popup. The buy buttons check that the player has at least
 * 5 cash, then send a retry-item request. On success the reply handler applies the stored shot
 * progress, updates cash, notifies the game and closes the popup. The close button for the last
 * chance sends the shot result again instead. The replay button plays a start effect and then
 * calls the method that SetCallback registered, so SetCallback must be called before a replay.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Popup_StageOneMore : MonoBehaviour 
{
	public GameObject startEffect;

	private bool isEffect = false;
	private float DelayEffect;
	private GameObject callbackTarget;
	private string callbackName;
	private bool is_replay_pressed;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// DelayEffect adds up frame time, and the item alarm is triggered once more than 1 s has
		// passed.
		if(isEffect == true)
		{
			if(DelayEffect > 1.0f)
			{
				UseItemCallback(108);
				DelayEffect = 0.0f;
				isEffect = false;
			}
			else
			{
				DelayEffect += Time.deltaTime;
			}
		}
	}
	
	public void SetCallback(GameObject _callbackTarget, string _callbackName)
	{
		callbackTarget = _callbackTarget;
		callbackName = _callbackName;
	}
	
	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}

	public void OnBtn_Close_Last()
	{
		if(StageModeProcessor.instance != null)
		{
			// Declining the last chance turns off further retries before the shot result is sent
			// again.
			StageModeProcessor.instance.isCanOneMore = false;
			StageModeProcessor.instance.SendPK_CS_SHOT_RESULT_AGAIN();
		}

		gameObject.SetActive(false);
	}

	public void OnBtn_BuyOneMore()
	{
		// A cost of 5 is checked on the client; the server reply still decides whether the
		// purchase succeeds.
		if (CommonDataCenter.GetCASH() < 5)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_86"), null, PopupColorType.Blue, false);
		}
		else
		{
			SendPK_CS_USE_STAGE_SKILL_IN_SHOT(0);
		}
	}

	public void OnBtn_BuyOneMore_Last()
	{
		if (CommonDataCenter.GetCASH() < 5)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_86"), null, PopupColorType.Blue, false);
		}
		else
		{	
			SendPK_CS_USE_STAGE_SKILL_IN_SHOT(1);
		}
	}

	void SendPK_CS_USE_STAGE_SKILL_IN_SHOT(byte current_game_state)
	{
		GARVEDEX.CS_UseRetryItemGlobal packet = new GARVEDEX.CS_UseRetryItemGlobal();
		// The byte sent tells the server which button was pressed: 0 for the normal buy and 1 for
		// the last-chance buy.
		packet.current_game_state = current_game_state;

		// Serialized with PacketManager's shared settings. The reply is handled by
		// UseStageSkillResponseFunc.
		string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/UseRetryItem.aspx", json, UseStageSkillResponseFunc);
	}

	IEnumerator UseStageSkillResponseFunc(WWW www)
	{
		yield return www;
		
		// A network error does nothing, so the popup stays open.
		if(www.error == null)
		{
			GARVEDEX.SC_UseRetryItemGlobal packet = JsonMapper.ToPacketObject<GARVEDEX.SC_UseRetryItemGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if(packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				if(packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}			
				else if(packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
				{
					PacketManager.Instance.ShowNotExistsProgressGame();
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
					PopupManager.ViewPopup1(Localization.Get("POPUP1_85"), null, PopupColorType.Yellow,false);
				}
			}
			else
			{
				CommonDataCenter.new_reward.Clear();
				UseItemCallback(108);

				// The stored progress is turned from its secure form into a plain one and back
				// into a new secure form before GameManager applies it.
				Shared.ShotProgress shotProgress = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);

				GameManager.ApplyShotInfo(ShotProgress_Secure.OriginToSecure(shotProgress), true);
				
				// The new cash value comes from the reply's TROPHY asset and is cast to short.
				CommonDataCenter.SetCASH((short)packet.GetAsset(Shared.eItemType.TROPHY));
				
				GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
				
				if(StageModeProcessor.instance != null)
				{
					StageModeProcessor.instance.isBuyOneMore = true;
				}
				gameObject.SetActive(false);
			}
		}
	}

	void UseItemCallback(int index)
	{
		// Finds the alarm panel by name, and does nothing if the panel or its component is
		// missing.
		UIPanel panel = PanelManager.GetPanel("InGame_ItemAlarm");
		if(panel != null)
		{
			Panel_ItemAlarm itemAlarm = panel.GetComponent<Panel_ItemAlarm>();
			if(itemAlarm != null)
			{
				itemAlarm.ShowEffect(index);
			}
		}
	}

	public void OnBtn_ReplayGame()
	{
		InGameUIGlobal.onPopup = false;
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		
		// Stops a second press from starting another effect while one is running; the flag is
		// cleared at the end of StartEffect.
		if(is_replay_pressed == false)
		{
			LoadingPanelManager.ShowTransparent("Popup_StageOneMore_Last");
			
			GameManager.on_replay_loading_panel = true;
			is_replay_pressed = true;
			StartCoroutine(StartEffect());
		}
	}
	
	IEnumerator StartEffect()
	{
		startEffect.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		
		// The true argument also finds tweens on inactive children. Each tween is enabled and
		// played forward.
		TweenAlpha[] alphas = startEffect.GetComponentsInChildren<TweenAlpha>(true);
		for(int i = 0; i < alphas.Length; ++i)
		{
			alphas[i].enabled = true;
			alphas[i].PlayForward();
		}
		
		TweenPosition[] positions = startEffect.GetComponentsInChildren<TweenPosition>(true);
		for(int i = 0; i < positions.Length; ++i)
		{
			positions[i].enabled = true;
			positions[i].PlayForward();
		}
		
		startEffect.gameObject.SetActive(false);

		// DontRequireReceiver means a target without the named method causes no error, but
		// callbackTarget must not be null.
		callbackTarget.SendMessage(callbackName, SendMessageOptions.DontRequireReceiver);
		is_replay_pressed = false;

		OnBtn_Close();
	}
}
