/*
 * Matching-wait popup: SetData starts a once-per-second elapsed-time counter and the search sound
 * loop. Update hides the popup if PVPConnector drops, or after 20 seconds shows a popup that
 * returns to the login scene. Cancel runs the stored cancel action and hides the popup.
 */
using UnityEngine;
using System;
using Shared;

public class PVP_Popup_Match : MonoBehaviour 
{
	[SerializeField] public UILabel[] labelTexts;

	string[] descs = {
		Localization.Get("PVP_MATCH_DESC"),
		Localization.Get("PVP_MATCH_TIME"),
		Localization.Get("CREATE_MENU_CANCEL")
	};

	float		deltaTime		= 0.0f;
	double		sec				= 0;
	bool		isUpdate		= false;
	System.Action m_cancelFunc	= null;
	TimeSpan	interval;

	/// <summary>
	/// Enabling resets the counter but leaves it stopped; counting starts only when SetData is
	/// called.
	/// </summary>
	private void OnEnable()
	{
		//Init
		deltaTime				= 0.0f;
		sec						= 0;
		isUpdate				= false;

		labelTexts[0].text = descs[0];
		labelTexts[1].text = string.Format(descs[1], 0, 0);
		labelTexts[2].text = descs[2];
	}
	
	void Update()
	{
		if(isUpdate == true)
		{
			if (PVPConnector.Instance.IsAlive == false)
			{
				this.gameObject.SetActive(false);
				isUpdate = false;

				#region TEST_SOUND
				SoundManager.StopEffectSoundLoop(eEffectSound.SEARCH_PVP);
				#endregion TEST_SOUND
				return;
			}

			deltaTime += Time.deltaTime;
			// The remainder past one second is discarded, so a 1.3 s frame still adds exactly one
			// second.
			if(deltaTime >= 1.0f)
			{
				deltaTime = 0.0f;
				sec ++;
				interval = TimeSpan.FromSeconds(sec);
				// TimeSpan splits the count into parts, e.g. 20 gives 0 minutes and 20 seconds.
				labelTexts[1].text = string.Format(descs[1], interval.Minutes, interval.Seconds);
			}

			// Clearing isUpdate makes the timeout popup appear only once.
			if(sec >= 20)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP1_44"),
							SceneChanger.instance.GoToLoginScene, PopupColorType.Yellow, false);

				isUpdate = false;
			}
		}//if(isUpdate == true)
	}

	public void SetData(System.Action cancelFunc)
	{
		isUpdate = true;
		m_cancelFunc = cancelFunc;

		#region TEST_SOUND
		SoundManager.PlayEffectSoundLoop(eEffectSound.SEARCH_PVP);
		#endregion TEST_SOUND
	}

	public void OnClick_SearchCancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		#region TEST_SOUND
		SoundManager.StopEffectSoundLoop(eEffectSound.SEARCH_PVP);
		#endregion TEST_SOUND

		if(m_cancelFunc != null)
			m_cancelFunc();

		this.gameObject.SetActive(false);
		isUpdate = false;
	}
}
