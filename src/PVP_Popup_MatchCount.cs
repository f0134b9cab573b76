/*
 * Plays a pre-match countdown. SetCount shows the sprite for the given value at once and Update
 * advances it once per second. When the count reaches zero, the popup is hidden and
 * PVP_FriendlyMatch.OnClick_ReadyAndStart is called.
 */
using UnityEngine;

public class PVP_Popup_MatchCount : MonoBehaviour
{
	public UISprite sprite_MatchCount;
	
	private TweenScale matchCountTweenScale;
	private string[] matchCountString = new string[]
	{
		string.Empty,
		"fm_21", "fm_22", "fm_23"
	};
	
	private bool isCountPlaying;
	private float fDletaTime;
	
	private int matchCountValue = 3;

	void Awake()
	{
		matchCountTweenScale = sprite_MatchCount.gameObject.GetComponent<TweenScale>();
		
		if(matchCountTweenScale == null)
		{
			// A scale tween from full size to 0.3 over 0.1 s is added only when the sprite has
			// none, so a tween set up on the object keeps its own settings.
			matchCountTweenScale = sprite_MatchCount.gameObject.AddComponent<TweenScale>();
			
			matchCountTweenScale.from = Vector3.one;
			matchCountTweenScale.to = new Vector3(0.3f, 0.3f, 0.3f);
			matchCountTweenScale.duration = 0.1f;
		}
		
		fDletaTime = 0f;
	}

	void Update() 
	{
		if(isCountPlaying == true)
		{
			fDletaTime += Time.deltaTime;
			
			if(fDletaTime >= 1f)
			{
				fDletaTime = 0f;
				TweenPlay();	
			}
		}
	}
	
	public void SetCount(int countValue)
	{
		isCountPlaying = true;
		matchCountValue = countValue;
		TweenPlay();
	}
	
	private void TweenPlay()
	{
		// With SetCount(3), the sprites for 3, 2 and 1 show at about 0, 1 and 2 seconds, and the
		// start call happens at about 3 seconds.
		if(matchCountValue <= 0 )
		{
			isCountPlaying = false;
			fDletaTime = 0f;
			this.gameObject.SetActive(false);
			
			if(PVP_FriendlyMatch.instance != null)
				PVP_FriendlyMatch.instance.OnClick_ReadyAndStart();
		}
		else
		{
			sprite_MatchCount.spriteName = matchCountString[matchCountValue];
			sprite_MatchCount.transform.localScale = Vector3.one;
			matchCountTweenScale.PlayForward();
			matchCountTweenScale.enabled = true;
			// Rewinding the tween to its start lets the shrink replay on every tick.
			matchCountTweenScale.ResetToBeginning();
			matchCountValue--;	
		}
	}
}
