/*
 * Shows a popup that describes a single reward item. InitPopup records whether the popup came from
 * a story sequence and hides every display slot. It then gets the item type from the reward index
 * and hands off to a per-type setter. Most setters turn on just the visual that type needs and
 * fill the title and description labels. The OK button hides the popup and, for story popups,
 * moves the story script panel on to its next step.
 */
using UnityEngine;
using System.Text;
using Shared;

public class Popup_RewardDetail : MonoBehaviour
{
    public UILabel      Text_Title;
    public UILabel      Text_Desc;

    public CostumeCard  Card_Costume;
    public InClubBagItemCard  Card_Equip;
    public GameObject[] Effect_Card;

    public UISprite     Sprite_RewardIcon;
    public GameObject   Effect_EnchantStone;

    public GameObject   GameObject_ImageParent;
    /// <summary>
    /// Holds the image object that SetClubSkin builds under GameObject_ImageParent, so the next
    /// club-skin reward can destroy it before drawing another.
    /// </summary>
    private GameObject  GameObject_Image;          //유물보상에 텍스쳐 이미지객체

    /// <summary>
    /// Set on each InitPopup call and read by OnBtn_Ok to decide whether closing also advances the
    /// story panel.
    /// </summary>
    private bool        m_isStoryPopup;

    /// <summary>
    /// rewardCount only matters for the enchant stone and the three currency types. Every other
    /// setter ignores it.
    /// </summary>
    public virtual void InitPopup(int rewardItemIndex, int rewardCount = 1, bool isStoryPopup = false)
    {
        m_isStoryPopup      = isStoryPopup;

        // Hiding every slot first stops a card, icon or effect turned on for an earlier reward
        // from staying visible next to the new one. An item type missing from the switch below
        // leaves all slots hidden and the labels keeping their previous text.
        ResetItemImage();

        eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex(rewardItemIndex); 

        switch (itemType)
        {
            case eGlobal_ItemType.CLOTHES_DRAW:         SetClothesDraw(rewardItemIndex);                  break;

            case eGlobal_ItemType.CLUB_MATERIAL_DRAW:   SetClubMaterialDraw(rewardItemIndex);             break;

            case eGlobal_ItemType.BASE_CLUB:            SetBaseClub(rewardItemIndex);                     break;

            case eGlobal_ItemType.CLUB_SKIN:            SetClubSkin(rewardItemIndex);                     break;

            case eGlobal_ItemType.CLOTHES:              SetClothes(rewardItemIndex);                      break;

            case eGlobal_ItemType.BALL:                 SetBall(rewardItemIndex);                         break;

            case eGlobal_ItemType.CLUB_BAG:             SetClubBag(rewardItemIndex);                      break;

            case eGlobal_ItemType.CLUB_MATERIAL:        SetClubMaterial(rewardItemIndex);                 break;

            case eGlobal_ItemType.BUFF:                 SetBuffItem(rewardItemIndex);                     break;

            case eGlobal_ItemType.ENCHANT_STONE:        SetEnchantStone(rewardItemIndex, rewardCount);    break;

            // CASH, GOLD and PLAY_TOKEN fall through to one handler, which shows the amount as
            // "name X count".
            case eGlobal_ItemType.CASH:
            case eGlobal_ItemType.GOLD:
            case eGlobal_ItemType.PLAY_TOKEN:           SetWealth(rewardItemIndex, rewardCount);          break;
        }
    }

    private void ResetItemImage()
    {
        Card_Costume.gameObject.SetActive(false);
        Card_Equip.gameObject.SetActive(false);

        Sprite_RewardIcon.gameObject.SetActive(false);

        GameObject_ImageParent.SetActive(false);

        for (int i = 0; i < Effect_Card.Length; ++i)
            Effect_Card[i].SetActive(false);

        Effect_EnchantStone.SetActive(false);
    }

    /// <summary>
    /// Protected and virtual so a subclass can change how draw rewards look. The icon uses the big
    /// type-icon sprite for this index, and MakePixelPerfect resizes it to that sprite's own size.
    /// </summary>
    protected virtual void SetClothesDraw(int item_index) 
    {
        Sprite_RewardIcon.gameObject.SetActive(true);

        Sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(item_index);
        Sprite_RewardIcon.MakePixelPerfect();

        ItemInfo itemInfo  = Global_ItemTable.GetItemInfo(item_index);

        Text_Title.text = Localization.Get(itemInfo.item_name);

        // Draw rewards have no stat text, so the description is cleared instead of keeping the
        // last reward's text.
        Text_Desc.text  = string.Empty;
    }

    private void SetClubMaterialDraw(int item_index)
    {
        Sprite_RewardIcon.gameObject.SetActive(true);

        Sprite_RewardIcon.spriteName = "metarial_drawbox";
        Sprite_RewardIcon.MakePixelPerfect();

        ItemInfo itemInfo  = Global_ItemTable.GetItemInfo(item_index);

        Text_Title.text = Localization.Get(itemInfo.item_name);

        Text_Desc.text  = string.Empty;
    }

