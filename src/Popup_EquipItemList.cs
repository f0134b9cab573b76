/*
 * Lets the player pick a club or ball for a club bag. ShowPopup stores the target bag seq and both
 * callbacks. Init then resets both radio groups and the club category, rebuilds both lists with
 * that seq and leaves the club list showing. The Club and Ball buttons only swap which list is
 * active. The category buttons filter the club list by club kind and rebuild it. Picking an item
 * or closing runs the matching callback, if one was given, and hides the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

public class Popup_EquipItemList : MonoBehaviour
{
	public RadioButton						RadioButton_Category;

	public GameObject						GameObject_Club;
	public RadioButton						RadioButton_Category_Club;
	public UIWrapContent_Locker_InClubBagItem		WrapContent_ClubItem;

	public GameObject						GameObject_Ball;
	public UIWrapContent_Locker_InClubBagItem		WrapContent_BallItem;

	/// <summary>
	/// MAX means no filter: every base club in the inventory is listed.
	/// </summary>
	public eClubModelType					Category_Club			= eClubModelType.MAX;

	private Action<long>					Action_OnClickItem;
	private Action							Action_OnClickClose;

	/// <summary>
	/// Passed to both lists when they are rebuilt. It is -1 until ShowPopup sets it.
	/// </summary>
	private long							targetClubBagSeq		= -1L;



	void Start ()
	{
	}

	/// <summary>
	/// Must run after targetClubBagSeq is set, because both rebuilds pass it on.
	/// </summary>
	public void Init()
	{
		// RadioButton 초기화
		RadioButton_Category.SetButton(0);
		RadioButton_Category_Club.SetButton(0);
		
		// 카테고리 초기화
		Category_Club			= eClubModelType.MAX;

		// 두 아이템 WrapContent의 경우, 내부에서 Category을 체크하므로 초기화할 때는 두 컨텐츠 모두 동시에 Refresh를 해준다.
		GameObject_Club.SetActive(true);
		GameObject_Ball.SetActive(true);
		RefreshClubWrapContent();
		RefreshBallWrapContent();		

		// 최초에는 캐디백 먼저
		GameObject_Ball.SetActive(false);
	}

	public void ShowPopup(long clubBagSeq, Action<long> onClickItem, Action onClickClose = null)
	{
		targetClubBagSeq		= clubBagSeq;
		Action_OnClickItem		= onClickItem;
		Action_OnClickClose		= onClickClose;

		Init();

		gameObject.SetActive(true);
	}

	public void OnButton_Item(InClubBagItemCard_Big card)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);		

		// The seq comes from the clicked card. The popup hides whether or not a callback was
		// given.
		long itemSeq = card.GetItemSeq();
		if (Action_OnClickItem != null)
			Action_OnClickItem(itemSeq);

		gameObject.SetActive(false);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (Action_OnClickClose != null)
			Action_OnClickClose();

		gameObject.SetActive(false);
	}

	public void OnButton_Club()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);
		
		// Switching tabs does not rebuild either list. Each keeps the contents from its last
		// refresh.
		GameObject_Club.SetActive(true);
		GameObject_Ball.SetActive(false);
	}

	public void OnButton_Ball()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		GameObject_Club.SetActive(false);
		GameObject_Ball.SetActive(true);
	}

	#region Club WrapContent

	/// <summary>
	/// Goes through the player's base clubs and skips any seq whose inventory lookup returns null.
	/// A club is kept if its club_kind_cd, cast to eClubModelType, equals Category_Club; MAX keeps
	/// all. For example, with Category_Club WOOD only wood clubs are passed on.
	/// </summary>
	public void RefreshClubWrapContent()
	{		
		List<long> WrapContentSeqs = new List<long>();
		
		List<long> baseClubs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
		for (int i = 0; i < baseClubs.Count; ++i)
		{
			long itemSeq = baseClubs[i];
			InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> instance = CommonDataCenter.m_Inventory.GetBaseClub(itemSeq);
			if ( instance == null )
				continue;
			
			bool isAddItem = false;			
			if (Category_Club == eClubModelType.MAX)
			{
				isAddItem = true;
			}
			else
			{			
				eClubModelType club_type = (eClubModelType)(instance.info.club_kind_cd);			
				if (Category_Club == club_type)
				{
					isAddItem = true;
				}
			}
			
			if (isAddItem)
			{
				WrapContentSeqs.Add(itemSeq);
			}
		}
		
		// Refresh
		WrapContent_ClubItem.UpdateSeqsList(WrapContentSeqs, 4, targetClubBagSeq);
	}

	// Radio 버튼 Category별 액션.
	public void OnButton_CategoryAll()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		// Choosing the category already selected only plays the sound and skips the rebuild. The
		// other category handlers do the same.
		if (Category_Club == eClubModelType.MAX)
			return;
		Category_Club = eClubModelType.MAX;
		
		RefreshClubWrapContent();
	}
	
	public void OnButton_CategoryWood()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		if (Category_Club == eClubModelType.WOOD)
			return;
		Category_Club = eClubModelType.WOOD;
		
		RefreshClubWrapContent();
	}
	
	public void OnButton_CategoryIron()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		if (Category_Club == eClubModelType.IRON)
			return;
		Category_Club = eClubModelType.IRON;
		
		RefreshClubWrapContent();
	}
	
	public void OnButton_CategoryWedge()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		if (Category_Club == eClubModelType.WEDGE)
			return;
		Category_Club = eClubModelType.WEDGE;
		
		RefreshClubWrapContent();
	}
	
	public void OnButton_CategoryPutter()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);

		if (Category_Club == eClubModelType.PUTTER)
			return;
		Category_Club = eClubModelType.PUTTER;
		
		RefreshClubWrapContent();
	}

	#endregion

	#region Ball WrapContent
	
	/// <summary>
	/// The ball list is not filtered by category.
	/// </summary>
	public void RefreshBallWrapContent()
	{
		List<long> WrapContentSeqs = CommonDataCenter.m_Inventory.GetPlayerBalls();		
		// Refresh
		WrapContent_BallItem.UpdateSeqsList(WrapContentSeqs, 4, targetClubBagSeq);
	}

	#endregion
}
