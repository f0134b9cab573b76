/*
 * Fills a locker cell for an inventory item chosen by sequence number, or shows an "add" slot.
 * SetCellInfoFromSeq picks the mode. The sequence long.MinValue switches to the add view with
 * fixed text. For any other sequence the method looks the item up first as a base club and then as
 * a ball. It then hands the item to the matching description method. Both description methods
 * replace the cell's item image, set the title from the item table and write the description
 * label. Only the club method shows the club and enchant info objects.
 */
using UnityEngine;
using System.Text;

public class ContentCell_LockerEquip : UIWrapContentCell_Locker
{
    public GameObject GameObject_ClubInfo;

    public UILabel Label_ClubType;

    public GameObject GameObject_EnchantInfo;

    public UILabel Label_EnchantCount;
    
    public GameObject GameObject_Add;
    
    public GameObject GameObject_Exist;

    public GameObject parent;

    /// <summary>
    /// Set by SetCellInfoFromSeq: true when the sequence resolved to a base club, false when it
    /// fell through to the ball lookup.
    /// </summary>
    private bool isBaseClub = false;
    
    /// <summary>
    /// The image parent is moved to one of these two local positions, depending on whether a ball
    /// or a club is shown.
    /// </summary>
    private readonly Vector3 POS_IMAGE_PARENT_BALL = new Vector3(0, 45, 0);
    private readonly Vector3 POS_IMAGE_PARENT_BASE_CLUB = new Vector3(0, -10, 0);

    #region calculated cell data
    
    /// <summary>
    /// Item states used as the return type of FindEquipmentStatement.
    /// </summary>
    protected enum eItemStatement
    {
        NONE = 0,
        POSSESSED,
        IMPOSSESSED,
        IN_USE,
    }
    
    #endregion
    
    #region UIWrapContentCell_Base implements

	private void Awake(){
		if(null == parent){
			return;
		}		
	}


    protected eItemStatement FindEquipmentStatement(long targetItemSeq, long clubBagSeq)
    {
        return eItemStatement.POSSESSED;
    }
    
    protected void SetBaseClubItemDescription(Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> item)
    {
        // The parent is positioned before the image is created under it.
        GameObject_ImageParent.transform.localPosition = POS_IMAGE_PARENT_BASE_CLUB;
        
        // The previous image is destroyed immediately, so the old and new images are never under
        // the parent at the same time when the cell is refilled.
        if (GameObject_Image != null)
        {
            DestroyImmediate(GameObject_Image);
            GameObject_Image = null;
        }

        // The CLUB drawer type is used here; the ball method uses DETAIL_ITEM.
        GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(item.info.item_index, CDNImageDrawer.eItemImageDrawerType.CLUB, GameObject_ImageParent, 10, -1);

        Shared.ItemInfo itemInfo = Shared.Global_ItemTable.GetItemInfo(item.info.item_index);
        Label_Title.text = Localization.Get(itemInfo.item_name);

        string clubDetailTitle = string.Empty;
        string clubDetailContent = string.Empty;
        // Fills both the title and content strings; only the content is shown, in Label_ClubType.
        NSUtils.ToStringClubDetailType((Shared.eClubDetailType)item.info.club_detail_kind_cd, ref clubDetailTitle, ref clubDetailContent);
        
        GameObject_ClubInfo.SetActive(true);
        GameObject_EnchantInfo.SetActive(true);
        Label_ClubType.text = clubDetailContent;
        
        int enchantOptionCount = 0;

        StringBuilder content = new StringBuilder();
        // Each line uses a localized format string with the club's value as argument; the lines
        // are joined with "\n" and the last one has no trailing newline.
        content.AppendFormat(Localization.Get("ALL_DESC_CLUB_DISTANCE_FORMAT"), item.info.driving_distance);
        content.Append("\n");
        content.AppendFormat(Localization.Get("ALL_DESC_CLUB_LANDING_AREA_FORMAT"), item.info.landing_modify_factor);
        content.Append("\n");
        content.AppendFormat(Localization.Get("ALL_DESC_CLUB_ROUGH_BUNKER_PENALTY_FORMAT"), item.info.rough_bunker_penalty_decrease);
        content.Append("\n");
        Shared.eGaugeSpeedType gaugeSpeedType = NSUtils.GetGaugeSpeedTypeFromValue(item.info.power_gauge_speed);
        string gaugeSpeedStr = NSUtils.GetGaugeSpeedStrFromType(gaugeSpeedType);
        content.AppendFormat(Localization.Get("ALL_DESC_CLUB_GAUGE_SPEED_FORMAT"), gaugeSpeedStr);
        
        if (enchantOptionCount != 0)
        {
            content.Append("\n");
            content.AppendFormat(Localization.Get("ALL_DESC_CLUB_OPTION_COUNT_FORMAT"), enchantOptionCount);
        }
        
        Label_Description.text = content.ToString();

        Label_EnchantCount.text = enchantOptionCount.ToString();
    }
    
