/*
 * Shows the costumes received from a card pack as card slots, in a five-card layout or a
 * single-card layout. InitCardPack fills the slots and plays their entry animation, InitPopup
 * hides the OK buttons until CheckAllCardOpen finds the active layout's cards opened, and Close
 * plays the exit animation before deactivating the popup. slot_index is the shared cursor for the
 * entry and exit coroutines, which restart themselves by name once per step, so each starter
 * resets it to zero first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_CardPackResult : MonoBehaviour {

	//CardPack5개 모드
	public GameObject CardPack5;
	public Slot_CardPack[] Slot_CardPacks;

	//CardPack1개 모드
	public GameObject CardPack1;
	public Slot_CardPack Slot_CardPack;

	//모든 카드 다 오픈하면 켜져야 할 버튼들
	public GameObject[] Button_OK;
	public UILabel[] Text_Desc;
	/// <summary>
	/// True once all cards are open; read through isAllOpen() and cleared on init and close.
	/// </summary>
	private bool m_isAllOpen;

	private int slot_index;
	/// <summary>
	/// Seconds between animation steps.
	/// </summary>
	private float delayCardAni = 0.2f;

	/// <summary>
	/// 카드팩 한묶음 모드
	/// </summary>
	/// <param name="list_costume"></param>
	/// <param name="cardpackGrade"></param>
	public void InitCardPack(List<Shared.Global_ClothesItemInstance> list_costume, int cardpackGrade)
	{
		gameObject.SetActive(true);
		CardPack5.SetActive(true);
		CardPack1.SetActive(false);

		SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_BUTTON);

		InitPopup();

		for (int i = 0; i < Slot_CardPacks.Length; i++)
		{
			if (i < list_costume.Count)
			{
				Slot_CardPacks[i].Init(list_costume[i], cardpackGrade);
				// Slots start hidden; EffectCardIn5 reveals them one at a time.
				Slot_CardPacks[i].gameObject.SetActive(false);
			}
		}

		slot_index = 0; 
		StartCoroutine("EffectCardIn5");
	}
	/// <summary>
	/// Each run reveals one slot, waits delayCardAni, then starts a fresh copy of itself; with five
	/// slots and 0.2 s, cards appear at 0, 0.2, 0.4, 0.6 and 0.8 s, and the sixth run ends.
	/// </summary>
	IEnumerator EffectCardIn5()
	{
		if (slot_index < Slot_CardPacks.Length)
		{
			Slot_CardPacks[slot_index].PlayCardAnimation(eStateCardPackAnimation.IN);
			Slot_CardPacks[slot_index].gameObject.SetActive(true);
			slot_index++;
			yield return new WaitForSeconds(delayCardAni);
			StartCoroutine("EffectCardIn5");
		}
		else
		{ 
			yield break;
		}
	}

	/// <summary>
	/// 카드팩 낱장 모드
	/// </summary>
	/// <param name="costume"></param>
	/// <param name="cardpackGrade"></param>
	public void InitCardPack(Shared.Global_ClothesItemInstance costume, int cardpackGrade)
	{
		gameObject.SetActive(true);
		CardPack5.SetActive(false);
		CardPack1.SetActive(true);

		InitPopup();

		SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_BUTTON);

		Slot_CardPack.Init(costume, cardpackGrade);
		Slot_CardPack.PlayCardAnimation(eStateCardPackAnimation.IN);
	}

	private void InitPopup()
	{
		m_isAllOpen = false;

		SetCloseButton(m_isAllOpen);
	}

	/// <summary>
	/// 팝업에서 모든 카드가 오픈되었는지 체크
	/// </summary>
	public void CheckAllCardOpen()
	{
		// The active layout decides which slots must be open; any closed card returns early and
		// leaves the OK buttons hidden.
		if (CardPack5.activeSelf) //5개 모드
		{
			for (int i = 0; i < Slot_CardPacks.Length; i++)
			{
				if(!Slot_CardPacks[i].GetOpenState())
					return;
			}
		}
		else if (CardPack1.activeSelf) //1개 모드
		{
			if(!Slot_CardPack.GetOpenState())
				return;
		}

		// Stores a new-costume flag of 1 and saves it before the OK buttons appear.
		DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 1);
		DataManager.Save();
		SetCloseButton(true);
	}

	/// <summary>
	/// 카드팩 모두 오픈됐는지
	/// </summary>
	/// <param name="isAllOpen"></param>
	private void SetCloseButton(bool isAllOpen)
	{
		m_isAllOpen = isAllOpen;

		if (isAllOpen)
		{
			for (int i = 0; i < Button_OK.Length; i++)
			{
				Button_OK[i].SetActive(true);
				// Text_Desc is indexed in step with Button_OK: each description hides when its
				// button shows, and the reverse in the branch below.
				Text_Desc[i].enabled = false;
			}
		}
		else
		{
			for (int i = 0; i < Button_OK.Length; i++)
			{
				Button_OK[i].SetActive(false);
				Text_Desc[i].enabled = true;
			}
		}
	}

	public void OnRelease_Blur()
	{
		for (int i = 0; i < Slot_CardPacks.Length; i++)
		{
			// Resets effects on the slots of both layouts, whichever is active.
			Slot_CardPacks[i].Effect.ResetEffect();
		}

		Slot_CardPack.Effect.ResetEffect();
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Close();
	}

	public void Close()
	{
		m_isAllOpen = false;

		for (int i = 0; i < Button_OK.Length; i++)
		{
			Button_OK[i].SetActive(false);
		}

		// The single layout is checked first; if neither layout is active the popup closes at once
		// with no animation.
		if (CardPack1.activeSelf)
		{
			slot_index = 0;
			StartCoroutine("EffectCardOut1");
		}
		else if (CardPack5.activeSelf) //5개 모드
		{
			slot_index = 0;
			StartCoroutine("EffectCardOut5");
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// First run plays OUT on the single card and waits delayCardAni; the second run, with
	/// slot_index at 1, deactivates the popup.
	/// </summary>
	IEnumerator EffectCardOut1()
	{
		if (slot_index < 1)
		{
			Slot_CardPack.PlayCardAnimation(eStateCardPackAnimation.OUT);
			slot_index++;
			yield return new WaitForSeconds(delayCardAni);
			StartCoroutine("EffectCardOut1");
		}
		else
		{
			gameObject.SetActive(false);
			yield break;
		}
	}

	IEnumerator EffectCardOut5()
	{
		if (slot_index < Slot_CardPacks.Length)
		{
			// Unlike the entry, every card plays OUT in the same frame; one wait follows, then the
			// next run deactivates the popup.
			while (slot_index < Slot_CardPacks.Length)
			{
				Slot_CardPacks[slot_index].PlayCardAnimation(eStateCardPackAnimation.OUT);
				slot_index++;
			}

			yield return new WaitForSeconds(delayCardAni);
			StartCoroutine("EffectCardOut5");
		}
		else
		{
			gameObject.SetActive(false);
			yield break;
		}
	}

	public bool isAllOpen()
	{
		return m_isAllOpen;
	}

}
