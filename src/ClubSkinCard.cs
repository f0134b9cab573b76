/*
 * Drives one club skin card in a list. SetInfo stores the skin's table row, rebuilds the item
 * image, fills the name and the purchase price, then calls RefreshState and RefreshSkillState.
 * RefreshState reads the player's inventory, gear score, earned stars and equipped skin to set the
 * ownership and requirement flags and the card sprites, and RefreshSkillState fills the skill
 * icons. The public properties expose those flags so callers can tell whether the skin can be
 * equipped, obtained or bought. Both refresh methods read the stored row, so SetInfo has to run
 * first.
 */
using UnityEngine;
using System.Collections;
using Shared;
using System.Collections.Generic;

public class ClubSkinCard : MonoBehaviour
{
    public UISprite Sprite_Blur;
    public UIButton Button_Background;
    public UILabel  Label_CardName;
    public UISprite Sprite_CardNameBG;
    public UISprite Sprite_CardIcon;
    public UISprite[]   Array_SkillInfoBG;
    public UISprite[]   Array_SkillIcon;
    GameObject  GameObject_Image;
    public GameObject GameObject_ImageParent;
    public GameObject ClubSkinGet_EF;
    
    int m_buyGameMoneyAmount = 0;   //game money 구입가격
    int m_buyCashAmount = 0;        //cash 구입가격
    /// <summary>
    /// These three flags are recomputed by RefreshState and stay false until it first runs.
    /// </summary>
    bool m_IsPossessedClubSkin = false;
    bool m_IsEnoughGearScore = false;
    bool m_IsEnoughStageStar = false;

    /// <summary>
    /// Copied from the owned inventory instance's get_path, or -1 when the skin is not owned.
    /// </summary>
    int m_skinGetPath = -1;

    /// <summary>
    /// SetInfo uses the first position when the skin has an entry in the club skin skill table and
    /// the second when it has none.
    /// </summary>
    readonly Vector3 POS_IMAGE_PARENT_SKILL = new Vector3(-30f, -25f, 0f);
    readonly Vector3 POS_IMAGE_PARENT_NO_SKILL = new Vector3(0f, -40f, 0f);

    Global_ClubSkinItemInfo targetInfo;

    public bool IsPossessedClubSkin { get { return m_IsPossessedClubSkin; } }
    public bool IsEnoughGearScore { get { return m_IsEnoughGearScore; } }
    public bool IsEnoughStageStar { get { return m_IsEnoughStageStar; } }
    public int GetPath { get { return m_skinGetPath; } }

    /// <summary>
    /// A skin whose get path is 1 only needs to be owned; for any other path the player's gear
    /// score must also reach the skin's equip_gear_score.
    /// </summary>
    public bool IsEquippableClubSkin
    {
        get
        {
            if(m_skinGetPath == 1)
            {
                return m_IsPossessedClubSkin;
            }
            return m_IsPossessedClubSkin && m_IsEnoughGearScore;
        }
    }

    /// <summary>
    /// True only for a skin not yet owned whose need_star_count the player's acquired stars already
    /// reach.
    /// </summary>
    public bool IsPossibleObtainClubSkin
    {
        get
        {
            return (!m_IsPossessedClubSkin && m_IsEnoughStageStar);
        }
    }

    public int BuyCashAmount
    {
        get
        {
            return m_buyCashAmount;
        }
    }

    public int BuyGameMoneyAmount
    {
        get
        {
            return m_buyGameMoneyAmount;
        }
    }

