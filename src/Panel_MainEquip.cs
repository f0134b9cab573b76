/*
 * Shows the locker's equipment view: a gear-score tier badge with its effect, the base club list,
 * the equipped club skin image and the remaining enchant stone count. On enable it redraws
 * everything, then offers the club upgrade tutorial only if no base club has a level above 0 and
 * the per-nickname flag is still 0. RefreshMainEquip is the single redraw path. It is passed to
 * the club list as a callback and also runs again after the club skin change panel reports a
 * change, so any change in those views leads to a full redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;


public class Panel_MainEquip : MonoBehaviour 
{
	public GameObject GameObject_Effect_GearScoreLv1;
	public GameObject GameObject_Effect_GearScoreLv2;
	public GameObject GameObject_Effect_GearScoreLv3;

	public UISprite Sprite_GearScore;
	public UISprite Sprite_GearScoreBox;
	public UILabel Label_GearScore;

	public UILabel Label_EnchantStoneCount;

	private GameObject GameObject_ClubSkin;
	public GameObject GameObject_ClubSkinParent;

	public UIWrapContent_ClubList WrapContent_ClubList;

	/// <summary>
	/// Built on every read from the current nickname, so each nickname has its own flag.
	/// </summary>
	public static string KEY_CLUB_TUTORIAL
    {
        get
        {
            return string.Format("KEY_COMPLETE_LOCKER_TUTORIAL_{0}", CommonDataCenter.m_userInfo.gameNick);
        }
    }

	void OnEnable ()
	{
		RefreshMainEquip();
		CheckTutorial();
	}

	private void CheckTutorial()
    {
        // The search stops at the first club with a level above 0; clubs that cannot be found are
        // skipped.
        bool isUpgradeClubBefore = false;
        List<long> baseClubSeqs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        List<InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> sortedBaseClubList = new List<InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>>();
        for (int i = 0; i < baseClubSeqs.Count; i++)
        {
            long itemSeq = baseClubSeqs[i];
            InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(itemSeq);
            if(item == null)
            {
                continue;
            }
            if (item.instance.GetLevel() > 0)
            {
                isUpgradeClubBefore = true;
                break;
            }
        }

        // Both conditions must hold, so upgrading any club also stops the prompt even if the flag
        // was never saved.
        if (isUpgradeClubBefore == false && DataManager.GetData_Int(KEY_CLUB_TUTORIAL, 0) == 0)
        {
            PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_CLUB_UPGRADE"), StartTutorial, SaveTutorial);
        }
    }

    public void StartTutorial()
    {
        Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.LOCKER_CLUB_INTRO);
    }

    private void SaveTutorial()
    {
        DataManager.PutData_Int(KEY_CLUB_TUTORIAL, 1);
        DataManager.Save();
    }

	public void RefreshMainEquip()
	{
		int gearScore = CommonDataCenter.m_Inventory.GetGearScore();

		List<long> baseClubSeqs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
		// Items keep the order GetPlayerBaseClubs returns, and seqs with no item are dropped.
		List<InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> sortedBaseClubList = new List<InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>>();
		for(int i = 0; i < baseClubSeqs.Count; i++)
		{
			long itemSeq = baseClubSeqs[i];
			InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(itemSeq);
			if(item == null)
			{
				continue;
			}
			sortedBaseClubList.Add(item);
		}

        // Tiers are strict thresholds: 1000 shows gs01, 1001 shows gs02, 2000 still shows gs02,
        // and 2001 shows gs03. Each branch turns on exactly one of the three effect objects.
        if(gearScore > 2000)
		{
			Sprite_GearScore.spriteName = "gs03";
			Sprite_GearScoreBox.spriteName = "gs03_b";

			GameObject_Effect_GearScoreLv1.gameObject.SetActive(false);
			GameObject_Effect_GearScoreLv2.gameObject.SetActive(false);
			GameObject_Effect_GearScoreLv3.gameObject.SetActive(true);
		}
		else if(gearScore > 1000)
		{
			Sprite_GearScore.spriteName = "gs02";
			Sprite_GearScoreBox.spriteName = "gs02_b";

			GameObject_Effect_GearScoreLv1.gameObject.SetActive(false);
			GameObject_Effect_GearScoreLv2.gameObject.SetActive(true);
			GameObject_Effect_GearScoreLv3.gameObject.SetActive(false);
		}
		else
		{
			Sprite_GearScore.spriteName = "gs01";
			Sprite_GearScoreBox.spriteName = "gs01_b";

			GameObject_Effect_GearScoreLv1.gameObject.SetActive(true);
			GameObject_Effect_GearScoreLv2.gameObject.SetActive(false);
			GameObject_Effect_GearScoreLv3.gameObject.SetActive(false);
		}
		// "N0" gives digit grouping and no decimals in the current culture, such as 12345 shown as
		// "12,345".
		Label_GearScore.text = string.Format("{0:N0}", gearScore);

		int skin_index = CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index;
		// A skin index of 0 or below is replaced by 1000, and both the club list and the skin
		// image below use the replaced value.
		if (skin_index <= 0)
		{
			skin_index = 1000;
		}

		// Passing RefreshMainEquip lets the list request a full redraw of this view.
		WrapContent_ClubList.UpdateSeqsList(sortedBaseClubList, skin_index, RefreshMainEquip);

		int stoneCount = NSUtils.GetRemainEnchantStoneCount();
		// Counts above the display cap show the cap followed by "+"; counts at or below it show
		// the exact number.
		if(stoneCount > Shared.constants.ENCHANT_STONE_MAX_DISPLAY_COUNT)
		{
			Label_EnchantStoneCount.text = string.Format("{0:N0}+", Shared.constants.ENCHANT_STONE_MAX_DISPLAY_COUNT);
		}
		else
		{
			Label_EnchantStoneCount.text = string.Format("{0:N0}", stoneCount);
		}

		// The previous skin image is destroyed before a new one is made, so repeated refreshes do
		// not stack copies under the parent.
		if (GameObject_ClubSkin != null)
		{
			GameObject.DestroyImmediate(GameObject_ClubSkin);
			GameObject_ClubSkin = null;
		}
		GameObject_ClubSkin = CDNImageDrawer.instance.Global_MakeItemImageObject(skin_index, CDNImageDrawer.eItemImageDrawerType.CLUB_BAG_SMALL, GameObject_ClubSkinParent, 6, -1);
	}

	public void OnButton_SkinChange()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		UIPanel clubSkinChangePanel = PanelManager.GetPanel("Panel_ClubSkinChange");
		if(clubSkinChangePanel != null)
		{
			var clubSkinChangePanel_scr = clubSkinChangePanel.GetComponent<Panel_ClubSkinChange>();
			// The change callback is set again before every open, which replaces any earlier
			// handler. The current index is passed as stored, without the 1000 replacement used in
			// RefreshMainEquip.
			clubSkinChangePanel_scr.Action_OnChangedClubSkin = OnAction_ChangedClubSkin;
			int currentClubSkin = CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index;
			clubSkinChangePanel_scr.ShowPopup(currentClubSkin);
		}
	}

	/// <summary>
	/// The index argument is ignored; the redraw reads the skin from the character detail again.
	/// </summary>
	public void OnAction_ChangedClubSkin(int index)
	{
		RefreshMainEquip();
	}

	public void OnButton_Help()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel totalHelpPanel = PanelManager.GetPanel("Panel_TotalHelp");
        if (totalHelpPanel != null)
        {
            var totalHelpPanel_scr = totalHelpPanel.GetComponent<Panel_TotalHelp>();
            if (totalHelpPanel_scr != null)
            {                
                // The help panel is activated before its category is set to CLUB.
                totalHelpPanel_scr.Activate(PopupColorType.Yellow);
                totalHelpPanel_scr.SetCategory(eTotalHelpCategory.CLUB);
            }
        }
    }
}