    protected void SetBallItemDescription(Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance> item)
    {
        // The club-only info objects are hidden because they may still be visible after the cell
        // last showed a club.
        GameObject_ClubInfo.SetActive(false);
        GameObject_EnchantInfo.SetActive(false);
        
        GameObject_ImageParent.transform.localPosition = POS_IMAGE_PARENT_BALL;
        
        if (GameObject_Image != null)
        {
            DestroyImmediate(GameObject_Image);
            GameObject_Image = null;
        }
        
        GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(item.info.item_index, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, GameObject_ImageParent, 10, -1);

        Shared.ItemInfo itemInfo = Shared.Global_ItemTable.GetItemInfo(item.info.item_index);
        Label_Title.text = Localization.Get(itemInfo.item_name);

        float optionValue = item.info.ball_option_value;
        string optionStr = NSUtils.eEnchantBonusTypeToString((Shared.eEnchantBonusType)item.info.ball_option_cd);
        // The bonus name is shown followed by its value; an empty name yields empty text and falls back
        // to the no-option line.
        string desc = string.IsNullOrEmpty(optionStr) ? string.Empty : string.Format("{0} {1}", optionStr, string.Format(NSUtils.eEnchantBonusTypeToValueFormat((Shared.eEnchantBonusType)item.info.ball_option_cd), optionValue));
        
        
        if (string.IsNullOrEmpty(desc))
        {
            Label_Description.text = Localization.Get("ALL_DESC_NO_OPTION");
        }
        else
        {
            Label_Description.text = desc;
        }
    }

    
    
    public override void SetCellInfoFromSeq(long seq)
    {
        // Refilling with the sequence already shown returns at once, so nothing is redrawn and the
        // image is not rebuilt.
        if (itemSeq == seq)
        {
            return;
        }

        base.SetCellInfoFromSeq(seq);

        // long.MinValue marks the add-item slot: the add object is shown, the exist object hidden,
        // and fixed text is written before returning without any inventory lookup.
        if (seq == long.MinValue)
        {
            if (GameObject_Add != null)
            {
                GameObject_Add.SetActive(true);
            }

            if (GameObject_Exist != null)
            {
                GameObject_Exist.SetActive(false);
            }

            Label_Title.text = "추가";
            Label_Description.text = "아이템을 추가할려면 이곳을 누르세요.";

            return;
        }
        else
        {
            if (GameObject_Add != null)
            {
                GameObject_Add.SetActive(false);
            }

            if (GameObject_Exist != null)
            {
                GameObject_Exist.SetActive(true);
            }
        }

        // The club lookup runs first; a null result is taken to mean the sequence is a ball.
        Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> clubItem = CommonDataCenter.m_Inventory.GetBaseClub(seq);
        if (clubItem == null)
        {
            isBaseClub = false;
            Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance> ballItem = CommonDataCenter.m_Inventory.GetBall(seq);
            SetBallItemDescription(ballItem);
        }
        else
        {
            isBaseClub = true;
            SetBaseClubItemDescription(clubItem);
        }
    }

    /// <summary>
    /// Only plays the button sound and does not call the base click.
    /// </summary>
    public override void OnClick_Cell()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
    }
    #endregion
}
