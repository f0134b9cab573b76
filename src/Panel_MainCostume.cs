/*
 * Lists the player's clothing items of one category in a wrap content, sorted either by creation
 * time or by grade, and shows the total item count against the carry limit. On enable it offers
 * the costume tutorial if this nickname has not stored the completion flag, then refreshes the
 * mini-profile popup and rebuilds the list. The category and rating buttons change the filter and
 * sort state held in fields, and each change rebuilds the list. UpdateAllCostumeList also asks the
 * "Panel_CostumeManage" panel to rebuild its own list, so both views stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_MainCostume : MonoBehaviour
{
	public RadioButton RadioButton_Category;				
	public UIWrapContent_CostumeManage WC_CostumeManage;		

	public UIButton Button_Rating;
	public UISprite Sprite_RatingIcon;
	public UILabel Text_CostumeNum;

	/// <summary>
	/// Compared as an int against each item's clothes_type_cd, so the enum values must match those
	/// codes; the list starts on TOP.
	/// </summary>
	private Shared.eGlobal_ClothesKindCode eCurrentCategory = Shared.eGlobal_ClothesKindCode.TOP;

	/// <summary>
	/// While false, items are ordered by create_time; OnButton_Rating sets it, and nothing in this
	/// class clears it again.
	/// </summary>
	private bool isSorted;
	/// <summary>
	/// Flipped on every rating press; it picks the grade direction and the rating icon sprite.
	/// </summary>
	private bool isAscendSorting;

	/// <summary>
	/// Filled lazily by UpdateStat from the panel named by KEY_STAT_POPUP; it stays null while that
	/// panel cannot be found.
	/// </summary>
	private Popup_MiniProfile popup_MiniProfile;
	private readonly string KEY_STAT_POPUP = "Popup_MiniProfile";

	void OnEnable ()
	{
		string key_userNick = CommonDataCenter.m_userInfo.gameNick;
		// The flag key includes the nickname, so each nickname on the device gets its own prompt;
		// only a stored value of exactly 1 counts as complete.
		bool completeTuto = (DataManager.GetData_Byte("TUTO_COSTUME_"+key_userNick, 0) == 1);
		if(! completeTuto)
		{
			// Only SaveTutorial writes the completion flag; StartTutorial does not write it.
			PopupManager.ViewAskTutorial( Localization.Get("POPUP_ASKTUTORIAL_COSTUME_EQUIP"), StartTutorial, SaveTutorial );
		}
		UpdateStat();
		UpdateCostumeList();
	}

	public void StartTutorial()
	{
		Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.TUTO_LOCKER_COSTUME_INTRO);
		// Uses the same 4 that UpdateCostumeList passes to UpdateList.
		WC_CostumeManage.UpdateList_Toturial(4);
	}

	private void SaveTutorial()
	{
		string key_userNick = CommonDataCenter.m_userInfo.gameNick;
		// Writes the value 1 that OnEnable checks for, then saves so the flag is kept for later
		// sessions.
		DataManager.PutData_Byte("TUTO_COSTUME_"+key_userNick, 1);
		DataManager.Save();
	}

	void OnDisable()
	{
		// Hides the mini-profile popup together with this panel.
		if(popup_MiniProfile != null)
		{
			popup_MiniProfile.Hide();
		}
	}

	private void UpdateStat()
	{
		// The panel lookup runs only while nothing is cached; if it fails, the next call tries
		// again.
		if(popup_MiniProfile == null)
		{
			UIPanel newPanel = PanelManager.GetPanel(KEY_STAT_POPUP);
			if(newPanel != null)
			{
				popup_MiniProfile = newPanel.GetComponent<Popup_MiniProfile>();
			}
		}
		if(popup_MiniProfile != null)
		{
			popup_MiniProfile.InitPopup();
		}
    }

    /// <summary>
    /// Scans the equipped costume list in order and stops at the first entry whose item_seq
    /// matches; it returns false when that list is empty.
    /// </summary>
    private bool isUsedClothesItem(Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item)
    {
        bool isUsed = false;
        Shared.CharacterInstanceDetail characterDetail = CommonDataCenter.GetCharacterDetail();
        for (int idx = 0; idx < characterDetail.costume_item_list.Count; idx++)
        {
            if (item.instance.item_seq == characterDetail.costume_item_list[idx].item_seq)
            {
                isUsed = true;
                break;
            }
        }
        return isUsed;
    }

	private void UpdateCostumeList()
	{
		// Holds only the seqs whose clothes type matches eCurrentCategory; it is rebuilt from
		// scratch on every call.
		List<long> unEquippedClubBagSeqList = new List<long>(); 

		List<long> playerClothesList = CommonDataCenter.m_Inventory.GetPlayerClothesItems();
        
		// The count covers clothes of every category, not just the filtered ones: 12 items in
		// total shows "12 / " followed by the limit, whichever tab is open.
		Text_CostumeNum.text = string.Format("{0} / {1}", playerClothesList.Count, Shared.constants.MAX_HAVE_CLOTHES_ITEM);

		for(int i = 0; i < playerClothesList.Count; i++)
		{
			long itemSeq = playerClothesList[i];
			Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item = CommonDataCenter.m_Inventory.GetClothesItem(itemSeq);
			// Seqs whose item cannot be found are left out of the list.
			if(item == null)
			{
				continue;
			}
            if ((int)eCurrentCategory == item.info.clothes_type_cd)
            {
                unEquippedClubBagSeqList.Add(itemSeq);
            }
		}

		// The comparator looks both items up by seq again on every comparison.
		unEquippedClubBagSeqList.Sort
		(
			delegate(long item1_seq, long item2_seq)
			{
				Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item1 = CommonDataCenter.m_Inventory.GetClothesItem(item1_seq);
				Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item2 = CommonDataCenter.m_Inventory.GetClothesItem(item2_seq);

				// A missing first item sorts before the other item.
				if(item1 == null)
				{
                    return -1;
                }
                if (item2 == null)
                {
                    return 1;
                }

                // When isAscendSorting is true the grade comparison is negated, so grades 1, 3, 2
                // come out as 3, 2, 1; when it is false they come out as 1, 2, 3.
                if (isSorted)
                {
                    if (isAscendSorting)
                    {
                        return -(item1.info.grade_cd).CompareTo(item2.info.grade_cd);
                    }
                    else
                    {
                        return (item1.info.grade_cd).CompareTo(item2.info.grade_cd);
                    }
                }
                else
                {
                    // Default order is oldest create_time first.
                    return (item1.instance.create_time.CompareTo(item2.instance.create_time));
                }
			}
		);

		// The list is passed on sorted.
		WC_CostumeManage.UpdateList(unEquippedClubBagSeqList, 4);
	}

	/// <summary>
	/// Rebuilds this panel and then, if it exists, the costume manage panel; a missing panel or
	/// component is skipped.
	/// </summary>
	public void UpdateAllCostumeList()
	{
		UpdateStat();
		UpdateCostumeList();
		UIPanel costumeManagePanel = PanelManager.GetPanel("Panel_CostumeManage");
		if(costumeManagePanel != null)
		{
			var costumeManagePanel_scr = costumeManagePanel.GetComponent<ShopCostume_Manage>();
			if(costumeManagePanel_scr != null)
			{
				costumeManagePanel_scr.UpdateCostumeList();
			}
		}
	}

	public void OnButton_Change()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// The manage panel is initialised before it is shown; if the panel is not found, nothing
		// opens.
		UIPanel costumePanel = PanelManager.GetPanel("Panel_CostumeManage");	
		if(costumePanel != null)
		{
			var costumePanel_scr = costumePanel.GetComponent<ShopCostume_Manage>();
			costumePanel_scr.InitCostumeManager();

			PanelManager.ShowPanel("Panel_CostumeManage", true);
		}
	}

	public void OnButton_Category_Top()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Choosing the category already shown plays the sound but skips the rebuild.
		if(eCurrentCategory == Shared.eGlobal_ClothesKindCode.TOP)
		{
			return;
		}
		eCurrentCategory = Shared.eGlobal_ClothesKindCode.TOP;
		UpdateCostumeList();
	}

	public void OnButton_Category_Bottom()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(eCurrentCategory == Shared.eGlobal_ClothesKindCode.BOTTOM)
		{
			return;
		}
		eCurrentCategory = Shared.eGlobal_ClothesKindCode.BOTTOM;
		UpdateCostumeList();
	}

	public void OnButton_Category_Glove()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(eCurrentCategory == Shared.eGlobal_ClothesKindCode.HAND)
		{
			return;
		}
		eCurrentCategory = Shared.eGlobal_ClothesKindCode.HAND;
		UpdateCostumeList();
	}

	public void OnButton_Category_Shoes()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(eCurrentCategory == Shared.eGlobal_ClothesKindCode.FOOT)
		{
			return;
		}
		eCurrentCategory = Shared.eGlobal_ClothesKindCode.FOOT;
		UpdateCostumeList();
	}
	
	public void OnButton_Rating()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // The first press switches from creation order to grade order. isAscendSorting starts
        // false and flips to true, so the first press puts the highest grade first and shows
        // "ob_24".
        isSorted = true;

        isAscendSorting = !isAscendSorting;
        // Each later press only reverses the grade direction and swaps the icon between "ob_24"
        // and "ob_25".
        if (isAscendSorting)
        {
			Sprite_RatingIcon.spriteName = "ob_24";
        }
        else
        {
            Sprite_RatingIcon.spriteName = "ob_25";
        }

		UpdateCostumeList();
	}

	public void OnButton_UpgradeCostume()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		UIPanel costumeEnchantPanel = PanelManager.GetPanel("Panel_CostumeEnchant");
		if(costumeEnchantPanel != null)
		{
			var costumeEnchantPanel_scr = costumeEnchantPanel.GetComponent<ShopCostume_Enchant>();
			// The enchant UI is initialised with 0 before the panel is shown.
			costumeEnchantPanel_scr.InitEnchantMainUI(0);

			PanelManager.ShowPanel("Panel_CostumeEnchant", true);
		}
	}

	public void OnButton_Stat()
	{        
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Looks for the popup again first if it was not found earlier, then toggles its
		// visibility.
		if( popup_MiniProfile == null )
		{
			UpdateStat();
		}
		popup_MiniProfile.Toggle();		
	}
	
	/// <summary>
	/// Marks the tutorial complete, refreshes the stat popup and the list, and reloads the
	/// character with no completion callback.
	/// </summary>
	public void Reset_Tuto()
	{
		SaveTutorial();

		UpdateStat();
		UpdateCostumeList();

		CharacterManager.LoadCharacter(null);
	}
}