    /// <summary>
    /// If the skin table has no entry, this returns before touching any label, so only the hidden
    /// state from ResetItemImage remains.
    /// </summary>
    private void SetClubSkin(int item_index)
    {
        Global_ClubSkinItemInfo clubSkinInfo  = Global_ClubSkinItemTable.GetInfo(item_index);
        if(clubSkinInfo == null) return;

        Card_Equip.gameObject.SetActive(false);

        ItemInfo item_info = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = Localization.Get(item_info.item_name);

        GameObject_ImageParent.SetActive(true);

        // The old image is destroyed immediately, not at the end of the frame, so two images never
        // sit under the parent at once.
        if(GameObject_Image != null)
        {
            DestroyImmediate(GameObject_Image);
            GameObject_Image = null;
        }

        GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(item_index, CDNImageDrawer.eItemImageDrawerType.CLUB_BAG, GameObject_ImageParent, 6, -1);

        Text_Desc.text = string.Empty;
    }

    /// <summary>
    /// Builds a two-line description such as "&lt;distance&gt;  /  &lt;landing&gt;" then
    /// "&lt;penalty&gt;  /  &lt;gauge speed&gt;". Each part comes from a localized format string
    /// filled with one club table value.
    /// </summary>
    private void SetBaseClub(int item_index)
    {
        Global_BaseClubItemInfo clubInfo  = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(item_index);
        if(clubInfo == null) return;

        Card_Equip.gameObject.SetActive(true);
        Card_Equip.SetItemInfo(item_index, -1, 1, -1);

        ItemInfo item_info = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = Localization.Get(item_info.item_name);

        StringBuilder desc = new StringBuilder();

        desc.Append(string.Format(Localization.Get("ALL_DESC_CLUB_DISTANCE_FORMAT"), clubInfo.driving_distance));
        desc.Append("  /  ");
        desc.Append(string.Format(Localization.Get("ALL_DESC_CLUB_LANDING_AREA_FORMAT"), clubInfo.landing_modify_factor));
        desc.Append("\n");
        desc.Append(string.Format(Localization.Get("ALL_DESC_CLUB_ROUGH_BUNKER_PENALTY_FORMAT"), clubInfo.rough_bunker_penalty_decrease));
        desc.Append("  /  ");
        
        string gaugeSpeedTypeDesc = string.Empty;

        // The raw gauge speed value is first mapped to a speed category, then to a localized word.
        // A category with no case below leaves the word as an empty string, so the last part shows
        // its format with nothing inserted.
        switch (NSUtils.GetGaugeSpeedTypeFromValue(clubInfo.power_gauge_speed))
        {
            case eGaugeSpeedType.VERY_SLOW: gaugeSpeedTypeDesc = Localization.Get("ALL_TITLE_VERY_SLOW");  break;

            case eGaugeSpeedType.SLOW:      gaugeSpeedTypeDesc = Localization.Get("ALL_TITLE_SLOW");       break;

            case eGaugeSpeedType.NORMAL:    gaugeSpeedTypeDesc = Localization.Get("ALL_TITLE_NORMAL");     break;

            case eGaugeSpeedType.FAST:      gaugeSpeedTypeDesc = Localization.Get("ALL_TITLE_FAST");       break;

            case eGaugeSpeedType.FASTEST:   gaugeSpeedTypeDesc = Localization.Get("ALL_TITLE_FASTEST");    break;
        }

        desc.Append(string.Format(Localization.Get("ALL_DESC_CLUB_GAUGE_SPEED_FORMAT"), gaugeSpeedTypeDesc));

        Text_Desc.text = desc.ToString();
    }

    private void SetClothes(int item_index)
    {
        // The title here comes from the clothes table's own item_name, not from Global_ItemTable
        // as in the other setters.
        Global_ClothesItemInfo clothesInfoInfo = Global_ClothesItemTable.GetItemInfo(item_index);
        if (clothesInfoInfo == null) return;
        Card_Costume.gameObject.SetActive(true);
        Card_Costume.Init(item_index);

        Text_Title.text = Localization.Get(clothesInfoInfo.item_name);

        StringBuilder desc = new StringBuilder();

        // Lays the four stats out two per line, each value wrapped in an NGUI color tag that ends
        // at [-]. For power 10 and mental 5, the first line reads "<Power> : 10 /<Mental> : 5" in
        // tinted digits.
        desc.AppendFormat("{0} : [FFF300]{1}[-] /", Localization.Get("STAT_POWER"), clothesInfoInfo.init_power);
        desc.AppendFormat("{0} : [FFF300]{1}[-]\n", Localization.Get("STAT_MENTAL"), clothesInfoInfo.init_mental);      
        desc.AppendFormat("{0} : [FFF300]{1}[-] /", Localization.Get("STAT_IMPACT"), clothesInfoInfo.init_impact);
        desc.AppendFormat("{0} : [FFF300]{1}[-]", Localization.Get("STAT_CONTROL"), clothesInfoInfo.init_control);            

        Text_Desc.text = desc.ToString();
    }

