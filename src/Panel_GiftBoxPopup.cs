/*
 * Runs a timed pick-a-gift popup. ShowPopup or ShowPopup_NineHole resets the fields and calls
 * SetData, which hides every gift and name and gives each box a bounce-in scale tween. Update then
 * drives a state machine on one shared elapsed_time. After the 1.8 s intro the boxes take taps;
 * OnBtn_GiftItem shows m_giftBox in the tapped slot, fills the other slots from m_RandomGiftBoxDic
 * and sets OPEN. Update then fades the boxes out, fades in the other gifts and closes the popup.
 * The slot arrays are parallel, read with one slot index.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class Panel_GiftBoxPopup : MonoBehaviour {

	/// <summary>
	/// States run in declaration order. Only OnBtn_GiftItem leaves NOT_OPEN, and ALL_OPEN does its
	/// work once and moves on. Each other state is left in Update once elapsed_time passes its
	/// limit; CONFIRM_POPUP is left by closing the popup.
	/// </summary>
	public enum eGiftBoxPopupState
	{
		SHOW_POPUP,
		NOT_OPEN,
		OPEN,
		ALL_OPEN,
		ALL_OPEN_AND_READY,
		CONFIRM_POPUP
	}

	/// <summary>
	/// Sprite_Gifts, Sprite_GiftBoxes, Text_GiftNames and m_GiftBox2Effect are indexed by the same
	/// slot, so each needs at least as many entries as Sprite_GiftBoxes. OnBtn_GiftItem writes
	/// slots 0 to 3.
	/// </summary>
	public UISprite[] Sprite_Gifts;

	public UISprite[] Sprite_GiftBoxes;

	public UILabel[] Text_GiftNames;

    public GameObject[] m_GiftBox2Effect;

	private GiftBoxInfo m_giftBox;
	/// <summary>
	/// Gifts for the unpicked slots, keyed by GiftBoxInfo.index so no index appears twice;
	/// OnBtn_GiftItem hands them out in enumeration order.
	/// </summary>
	private Dictionary<int, GiftBoxInfo> m_RandomGiftBoxDic = new Dictionary<int, GiftBoxInfo>();
	/// <summary>
	/// Stays -1 until a slot is tapped; ALL_OPEN skips this slot because the tap has already
	/// revealed its gift.
	/// </summary>
	private int selectedIndex = -1;
	private int giftbox_index = -1;

	public eGiftBoxPopupState state;
	/// <summary>
	/// Shared by all timed states; every transition resets it, so each limit counts from the start
	/// of its own state.
	/// </summary>
	private float elapsed_time = 0.0f;

	private readonly string strSpriteNameBall = "item_ball";
	private readonly string strSpriteNameGold = "item_gold";
	private readonly string strSpriteNameTrophy = "item_trophy";
	private readonly string strSpriteNameXP = "item_xp_kr";

	/// <summary>
	/// Local y given to a gift sprite by SetItem: -25 for balls, gold, trophies and experience, -16
	/// for the item types.
	/// </summary>
	private readonly int position_gold_y  = -25;
	private readonly int position_item_y  = -16;

	public AnimationCurve curve;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each state check is a separate if, so a state entered in this frame runs its block in
		// the same frame; e.g. OPEN turning into ALL_OPEN starts the fades at once.
		if (state == eGiftBoxPopupState.SHOW_POPUP)
		{
			elapsed_time += Time.deltaTime;

			if (elapsed_time > 1.8f)
			{
				elapsed_time = 0.0f;
				state = eGiftBoxPopupState.NOT_OPEN;

				// The intro gets 1.8 s, longer than the tween's 0.5 s delay plus 0.8 s duration.
				// Its TweenScale is then removed and press-scaling is turned back on.
				for (int i = 0; i < Sprite_GiftBoxes.Length; i++)
				{
					Destroy(Sprite_GiftBoxes[i].GetComponent<TweenScale>());
					Sprite_GiftBoxes[i].gameObject.SetActive(true);
					Sprite_GiftBoxes[i].GetComponent<UIButtonScale>().enabled = true;
				}
			}
		}

		if (state == eGiftBoxPopupState.OPEN)
		{
			elapsed_time += Time.deltaTime;

			if (elapsed_time > 1.5f)
			{
				elapsed_time = 0.0f;
				state = eGiftBoxPopupState.ALL_OPEN;
			}
		}

		// In one frame, every box gets a 0.3 s fade-out and loses its collider so no more taps
		// land. Each unpicked slot fades in its gift and name after a 0.3 s delay, as the boxes
		// finish fading.
		if (state == eGiftBoxPopupState.ALL_OPEN)
		{
			elapsed_time += Time.deltaTime;

			for (int i = 0; i < Sprite_GiftBoxes.Length; i++)
			{
				{
					TweenAlpha Alpha = Sprite_GiftBoxes[i].gameObject.AddComponent<TweenAlpha>();
					if (Alpha != null )
					{
						Alpha.style = UITweener.Style.Once;
						Alpha.method = UITweener.Method.EaseIn;
						Alpha.from = 1;
						Alpha.to = 0;
						Alpha.delay = 0.0f;
						Alpha.duration = 0.3f;
					}
				}

				Sprite_GiftBoxes[i].gameObject.GetComponent<BoxCollider>().enabled = false;

				if (i != selectedIndex)
				{
					{
						TweenAlpha Alpha = Sprite_Gifts[i].gameObject.AddComponent<TweenAlpha>();
						if (Alpha != null )
						{
							Alpha.style = UITweener.Style.Once;
							Alpha.method = UITweener.Method.EaseIn;
							Alpha.from = 0;
							Alpha.to = 1;
							Alpha.delay = 0.3f;
							Alpha.duration = 0.3f;
						}
					}

					// Alpha is zeroed before activation so the gift stays invisible through the
					// 0.3 s tween delay.
					Sprite_Gifts[i].alpha = 0;
					Sprite_Gifts[i].gameObject.SetActive(true);
					Text_GiftNames[i].gameObject.SetActive(true);
					Text_GiftNames[i].alpha = 0.0f;

					{
						TweenAlpha Alpha = Text_GiftNames[i].gameObject.AddComponent<TweenAlpha>();
						if (Alpha != null )
						{
							Alpha.style = UITweener.Style.Once;
							Alpha.method = UITweener.Method.EaseIn;
							Alpha.from = 0;
							Alpha.to = 1;
							Alpha.delay = 0.3f;
							Alpha.duration = 0.3f;
						}
					}
				}
			}
			state = eGiftBoxPopupState.ALL_OPEN_AND_READY;
		}

		// From the tap, the popup closes after 1.5 s in OPEN, 2.0 s here and 1.0 s in
		// CONFIRM_POPUP, about 4.5 s in all.
		if (state == eGiftBoxPopupState.ALL_OPEN_AND_READY)
		{
			elapsed_time += Time.deltaTime;

			if (elapsed_time > 2.0f)
			{
				elapsed_time = 0.0f;
				state = eGiftBoxPopupState.CONFIRM_POPUP;
			}
		}


		if (state == eGiftBoxPopupState.CONFIRM_POPUP)
		{
			elapsed_time += Time.deltaTime;

			if (elapsed_time > 1.0f)
			{
				// ClosePopup deactivates the GameObject, so Update stops and state stays
				// CONFIRM_POPUP until the next ShowPopup resets it.
				ClosePopup();
				elapsed_time = 0.0f;
			}
		}
	}

	/// <summary>
	/// Resets the pick guard, state, slot and timer before SetData, and activates the GameObject
	/// last, so Update starts from SHOW_POPUP with a zero timer.
	/// </summary>
	public void ShowPopup (int GiftIndex, int shot_number, int par)
	{
		isSelected = false;
		state = eGiftBoxPopupState.SHOW_POPUP;
		selectedIndex = -1;
		giftbox_index = -1;
		elapsed_time = 0.0f;
		SetData(GiftIndex, shot_number, par);
		this.gameObject.SetActive(true);
	}

	public void ShowPopup_NineHole(int GiftIndex, int themeCode)
	{
		isSelected = false;
		state = eGiftBoxPopupState.SHOW_POPUP;
		selectedIndex = -1;
		giftbox_index = -1;
		elapsed_time = 0.0f;
		isStoryLine = true;
		SetData(GiftIndex, themeCode);
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Gives every slot the same reset as the overload below, then clears m_giftBox and
	/// m_RandomGiftBoxDic.
	/// </summary>
	public void SetData(int GiftIndex, int themeCode)
	{	
		for (int i = 0; i < Sprite_GiftBoxes.Length; i++)
		{
			Sprite_GiftBoxes[i].gameObject.SetActive(true);
			// Scale starts at zero, so each box stays hidden until the bounce-in tween grows it to
			// 1.
			Sprite_GiftBoxes[i].gameObject.transform.localScale = Vector3.zero;
			Sprite_GiftBoxes[i].gameObject.GetComponent<BoxCollider>().enabled = true;

			{
				// A TweenScale left from the last showing is destroyed first, so only the fresh
				// tween configured below drives the scale.
				TweenScale script = Sprite_GiftBoxes[i].gameObject.GetComponent<TweenScale>();
				if (script != null)
				{
					Destroy(script);
				}

				script = Sprite_GiftBoxes[i].gameObject.AddComponent<TweenScale>();

				script.method = UITweener.Method.BounceIn;
				script.style = UITweener.Style.Once;
				script.animationCurve = curve;
				// Runs on real time, so the bounce-in does not depend on Time.timeScale.
				script.ignoreTimeScale = true;
				script.delay = 0.5f;
				script.duration = 0.8f;
				script.from = Vector3.zero;
				script.to = new Vector3(1, 1, 1);
			}

			Sprite_GiftBoxes[i].gameObject.SetActive(true);
			// Press-scaling stays off during the intro; Update turns it back on when SHOW_POPUP
			// ends.
			Sprite_GiftBoxes[i].GetComponent<UIButtonScale>().enabled = false;
			Sprite_GiftBoxes[i].alpha = 1;

			{
				// The fade-out that ALL_OPEN added last time is removed; alpha was set back to 1
				// just above.
				TweenAlpha Alpha = Sprite_GiftBoxes[i].gameObject.GetComponent<TweenAlpha>();
				if (Alpha != null )
				{
					Destroy(Alpha);
				}
			}

			Sprite_Gifts[i].gameObject.SetActive(false);
			m_GiftBox2Effect[i].gameObject.SetActive(false);
			Text_GiftNames[i].gameObject.SetActive(false);
		}

		giftbox_index = GiftIndex;

		m_giftBox = null;
		m_RandomGiftBoxDic.Clear();

		int attemp_count = 0;
	}


	public void SetData(int GiftIndex, int shot_number, int par)
	{
		for (int i = 0; i < Sprite_GiftBoxes.Length; i++)
		{
			Sprite_GiftBoxes[i].gameObject.SetActive(true);
			Sprite_GiftBoxes[i].gameObject.transform.localScale = Vector3.zero;
			Sprite_GiftBoxes[i].gameObject.GetComponent<BoxCollider>().enabled = true;

			{
				TweenScale script = Sprite_GiftBoxes[i].gameObject.GetComponent<TweenScale>();
				if (script != null)
				{
					Destroy(script);
				}

				script = Sprite_GiftBoxes[i].gameObject.AddComponent<TweenScale>();

				script.method = UITweener.Method.BounceIn;
				script.style = UITweener.Style.Once;
				script.animationCurve = curve;
				script.ignoreTimeScale = true;
				script.delay = 0.5f;
				script.duration = 0.8f;
				script.from = Vector3.zero;
				script.to = new Vector3(1, 1, 1);
			}

			Sprite_GiftBoxes[i].gameObject.SetActive(true);
			Sprite_GiftBoxes[i].GetComponent<UIButtonScale>().enabled = false;
			Sprite_GiftBoxes[i].alpha = 1;

			{
				TweenAlpha Alpha = Sprite_GiftBoxes[i].gameObject.GetComponent<TweenAlpha>();
				if (Alpha != null )
				{
					Destroy(Alpha);
				}
			}

			Sprite_Gifts[i].gameObject.SetActive(false);
            m_GiftBox2Effect[i].gameObject.SetActive(false);
			Text_GiftNames[i].gameObject.SetActive(false);
		}

		giftbox_index = GiftIndex;

		m_giftBox = null;
		m_RandomGiftBoxDic.Clear();

		int attemp_count = 0;

		eHoleResultType holeResult = eHoleResultType.BIRDIE;
		if (shot_number == 1)
		{
			holeResult = eHoleResultType.HOLE_IN_ONE;
		}
		else
		{
			switch (shot_number - par)
			{
			case -3:
				holeResult = eHoleResultType.ALBATROSS;
				break;
			case -2:
				holeResult = eHoleResultType.EAGLE;
				break;
			case -1:
				holeResult = eHoleResultType.BIRDIE;
				break;
			case 0:
				holeResult = eHoleResultType.PAR;
				break;
			case 1:
				holeResult = eHoleResultType.BOGEY;
				break;
			case 2:
				holeResult = eHoleResultType.DOUBLE_BOGEY;
				break;
			case 3:
				holeResult = eHoleResultType.TRIPLE_BOGEY;
				break;
			case 4:
				holeResult = eHoleResultType.P4;
				break;
			case 5:
				holeResult = eHoleResultType.P5;
				break;
			}
		}

		// Stops at three entries or after 1000 passes; an entry is added only when its index is
		// not yet a key and differs from m_giftBox's index.
		while(m_RandomGiftBoxDic.Count != 3 && attemp_count < 1000)
		{
			GiftBoxInfo otherGiftBox = null;

			if (!m_RandomGiftBoxDic.ContainsKey(otherGiftBox.index) && 
			    m_giftBox.index != otherGiftBox.index)
			{
				m_RandomGiftBoxDic.Add(otherGiftBox.index, otherGiftBox);
			}
			attemp_count++;
		}
	}

	/// <summary>
	/// Fills one slot's sprite and label from boxInfo. Balls and gold use the n0 format, which adds
	/// group separators (12345 becomes "12,345" under an English culture); trophies and experience
	/// use G.
	/// </summary>
	private void SetItem(GiftBoxInfo boxInfo, int order)
	{
		try
		{
			switch(boxInfo.gift_type)
			{
			case eItemType.PLAYGOLFBALL:
				Sprite_Gifts[order].spriteName = strSpriteNameBall;
				Text_GiftNames[order].text = string.Format("골프공 {0:n0}개", boxInfo.gift_value);
				break;
			case eItemType.GOLD:
				Sprite_Gifts[order].spriteName = strSpriteNameGold;
				Text_GiftNames[order].text = string.Format("골드 {0:n0}", boxInfo.gift_value);
				break;
			case eItemType.TROPHY:
				Sprite_Gifts[order].spriteName = strSpriteNameTrophy;
				Text_GiftNames[order].text = string.Format("트로피 {0:G}개", boxInfo.gift_value);
				break;
			case eItemType.EXP:
				Sprite_Gifts[order].spriteName = strSpriteNameXP;
				Text_GiftNames[order].text = string.Format("경험치 +{0:G}", boxInfo.gift_value);
				break;
			}
			

			// Resizes the sprite to the newly chosen sprite before it is positioned.
			Sprite_Gifts[order].MakePixelPerfect();

			switch(boxInfo.gift_type)
			{
			case eItemType.TROPHY:
			case eItemType.GOLD:
			case eItemType.PLAYGOLFBALL:
			case eItemType.EXP:
				Sprite_Gifts[order].gameObject.transform.localPosition = new Vector3(Sprite_Gifts[order].gameObject.transform.localPosition.x, position_gold_y, 0);
				break;
			case eItemType.SKILL:
			case eItemType.CLUBSET_MATERIAL:
			case eItemType.CLUBSET_JEWEL:
			case eItemType.COMSUMABLE:
				Sprite_Gifts[order].gameObject.transform.localPosition = new Vector3(Sprite_Gifts[order].gameObject.transform.localPosition.x, position_item_y, 0);
				break;
			}
		}
		catch(System.Exception)
		{
		}
		 
		// Runs even when the try block threw, since the catch swallows every exception.
		Sprite_Gifts[order].MakePixelPerfect();
	}

	bool isStoryLine = false;
	public void ClosePopup()
	{
		this.gameObject.SetActive(false);
	}

	bool isSelected = false;
	/// <summary>
	/// Allows one pick per showing through isSelected, and ignores taps while the intro is still
	/// playing.
	/// </summary>
	private void OnBtn_GiftItem (int index)
	{
		if (isSelected || state == eGiftBoxPopupState.SHOW_POPUP)//선물상자에는 스코어에 따른 인덱스가 정해진 상자와 랜덤으로 정해지는 상자가 있지.
		{
			return;
		}

		selectedIndex = index;
		isSelected = true;

		GiftBoxInfo giftBox = null;

		// Sets GameManager.isLevelUpByGift when adding gift_value to the current experience gives
		// a different GetLevelByExp result.
		if (giftBox.gift_type == eItemType.EXP)
		{
			int originExp = CommonDataCenter.GetEXP();
			int gainExp = originExp + giftBox.gift_value;

			if (UserInfo.GetLevelByExp(gainExp) != UserInfo.GetLevelByExp(originExp))
			{
				GameManager.isLevelUpByGift = true;
			}
		}

		// m_giftBox's index goes to CommonDataCenter.AddGifBoxItem whichever slot was tapped.
		CommonDataCenter.AddGifBoxItem(m_giftBox.index);

		// elapsed_time is still zero here, because NOT_OPEN never advances it.
		state = eGiftBoxPopupState.OPEN;//선물 상자 open 상태.

		var enumerator = m_RandomGiftBoxDic.GetEnumerator();

		// Four slots are hard-coded. Each unpicked slot takes the next dictionary entry; a slot
		// left without one is shown blank.
		for(int i=0; i < 4; i++)
		{
			if (i == selectedIndex)
			{
				SetItem(m_giftBox, i);

                m_GiftBox2Effect[i].gameObject.SetActive(true);

				{
					TweenAlpha Alpha = Sprite_Gifts[i].gameObject.AddComponent<TweenAlpha>();
					if (Alpha != null )
					{
						Alpha.style = UITweener.Style.Once;
						Alpha.method = UITweener.Method.EaseIn;
						Alpha.from = 0;
						Alpha.to = 1;
						// The gift fades in over 1 s after a 0.5 s delay. When it finishes, the
						// tween calls ShowText by name on this GameObject.
						Alpha.delay = 0.5f;
						Alpha.duration = 1f;
						Alpha.eventReceiver = this.gameObject;
						Alpha.callWhenFinished = "ShowText";
					}
				}

				Sprite_Gifts[i].alpha = 0;
				Sprite_Gifts[i].gameObject.SetActive(true);
	

				// The tapped box is hidden at once instead of fading with the others in ALL_OPEN.
				Sprite_GiftBoxes[i].gameObject.SetActive(false);
			}
			else
			{
				if (enumerator.MoveNext())
				{
					SetItem(enumerator.Current.Value, i);
				}
				else
				{
					Sprite_Gifts[i].spriteName = string.Empty;
					Text_GiftNames[i].text = string.Empty;
				}
			}
		}
	}

    /// <summary>
    /// Only activates the label; SetItem already set its text when the slot was revealed.
    /// </summary>
    void ShowText()
    {
        Text_GiftNames[selectedIndex].gameObject.SetActive(true);
    }

	/// <summary>
	/// Each of the four slot handlers plays the button sound and passes its fixed slot number to
	/// OnBtn_GiftItem.
	/// </summary>
	private void OnBtn_GiftItem0()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		OnBtn_GiftItem(0);
	}

	private void OnBtn_GiftItem1()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		OnBtn_GiftItem(1);
	}

	private void OnBtn_GiftItem2()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		OnBtn_GiftItem(2);
	}

	private void OnBtn_GiftItem3()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		OnBtn_GiftItem(3);
	}
}
