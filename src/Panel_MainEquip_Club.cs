/*
 * Shows the player's base clubs in a wrap content, filtered by the selected club model type. MAX
 * acts as "show all": any other value keeps only clubs whose club_kind_cd casts to that type. Each
 * category button sets the filter and rebuilds the list, and does nothing but play the sound when
 * that category is already selected.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class Panel_MainEquip_Club : MonoBehaviour
{
	public RadioButton RadioButton_Category;

	public UIWrapContent_Locker_InClubBagItem WrapContent_ClubBagItem;

	/// <summary>
	/// MAX means no filter. Because the field is public, Unity serializes it, so the inspector
	/// value sets the starting category.
	/// </summary>
	public eClubModelType Category_Current = eClubModelType.MAX;
	

	void OnEnable()
	{
		RefreshWrapContentByCurrentCategory();
	}

	public void RefreshWrapContentByCurrentCategory()
	{
		Shared.CharacterInstanceDetail characterDetail = CommonDataCenter.GetCharacterDetail();

        List<long> unEquippedClubSeqs = new List<long>();

		List<long> clubSeqs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();

		for(int i = 0; i < clubSeqs.Count; i++)
		{
			long club_seq = clubSeqs[i];
			InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(club_seq);
			if(item == null)
			{
				continue;
			}
			bool needAdd = false;
			// With MAX every club that can be found is added, whatever its kind.
			if(Category_Current == eClubModelType.MAX)
			{
				needAdd = true;
			}
			else
			{
				// The raw kind code is cast to the enum, so the match is by numeric value.
				eClubModelType target_category_cd = (eClubModelType)(item.info.club_kind_cd);
				if(Category_Current == target_category_cd)
				{
					needAdd = true;
				}
			}

			if(needAdd)
			{
                unEquippedClubSeqs.Add(club_seq);
            }
		}

		WrapContent_ClubBagItem.UpdateSeqsList(unEquippedClubSeqs, 4);
	}

	public void OnButton_CategoryAll()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Choosing the selected category again skips the rebuild.
		if(Category_Current == eClubModelType.MAX)
		{
			return;
		}
		Category_Current = eClubModelType.MAX;
		RefreshWrapContentByCurrentCategory();
	}

	public void OnButton_CategoryWood()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(Category_Current == eClubModelType.WOOD)
		{
			return;
		}
		Category_Current = eClubModelType.WOOD;
		RefreshWrapContentByCurrentCategory();
	}

	public void OnButton_CategoryIron()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(Category_Current == eClubModelType.IRON)
		{
			return;
		}
		Category_Current = eClubModelType.IRON;
		RefreshWrapContentByCurrentCategory();
	}

	public void OnButton_CategoryWedge()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(Category_Current == eClubModelType.WEDGE)
		{
			return;
		}
		Category_Current = eClubModelType.WEDGE;
		RefreshWrapContentByCurrentCategory();
	}

	public void OnButton_CategoryPutter()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(Category_Current == eClubModelType.PUTTER)
		{
			return;
		}
		Category_Current = eClubModelType.PUTTER;
		RefreshWrapContentByCurrentCategory();
	}
}
