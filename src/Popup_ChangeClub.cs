/*
 * Lists the player's base clubs and balls for swapping equipment into a target club bag, filtered
 * by two radio groups: usage state and equipment kind. ShowChangeClubPopup resets the filters,
 * records the bag sequence and callback, and splits every owned club and ball sequence into a used
 * list and an available list through IsUsedEquipment. Each filter button changes one category
 * field and calls RefreshBaseClubWrapContent, which rebuilds the filtered sequence list from those
 * two lists and hands it to the wrap content. The lists are filled only on show, so inventory
 * changes appear after the popup is shown again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_ChangeClub : MonoBehaviour 
{
	/// <summary>
	/// Values match the RadioButton_Used indices, since Init passes the cast value to SetButton.
	/// </summary>
	private enum eCategoryUsed
	{
		ALL,
		USED,
		AVAILABLE,
		MAX,
	}

	/// <summary>
	/// Cast to an int for RadioButton_EquipType; BALL has no club model type.
	/// </summary>
	private enum eCategoryEquipment
	{
		ALL,
		WOOD,
		IRON,
		WEDGE,
		PUTTER,
		BALL,
		MAX,
	}

	public RadioButton RadioButton_Used;
	public RadioButton RadioButton_EquipType;

	public UIWrapContent_Locker WrapContent_Equipment;

	private eCategoryUsed 		Category_Used;
	private eCategoryEquipment 	Category_EquipType;

	/// <summary>
	/// Callback supplied by the caller of ShowChangeClubPopup.
	/// </summary>
	public System.Action Action_SelectChangeClub;

	//장비변경할 타겟 클럽백
	public long targetClubBagSeq = -1;

	/// <summary>
	/// Sequences of clubs and balls sorted into the two usage groups; cleared in Init and refilled
	/// on each show.
	/// </summary>
	private List<long> List_UsedSeq = new List<long>();
	private List<long> List_AvailableSeq = new List<long>();

	void Start () 
	{
	
	}

	private void Init() 
	{
		// Resets both filters to ALL and syncs the radio buttons, so a reopened popup never keeps
		// the last filters.
		targetClubBagSeq = -1;
		Category_Used 		= eCategoryUsed.ALL;
		Category_EquipType 	= eCategoryEquipment.ALL;
		RadioButton_Used.SetButton((int)Category_Used);
		RadioButton_EquipType.SetButton((int)Category_EquipType);

		List_UsedSeq.Clear();
		List_AvailableSeq.Clear();
	}
	// 페이지 활성화할 때 필요한 데이타를 컨텐츠 셀에 셋팅
	public void ShowChangeClubPopup(long clubBagSeq, System.Action changeClub) {
		Init();

		gameObject.SetActive(true);

		//장비변경할 타겟 클럽백
		targetClubBagSeq = clubBagSeq;
		Action_SelectChangeClub = changeClub;

		// Base clubs are sorted first, then balls, so each list holds clubs ahead of balls in
		// inventory order.
		List<long> playerClubList = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();

		for ( int i = 0; i < playerClubList.Count; ++i ) {
			long baseClubSeq = playerClubList[i];
			if ( IsUsedEquipment(baseClubSeq) ) {
				List_UsedSeq.Add(baseClubSeq);
			} else {
				List_AvailableSeq.Add(baseClubSeq);
			}
		}

		List<long> playerBallList = CommonDataCenter.m_Inventory.GetPlayerBalls();

		for ( int i = 0; i < playerBallList.Count; ++i ) {
			long ballSeq = playerBallList[i];
			if ( IsUsedEquipment(ballSeq) ) {
				List_UsedSeq.Add(ballSeq);
			} else {
				List_AvailableSeq.Add(ballSeq);
			}
		}

		RefreshBaseClubWrapContent();
	}

	/// <summary>
	/// Maps a club category to its model type; ALL and BALL fall through to MAX.
	/// </summary>
	private Shared.eClubModelType GetClubModelTypeByCategory(eCategoryEquipment category)
	{
		switch ( category ) {
		case eCategoryEquipment.IRON:
			return Shared.eClubModelType.IRON;
		case eCategoryEquipment.PUTTER:
			return Shared.eClubModelType.PUTTER;
		case eCategoryEquipment.WOOD:
			return Shared.eClubModelType.WOOD;
		case eCategoryEquipment.WEDGE:
			return Shared.eClubModelType.WEDGE;
		}

		return Shared.eClubModelType.MAX;
	}

	// 이퀴프 먼트(장비) 업데이트
	private void RefreshBaseClubWrapContent()
	{
		List<long> targetList = null;
		List<long> resultList = new List<long>();

		// 상태
		switch ( Category_Used ) {
		// ALL lists available items before used ones. Each case copies the stored lists, so
		// filtering never changes them.
		case eCategoryUsed.ALL:
			targetList = new List<long>();
			targetList.AddRange(List_AvailableSeq);
			targetList.AddRange(List_UsedSeq);
			break;
		case eCategoryUsed.AVAILABLE:
			targetList = new List<long>(List_AvailableSeq);
			break;
		case eCategoryUsed.USED:
			targetList = new List<long>(List_UsedSeq);
			break;
		default :
			break;
		}

		// A sequence that isn't a base club is kept only under BALL and only if it is an owned
		// ball. A base club is kept when its club_kind_cd casts to the category's model type; with
		// WEDGE, a wedge stays and an iron is dropped. Under BALL the model type is MAX.
		if ( Category_EquipType != eCategoryEquipment.ALL ) {
			for ( int i = 0; i < targetList.Count; ++i ) {
				long seq = targetList[i];
				Shared.InventoryItem<Shared.Global_BaseClubItemInfo,Shared.Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(seq);
				if ( item == null ) {
					if ( Category_EquipType != eCategoryEquipment.BALL ) {
						continue;
					}
					Shared.InventoryItem<Shared.Global_BallItemInfo,Shared.Global_BallItemInstance> ballItem = CommonDataCenter.m_Inventory.GetBall(seq);
					if ( ballItem == null ) {
						continue;
					}
					resultList.Add(seq);
				} else {
					Shared.eClubModelType modelType = GetClubModelTypeByCategory(Category_EquipType);
					if ( modelType == (Shared.eClubModelType)item.info.club_kind_cd ) {
						resultList.Add(seq);
					}
				}
			}
		} else {
			resultList.AddRange(targetList);
		}

		// 바뀐 리스트로 업데이트
		WrapContent_Equipment.UpdateSeqsList(resultList);
	}
	private bool IsUsedEquipmentFromClubBag(long targetItemSeq, long clubBagSeq)
	{
		return true;
	}
	/// <summary>
	/// Checks against the current targetClubBagSeq, so it must run after ShowChangeClubPopup sets
	/// that field.
	/// </summary>
	private bool IsUsedEquipment(long targetSeq) {
		bool isUsed = IsUsedEquipmentFromClubBag(targetSeq, targetClubBagSeq);

		return isUsed;
	}

	// 상태 패널 버튼 + 필터 버튼
	public void OnClick_Used_All()
	{
		// Each filter button keeps the other filter as is and refreshes from the stored lists
		// without re-reading the inventory.
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_Used = eCategoryUsed.ALL;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Used_Used()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_Used = eCategoryUsed.USED;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Used_Available()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_Used = eCategoryUsed.AVAILABLE;
		RefreshBaseClubWrapContent();
	}

	// 장비 패널 버튼 + 필터 버튼
	public void OnClick_Club_All()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_EquipType = eCategoryEquipment.ALL;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Club_Wood()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_EquipType = eCategoryEquipment.WOOD;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Club_Iron()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_EquipType = eCategoryEquipment.IRON;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Club_Wedge()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_EquipType = eCategoryEquipment.WEDGE;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Club_Putter()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_EquipType = eCategoryEquipment.PUTTER;
		RefreshBaseClubWrapContent();
	}
	public void OnClick_Club_Ball()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Category_EquipType = eCategoryEquipment.BALL;
		RefreshBaseClubWrapContent();
	}

	/// <summary>
	/// Hides only; lists and filters are kept until the next ShowChangeClubPopup resets them.
	/// </summary>
	public void ClosePopup() {
		gameObject.SetActive(false);
	}

	// 닫기
	public void OnClick_CloseButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		ClosePopup();
	}
}
