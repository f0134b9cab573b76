/*
 * Shop list cell that fills itself from an item index. SetCellInfoFromIndex reads the buy table to
 * work out the price, the currency, and the level and license locks against the player's level and
 * acquired licenses. It then passes these to SetContentCellInfo, which updates the labels, item
 * image, price icon, lock overlay and the premium or common look. Level-locked items are shown as
 * premium items priced in cash. Both entry points are virtual for subclasses.
 */
using Shared;
using UnityEngine;

public class UIWrapContentCell_Shop : MonoBehaviour
{
    public UISprite Sprite_Background;
    public UISprite Sprite_PopupHead;
    public UISprite Sprite_PremiumIcon;
    public UIButton Button_Buy;

    public UILabel Label_Title;
    private GameObject GameObject_Image;
    public GameObject GameObject_ImageParent; //아이템은 교체 될 수 있으므로... 부모로 부여한다.
    public UILabel Label_Description;
    public UILabel Label_DescriptionValue;
    public GameObject GameObject_LevelLock;
    public UILabel Label_LockDescription;
    
    public UISprite Sprite_PriceType;
    public UILabel Label_Price;

    protected bool isLevelLockedItem;
    protected bool isLicenseLockedItem;
    protected bool isAlreadyPurchased;

    protected int levelLimit;
    protected int licenseLimit;

    protected readonly int ITEM_NOT_INSERTED = -1;
    protected int itemIndex = -1;
    protected int itemPrice = -1;
    protected eGlobal_ItemType itemPriceType = eGlobal_ItemType.CASH;
    protected int anywayCashPrice = -1;

    public virtual void SetCellInfoFromIndex(int index)
    {

        itemIndex = index;
        BuyItemInfo buy_item_info = Global_BuyItemTable.GetBuyItemInfo(index);

        // Indexes not in the buy table return without touching the display; for a base club, only
        // the level lock flag is cleared.
        if (buy_item_info == null)
        {
            // 없으면 BaseClub 인지를 확인해 본다
            Global_BaseClubItemInfo base_item_info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
            if (base_item_info == null)
            {
            }
            else
            {
                // BaseClub 이라면 Level Limit 조건이 성립되지 않는다
                isLevelLockedItem = false;
            }
            return;
        }
        levelLimit = buy_item_info.limit_level;
        anywayCashPrice = buy_item_info.anyway_cash;

        // Example: a limit of 20 at player level 15 locks the item and switches its price to
        // anyway_cash in CASH; at level 20 or above, the table's own currency and price apply.
        if (levelLimit > CommonDataCenter.GetLevel())
        {
            isLevelLockedItem = true;
            itemPriceType = eGlobal_ItemType.CASH;
            itemPrice = buy_item_info.anyway_cash;
        }
        else
        {
            isLevelLockedItem = false;
            itemPriceType = (eGlobal_ItemType)buy_item_info.buy_asset_type;
            itemPrice = buy_item_info.buy_price;
        }

        licenseLimit = buy_item_info.limit_licence_cnt;
        // The item is locked when it needs more licenses than the player has acquired; the limit
        // is kept for the lock text.
        if (licenseLimit > CommonDataCenter.m_GlobalStageModeData.aquired_license)
        {
            isLicenseLockedItem = true;
        }
        else
        {
            isLicenseLockedItem = false;
        }

        string title = string.Empty;
        ItemInfo item_info = Global_ItemTable.GetItemInfo(index);
        if (item_info != null)
        {
            title = item_info.item_name;
        }
        SetContentCellInfo(title, null, null, index, itemPrice, itemPriceType, isLevelLockedItem, isLicenseLockedItem, isAlreadyPurchased);
    }

