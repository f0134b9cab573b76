/*
 * Runs a club-skin browser popup: one focused card in the centre with up to three blurred
 * neighbour cards on each side, and one OK button that obtains, buys or equips the focused skin.
 * Awake caches the skin table and the fixed side-slot layout. ShowPopup, the arrow buttons and
 * card clicks set targetSkinIndex and call RefreshPopup, which reuses or lazily creates
 * ClubSkinCard objects in Dict_ClubSkinCard and redraws labels, checkboxes and the OK button. Each
 * server request shows a transparent loading layer under one shared key. Its response coroutine
 * hides that layer, updates inventory or equipment data and calls RefreshPopup again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;
using GARVEDEX;

/// <summary>
/// Expects a UIPanel on the same GameObject, because RefreshPopup reads its depth to layer the
/// cards.
/// </summary>
public class Panel_ClubSkinChange : MonoBehaviour
{
	#region Control
	/// <summary>
	/// Skins in the table's enumeration order. Its first and last entries are the wrap targets when
	/// stepping past either end of item_index.
	/// </summary>
	private List<Global_ClubSkinItemInfo> List_AllClubSkinInfo;
	/// <summary>
	/// Cards keyed by item_index. They are created on first need and then reused across refreshes;
	/// nothing in this class removes them.
	/// </summary>
	public Dictionary<int, ClubSkinCard> Dict_ClubSkinCard = new Dictionary<int, ClubSkinCard>();

	/// <summary>
	/// An item_index, not a position in List_AllClubSkinInfo. It stays -1 until ShowPopup or
	/// ShowTutorial sets it.
	/// </summary>
	private int targetSkinIndex = -1;

	/// <summary>
	/// Entry i of each of these four lists is the slot i+1 steps from the centre card. Awake adds
	/// three entries to each.
	/// </summary>
	private List<Vector3> List_LeftCardPosition = new List<Vector3>();
	private List<Vector3> List_RightCardPosition = new List<Vector3>();
	private List<Vector3> List_LeftCardScale = new List<Vector3>();
	private List<Vector3> List_RightCardScale = new List<Vector3>();

	/// <summary>
	/// Side cards per side. It must not exceed the three layout entries added in Awake, and
	/// RefreshPopup also uses it to size the depth range.
	/// </summary>
	private readonly int COUNT_SIDE_CARD = 3;

	#region Transparent Key
	/// <summary>
	/// Every request in this panel shows and hides the loading layer under this one key, so each
	/// show is matched by the hide in its response coroutine.
	/// </summary>
	private readonly string KEY_TRANSPARENT_CLUB_SKIN_CHANGE = "KEY_TRANSPARENT_CLUB_SKIN_CHANGE";
	#endregion Transparent Key

	#region Tutorial
	/// <summary>
	/// Includes the nickname, so tutorial completion is stored per account on the device. Value 0
	/// (the default) means it is not done, and 1 means done.
	/// </summary>
	private static string KEY_CLUB_SKIN_TUTORIAL
	{
		get
		{
			return string.Format("KEY_COMPLETE_CLUB_SKIN_TUTORIAL_{0}", CommonDataCenter.m_userInfo.gameNick);
		}
	}
	#endregion Tutorial
	#endregion Control

	#region UI
	public UILabel Label_SkinDescription = null;

	public UILabel Label_InUse = null;
	public UILabel Label_HoldCount = null;

	public UIButton Button_Cancel = null;

	public UISprite Sprite_OKTrophy = null;
	public UILabel Label_OKButton = null;
	public UIButton Button_OK = null;
	public UIButton Button_MoreInfo = null;

	public GameObject Prefab_ClubSkinCard = null;
	/// <summary>
	/// Called with the new item_index after an equip request succeeds.
	/// </summary>
	public Action<int> Action_OnChangedClubSkin = null;

	/// <summary>
	/// When a price is shown, the OK label moves right to make room for the currency sprite. The
	/// equip position puts it back.
	/// </summary>
	private readonly Vector3 POS_OK_LABEL_BUY_CLUB_SKIN = new Vector3(10.0f, 0.0f, 0.0f);
	private readonly Vector3 POS_OK_LABEL_EQUIP_CLUB_SKIN = new Vector3(0.0f, 0.0f, 0.0f);

    public GameObject GameObject_NoUseSkinCardParent = null;
    public GameObject GameObject_SkinCardParent = null;

    public UILabel Label_ReqStarCount = null;
    public UILabel Label_AcqStarCount = null;
    public UILabel Label_AcqGearScore = null;

    public UISprite Sprite_AcqCheckbox = null;

    public UISprite Sprite_UseCheckbox = null;

    private readonly Color COLOR_SKIN_DESC_LIGHT = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// The dark variants use the same colour with roughly half alpha, to dim a condition line.
    /// </summary>
    private readonly Color COLOR_SKIN_DESC_DARK = new Color(1.0f, 1.0f, 1.0f, 0.49019608f);

    private readonly Color COLOR_IN_USE_LIGHT = new Color(1.0f, 0.9529412f, 0.0f, 1.0f);
    private readonly Color COLOR_IN_USE_DARK = new Color(1.0f, 0.9529412f, 0.0f, 0.49019608f);

    private readonly string SPRITE_NAME_CHECKBOX_ON = "ob_72";
    private readonly string SPRITE_NAME_CHECKBOX_OFF = "ob_73";

    #endregion UI

    #region Init
    /// <summary>
    /// Fills the skin cache and layout lists before any refresh can run. The layout lists are
    /// appended to, not cleared, so running this twice on one object would add duplicate slots
    /// beyond index 2.
    /// </summary>
    void Awake()
	{
        if (List_AllClubSkinInfo == null)
		{
			List_AllClubSkinInfo = new List<Global_ClubSkinItemInfo>();
		}
		else
		{
			List_AllClubSkinInfo.Clear();
		}

		Dictionary<int, Global_ClubSkinItemInfo> all_infos = Global_ClubSkinItemTable.GetAllInfos();

		// Copies the keys first, then reads each value by key; the list order follows the
		// dictionary's key order.
		List<int> key_list = new List<int>(all_infos.Keys);
		for (int i = 0; i < key_list.Count; ++i)
		{
			int key = key_list[i];
			Global_ClubSkinItemInfo skinInfo = all_infos[key];
			List_AllClubSkinInfo.Add(skinInfo);
		}

		RefreshSkinCount();

		// Each pair is one slot. Slot 0 sits at x=±100.5 with scale 0.85, and slot 2 at x=±255
		// with scale 0.65. All slots share the centre card's y of 76.5.
		List_LeftCardPosition.Add(new Vector3(-100.5f, 76.5f, 0.0f));
		List_LeftCardScale.Add(new Vector3(0.85f, 0.85f, 0.0f));
		List_LeftCardPosition.Add(new Vector3(-181.5f, 76.5f, 0.0f));
		List_LeftCardScale.Add(new Vector3(0.75f, 0.75f, 0.0f));
		List_LeftCardPosition.Add(new Vector3(-255.0f, 76.5f, 0.0f));
		List_LeftCardScale.Add(new Vector3(0.65f, 0.65f, 0.0f));
		List_RightCardPosition.Add(new Vector3(100.5f, 76.5f, 0.0f));
		List_RightCardScale.Add(new Vector3(0.85f, 0.85f, 0.0f));
		List_RightCardPosition.Add(new Vector3(181.5f, 76.5f, 0.0f));
		List_RightCardScale.Add(new Vector3(0.75f, 0.75f, 0.0f));
		List_RightCardPosition.Add(new Vector3(255.0f, 76.5f, 0.0f));
		List_RightCardScale.Add(new Vector3(0.65f, 0.65f, 0.0f));
	}

	/// <summary>
	/// Shows the count of owned skins against the total in the table, using a localized format
	/// string. It needs Label_HoldCount assigned, because Awake calls it.
	/// </summary>
	private void RefreshSkinCount()
	{
		int playerClubSkinCount = CommonDataCenter.m_Inventory.GetPlayerClubSkins().Count;
		Label_HoldCount.text = string.Format(Localization.Get("LOCKER_DESC_POPUP_HOLD_CLUB_SKIN"), playerClubSkinCount, List_AllClubSkinInfo.Count);
	}
	#endregion Init

	#region CardRefresh
	/// <summary>
	/// Returns null when no prefab is set. If the table has no info for index, the card is still
	/// instantiated but gets no info and no click handler.
	/// </summary>
	private GameObject CreateNewClubSkinCard_Base(int index)
	{
		GameObject ret_obj = null;

		if (Prefab_ClubSkinCard != null)
		{
			ret_obj = Instantiate(Prefab_ClubSkinCard) as GameObject;

			ClubSkinCard ret_card = ret_obj.GetComponent<ClubSkinCard>();
			Global_ClubSkinItemInfo target_info = Global_ClubSkinItemTable.GetInfo(index);

			if (target_info != null)
			{
				ret_card.SetInfo(target_info, true);

				// NGUI binds this delegate by method name, so renaming OnButton_ClubSkinCard stops
				// card clicks from arriving. Parameter 0 passes the card itself to the handler.
				EventDelegate del = new EventDelegate(this, "OnButton_ClubSkinCard");
				del.parameters[0] = new EventDelegate.Parameter(ret_card, "ClubSkinCard");
				ret_card.SetOnButtonAction(del);
			}

			ret_obj.name = string.Format("ClubSkinCard_{0}", index);
		}

		return ret_obj;
	}

	/// <summary>
	/// Creates a card parked hidden under the unused parent and registers it. Callers re-parent and
	/// activate it. It returns null when the base creation yields nothing.
	/// </summary>
	private ClubSkinCard CreateNewClubSkinCard(int index)
	{
		ClubSkinCard ret_card = null;

		GameObject card_obj = CreateNewClubSkinCard_Base(index);
		if (card_obj != null)
		{
			card_obj.transform.parent = GameObject_NoUseSkinCardParent.transform;
			card_obj.transform.localPosition = Vector3.zero;
			card_obj.transform.localScale = Vector3.one;

			ret_card = card_obj.GetComponent<ClubSkinCard>();

			// Dictionary.Add throws on a duplicate key, so every caller checks TryGetValue before
			// calling this method.
			Dict_ClubSkinCard.Add(index, ret_card);
			card_obj.SetActive(false);
		}

		return ret_card;
	}

	/// <summary>
	/// Hides every cached card and resets its state. RefreshPopup runs this first, so cards outside
	/// the new seven-card window do not stay visible.
	/// </summary>
	private void InitAllCachedClubCard()
	{
		List<int> key_list = new List<int>(Dict_ClubSkinCard.Keys);
		for (int i = 0; i < key_list.Count; ++i)
		{
			int key = key_list[i];
			ClubSkinCard skinCard = Dict_ClubSkinCard[key];
			skinCard.RefreshState();
			skinCard.gameObject.transform.parent = GameObject_NoUseSkinCardParent.transform;
			skinCard.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Steps item_index downward from the target, wrapping to the last cached skin when the table
	/// has no entry. With skins 1 to 10 and target 2, the list becomes [1, 10, 9].
	/// </summary>
	private void RefreshLeftClubCard(int mainCardDepth)
	{
		int tempTargetSkinIndex = targetSkinIndex;
		List<int> skin_index_list = new List<int>();
		for (int i = 0; i < COUNT_SIDE_CARD; ++i)
		{
			tempTargetSkinIndex = tempTargetSkinIndex - 1;
			Global_ClubSkinItemInfo itemInfo = Global_ClubSkinItemTable.GetInfo(tempTargetSkinIndex);
			if (itemInfo == null)
			{
				tempTargetSkinIndex = List_AllClubSkinInfo[List_AllClubSkinInfo.Count - 1].item_index;
			}

			skin_index_list.Add(tempTargetSkinIndex);
		}

		// Slot i gets depth mainCardDepth-(i+1), so the nearest card sits one below the centre and
		// the farthest sits three below, drawing nearer cards over farther ones.
		for (int i = skin_index_list.Count - 1; i >= 0; --i)
		{
			int skin_index = skin_index_list[i];
			ClubSkinCard target_card = null;
			if (!Dict_ClubSkinCard.TryGetValue(skin_index, out target_card))
			{
				target_card = CreateNewClubSkinCard(skin_index);
			}

			target_card.SetBlur(true);
			target_card.SetPanelDepth(mainCardDepth - (i + 1));

			target_card.gameObject.transform.parent = GameObject_SkinCardParent.transform;
			target_card.gameObject.transform.localPosition = List_LeftCardPosition[i];
			target_card.gameObject.transform.localScale = List_LeftCardScale[i];
			target_card.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Mirrors RefreshLeftClubCard, stepping upward and wrapping to the first cached skin. With
	/// skins 1 to 10 and target 9, the list becomes [10, 1, 2].
	/// </summary>
	private void RefreshRightClubCard(int mainCardDepth)
	{
		int tempTargetSkinIndex = targetSkinIndex;
		List<int> skin_index_list = new List<int>();
		for (int i = 0; i < COUNT_SIDE_CARD; ++i)
		{
			tempTargetSkinIndex = tempTargetSkinIndex + 1;
			Global_ClubSkinItemInfo itemInfo = Global_ClubSkinItemTable.GetInfo(tempTargetSkinIndex);
			if (itemInfo == null)
			{
				tempTargetSkinIndex = List_AllClubSkinInfo[0].item_index;
			}

			skin_index_list.Add(tempTargetSkinIndex);
		}

		for (int i = skin_index_list.Count - 1; i >= 0; --i)
		{
			int skin_index = skin_index_list[i];
			ClubSkinCard target_card = null;
			if (!Dict_ClubSkinCard.TryGetValue(skin_index, out target_card))
			{
				target_card = CreateNewClubSkinCard(skin_index);
			}

			target_card.SetBlur(true);
			target_card.SetPanelDepth(mainCardDepth - (i + 1));

			target_card.gameObject.transform.parent = GameObject_SkinCardParent.transform;
			target_card.gameObject.transform.localPosition = List_RightCardPosition[i];
			target_card.gameObject.transform.localScale = List_RightCardScale[i];
			target_card.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Scans the owned skin sequence numbers in order and returns the first owned instance whose
	/// item_index matches. It returns null when the skin is not owned.
	/// </summary>
	private Global_ClubSkinItemInstance GetClubSkinItemInstance(int itemIndex)
	{
		Global_ClubSkinItemInstance ret_inst = null;

		List<long> holdingSeqList = CommonDataCenter.m_Inventory.GetPlayerClubSkins();
		for (int i = 0; i < holdingSeqList.Count; ++i)
		{
			long seq = holdingSeqList[i];
			Global_ClubSkinItemInstance hold_inst = CommonDataCenter.m_Inventory.GetClubSkin(seq).instance;
			if (hold_inst != null && itemIndex == hold_inst.item_index)
			{
				ret_inst = hold_inst;
				break;
			}
		}

		return ret_inst;
	}

	/// <summary>
	/// Redraws the whole popup for targetSkinIndex. It positions the cards first, then fills the
	/// text, checkboxes, OK button and More Info state from the centre card and the table.
	/// </summary>
	private void RefreshPopup()
	{
		InitAllCachedClubCard();

		UIPanel panel = this.gameObject.GetComponent<UIPanel>();
		// The centre card sits COUNT_SIDE_CARD*3 above the panel. For example, panel depth 10
		// gives a centre depth of 19 and side depths of 18, 17 and 16.
		int mainCardDepth = panel.depth + (COUNT_SIDE_CARD * 3);

		RefreshLeftClubCard(mainCardDepth);
		RefreshRightClubCard(mainCardDepth);

		int skinIndex = -1;
		ClubSkinCard mainClubCard = null;
		// skinIndex records a list position, but it is only used below to tell whether the target
		// was found.
		for (int i = 0; i < List_AllClubSkinInfo.Count; ++i)
		{
			Global_ClubSkinItemInfo tempInfo = List_AllClubSkinInfo[i];

			if (targetSkinIndex == tempInfo.item_index)
			{
				skinIndex = i;
				if (!Dict_ClubSkinCard.TryGetValue(tempInfo.item_index, out mainClubCard))
				{
					mainClubCard = CreateNewClubSkinCard(tempInfo.item_index);
				}

				mainClubCard.SetBlur(false);
				mainClubCard.SetPanelDepth(mainCardDepth);
				mainClubCard.RefreshState();

				mainClubCard.gameObject.transform.parent = GameObject_SkinCardParent.transform;
				mainClubCard.gameObject.transform.localPosition = new Vector3(0.5f, 76.5f, 0.0f);
				mainClubCard.gameObject.transform.localScale = Vector3.one;
				mainClubCard.gameObject.SetActive(true);

				break;
			}
		}

		// If the target is not in the cached list, side cards are drawn but the labels and buttons
		// keep their previous values.
		if (skinIndex == -1)
		{
			return;
		}

		Global_ClubSkinItemInfo club_skin_info = Global_ClubSkinItemTable.GetInfo(targetSkinIndex);

        Label_SkinDescription.text = string.Format(Localization.Get("LOCKER_DESC_CLUB_SKIN_OBTAIN_FORMAT"), Localization.Get(club_skin_info.condition_for_obtain));

        string enoughGearScoreCondition = string.Format(Localization.Get("LOCKER_DESC_CLUB_SKIN_ENOUGH_GEAR_SCORE"), club_skin_info.equip_gear_score);

        Label_InUse.text = string.Format(Localization.Get("LOCKER_DESC_CLUB_SKIN_ENOUGH_FORMAT"), enoughGearScoreCondition);

        Label_ReqStarCount.text = string.Format("{0:N0}", club_skin_info.need_star_count);

        Label_AcqGearScore.text = string.Format("{0:N0}", CommonDataCenter.m_Inventory.GetGearScore());
        Label_AcqStarCount.text = string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star);

        // When GetPath is 1, both checkboxes show as on and the condition lines are dimmed by
        // their own checks. Otherwise the checkboxes follow the checks and both lines stay at full
        // colour.
        if (mainClubCard.GetPath == 1)
        {
            Sprite_AcqCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;
            Sprite_UseCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;

            if (mainClubCard.IsEnoughStageStar)
            {
                Label_SkinDescription.color = COLOR_SKIN_DESC_LIGHT;
            }
            else
            {
                Label_SkinDescription.color = COLOR_SKIN_DESC_DARK;
            }

            if (mainClubCard.IsEnoughGearScore)
            {
                Label_InUse.color = COLOR_IN_USE_LIGHT;
            }
            else
            {
                Label_InUse.color = COLOR_IN_USE_DARK;
            }
        }
        else
        {
            if (mainClubCard.IsEnoughStageStar)
            {
                Sprite_AcqCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;
            }
            else
            {
                Sprite_AcqCheckbox.spriteName = SPRITE_NAME_CHECKBOX_OFF;
            }

            if (mainClubCard.IsEnoughGearScore)
            {
                Sprite_UseCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;
            }
            else
            {
                Sprite_UseCheckbox.spriteName = SPRITE_NAME_CHECKBOX_OFF;
            }

            Label_SkinDescription.color = COLOR_SKIN_DESC_LIGHT;
            Label_InUse.color = COLOR_IN_USE_LIGHT;
        }

        // Resets the price decoration first, so only the unowned and not-obtainable branch below
        // shows the currency sprite and shifted label.
        Sprite_OKTrophy.gameObject.SetActive(false);
        Label_OKButton.gameObject.transform.localPosition = POS_OK_LABEL_EQUIP_CLUB_SKIN;
		// Checks the equipped skin before checking ownership, so an equipped skin always shows the
		// disabled Equipped label.
		if (targetSkinIndex == CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index)
		{
			Label_OKButton.text = Localization.Get("LOCKER_TITLE_BUTTON_EQUIPPED_CLUB_SKIN");
			Button_OK.isEnabled = false;
		}
		else if (mainClubCard.IsPossessedClubSkin)
		{
			Label_OKButton.text = Localization.Get("LOCKER_TITLE_BUTTON_EQUIP_CLUB_SKIN");
			if (mainClubCard.IsEquippableClubSkin)
			{
				Button_OK.isEnabled = true;
			}
			else
			{
				Button_OK.isEnabled = false;
			}
        }
        else
        {
            Label_OKButton.text = Localization.Get("LOCKER_TITLE_BUTTON_OBTAIN_CLUB_SKIN");

            // Free obtaining takes precedence over buying. A skin that is neither obtainable nor
            // buyable leaves the button disabled.
            if (mainClubCard.IsPossibleObtainClubSkin)
			{
				Button_OK.isEnabled = true;
			}
			else
			{
				Sprite_OKTrophy.gameObject.SetActive(true);
				Label_OKButton.gameObject.transform.localPosition = POS_OK_LABEL_BUY_CLUB_SKIN;
				if (mainClubCard.IsAvailableBuyClubSkin)
				{
					// A cash price is shown in preference to a game-money price. If both are zero,
					// the label shows "???" but the button stays enabled.
					if (mainClubCard.BuyCashAmount > 0)
					{
						Sprite_OKTrophy.spriteName = "trohpy";
						Label_OKButton.text = string.Format("{0:N0}", mainClubCard.BuyCashAmount);
					}
					else if (mainClubCard.BuyGameMoneyAmount > 0)
					{
						Sprite_OKTrophy.spriteName = "gold";
						Label_OKButton.text = string.Format("{0:N0}", mainClubCard.BuyGameMoneyAmount);
					}
					else
					{
						Label_OKButton.text = string.Format("???");
					}

					Button_OK.isEnabled = true;
				}
				else
				{
					Button_OK.isEnabled = false;
				}
			}
		}

        // More Info is enabled only when the skill table has an entry for this skin.
        // OnButton_ClubSkinCard also reads this flag.
        Global_ClubSkinItemSkillInfo skill_info = Global_ClubSkinItemSkillTable.GetInfo(club_skin_info.item_index);
        if(skill_info == null)
        {
            Button_MoreInfo.isEnabled = false;
        }
        else
        {
            Button_MoreInfo.isEnabled = true;
        }

        // Recounts owned skins, because a purchase or obtain response refreshes through here.
        RefreshSkinCount();
	}
	#endregion CardRefresh

	#region CallbackFunc
	#region Popup
	/// <summary>
	/// Activates the panel, offers the tutorial while the stored flag is still 0 (passing
	/// ShowTutorial and SaveTutorial as the callbacks), then focuses targetIndex and redraws.
	/// </summary>
	public void ShowPopup(int targetIndex)
	{
		this.gameObject.SetActive(true);

		//최초 진입시에만 강제 아니고 물어봐야한다

		if (DataManager.GetData_Int(KEY_CLUB_SKIN_TUTORIAL, 0) == 0)
		{
			PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_CLUB_SKIN"), ShowTutorial, SaveTutorial);
		}

		targetSkinIndex = targetIndex;
		RefreshPopup();
	}

	public void HidePopup()
	{
		// StopCoroutine with a string only stops coroutines started by name, which is how both
		// response handlers start DelayEquipablePopup.
		StopCoroutine("DelayEquipablePopup");

		this.gameObject.SetActive(false);
	}
	#endregion Popup

	#region Tutorial
	/// <summary>
	/// Replays the tutorial offer with no second callback, so this path does not store the
	/// completion flag.
	/// </summary>
	public void OnButton_Tutorial()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_CLUB_SKIN"), ShowTutorial, null);
	}

	/// <summary>
	/// Focuses the first cached skin before starting the tutorial, so the tutorial always starts on
	/// that card.
	/// </summary>
	void ShowTutorial()
	{
		targetSkinIndex = List_AllClubSkinInfo[0].item_index;
		Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.CLUB_SKIN_CHANGE_INTRO);

		RefreshPopup();
	}

	void SaveTutorial()
	{
		// Save persists the flag; without it the offer could reappear after a restart.
		DataManager.PutData_Int(KEY_CLUB_SKIN_TUTORIAL, 1);
        DataManager.Save();
	}
	#endregion Tutorial

	#region Button
	/// <summary>
	/// Moves focus one item_index down. From the lowest index the table lacks index-1, so focus
	/// jumps to the last cached skin.
	/// </summary>
	public void OnButton_Left()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		int temp_skin_index = targetSkinIndex - 1;
		Global_ClubSkinItemInfo clubItemInfo = Global_ClubSkinItemTable.GetInfo(temp_skin_index);
		if (clubItemInfo == null)
		{
			temp_skin_index = List_AllClubSkinInfo[List_AllClubSkinInfo.Count - 1].item_index;
		}

		targetSkinIndex = temp_skin_index;
		RefreshPopup();
	}

	/// <summary>
	/// Moves focus one item_index up, wrapping to the first cached skin when index+1 is not in the
	/// table.
	/// </summary>
	public void OnButton_Right()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		int temp_skin_index = targetSkinIndex + 1;
		Global_ClubSkinItemInfo clubItemInfo = Global_ClubSkinItemTable.GetInfo(temp_skin_index);
		if (clubItemInfo == null)
		{
			temp_skin_index = List_AllClubSkinInfo[0].item_index;
		}

		targetSkinIndex = temp_skin_index;
		RefreshPopup();
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		HidePopup();
	}

	/// <summary>
	/// Equips the skin if it is owned. Otherwise it obtains the skin when possible, or else starts
	/// the buy flow. The indexer relies on RefreshPopup having created a card for the focused skin.
	/// </summary>
	public void OnButton_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Global_ClubSkinItemInstance inst = GetClubSkinItemInstance(targetSkinIndex);

		if (inst == null)
		{
			ClubSkinCard skinCard = Dict_ClubSkinCard[targetSkinIndex];
			if (skinCard != null)
			{
				if (skinCard.IsPossibleObtainClubSkin)
				{
					SendPKS_ObtainClubSkinItem(targetSkinIndex);
				}
				else if (skinCard.IsAvailableBuyClubSkin)
				{
					BuyTargetClubSkinItem();
				}
				else
				{
					//구입 불가능
				}
			}
			else
			{
				//에러
			}
		}
		else
		{
			SendPKS_PutOnClubSkinItem(inst.item_seq);
		}
	}

	/// <summary>
	/// Checks the balance for the product's asset type before confirming. Any asset type other than
	/// gold or cash counts as not enough and shows no message.
	/// </summary>
	private void BuyTargetClubSkinItem()
	{
		BuyItemInfo buyInfo = Global_BuyItemTable.GetInfoByItemIndex(targetSkinIndex);
		if (buyInfo == null)
		{
			PopupManager.ViewPopup1(Localization.Get("ERR_UNKNOWN"));
		}
		else
		{
			bool hasEnoughAmount = false;
			eGlobal_ItemType buyAssetType = (eGlobal_ItemType)buyInfo.buy_asset_type;
			switch (buyAssetType)
			{
				case eGlobal_ItemType.GOLD:
					if (CommonDataCenter.GetGOLD() >= buyInfo.buy_price)
					{
						hasEnoughAmount = true;
					}
					break;
				case eGlobal_ItemType.CASH:
					if (CommonDataCenter.GetCASH() >= buyInfo.buy_price)
					{
						hasEnoughAmount = true;
					}
					break;
				default:
					break;
			}

			if (hasEnoughAmount)
			{
				ClubSkinCard skinCard = Dict_ClubSkinCard[targetSkinIndex];
				if (skinCard == null)
				{
					return;
				}

				// Prefers the dedicated buy popup, which receives the star and gear-score flags.
				// Without it, a generic two-button popup confirms. Both confirm through
				// SendPKS_BuyTargetClubSkinItem.
				UIPanel popup = PanelManager.GetPanel("Popup_BuyClubSkin");

				if (popup != null)
				{
					Popup_BuyClubSkin popup_buyClubSkin = popup.GetComponent<Popup_BuyClubSkin>();
					popup_buyClubSkin.ShowPopup(skinCard.IsEnoughStageStar, skinCard.IsEnoughGearScore, SendPKS_BuyTargetClubSkinItem, null);
				}
				else
				{
					string enoughStarAndGS = string.Format("{0}", Localization.Get("POPUP_DESC_WARNING_CLUB_SKIN_BUY"));
					PopupManager.ViewPopup2(enoughStarAndGS, SendPKS_BuyTargetClubSkinItem);
				}
			}
			else
			{
				if (buyAssetType == eGlobal_ItemType.GOLD)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_13"));
				}
				else if (buyAssetType == eGlobal_ItemType.CASH)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_86"));
				}
				else
				{
				}
			}
		}
	}
	#endregion Button

	#region Packet - BuyItem
	/// <summary>
	/// Looks up the product again from the current targetSkinIndex at send time, and sends only its
	/// product_index.
	/// </summary>
	private void SendPKS_BuyTargetClubSkinItem()
	{
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		BuyItemInfo buyInfo = Global_BuyItemTable.GetInfoByItemIndex(targetSkinIndex);

		CS_BuyClubSkinItem spacket = new CS_BuyClubSkinItem();
		spacket.product_index = buyInfo.product_index;
		string s_packet = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/BuyClubSkinItem.aspx", s_packet, BuyClubSkinItemResponseFunc);
	}

	/// <summary>
	/// Waits for the reply, hides the loading layer, and returns silently on a transport error or a
	/// null instance. On success it adds the skin to inventory, redraws, plays the get effect,
	/// schedules the equip prompt, then logs and applies the new balances.
	/// </summary>
	private IEnumerator BuyClubSkinItemResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		if (www.error == null)
		{
			SC_BuyClubSkinItem spacket = LitJson.JsonMapper.ToPacketObject<SC_BuyClubSkinItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()));
				PacketManager.Instance.SendErrorReport(spacket.error_info);
				yield break;
			}
			else
			{
				if (spacket.instance == null)
				{
					yield break;
				}

				CommonDataCenter.m_Inventory.AddClubSkinFromInstance(spacket.instance);
				RefreshPopup();

				ClubSkinCard mainCard = null;
				if (Dict_ClubSkinCard.TryGetValue(spacket.instance.item_index, out mainCard))
				{
					SoundManager.PlayEffectSound(eEffectSound.BUY_CLUB_MATERIAL_STAR1);
					mainCard.ActiveClubSkinGetEffect(true);
                }

				StartCoroutine("DelayEquipablePopup", spacket.instance.item_index);

				// The log's spend fields subtract the server balances from the client balances
				// still held locally, so this logging must stay before SetCASH and SetGOLD.
				AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);

				BelmeLia.LOG_ITEM_ITEMBUY nm_log_item_buy = new BelmeLia.LOG_ITEM_ITEMBUY();
				nm_log_item_buy.Level = CommonDataCenter.m_userInfo.GetLevel();
				nm_log_item_buy.Grade = NSUtils.GetGrade(CommonDataCenter.m_userInfo.golfTournament.prizeMoney)[0];
				nm_log_item_buy.TopClear = CommonDataCenter.m_slog_TopClear;
				nm_log_item_buy.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
				nm_log_item_buy.RStageResult = CommonDataCenter.m_slog_RStageResult;
				nm_log_item_buy.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				nm_log_item_buy.ShopType = 1; //[일반상점 1] [강화상점 2] [재료교환상점 3] [등록상점 4]
				nm_log_item_buy.GetItemIDX = spacket.instance.item_index.ToString();
				nm_log_item_buy.UseGold = CommonDataCenter.GetCASH() - spacket.cash;
				nm_log_item_buy.UseCash = CommonDataCenter.GetGOLD() - spacket.game_money;
				nm_log_item_buy.MyGold = spacket.cash;
				nm_log_item_buy.MyCash = spacket.game_money;
				BelmeLiaManager.Instance.SendLog_ITEM_ITEMBUY(nm_log_item_buy);

				// Applies the server's balances and then updates the top menu so it shows them.
				CommonDataCenter.SetCASH(spacket.cash);
				CommonDataCenter.SetGOLD(spacket.game_money);
				CommonTopMenuGlobal.UpdateTopMenu();
				yield break;
			}
		}
		else
		{
			yield break;
		}
	}

	/// <summary>
	/// Requests a free obtain by item_index. The reply goes to ObtainClubSkinItemResponseFunc.
	/// </summary>
	private void SendPKS_ObtainClubSkinItem(int item_index)
	{
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		CS_ObtainClubSkinItem spacket = new CS_ObtainClubSkinItem();
		spacket.item_index = item_index;
		string s_packet = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/ITEM/ObtainClubSkinItem.aspx", s_packet, ObtainClubSkinItemResponseFunc);
	}

	/// <summary>
	/// Same flow as the buy response, plus a null-packet check and a star refresh on the stage
	/// screen. It does not change currencies.
	/// </summary>
	private IEnumerator ObtainClubSkinItemResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		if (www.error == null)
		{
			SC_ObtainClubSkinItem spacket = LitJson.JsonMapper.ToPacketObject<SC_ObtainClubSkinItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (spacket == null)
			{
				yield break;
			}

			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()));
				PacketManager.Instance.SendErrorReport(spacket.error_info);
				yield break;
			}
			else
			{
				if (spacket.club_skin_item == null)
				{
					yield break;
				}

				CommonDataCenter.m_Inventory.AddClubSkinFromInstance(spacket.club_skin_item);
				RefreshPopup();

                // Refreshes the star display on the stage screen only when that screen exists.
                if (StageGlobal_Main.instance != null)
                {
                    StageGlobal_Main.instance.Set_Star();
                }

                ClubSkinCard mainCard = null;
				if (Dict_ClubSkinCard.TryGetValue(spacket.club_skin_item.item_index, out mainCard))
				{
					SoundManager.PlayEffectSound(eEffectSound.BUY_CLUB_MATERIAL_STAR1);
					mainCard.ActiveClubSkinGetEffect(true);
				}

				// Unity cannot start a coroutine on an inactive GameObject, so the prompt is
				// skipped if the popup was closed during the request.
				if (gameObject.activeSelf)
				{
					StartCoroutine("DelayEquipablePopup", spacket.club_skin_item.item_index);
				}

				AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
				yield break;
			}
		}
		else
		{
			yield break;
		}
	}

	/// <summary>
	/// After 1.5 seconds, offers to equip the new skin if its card reports it equippable; otherwise
	/// it only reports the acquisition.
	/// </summary>
	private IEnumerator DelayEquipablePopup(int skin_index)
	{
		yield return new WaitForSeconds(1.5f);

		ClubSkinCard currentSkinCard = Dict_ClubSkinCard[skin_index];
		if (currentSkinCard.IsEquippableClubSkin)
		{
			PopupManager.ViewPopup2(Localization.Get("LOCKER_DESC_POPUP_CLUB_SKIN_OBTAINED_QUESTION"), PutOnClubSkin_CurrentCard);
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("LOCKER_DESC_POPUP_CLUB_SKIN_OBTAINED"));
		}
	}

	/// <summary>
	/// Looks up by the current targetSkinIndex, not the index the prompt was scheduled for. It does
	/// nothing if that skin is not owned.
	/// </summary>
	private void PutOnClubSkin_CurrentCard()
	{
		Global_ClubSkinItemInstance inst = GetClubSkinItemInstance(targetSkinIndex);
		if (inst != null)
		{
			SendPKS_PutOnClubSkinItem(inst.item_seq);
		}
	}
	#endregion Packet - BuyItem

    #region Packet - PutOn
    /// <summary>
    /// Requests equipping one owned instance, identified by its sequence number.
    /// </summary>
    private void SendPKS_PutOnClubSkinItem(long item_seq)
	{
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		CS_PutOnClubSkinItem spacket = new CS_PutOnClubSkinItem();
		spacket.itemSeq = item_seq;
		string s_packet = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/ITEM/PutOnClubSkinItem.aspx", s_packet, PutOnClubSkinItemResponseFunc);
	}

	/// <summary>
	/// On failure it only sends an error report, with no popup. On success it stores the new
	/// equipment details before notifying listeners and redrawing, so the OK button then reads
	/// Equipped.
	/// </summary>
	private IEnumerator PutOnClubSkinItemResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		if (www.error == null)
		{
			SC_PutOnClubSkinItem spacket = LitJson.JsonMapper.ToPacketObject<SC_PutOnClubSkinItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			else if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
				yield break;
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get("LOCKER_DESC_POPUP_CLUB_SKIN_CHANGED"));
				CommonDataCenter.SetCharacterDetailInstance(spacket.char_equip_instance);

				if (Action_OnChangedClubSkin != null)
				{
					Action_OnChangedClubSkin(targetSkinIndex);
				}

                BelmeLia.LOG_ITEM_EQUIP logbody = new BelmeLia.LOG_ITEM_EQUIP();
                logbody.EquipCd = 14;
                logbody.ItemIDX = targetSkinIndex;
                BelmeLiaManager.Instance.SendLog_ITEM_EQUIP(logbody); 

                RefreshPopup();
				yield break;
			}
		}
	}
	#endregion Packet - PutOn

	/// <summary>
	/// Opens the shared help panel in yellow style, on the CLUB category with argument 3.
	/// </summary>
	public void OnButton_GearScoreHelp()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		UIPanel panel = PanelManager.GetPanel("Panel_TotalHelp");
		if (panel != null)
		{
			Panel_TotalHelp panelComp = panel.GetComponent<Panel_TotalHelp>();
			if (panelComp != null)
			{
				panelComp.Activate(PopupColorType.Yellow);
				panelComp.SetCategory(eTotalHelpCategory.CLUB, 3);
			}
		}
	}


	/// <summary>
	/// Clicking the focused card opens the skill detail when More Info is enabled. Clicking any
	/// other card makes it the focus and redraws.
	/// </summary>
	public void OnButton_ClubSkinCard(ClubSkinCard targetCard)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		//타겟카드가 타겟
		if (targetSkinIndex == targetCard.GetClubSkinIndex())
		{
			if (Button_MoreInfo.isEnabled)
			{
				OnButton_ShowDetail();
			}
			else
			{
				//스킬 없다
			}
		}
		else
		{
			targetSkinIndex = targetCard.GetClubSkinIndex();

			RefreshPopup();
		}
	}
	#endregion CallbackFunc

	/// <summary>
	/// Stores the same completion flag as SaveTutorial, so the first-entry offer stops appearing.
	/// </summary>
	public void Tutorial_OnExit()
	{
		DataManager.PutData_Int(KEY_CLUB_SKIN_TUTORIAL, 1);
		DataManager.Save();
	}

    /// <summary>
    /// Matches the upgrade callback signature but ignores both arguments and just redraws.
    /// </summary>
    public void OnCompleted_ClubSkinUpgrade(Global_ClubSkinItemInstance skinInst, eErrorCode errorCode)
    {
        RefreshPopup();
    }

    /// <summary>
    /// For an unowned skin it shows table skill info by item_index. For an owned skin it passes the
    /// instance and an upgrade callback that redraws this popup.
    /// </summary>
    public void OnButton_ShowDetail()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel popup = PanelManager.GetPanel("Popup_ClubSkinSkillInfo");
        if (popup != null)
        {
            Popup_ClubSkinSkillInfo rdPopup = popup.gameObject.GetComponent<Popup_ClubSkinSkillInfo>();

            Global_ClubSkinItemInstance skinInst = GetClubSkinItemInstance(targetSkinIndex);
            if (skinInst == null)
            {
                Global_ClubSkinItemSkillInfo skillInfo = Global_ClubSkinItemSkillTable.GetInfo(targetSkinIndex);
                rdPopup.ShowPopup(skillInfo);
            }
            else
            {
                rdPopup.ShowPopup(skinInst, OnCompleted_ClubSkinUpgrade);
            }
        }
    }
}