    private void SetBall(int item_index)
    {
        Global_BallItemInfo ballInfo  = Global_BallItemTable.GetItemInfo(item_index);
        if(ballInfo == null) return;
        Card_Equip.gameObject.SetActive(true);
        Card_Equip.SetItemInfo(item_index, -1, 1, -1);

        ItemInfo itemInfo = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = Localization.Get(itemInfo.item_name);

        // The ball's option code is cast to an enchant bonus type. That type gives both the label
        // and the format string used for the value, so each bonus type controls its own number
        // layout.
        string bonus_type = NSUtils.eEnchantBonusTypeToString((eEnchantBonusType)ballInfo.ball_option_cd);
        float  bonus_value = ballInfo.ball_option_value;
        string bonus_value_format = NSUtils.eEnchantBonusTypeToValueFormat((eEnchantBonusType)ballInfo.ball_option_cd);
        string bonus_value_text = string.Format(bonus_value_format, bonus_value);

        // The label and formatted value are joined with one space.
        Text_Desc.text = string.Format("{0} {1}", bonus_type, bonus_value_text);
    }

    private void SetClubBag(int item_index)
    {

    }

    private void SetCardEffect(int grade)
    {
    }

    private void SetClubMaterial(int item_index)
    {
    }

    /// <summary>
    /// The icon sprite name comes straight from the buff table's imgName field. A buff index
    /// missing from that table leaves everything hidden.
    /// </summary>
    private void SetBuffItem(int item_index)
    {
        BuffItemInfo buffItemInfo = Global_BuffItemTable.GetBuffItemInfo(item_index);
        if (buffItemInfo == null) return;

        Sprite_RewardIcon.gameObject.SetActive(true);
        Sprite_RewardIcon.spriteName = buffItemInfo.imgName;
        Sprite_RewardIcon.MakePixelPerfect();

        ItemInfo itemInfo = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = Localization.Get(itemInfo.item_name);

        Text_Desc.text = string.Empty;
    }

    /// <summary>
    /// Protected and virtual, like the draw and currency setters, so subclasses can restyle it. The
    /// title is cleared and the count goes into the description: 3 stones give "&lt;name&gt; X 3".
    /// </summary>
    protected virtual void SetEnchantStone(int item_index, int reward_count)
    {
        Effect_EnchantStone.SetActive(true);

        Sprite_RewardIcon.gameObject.SetActive(true);
        Sprite_RewardIcon.spriteName = "jewelry_b_big";
        Sprite_RewardIcon.MakePixelPerfect();

        ItemInfo itemInfo = Global_ItemTable.GetItemInfo(item_index);
        
        Text_Title.text = string.Empty;
        Text_Desc.text = string.Format("{0} X {1}", Localization.Get(itemInfo.item_name), reward_count);
    }

    /// <summary>
    /// Works like SetEnchantStone without the extra effect. The icon comes from the same big
    /// type-icon lookup that SetClothesDraw uses.
    /// </summary>
    protected virtual void SetWealth(int item_index, int reward_count)
    {
        Sprite_RewardIcon.gameObject.SetActive(true);
        Sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(item_index);
        Sprite_RewardIcon.MakePixelPerfect();

        ItemInfo itemInfo = Global_ItemTable.GetItemInfo(item_index);

        Text_Title.text = string.Empty;
        Text_Desc.text = string.Format("{0} X {1}", Localization.Get(itemInfo.item_name), reward_count);
    }

    /// <summary>
    /// Hides the popup first. Only popups opened with isStoryPopup set then tell the story panel to
    /// continue.
    /// </summary>
    public void OnBtn_Ok()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        Hide();

        if(m_isStoryPopup)
            OnNextScript();
    }

    /// <summary>
    /// Finds the story panel by name and calls OnNext only when both the panel and its
    /// Panel_StoryScript component exist. If either is missing, it does nothing more than hide.
    /// </summary>
    private void OnNextScript()
    {
        UIPanel panel = PanelManager.GetPanel("Panel_StoryScript");
        if(panel != null)
        {
            Panel_StoryScript storyPanel = panel.GetComponent<Panel_StoryScript>();
            if(storyPanel != null)
                storyPanel.OnNext();
        }

        Hide();
    }

    /// <summary>
    /// Show and Hide just toggle this GameObject's active state. They don't reset content, so
    /// InitPopup must run before Show to refresh it.
    /// </summary>
    public void Show() { this.gameObject.SetActive(true); }
    public void Hide() { this.gameObject.SetActive(false); }
}
