/*
 * Runs the club enchant popup. The player stacks up pending level increases per option, sees the
 * predicted level, the stat values and the enchant-stone cost, and then sends one enchant request
 * to the game server. ShowPopup stores the inventory item and an optional refresh callback, then
 * calls RefreshPopup. RefreshPopup resets the pending state, rebuilds the option boxes and ends in
 * RefreshStatUpgradeBox, which in turn calls RefreshLevelInfo. Each StatUpgradeBox reports level
 * changes through OnModifiedEnchantLevel, which keeps List_IncreaseEnchantLevel aligned by index
 * with the item's option_cd and option_lv. On a successful response the inventory and targetItem
 * are updated, and the popup is rebuilt after the completion effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_BaseClubUpgrade : MonoBehaviour 
{
	public UILabel Label_RemainStoneCount;
	/// <summary>
	/// Active while a request is in flight or the completion effect plays; HidePopup refuses to
	/// close the popup while it is shown.
	/// </summary>
	public UIWidget Widget_AllTouchBlock;
	public UILabel Label_BaseClubName;
	public UILabel Label_Level;
	public UISprite Sprite_PassiveGrade;
	public UISlider Slider_CurrentRankEXP;
	public UISlider Slider_NextRankEXP;

	/// <summary>
	/// Club image created by RefreshPopup; the previous one is destroyed before each new one is
	/// made.
	/// </summary>
	private GameObject GameObject_Image = null;
	public GameObject GameObject_ImageParent = null;
	public GameObject GameObject_EF_UpgradeComplete = null;
	public UIButton Button_Reset;
	public UIButton Button_EnchantBaseClub;
	public UILabel Label_AmountStoneCount;
	/// <summary>
	/// Boxes used by index in step with the item's option lists, so there must be at least as many
	/// boxes as the item has options.
	/// </summary>
	public StatUpgradeBox[] StatBox;
	public GameObject GameObject_EF_UpgradeButton;
	
	/// <summary>
	/// Pending extra levels per option, with the same index as option_cd/option_lv; RefreshPopup
	/// fills it with zeros, and SendEnchantClubPacket sends it as enchant_count.
	/// </summary>
	private List<int> List_IncreaseEnchantLevel = new List<int>();

	/// <summary>
	/// In tutorial mode the stone count used for affordability checks is raised to at least
	/// VALUE_TUTORIAL_ENCHANT_STONE.
	/// </summary>
	private bool isTutorialMode = false;
	private readonly int VALUE_TUTORIAL_ENCHANT_STONE = 100;

	/// <summary>
	/// Set only after a successful enchant and cleared on enable; it gates Action_Refresh in
	/// CheckRefreshAction.
	/// </summary>
	private bool isModifiedStat = false;
	private System.Action Action_Refresh = null;

	void OnEnable()
	{
		isModifiedStat = false;
	}

	/// <summary>
	/// Invokes the caller's refresh callback only if an enchant succeeded since the popup was last
	/// enabled; both HidePopup and OnDisable call it.
	/// </summary>
	void CheckRefreshAction()
	{
		if(null != Action_Refresh && isModifiedStat == true)
		{
			 Action_Refresh();
		}
	}

	/// <summary>
	/// Turns off the effect and the touch block and leaves tutorial mode, so the next show does not
	/// start with any of them left on.
	/// </summary>
	void OnDisable()
	{
		CheckRefreshAction();

		GameObject_EF_UpgradeComplete.SetActive(false);
		Widget_AllTouchBlock.gameObject.SetActive(false);

		isTutorialMode = false;
	}

	/// <summary>
	/// Does a linear search of the club's cost table for the row matching the option code and
	/// level; returns 0 when no row matches. Callers treat the row for level j as the price of the
	/// step from j to j+1, so going from 3 to 5 costs cost(3)+cost(4).
	/// </summary>
	int GetClubEnchantCost(int baseClubIndex, Shared.eEnchantBonusType optionCD, int level)
	{
		int cost = 0;

		List<Shared.Global_BaseClubEnchantCostInfo> clubEnchantCostInfo = Shared.Global_BaseClubEnchantCostTable.GetInfo(baseClubIndex);
		for(int i = 0; i < clubEnchantCostInfo.Count; i++)
		{
			Shared.Global_BaseClubEnchantCostInfo tmpInfo = clubEnchantCostInfo[i];
			if(tmpInfo.option_cd == (int)optionCD && tmpInfo.option_lv == level)
			{
				cost = tmpInfo.need_enchant_stone;
				break;
			}
		}
		return cost;
	}

	/// <summary>
	/// The predicted level is the item's overall level plus the sum of all pending option
	/// increases; for example, level 7 with pending [1,0,2] shows 10 with the prediction label.
	/// </summary>
	void RefreshLevelInfo()
	{
		int incLevel = 0;
		int level = targetItem.instance.GetLevel();
		int passiveLevel = targetItem.instance.GetPassiveLevel();
		for(int i = 0; i < List_IncreaseEnchantLevel.Count; i++)
		{
			incLevel += List_IncreaseEnchantLevel[i];
		}
		int afterLevel = level + incLevel;

		if(afterLevel != level)
		{
            Label_Level.text = string.Format(Localization.Get("LOCKER_CLUB_DESC_PREDICT_LEVEL"), afterLevel);
		}
		else
		{
            Label_Level.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), level);
		}

		// Set Icons
		Shared.eClubPassiveGrade prevGrade = NSUtils.GetClubPassiveGradeByLevel(level);
		Shared.eClubPassiveGrade nextGrade = NSUtils.GetClubPassiveGradeByLevel(afterLevel);
		// The sprite shows the grade at the predicted level, with the grade value offset by one in
		// the name, so grade 0 gives "cp_01".
		Sprite_PassiveGrade.spriteName = string.Format("cp_0{0}", (int)nextGrade+1);

		Shared.eClubPassiveGrade grade = NSUtils.GetClubPassiveGradeByLevel(afterLevel);

		// Once the predicted level reaches the total cap (option count times the per-option
		// maximum), both bars are shown full.
		if(afterLevel >= targetItem.instance.option_cd.Count * Shared.constants.MAX_CLUB_ENCHANT_LV)
		{
			Slider_CurrentRankEXP.value = 1.0f;
			Slider_NextRankEXP.value = 1.0f;
		}
		else
		{
			// Both bars are measured within the predicted grade's range, from its minimum level to
			// the next grade's minimum. For example, a range of 10 to 20 with level 12 and
			// predicted 15 gives 0.2 and 0.5.
			float minBaseClubPassiveLevel = NSUtils.GetMinClubPassiveLevel(grade);
			float maxBaseClubPassiveLevel = NSUtils.GetMinClubPassiveLevel(grade+1);
			Slider_CurrentRankEXP.value = (level - minBaseClubPassiveLevel) / (maxBaseClubPassiveLevel - minBaseClubPassiveLevel);
			Slider_NextRankEXP.value = (afterLevel - minBaseClubPassiveLevel) / (maxBaseClubPassiveLevel - minBaseClubPassiveLevel);
		}		

		// The current-level bar is shown only while the pending levels stay in the same grade;
		// after a grade change its value is measured against the new grade's range.
		if(prevGrade == nextGrade)
		{
			Slider_CurrentRankEXP.gameObject.SetActive(true);
		}
		else
		{
			Slider_CurrentRankEXP.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Recomputes everything that depends on pending levels: the reset button, each box's next-step
	/// cost, the total stone cost, the upgrade button and each box's predicted stat. It ends by
	/// calling RefreshLevelInfo.
	/// </summary>
	private void RefreshStatUpgradeBox()
	{
		bool haveUpgradedOption = false;
		for(int i = 0; i < List_IncreaseEnchantLevel.Count; i++)
		{
			int level = List_IncreaseEnchantLevel[i];
			if(0 < level)
			{
				haveUpgradedOption = true;
				break;
			}
		}
		// Reset is enabled only when at least one option has a pending increase.
		Button_Reset.isEnabled = haveUpgradedOption;

		// Current and predicted levels keyed by option type for the bonus lookup; Dictionary.Add
		// throws if the item lists the same option code twice.
		Dictionary<Shared.eEnchantBonusType, int> fromLevelDic = new Dictionary<Shared.eEnchantBonusType, int>();
		Dictionary<Shared.eEnchantBonusType, int> toLevelDic = new Dictionary<Shared.eEnchantBonusType, int>();
		for(int i = 0; i < targetItem.instance.option_cd.Count; i++)
		{
			Shared.eEnchantBonusType optionType = (Shared.eEnchantBonusType)targetItem.instance.option_cd[i];
			int sourceLevel = targetItem.instance.option_lv[i];
			int destLevel = targetItem.instance.option_lv[i] + List_IncreaseEnchantLevel[i];
			fromLevelDic.Add(optionType, sourceLevel);
			toLevelDic.Add(optionType, destLevel);
		}

		Dictionary<Shared.eEnchantBonusType, float> oldBonusDic = Shared.Global_BaseClubItemInstance.GetClubEnchantBonusValue(targetItem.info.item_index, fromLevelDic);
		Dictionary<Shared.eEnchantBonusType, float> newBonusDic = Shared.Global_BaseClubItemInstance.GetClubEnchantBonusValue(targetItem.info.item_index, toLevelDic);

		int totalStoneCost = 0;

		for(int i = 0; i < List_IncreaseEnchantLevel.Count; i++)
		{
			StatUpgradeBox statUpgradeBox = StatBox[i];
			int prevLevel = targetItem.instance.option_lv[i];
			int afterLevel = targetItem.instance.option_lv[i] + List_IncreaseEnchantLevel[i];

			// The box label shows the price of the single next step above the predicted level, or
			// MAX at the per-option cap.
			if(afterLevel >= Shared.constants.MAX_CLUB_ENCHANT_LV)
			{
				statUpgradeBox.SetEnchantCost("MAX");
			}
			else
			{
				if(null != statUpgradeBox)
				{
					int cost = GetClubEnchantCost(targetItem.info.item_index,
					                              (Shared.eEnchantBonusType)targetItem.instance.option_cd[i],
					                              afterLevel);
					statUpgradeBox.SetEnchantCost(cost);
				}
			}

			// Sums the cost of every pending step; for example, an option at level 2 with +2
			// pending adds cost(2)+cost(3) to the total.
			int usedStoneCost = 0;
			for(int j = prevLevel; j < afterLevel; j++)
			{
				int addedCost
					= GetClubEnchantCost(
					targetItem.info.item_index,
					(Shared.eEnchantBonusType)targetItem.instance.option_cd[i],
					j);
				usedStoneCost += addedCost;
				totalStoneCost += addedCost;
			}
		}

		// In tutorial mode the budget check sees at least the tutorial stone amount, even if the
		// player holds fewer.
		int remainCount = NSUtils.GetRemainEnchantStoneCount();
		if(isTutorialMode == true && remainCount < VALUE_TUTORIAL_ENCHANT_STONE)
		{
			remainCount = VALUE_TUTORIAL_ENCHANT_STONE;
		}

		// Upgrading is allowed only when the total is positive (a zero total means nothing is
		// pending or no price matched) and the stones cover it.
		if(totalStoneCost > remainCount || totalStoneCost <= 0)
		{
			Button_EnchantBaseClub.isEnabled = false;
			GameObject_EF_UpgradeButton.SetActive(false);
		}
		else
		{
			Button_EnchantBaseClub.isEnabled = true;
			GameObject_EF_UpgradeButton.SetActive(true);
		}


		// N0 formats with group separators; OnButton_Upgrade later reuses this label text in its
		// confirmation message.
		Label_AmountStoneCount.text = string.Format("{0:N0}", totalStoneCost);

		// Skips boxes still set to NONE by InitPopup, which are those beyond the item's option
		// count.
		for(int i = 0; i < StatBox.Length; i++)
		{
			StatUpgradeBox box = StatBox[i];
			if(box.GetCurrentEnchantType() == Shared.eEnchantBonusType.NONE)
				continue;

			box.gameObject.SetActive(true);

			Shared.eEnchantBonusType enchantType = box.GetCurrentEnchantType();
			
			float originalValue = 0;
			// Base stat value from the item info that the bonus adds to; types with no case keep
			// 0, so the box shows the bonus alone.
			switch(enchantType)
			{
			case Shared.eEnchantBonusType.GB_INC_DISTANCE_METER:
			case Shared.eEnchantBonusType.GB_INC_DISTANCE_METER_BALL:
				originalValue = targetItem.info.driving_distance;
				break;
			case Shared.eEnchantBonusType.GB_DEC_LANDING_AREA:
				originalValue = targetItem.info.landing_modify_factor;
				break;
			case Shared.eEnchantBonusType.GB_DEC_ROUGH_PENALTY:
				originalValue = targetItem.info.rough_bunker_penalty_decrease;
				break;
			case Shared.eEnchantBonusType.GB_DEC_BUNKER_PENALTY:
			case Shared.eEnchantBonusType.GB_DEC_ROUGH_PENALTY_BALL:
			case Shared.eEnchantBonusType.GB_DEC_BUNKER_PENALTY_BALL:
				originalValue = targetItem.info.rough_bunker_penalty_decrease;
				break;
			case Shared.eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED:
			case Shared.eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL:
				originalValue = targetItem.info.power_gauge_speed;
				break;
			case Shared.eEnchantBonusType.GB_INC_AUTO_PUTTING_LENGTH:
				originalValue = targetItem.info.auto_putting_length;
				break;
			case Shared.eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH:
			case Shared.eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BALL:
				originalValue = targetItem.info.putting_guide_length;
				break;
			case Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH:
			case Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BALL:
				originalValue = targetItem.info.nice_shot_zone_area_init;
				break;
			case Shared.eEnchantBonusType.NONE:
				break;
			default:
				break;
			}

			// Predicted stat equals the item's base value plus the total bonus at the predicted
			// levels.
			float targetBonus = originalValue + newBonusDic[enchantType];
			
			int enchantLevel = targetItem.instance.option_lv[i] + List_IncreaseEnchantLevel[i];
			int enchantCost = GetClubEnchantCost(targetItem.info.item_index,
			                                     (Shared.eEnchantBonusType)targetItem.instance.option_cd[i],
			                                     enchantLevel);
			// A box allows one more increase only if the stones cover the current total plus that
			// next step. For example, 100 stones, a total of 80 and a next step of 30 give false.
			bool isValidLevel = (remainCount >= totalStoneCost + enchantCost) && remainCount > 0 ? true : false;

			box.SetStatInfo(targetItem.instance.option_lv[i], enchantLevel, Shared.constants.MAX_CLUB_ENCHANT_LV, targetBonus, isValidLevel);
		}

		RefreshLevelInfo();
	}

	/// <summary>
	/// Clears pending levels, then resets every box to NONE and hides it; RefreshPopup then
	/// re-shows the boxes the item uses.
	/// </summary>
	void InitPopup()
	{
		List_IncreaseEnchantLevel.Clear();
		for(int i = 0; i < StatBox.Length; i++)
		{
			StatUpgradeBox box = StatBox[i];
			box.SetInfo(Shared.eEnchantBonusType.NONE);
			box.gameObject.SetActive(false);
		}

		Label_RemainStoneCount.text = "0";
		Label_AmountStoneCount.text = "0";
		GameObject_EF_UpgradeButton.SetActive(false);
		Widget_AllTouchBlock.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the popup from targetItem with no pending levels; it runs on show, on reset and
	/// after a successful enchant. RefreshLevelInfo runs here with an empty pending list, so it
	/// shows the current level.
	/// </summary>
	public void RefreshPopup()
	{
		InitPopup();

		RefreshLevelInfo();

		// The image uses the character's equipped club skin index, while its model type comes from
		// the club being enchanted.
		int itemIndex = CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index;
		// Destroys the old image first so that repeated refreshes do not stack images under the
		// parent.
		if(null != GameObject_Image)
		{
			GameObject.DestroyImmediate(GameObject_Image);
			GameObject_Image = null;
		}
		GameObject_Image = CDNImageDrawer.instance.Global_MakeClubSkinImageObject(
			itemIndex,
			CDNImageDrawer.eItemImageDrawerType.CLUB_LARGE,
			GameObject_ImageParent,
			5,
			(Shared.eClubModelType)targetItem.info.club_kind_cd);
		
		Label_BaseClubName.text = Localization.Get(Shared.Global_ItemTable.GetItemInfo(targetItem.info.item_index).item_name);
		
		for(int i = 0; i < targetItem.instance.option_cd.Count; i++)
		{
			Shared.eEnchantBonusType type = (Shared.eEnchantBonusType)targetItem.instance.option_cd[i];

			// One zero per option keeps List_IncreaseEnchantLevel aligned with option_cd/option_lv
			// before any box reports a change.
			List_IncreaseEnchantLevel.Add(0);

			StatUpgradeBox statUpgrade = StatBox[i];
			statUpgrade.gameObject.SetActive(true);
			statUpgrade.Action_OnModifiedEnchantLevel = OnModifiedEnchantLevel;
			statUpgrade.SetInfo(type);
		}

		// Five fixed rows from top to bottom. A CLUB_MAT club places boxes by index, which needs
		// no more than five boxes. Other clubs place boxes by option type, so a stat keeps its row
		// whatever its order in the item.
		List<Vector3> positionList = new List<Vector3>();
		positionList.Add(new Vector3(130.0f, 162.0f, 0));
		positionList.Add(new Vector3(130.0f,  83.0f, 0));
		positionList.Add(new Vector3(130.0f,   4.0f, 0));
		positionList.Add(new Vector3(130.0f, -75.0f, 0));
		positionList.Add(new Vector3(130.0f, -154.0f, 0));

		for(int i = 0; i < StatBox.Length; i++)
		{
			StatUpgradeBox statUp = StatBox[i];
			if(targetItem.info.club_kind_cd == (int)Shared.eClubModelType.CLUB_MAT)
			{
				statUp.transform.localPosition = positionList[i];
			} else {
				switch(statUp.GetCurrentEnchantType())
				{
				case Shared.eEnchantBonusType.GB_INC_DISTANCE_METER:
				case Shared.eEnchantBonusType.GB_INC_DISTANCE_METER_BALL:
					statUp.transform.localPosition = positionList[0];
					break;
				case Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH:
				case Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BALL:
					statUp.transform.localPosition = positionList[1];
					break;
				case Shared.eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED:
				case Shared.eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL:
					statUp.transform.localPosition = positionList[2];
					break;
				case Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE:
				case Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF:
					statUp.transform.localPosition = positionList[3];
					break;
				case Shared.eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY:
					statUp.transform.localPosition = positionList[4];
					break;
				default:
					break;
				}
			}
		}

		// Counts above ENCHANT_STONE_MAX_DISPLAY_COUNT are shown as that cap followed by "+".
		int remainCount = NSUtils.GetRemainEnchantStoneCount();
		if(isTutorialMode == true && remainCount < VALUE_TUTORIAL_ENCHANT_STONE)
		{
			remainCount = VALUE_TUTORIAL_ENCHANT_STONE;
		}
		else if(remainCount > Shared.constants.ENCHANT_STONE_MAX_DISPLAY_COUNT)
		{
			Label_RemainStoneCount.text = string.Format("{0:N0}+", Shared.constants.ENCHANT_STONE_MAX_DISPLAY_COUNT);
		}
		else
		{
			Label_RemainStoneCount.text = string.Format("{0:N0}", remainCount);
		}
		
		// Runs last, after the boxes have their types, because it reads each box's type to fill in
		// stats and costs.
		RefreshStatUpgradeBox();
	}

	/// <summary>
	/// The club being enchanted; after a successful enchant it is replaced with the updated
	/// inventory entry.
	/// </summary>
	private Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> targetItem;
	/// <summary>
	/// Stores the item and callback before RefreshPopup reads them. The object is activated last,
	/// so OnEnable clears isModifiedStat after the build.
	/// </summary>
	public void ShowPopup(Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> invItem, System.Action RefreshAction = null)
	{
		targetItem = invItem;
		Action_Refresh = RefreshAction;
		RefreshPopup();

		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Does nothing while the touch block is up, so the popup cannot close mid-request or during
	/// the completion effect.
	/// </summary>
	public void HidePopup()
	{
		if(Widget_AllTouchBlock.gameObject.activeSelf == true)
			return;

		CheckRefreshAction();
		
		this.gameObject.SetActive(false);
	}
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		HidePopup();
	}
	
	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		HidePopup();
	}

	/// <summary>
	/// Pairs ShowTransparent here with HideTransparent in the response handler.
	/// </summary>
	const string KEY_LOADING_ENCHANT_BASE_CLUB = "ENCHANT_BASE_CLUB_NETWORK";
	/// <summary>
	/// Called from the confirmation popup. The touch block and loading panel stay up until the
	/// response arrives. The pending list is sent as is, one count per option in option_cd order.
	/// </summary>
	public void SendEnchantClubPacket()
	{
		LoadingPanelManager.ShowTransparent(KEY_LOADING_ENCHANT_BASE_CLUB);
		Widget_AllTouchBlock.gameObject.SetActive(true);
		
		GARVEDEX.CS_EnchantBaseClubItem sdata = new GARVEDEX.CS_EnchantBaseClubItem();
		sdata.item_index = targetItem.info.item_index;
		sdata.item_seq = targetItem.instance.item_seq;
		sdata.option_cd = targetItem.instance.option_cd;
		sdata.enchant_count = List_IncreaseEnchantLevel;

		string rdata = LitJson.JsonMapper.ToPacketJson (sdata, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/EnchantBaseClubItem.aspx"
	                                              		, rdata
	                                              		, EnchantBaseClubResponseFunc
	                                              		, false
	                                              		, true);
	}

	/// <summary>
	/// The confirmation text embeds the total already formatted in Label_AmountStoneCount; only OK
	/// goes on to SendEnchantClubPacket.
	/// </summary>
	public void OnButton_Upgrade()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		PopupManager.ViewPopup2(string.Format(Localization.Get("LOCKER_DESC_POPUP_CLUB_ENCHANT_CONFIRM"), Label_AmountStoneCount.text), SendEnchantClubPacket, null, PopupColorType.Yellow);
	}

	/// <summary>
	/// Waits for the completion effect, then releases the touch block and rebuilds from the updated
	/// targetItem.
	/// </summary>
	IEnumerator RefreshEndUpgradeEffect()
	{
		yield return new WaitForSeconds(1.35f);

		Widget_AllTouchBlock.gameObject.SetActive(false);

		RefreshPopup();
	}

	/// <summary>
	/// The touch block is dropped on any response and raised again only on success, to cover the
	/// effect delay. On a transport error nothing else changes and the pending levels stay.
	/// </summary>
	IEnumerator EnchantBaseClubResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_LOADING_ENCHANT_BASE_CLUB);

		Widget_AllTouchBlock.gameObject.SetActive(false);
		if (www.error == null)
		{
			GARVEDEX.SC_EnchantBaseClubItem spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_EnchantBaseClubItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if(spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				
				yield break;
				
			}
			else if(spacket.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
				
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue, false);
				
				yield break;
			}
			
			Widget_AllTouchBlock.gameObject.SetActive(true);

			// Marks the caller's data as stale so that the refresh callback fires when the popup
			// closes or is disabled.
			isModifiedStat = true;

			// Stones already counted for earlier logged options. The remaining-stone count is read
			// before the inventory update below, so each log deducts the earlier options too. For
			// example, with 500 stones and options costing 40 then 60, the logs show 460 and 400.
			int tmpAmountStone = 0;
			for(int i = 0; i < List_IncreaseEnchantLevel.Count; i++)
			{
				int tmpIncLevel = List_IncreaseEnchantLevel[i];
				if(tmpIncLevel > 0)
				{
					// Finds the option's new level in the response by type, not by index; an
					// option that is missing or at level 0 produces no log.
					Shared.eEnchantBonusType targetBonusType = StatBox[i].GetCurrentEnchantType();
					int targetAfterLevel = 0;
					for(int j = 0; j < spacket.club_item_instance.option_cd.Count; j++)
					{
						Shared.eEnchantBonusType tmpBonusType = (Shared.eEnchantBonusType)spacket.club_item_instance.option_cd[j];
						if(targetBonusType == tmpBonusType)
						{
							targetAfterLevel = spacket.club_item_instance.option_lv[j];
							break;
						}
					}
					if( targetAfterLevel <= 0 )
					{
						continue;
					}

					BelmeLia.LOG_ITEM_ITEMUPGRADE logbody = new BelmeLia.LOG_ITEM_ITEMUPGRADE();
					logbody.Level = CommonDataCenter.GetLevel();
					logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
					logbody.UpgradeType = 1;
					logbody.UpgradeItemIDX = string.Format( "{0}", spacket.club_item_instance.item_index	);
					logbody.UpgradeItemSEQ = string.Format( "{0}",spacket.club_item_instance.item_seq	);
					logbody.UpgradeOption = (int)targetBonusType;
					
					logbody.ItemLevelAfter = targetAfterLevel;
					// The previous level is the new level minus the pending increase; the step
					// costs over that range are summed the same way as in RefreshStatUpgradeBox.
					logbody.ItemLevelBefore = targetAfterLevel - tmpIncLevel;
					
					logbody.UseGold = 0;
					logbody.UseCash = 0;

					int stoneCost = 0;
					for(int level = logbody.ItemLevelBefore ; level < logbody.ItemLevelAfter; ++level)
					{
						stoneCost += GetClubEnchantCost(
							spacket.club_item_instance.item_index, 
							targetBonusType, 
							level);
					}
					logbody.UseStoneLv1 = stoneCost;
					logbody.MyGold = CommonDataCenter.GetGOLD();
					logbody.MyCash = CommonDataCenter.GetCASH();
					logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount() - tmpAmountStone - stoneCost;
					
					logbody.TopClear = CommonDataCenter.m_slog_TopClear;
					logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
					logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
					logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
					
					BelmeLiaManager.Instance.SendLog_ITEM_ITEMUPGRADE(logbody);
					tmpAmountStone += stoneCost;
				}
			}

			// A null stone instance in the response clears the stored enchant stone item;
			// otherwise the stone entry is replaced from the response.
			CommonDataCenter.m_Inventory.AddBaseClubFromInstance(spacket.club_item_instance, true);
			if(spacket.enchant_stone_item_instance == null)
			{
				CommonDataCenter.m_Inventory.ClearEnchantStoneItem();
			}
			else
			{
				Shared.ItemInstance beforeItem = CommonDataCenter.m_Inventory.GetEnchantStone(spacket.enchant_stone_item_instance.item_seq);
				CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(spacket.enchant_stone_item_instance, true);
			}

			// Re-read so that the rebuild after the effect uses the enchanted levels.
			targetItem = CommonDataCenter.m_Inventory.GetBaseClub(spacket.club_item_instance.item_seq);

			SoundManager.PlayEffectSound(eEffectSound.BUY_CLUB_MATERIAL_STAR1, 0.0f);

			// Deactivated first so that activating it again takes effect even if it was still
			// active.
			GameObject_EF_UpgradeComplete.SetActive(false);
			GameObject_EF_UpgradeComplete.SetActive(true);
			StartCoroutine(RefreshEndUpgradeEffect());

			AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
		}
	}
	
	/// <summary>
	/// Drops the pending levels by doing a full rebuild from targetItem.
	/// </summary>
	public void OnButton_Reset()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		RefreshPopup();
	}

	/// <summary>
	/// Passes the item instance and the sum of pending increases, not a resulting level, to the
	/// passive info popup.
	/// </summary>
	public void OnButton_Passive()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		UIPanel panel = PanelManager.GetPanel("Popup_PassiveOptionInfo");
		if(null != panel)
		{
			int afterLevel = 0;
			for(int i = 0; i < List_IncreaseEnchantLevel.Count; i++)
			{
				afterLevel += List_IncreaseEnchantLevel[i];
			}
			
			Popup_PassiveOptionInfo popupPassive = panel.GetComponent<Popup_PassiveOptionInfo>();
			popupPassive.ShowPopup(targetItem.instance, afterLevel);
		}
	}

	/// <summary>
	/// Applies a level delta from a box to the option with that type; types not on the item are
	/// ignored. The change is rejected if the pending count would go below zero or the option would
	/// exceed MAX_CLUB_ENCHANT_LV. For example, with level 8, pending 2 and a max of 10, +1 is
	/// ignored and -1 leaves pending at 1.
	/// </summary>
	public void OnModifiedEnchantLevel(Shared.eEnchantBonusType type, int level)
	{
		for(int i = 0; i < targetItem.instance.option_cd.Count; i++)
		{
			Shared.eEnchantBonusType tmpType = (Shared.eEnchantBonusType)targetItem.instance.option_cd[i];
			if(tmpType == type)
			{
				int curLevel = targetItem.instance.option_lv[i];
				int inChantLevel = List_IncreaseEnchantLevel[i];
				

				if(inChantLevel + level < 0)
					return;
				if(curLevel + inChantLevel + level > Shared.constants.MAX_CLUB_ENCHANT_LV)
					return;
				List_IncreaseEnchantLevel[i] += level;

				RefreshStatUpgradeBox();
				break;
			}
		}
	}
	
	//////////////Tutorial//////////////
	public void Tutorial_ShowPopup()
	{
		// Set before ShowPopup so the first refresh uses the tutorial stone minimum; the first
		// driver found is opened, and nothing opens if there is none.
		isTutorialMode = true;
		List<long> seqList = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
		for(int i = 0; i < seqList.Count; i++)
		{
			Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> invItem = CommonDataCenter.m_Inventory.GetBaseClub(seqList[i]);
			if(invItem.info.club_detail_kind_cd == (int)Shared.eClubDetailType.DRIVER)
			{
				ShowPopup(invItem);
				break;
			}
		}
	}

	/// <summary>
	/// Opens the same confirmation as the upgrade button, then raises the tutorial panel's depth so
	/// it draws above it.
	/// </summary>
	public void Tutorial_ShowConfirmPopup()
	{
		OnButton_Upgrade();
		
		UIPanel containPanel = PanelManager.GetPanel("Global_Tutorial");
		
		if (containPanel != null)
		{

			containPanel.depth = 999;
		}
		
	}
	
	public void Tutorial_ConfirmUpgrade()
	{
		PopupManager.PopupEscape();
	}
	
	/// <summary>
	/// Stores and saves the tutorial-done flag and closes the passive info panel if present. It
	/// hides this popup directly rather than through HidePopup, so the touch-block check is
	/// skipped.
	/// </summary>
	public void Tutorial_EndTutorial()
	{
		isTutorialMode = false;
		DataManager.PutData_Int(Panel_MainEquip.KEY_CLUB_TUTORIAL, 1);
		DataManager.Save();

		UIPanel passiveInfoPanel = PanelManager.GetPanel("Popup_PassiveOptionInfo");
		if(null != passiveInfoPanel)
		{
			passiveInfoPanel.gameObject.SetActive(false);
		}

		this.gameObject.SetActive(false);
	}
}
