/*
 * Fills one shop grid cell for a base club from its table entry and shows a popup comparing clubs
 * when the cell is tapped. SetCellInfoFromIndex looks up the club and sets its type label and
 * sprite. It then scans the player's owned base clubs to decide the purchased flag. Finally it
 * builds two parallel texts, one of stat labels and one of coloured stat values, and hands them
 * with the flags to SetContentCellInfo. OnClick_Cell runs the base click and then opens the
 * "Popup_ClubDiff" panel for the cell's itemIndex.
 */
using UnityEngine;
using System.Text;

public class ContentCell_Club : UIWrapContentCell_Shop
{
    public UISprite Sprite_ClubType;

    public UILabel Label_ClubType;

    public GameObject GameObject_AlreadyPurchased;
    
    public GameObject parent;
    /// <summary>
    /// Receives the title part from ToStringClubDetailType; only the content part is put on screen.
    /// </summary>
    private string String_ClubName = string.Empty;
    
    void Start()
    {
        
    }
    
    public override void SetCellInfoFromIndex(int index)
    {
        base.SetCellInfoFromIndex(index);
        
        // A missing table entry ends the fill here, so the labels, sprite and purchase flag keep
        // whatever they held before.
        Shared.Global_BaseClubItemInfo baseClub = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
        if (baseClub == null)
        {
            return;
        }
        
        string clubDetailContent = string.Empty;
        NSUtils.ToStringClubDetailType((Shared.eClubDetailType)baseClub.club_detail_kind_cd, ref String_ClubName, ref clubDetailContent);

        Label_ClubType.text = clubDetailContent;

        Sprite_ClubType.spriteName = NSUtils.GetClubTypeSpriteName((Shared.eClubDetailType)baseClub.club_detail_kind_cd);

        // Reset before the scan so a purchased state from an earlier index does not carry over to
        // this one.
        isAlreadyPurchased = false;
        System.Collections.Generic.List<long> playerBaseClubs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        // The loop has no break, so every owned club is checked and the flag stays true once any
        // item_index matches; for example, owned clubs with indexes 3 and 7 and index 7 give true.
        for (int i = 0; i < playerBaseClubs.Count; ++i)
        {
	        long itemSeq = playerBaseClubs[i];
	        Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> baseClubItem = CommonDataCenter.m_Inventory.GetBaseClub(itemSeq);

            if (index == baseClubItem.info.item_index)
            {
                isAlreadyPurchased = true;
            }
        }

        // The five label lines here must stay in the same order as the five value lines below so
        // that each value sits beside its label; the last line of each has no trailing newline.
        StringBuilder description = new StringBuilder();
        description.AppendLine(Localization.Get("ALL_DESC_CLUB_DISTANCE"));
        description.AppendLine(Localization.Get("ALL_DESC_CLUB_LANDING_AREA"));
        description.AppendLine(Localization.Get("ALL_DESC_NERF_BUNKER_ROUGH_PANELTY"));
        description.AppendLine(Localization.Get("ALL_DESC_CLUB_GAUGE_SPEED"));
        description.Append(Localization.Get("ALL_DESC_CLUB_NICESHOT_AREA_INIT"));
        
        StringBuilder descriptionValues = new StringBuilder();
		// The [c][FF5A5F]…[-][/c] markup colours each value, and the distance unit is appended
		// inside the colour; for example, 230 becomes "[c][FF5A5F]230" followed by the unit and
		// "[-][/c]" and a newline.
		descriptionValues.AppendFormat("[c][FF5A5F]{0}{1}", baseClub.driving_distance, CommonDataCenter.DistanceUnit.ToString() + "[-][/c]\n");

        descriptionValues.AppendFormat("[c][FF5A5F]{0}%[-][/c]\n", baseClub.landing_modify_factor);
        // A minus sign is written in front, so a value of 15 shows as "-15%".
        descriptionValues.AppendFormat("[c][FF5A5F]-{0}%[-][/c]\n", baseClub.rough_bunker_penalty_decrease);
        // The raw power_gauge_speed number is first mapped to a speed type, and that type is
        // turned into display text.
        Shared.eGaugeSpeedType gaugeSpeedType = NSUtils.GetGaugeSpeedTypeFromValue(baseClub.power_gauge_speed);
        string gaugeSpeedStr = NSUtils.GetGaugeSpeedStrFromType(gaugeSpeedType);
        descriptionValues.AppendFormat("[c][FF5A5F]{0}[-][/c]\n", gaugeSpeedStr);
        descriptionValues.AppendFormat("[c][FF5A5F]{0}[-][/c]", baseClub.nice_shot_zone_area_init);

        // Passes a null title and the price, price type and flags as literal values;
        // isLevelLockedItem comes from the base cell.
        SetContentCellInfo(null, 
                           description.ToString(), 
                           descriptionValues.ToString(), 
                           index, 
                           -1, 
                           Shared.eGlobal_ItemType.GOLD,
                           isLevelLockedItem,
                           false,
                           isAlreadyPurchased);        
    }
    
    public override void OnClick_Cell()
    {
        base.OnClick_Cell();
        
        ShowDiffPopup();
    }

    void ShowDiffPopup()
    {
        UIPanel panel = PanelManager.GetPanel("Popup_ClubDiff");
        // The panel exists only if Loader_ShopGlobal created it from a non-null prefab; otherwise
        // the click does nothing more.
        if (panel != null)
        {
            Popup_ClubDiff clubDiff = panel.GetComponent<Popup_ClubDiff>();
            clubDiff.SetBaseClubInfo(itemIndex);
            clubDiff.Show();
        }
    }
}