    /// <summary>
    /// SetInfo leaves at most one of the two prices non-zero, so this is true when the buy table
    /// has an entry for the skin with a positive price.
    /// </summary>
    public bool IsAvailableBuyClubSkin
    {
        get
        {
            if (m_buyCashAmount > 0 || m_buyGameMoneyAmount > 0)
                return true;

            return false;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Returns -1 until SetInfo has supplied a row.
    /// </summary>
    public int GetClubSkinIndex()
    {
        int index = -1;

        if (targetInfo != null)
            index = targetInfo.item_index;

        return index;
    }

    /// <summary>
    /// Scans the player's club skin sequence numbers in order, resolves each one to its inventory
    /// item and returns the first whose item_index matches; returns null when none matches,
    /// including when the list is empty.
    /// </summary>
    InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> FindClubSkinInventoryItem(int index)
    {
        InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> result = null;

        List<long> clubSkins = CommonDataCenter.m_Inventory.GetPlayerClubSkins();

        for (int i = 0; i < clubSkins.Count; ++i)
        {
            long clubSkinSeq = clubSkins[i];

            var clubSkin = CommonDataCenter.m_Inventory.GetClubSkin(clubSkinSeq);

            if (clubSkin.info.item_index == index)
            {
                result = clubSkin;
                break;
            }
        }

        return result;
    }

    InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> FindClubSkinInventoryItem(Global_ClubSkinItemInfo info)
    {
        return FindClubSkinInventoryItem(info.item_index);
    }

    /// <summary>
    /// Coroutine that destroys the game object of each UITexture component on the target, waits
    /// until the end of the frame, then destroys the target itself.
    /// </summary>
    IEnumerator  DestroyClubBagImageObject(GameObject targetObject)
    {
        var textures = targetObject.GetComponents<UITexture>();
        for (int i = 0; i < textures.Length; ++i)
        {
            var tex = textures[i];
            DestroyImmediate(tex.gameObject);
            textures[i] = null;
        }
        textures = null;


        yield return new WaitForEndOfFrame();

        DestroyImmediate(targetObject.gameObject);
        targetObject = null;
    }

    public void SetBlur(bool isBlur)
    {
        Sprite_Blur.gameObject.SetActive(isBlur);
    }

    public void SetPanelDepth(int newDepth)
    {
        var panel = this.gameObject.GetComponent<UIPanel>();
        if (panel != null)
            panel.depth = newDepth;
    }

    /// <summary>
    /// The same delegate is bound to both the blur sprite's button and the background button, so
    /// tapping either one runs it. EventDelegate.Set replaces any earlier handlers instead of
    /// adding to them.
    /// </summary>
    public void SetOnButtonAction(EventDelegate eDelegate)
    {
        var button = Sprite_Blur.gameObject.GetComponent<UIButton>();

        EventDelegate.Set(button.onClick, eDelegate);
        EventDelegate.Set(Button_Background.onClick, eDelegate);
    }

    public void ActiveClubSkinGetEffect(bool isActive)
    {
        ClubSkinGet_EF.SetActive(isActive);
    }
    
    /// <summary>
    /// Does nothing before SetInfo. Both requirement flags are reset first so a failed check leaves
    /// them false. The checks use &gt;=, so a gear score of 500 against an equip_gear_score of 500
    /// counts as enough.
    /// </summary>
    public void RefreshState()
    {
        if (targetInfo == null)
            return;

        m_IsEnoughGearScore = false;
        m_IsEnoughStageStar = false;


        if (CommonDataCenter.m_Inventory.GetGearScore() >= targetInfo.equip_gear_score)
        {
            m_IsEnoughGearScore = true;
        }
        if (CommonDataCenter.m_GlobalStageModeData.aquired_star >= targetInfo.need_star_count)
        {
            m_IsEnoughStageStar = true;
        }

        // Ownership and get path come from a fresh inventory scan, so calling this again after the
        // inventory changes updates them.
        InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> itemInven = FindClubSkinInventoryItem(targetInfo.item_index);
        if (itemInven != null)
        {
            m_IsPossessedClubSkin = true;

            m_skinGetPath = itemInven.instance.get_path;
        }
        else
        {
            m_IsPossessedClubSkin = false;

            m_skinGetPath = -1;
        }

        // Chooses one of three card looks: the skin that matches the character's equipped club
        // skin, an owned skin, or an unowned skin. The equipped check comes first, so an equipped
        // skin never gets the owned look.
        if (targetInfo.item_index == CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index)
        {
            Sprite_CardIcon.spriteName = "mc02";
            Sprite_CardNameBG.spriteName = "box_40";
            Button_Background.normalSprite = "popup_box_01";
        }
        else 
        {
            if (m_IsPossessedClubSkin == true)
            {
                Sprite_CardIcon.spriteName = "mc01";
                Sprite_CardNameBG.spriteName = "box_54";
                Button_Background.normalSprite = "popup_box_02";
            }
            else
            {
                Sprite_CardIcon.spriteName = "mc03";
                Sprite_CardNameBG.spriteName = "box_41";
                Button_Background.normalSprite = "popup_box_02";
            }
        }

        // The get effect is hidden on every refresh and has to be turned on again through
        // ActiveClubSkinGetEffect afterwards.
        ActiveClubSkinGetEffect(false);
    }

    /// <summary>
    /// Every skill slot is hidden first, so slots beyond the current skin's skill count stay
    /// hidden.
    /// </summary>
    public void RefreshSkillState()
    {
        //clean up state
        for (int i = 0; i < Array_SkillInfoBG.Length; ++i)
        {
            var skill_bg = Array_SkillInfoBG[i];
            skill_bg.gameObject.SetActive(false);
        }

        InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> itemInven = FindClubSkinInventoryItem(targetInfo.item_index);
        // For an unowned skin the icons come from the skin's skill table entry, using the first
        // row of each skill's table list. The slot arrays must be at least as long as
        // skill_index_list.
        if (itemInven == null)
        {
            var skin_info = Global_ClubSkinItemSkillTable.GetInfo(targetInfo.item_index);
            if(skin_info != null)
            {
                for (int i = 0; i < skin_info.skill_index_list.Count; ++i)
                {
                    var skill_bg = Array_SkillInfoBG[i];
                    var skill_icon = Array_SkillIcon[i];

                    skill_bg.gameObject.SetActive(true);

                    int skill_index = skin_info.skill_index_list[i];
                    var info_list = Global_SkillTable.GetInfo(skill_index);
                    var skill_info = info_list[0];

                    skill_icon.gameObject.SetActive(true);
                    skill_icon.spriteName = skill_info.skill_icon;
                }
            }
        }
        else
        {

            // For an owned skin, slot i pairs skill_index[i] with skill_level[i] and uses the
            // skill table row whose skill_lv matches. The icon stays empty when no row matches.
            for (int i = 0; i < itemInven.instance.skill_index.Count; ++i)
            {
                int skill_index = itemInven.instance.skill_index[i];
                int skill_level = itemInven.instance.skill_level[i];

                var skill_bg = Array_SkillInfoBG[i];
                var skill_icon = Array_SkillIcon[i];

                skill_bg.gameObject.SetActive(true);
                skill_icon.spriteName = string.Empty;

                var info_list = Global_SkillTable.GetInfo(skill_index);
                for (int j = 0; j < info_list.Count; ++j)
                {
                    var skill_info = info_list[j];
                    if (skill_info.skill_lv == skill_level)
                    {
                        skill_icon.spriteName = skill_info.skill_icon;
                        break;
                    }
                }
            }
        }
    }

    public void SetInfo(Global_ClubSkinItemInfo info, bool isBlur = true)
    {
        targetInfo = info;

        Sprite_Blur.gameObject.SetActive(isBlur);

        // An image left from an earlier SetInfo is removed through the coroutine before a new one
        // is made under the image parent.
        if (GameObject_Image != null)
        {
            StartCoroutine(DestroyClubBagImageObject(GameObject_Image));
        }
        GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(info.item_index, 
            CDNImageDrawer.eItemImageDrawerType.CLUB_BAG, 
            GameObject_ImageParent, 5);

        bool hasSkill = false;
        var skinskill = Global_ClubSkinItemSkillTable.GetInfo(info.item_index);
        if(skinskill != null)
        {
            hasSkill = true;
        }

        if(hasSkill)
        {
            GameObject_ImageParent.transform.localPosition = POS_IMAGE_PARENT_SKILL;
        }
        else
        {
            GameObject_ImageParent.transform.localPosition = POS_IMAGE_PARENT_NO_SKILL;
        }

        // If the item table has no row for the skin, a fixed placeholder name is shown instead of
        // a localized one.
        ItemInfo itemInfo = Global_ItemTable.GetItemInfo(info.item_index);
        if (itemInfo != null)
        {
            Label_CardName.text = Localization.Get(itemInfo.item_name);
        }
        else
        {
            Label_CardName.text = "???";
        }

        // Prices come from the buy table. A TROPHY asset type fills the cash price, any other type
        // fills the game money price, and a missing entry leaves both at zero.
        BuyItemInfo buyInfo = Global_BuyItemTable.GetInfoByItemIndex(targetInfo.item_index);
        if (buyInfo == null)
        {
            //구입할 수 없는 상품
            m_buyGameMoneyAmount = 0;
            m_buyCashAmount = 0;
        }
        else if (buyInfo.buy_asset_type == (int)Shared.eItemType.TROPHY)
        {
            //cash로 구입.
            m_buyGameMoneyAmount = 0;
            m_buyCashAmount = buyInfo.buy_price;
        }
        else
        {
            //game money로 구입.
            m_buyGameMoneyAmount = buyInfo.buy_price;
            m_buyCashAmount = 0;
        }

        // Both refreshes run last because they read the row stored at the top of this method.
        RefreshState();
        RefreshSkillState();
    }
}