    protected virtual void SetContentCellInfo(string title, string description, string descriptionValue, int item_index, int price, eGlobal_ItemType priceType = eGlobal_ItemType.GOLD, bool isLevelLock = false, bool isLicenseLock = false, bool isAlreadyPurchased = false)
    {
        // Null text arguments leave the matching label unchanged.
        if (title != null)
        {
            Label_Title.text = Localization.Get(title);
        }

        if (description != null)
        {
            Label_Description.text = description;
        }

        if (descriptionValue != null)
        {
            Label_DescriptionValue.text = descriptionValue;
        }

        // Only positive indexes rebuild the image, and the previous image object is destroyed
        // first so just one image sits under the parent. Index types not listed keep the CLUB
        // drawer.
        if (item_index > 0)
        {
            CDNImageDrawer.eItemImageDrawerType drawer_type = CDNImageDrawer.eItemImageDrawerType.CLUB;
            switch (IndexSystem.GetType(item_index))
            {
                case IndexSystem.eIndexType.BASECLUB:
                    drawer_type = CDNImageDrawer.eItemImageDrawerType.CLUB;
                    break;
                case IndexSystem.eIndexType.HEAD:
                case IndexSystem.eIndexType.SHAFT:
                case IndexSystem.eIndexType.GRIP:
                    drawer_type = CDNImageDrawer.eItemImageDrawerType.CLUB_MATERIAL;
                    break;
                case IndexSystem.eIndexType.BALL:
                    drawer_type = CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM;
                    break;
                case IndexSystem.eIndexType.CLUBBAG:
                    drawer_type = CDNImageDrawer.eItemImageDrawerType.CLUB_BAG;
                    break;
                default:
                    break;
            }
            if (GameObject_Image != null)
            {
                DestroyImmediate(GameObject_Image);
                GameObject_Image = null;
            }
            GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(item_index, drawer_type, GameObject_ImageParent, 6);
        }

        // A negative price leaves the previous price label and icon as they were; currencies other
        // than gold and cash keep the old icon.
        if (price >= 0)
        {
            Label_Price.text = price.ToString();
            switch (priceType)
            {
                case eGlobal_ItemType.GOLD:
                    Sprite_PriceType.spriteName = "gold";
                    break;
                case eGlobal_ItemType.CASH:
                    Sprite_PriceType.spriteName = "jewelry";
                    break;
                default:
                    break;
            }
        }

        if (GameObject_LevelLock != null)
        {
            // The overlay shows for already purchased items. Otherwise its visibility follows the
            // license lock, so a level lock alone never shows it.
            GameObject_LevelLock.SetActive(isAlreadyPurchased);
            if (isAlreadyPurchased)
            {
                Label_LockDescription.text = Localization.Get("SHOP_DESC_ALREADY_PURCHASED");
            }
            else
            {
                GameObject_LevelLock.SetActive(isLicenseLock);
                if (isLicenseLock)
                {
                    Label_LockDescription.text = string.Format(Localization.Get("SHOP_DESC_LICENSE_LIMIT"), licenseLimit);
                }
            }
        }

        // The level lock decides the style: locked items get the premium background, header,
        // yellow title, buy button and premium icon.
        if (isLevelLock)
        {
            SetPremiumItem();
        }
        else
        {
            SetCommonItem();
        }
    }

    private void SetPremiumItem()
    {
        Sprite_Background.spriteName = "popup_box_10";
        Sprite_PopupHead.spriteName = "popup_head_05";
        // The title turns yellow, with channels 255, 246 and 0 out of 255.
        Label_Title.color = new Color(1f, 246f / 255, 0f);
        Button_Buy.normalSprite = "bt_27";

        Sprite_PremiumIcon.enabled = true;
    }

    private void SetCommonItem()
    {
        Sprite_Background.spriteName = "popup_box_02";
        Sprite_PopupHead.spriteName = "popup_head_02";
        Label_Title.color = Color.white;
        Button_Buy.normalSprite = "bt_12";
        Sprite_PremiumIcon.enabled = false;
    }

    public virtual void OnClick_Cell()
    {

        
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }
}
