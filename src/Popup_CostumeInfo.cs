/*
 * Shows costume details in three ways: an owned inventory item by seq, a table item with a try-on
 * button, and a profile view by index and level. Each entry resets the tab, scroll and buttons,
 * and picks the Locker or Profile layout by toggling Obj_PopupType. It then fills the card and
 * description and calls SetStatInfo. SetStatInfo builds four stats from base values plus the
 * enchant pattern bonus. For a costume that is not worn, it also shows the difference from the
 * worn costume of the same clothes type. The buttons act on itemSeq or itemIndex, whichever a
 * ShowPopup stored, to enchant, put on or take off, or try on.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class Popup_CostumeInfo : MonoBehaviour 
{
	public GameObject		GameObject_Info;
	public RadioButton		Radio_Category;
	public CostumeCard_BigNew		Card_Costume;
	public UILabel			Label_AttributeDescription;
	public UILabel			Label_InfoTitle;		
	public UILabel			Label_InfoDescription;	
	public UILabel[]		Label_Stat;
	public UILabel[]		Label_StatTitle;
	public UIScrollView		Scroll_Desc;
	public UILabel			Label_WearTitle;
	public GameObject		Obj_WearButtons;
	public GameObject		Obj_TryOnButton;

	/// <summary>
	/// Indexed by popup_type, so it needs at least two entries. Only the one matching type stays
	/// active.
	/// </summary>
	public GameObject[]		Obj_PopupType;	// Locker, Profile

	/// <summary>
	/// Stays MAX until a ShowPopup runs. In that state OnButton_Help sets the help category but no
	/// colour.
	/// </summary>
	private popup_type		type = popup_type.MAX;

	private enum popup_type
	{
		Locker,
		Profile,
		MAX
	}
		
	/// <summary>
	/// Chooses both the wear button label and whether OnButton_Equip sends put-off or put-on.
	/// </summary>
	private bool isUsingCostume;
	private long itemSeq = -1;
	private int itemIndex = -1;
	
	private readonly Vector3	Vector_CardScale = new Vector3(0.76f, 0.76f);

	/// <summary>
	/// Returns early if seq is not in the inventory. By then the tab, buttons and Locker layout are
	/// already set, the popup is not activated, and itemSeq keeps its old value.
	/// </summary>
	public void ShowPopup(long seq, bool isUsingItem = false)
	{
		Radio_Category.SetButton (0);
		Scroll_Desc.ResetPosition();
		Label_InfoDescription.ResizeCollider ();

		Obj_WearButtons.SetActive(true);
		Obj_TryOnButton.SetActive(false);

		type = popup_type.Locker;
		for(int i=0; i<(int)popup_type.MAX; i++)
			Obj_PopupType[i].gameObject.SetActive(i == (int)type);

		// Inventory
		var clothes = CommonDataCenter.m_Inventory.GetClothesItem(seq);
		if(clothes == null)
		{
			return;
		}
		itemSeq = seq;
		isUsingCostume = isUsingItem;
		
		Card_Costume.Init (clothes.instance);
		Label_AttributeDescription.text = NSUtils.GetAttributeName (clothes.info.attribute);
		Label_InfoTitle.color = new Color( 144.0f/255.0f, 70.0f/255.0f, 17.0f/255.0f );
		Label_InfoDescription.text = string.Format("{0} {1}", Localization.Get (clothes.info.propertiesDesc), Localization.Get( clothes.info.description));

		// Whether the seq is among the current character's worn costumes. This chooses plain or
		// comparison stats, separately from isUsingItem.
		bool usedCostume = CheckUsedCostume (seq);

		SetStatInfo(clothes.info, clothes.instance.enchant_level, usedCostume);

		GameObject_Info.SetActive (true);


		if(isUsingCostume)
		{
			Label_WearTitle.text = Localization.Get("SHOP_COSTUME_DETAIL_PUTOFF");
		}
		else
		{
			Label_WearTitle.text = Localization.Get("SHOP_COSTUME_DETAIL_PUTON");
		}

		base.gameObject.SetActive (true);
	}

	private bool CheckUsedCostume(long seq)
	{
		var user_costume = CommonDataCenter.GetCharacterDetail ();
		for (int i = 0; i < user_costume.costume_item_list.Count; i++) {
			var temp = user_costume.costume_item_list [i];
			if (temp.item_seq == seq)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Try-on mode: the wear buttons are hidden and stats are shown at enchant level 1, compared
	/// against the worn costume.
	/// </summary>
	public void ShowPopup(Global_ClothesItemInfo info, bool isUsingItem = false)
	{
		itemIndex = info.item_index;
		Radio_Category.SetButton (0);
		Scroll_Desc.ResetPosition();
		Label_InfoDescription.ResizeCollider ();

		Obj_WearButtons.SetActive(false);
		Obj_TryOnButton.SetActive(true);

		type = popup_type.Locker;
		for(int i=0; i<(int)popup_type.MAX; i++)
			Obj_PopupType[i].gameObject.SetActive(i == (int)type);

		// Inventory
		if(info == null)
		{
			return;
		}
		isUsingCostume = isUsingItem;

		Card_Costume.Init(info.item_index, 0);
		Label_InfoDescription.text = Localization.Get(info.description);
		Label_AttributeDescription.text = NSUtils.GetAttributeName(info.attribute);
		Label_InfoTitle.color = new Color( 144.0f/255.0f, 70.0f/255.0f, 17.0f/255.0f );
		Label_InfoDescription.text = string.Format("{0} {1}", Localization.Get(info.propertiesDesc), Localization.Get( info.description));
		
		SetStatInfo(info, 1, false);
		
		GameObject_Info.SetActive (true);


		if(isUsingCostume)
		{
			Label_WearTitle.text = Localization.Get("SHOP_COSTUME_DETAIL_PUTOFF");
		}
		else
		{
			Label_WearTitle.text = Localization.Get("SHOP_COSTUME_DETAIL_PUTON");
		}

		base.gameObject.SetActive (true);
	}

	/// <summary>
	/// The Profile layout hides the info block and every button. level is used as the enchant level
	/// for both the card and the stats.
	/// </summary>
	public void ShowPopup_Info(int idx, int level)
	{
		Radio_Category.SetButton(0);
		Scroll_Desc.ResetPosition();
		Label_InfoDescription.ResizeCollider ();

		GameObject_Info.SetActive(false);
		Obj_WearButtons.SetActive(false);
		Obj_TryOnButton.SetActive (false);
		
		type = popup_type.Profile;
		for(int i=0; i<(int)popup_type.MAX; i++)
			Obj_PopupType[i].gameObject.SetActive(i == (int)type);

		// This colour stays only if the item lookup fails. Otherwise it is replaced by the colour
		// the Locker views use.
		Label_InfoTitle.color = new Color( 45.0f / 255.0f, 56.0f / 255.0f, 56.0f / 255.0f );

		var item = Global_ClothesItemTable.GetItemInfo (idx);
		if (item == null)
			return;

		Card_Costume.Init(item.item_index, level);
		Label_InfoDescription.text = Localization.Get(item.description);
		Label_AttributeDescription.text = NSUtils.GetAttributeName(item.attribute);
		Label_InfoTitle.color = new Color( 144.0f/255.0f, 70.0f/255.0f, 17.0f/255.0f );
		Label_InfoDescription.text = string.Format("{0} {1}", Localization.Get(item.propertiesDesc), Localization.Get( item.description));
		SetStatInfo (item, level, false);


		base.gameObject.SetActive (true);
	}

	/// <summary>
	/// A worn costume shows plain values. Otherwise each stat shows the change from the worn
	/// costume of the same clothes type. For example, 120 against a worn 100 shows "120
	/// ([00FF00]+20[-])", 90 shows "90 ([FF0000]-10[-])", and equal values show "(+0)". Label_Stat
	/// may have at most four entries, and Label_StatTitle at least as many.
	/// </summary>
	private void SetStatInfo(Global_ClothesItemInfo info, int enchant_level = 1, bool isUsed = false)
	{		
		if(isUsed)
		{
			int[] info_arr = GetCostumeStat(info, enchant_level);
			
			for(int i=0; i<Label_Stat.Length; i++)
			{
				Label_StatTitle[i].text = NSUtils.GetClothesAbilityTypeName(i);
				Label_Stat[i].text = string.Format("{0}", info_arr[i]);
			}
		}
		else
		{
			int[] info_arr = GetCostumeStat(info, enchant_level);
			// Stays all zeros if no worn costume has the same clothes type, so every positive stat
			// then shows as a gain.
			int[] used_arr = new int[4];

			Shared.CharacterInstanceDetail character_info = CommonDataCenter.GetCharacterDetail();
			for(int i=0; i<character_info.costume_item_list.Count; i++)
			{
				Shared.Global_ClothesItemInstance tmp_item = character_info.costume_item_list[i];
				Shared.Global_ClothesItemInfo tmp_info = Shared.Global_ClothesItemTable.GetItemInfo(tmp_item.item_index);

				// The first worn costume of the same clothes type is used, and the scan stops
				// there.
				if (info.clothes_type_cd == tmp_info.clothes_type_cd)
				{
					used_arr = GetCostumeStat(tmp_info, tmp_item.enchant_level);
					break;
				}
			}

			for(int i=0; i<Label_Stat.Length; i++)
			{
				Label_StatTitle[i].text = NSUtils.GetClothesAbilityTypeName(i);

				int chg_num = info_arr[i] - used_arr[i];
				if(chg_num > 0)
				{
					Label_Stat[i].text = string.Format("{0} ([00FF00]+{1}[-])", info_arr[i], chg_num);
				}
				else if(chg_num < 0)
				{
					Label_Stat[i].text = string.Format("{0} ([FF0000]{1}[-])", info_arr[i], chg_num);
				}
				else
				{
					Label_Stat[i].text = string.Format("{0} (+{1})", info_arr[i], chg_num);
				}
			}
		}
	}

	/// <summary>
	/// Returns power, mental, impact and control in that order. For the given level, the pattern
	/// row's accumulated bonuses are added to the base values; for example, init_power 50 plus
	/// acc_inc_power 30 gives 80. With no pattern row, only the base values are returned.
	/// </summary>
	private int[] GetCostumeStat(Global_ClothesItemInfo info, int enchant_level)
	{
		int[] costume_info_arr = new int[4];
		// Base
		costume_info_arr[0] = info.init_power;
		costume_info_arr[1] = info.init_mental;
		costume_info_arr[2] = info.init_impact;
		costume_info_arr[3] = info.init_control;
		// add
		Global_ClothesItemEnchantPatternInfo patternInfo = Global_ClothesItemEnchantPatternTable.GetInfo(info.enchant_pattern_index, enchant_level);
		if (patternInfo != null)
		{
			costume_info_arr[0] += patternInfo.acc_inc_power;
			costume_info_arr[1] += patternInfo.acc_inc_mental;
			costume_info_arr[2] += patternInfo.acc_inc_impact;
			costume_info_arr[3] += patternInfo.acc_inc_control;
		}
		
		return costume_info_arr;
	}
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Opens the enchant panel for itemSeq. The popup closes only if that panel is found.
	/// </summary>
	public void OnButton_Upgrade()
	{		
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// 강화창 호출
		UIPanel panel = PanelManager.GetPanel ("Panel_CostumeEnchant");
		if (panel != null) 
		{
			var insScript = panel.GetComponent<ShopCostume_Enchant>();
			insScript.InitEnchantMainUI( itemSeq );

			PanelManager.ShowPanel("Panel_CostumeEnchant", true);
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Takes the item off or puts it on through the manage panel, depending on isUsingCostume. The
	/// popup closes even if that panel is missing.
	/// </summary>
	public void OnButton_Equip()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// 착용
		UIPanel panel = PanelManager.GetPanel ("Panel_CostumeManage");
		if (panel != null) 
		{
			var insScript = panel.GetComponent<ShopCostume_Manage>();
			if (insScript != null)
			{
				if(isUsingCostume)
				{
					insScript.SendPKPutOffItem( itemSeq );
				}
				else
				{
					insScript.SendPKPutOnItem( itemSeq );
				}
			}
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses itemIndex, which only the info-based ShowPopup sets.
	/// </summary>
	public void OnButton_TryOn()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// 임시 착용
		CharacterManager.PutOnCostume(itemIndex);

		gameObject.SetActive(false);
	}

	public void OnButton_Help()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// 도움말			
		UIPanel panel = PanelManager.GetPanel ("Panel_TotalHelp");
		if (panel != null) 
		{
			var insScript = panel.GetComponent<Panel_TotalHelp>();
			if(insScript != null)
			{
				// Locker gets the yellow help frame and Profile the blue one. The STAT category is
				// set either way.
				if(type == popup_type.Locker)
				{
					insScript.Activate( PopupColorType.Yellow );
				}			
				else if(type == popup_type.Profile)
				{
					insScript.Activate( PopupColorType.Blue );
				}
				insScript.SetCategory( eTotalHelpCategory.STAT, 0 );
			}
		}
	}

	int tuto_costume_index_guy = 22008;
	int tuto_costume_index_girl = 12017;
	/// <summary>
	/// Opens the try-on view for a fixed costume index. One index is used for DEFAULT_GUY and the
	/// other for any other character code. Nothing opens if the table has no such item.
	/// </summary>
	public void ShowPopup_Tuto()
	{
		int costume_idx;

		if(CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GUY)
		{
			costume_idx = tuto_costume_index_guy;
		}
		else
		{
			costume_idx =  tuto_costume_index_girl;
		}

		var item = Global_ClothesItemTable.GetItemInfo(costume_idx);
		if(item != null)
		{
			ShowPopup(item, false);
		}

	}

	Dictionary<int, List<Global_ClothesItemInfo>> dic_SetItem = new Dictionary<int, List<Global_ClothesItemInfo>>(); 

}
