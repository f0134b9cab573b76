/*
 * Shows a popup that scales and fades in through its TweenScale and TweenAlpha each time it is
 * enabled, and plays both tweens in reverse when closed. isExit marks that reverse play, so
 * FinishTweenScale deactivates the object only after a close and does nothing after the opening
 * tween.
 */
using UnityEngine;

public class InGame_Popup_Wind : MonoBehaviour 
{
	private bool isExit = false;

	void OnEnable()
	{
		isExit = false;
		// Playing forward, enabling and then resetting both tweens restarts the opening animation
		// from its first frame on every enable.
		gameObject.GetComponent<TweenScale>().PlayForward();
		gameObject.GetComponent<TweenAlpha>().PlayForward();

		gameObject.GetComponent<TweenScale>().enabled = true;
		gameObject.GetComponent<TweenAlpha>().enabled = true;

		gameObject.GetComponent<TweenScale>().ResetToBeginning();
		gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	void OnDisable()
	{
		isExit = false;
	}

	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		isExit = true;
		gameObject.GetComponent<TweenScale>().PlayReverse();
		gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}

	/// <summary>
	/// Deactivates only when a close started the reverse play, and clears the flag for the next
	/// opening.
	/// </summary>
	public void FinishTweenScale()
	{
		if (isExit == true)
		{
			gameObject.SetActive(false);
			isExit = false;
		}
	}
}
