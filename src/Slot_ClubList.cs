/*
 * Fills one club row in a list with a grade sprite, a club skin image created under a parent
 * object, the localised name, the level and the driving distance with any enchant bonus added. The
 * refresh callback given to SetInfo is stored and passed to the upgrade popup when the upgrade
 * button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_ClubList : MonoBehaviour {

    public UISprite Sprite_Background;
    public UISprite Sprite_PassiveGrade;
    
    private GameObject GameObject_Image;
    public GameObject GameObject_ImageParent;

    public UILabel Label_Title;
    public UILabel Label_Level;
    public UILabel Label_Distance;
    Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> targetItem;

    System.Action Action_RefreshClubList;

    void Start() {
    }


    public void SetInfo(Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> item, int clubSkinIndex, System.Action OnRefreshClubList = null)
    {
        // A null item leaves the row unchanged, including any earlier item and callback.
        if (item == null)
            return;

        targetItem = item;
        Action_RefreshClubList = OnRefreshClubList;

        int level = targetItem.instance.GetLevel();
        int passiveLevel = targetItem.instance.GetPassiveLevel(0);
        Shared.eClubPassiveGrade clubGrade = NSUtils.GetClubPassiveGradeByLevel(level);

        // The sprite name is the grade's enum value plus one; for example, value 0 gives cp_01.
        Sprite_PassiveGrade.spriteName = string.Format("cp_0{0}", (int)clubGrade + 1);
        // Any image from an earlier SetInfo call is destroyed first, so a reused row does not
        // stack images.
        if (GameObject_Image != null)
        {
            DestroyImmediate(GameObject_Image);
            GameObject_Image = null;
        }

        GameObject_Image = CDNImageDrawer.instance.Global_MakeClubSkinImageObject(clubSkinIndex, CDNImageDrawer.eItemImageDrawerType.CLUB_MATERIAL, GameObject_ImageParent, 6, (Shared.eClubModelType)(item.info.club_kind_cd));

        Label_Title.text = Localization.Get(Shared.Global_ItemTable.GetItemInfo(targetItem.info.item_index).item_name);
        Label_Level.text = string.Format(Localization.Get("LOCKER_CLUB_DESC_CURRENT_LEVEL"), level);
        Dictionary<Shared.eEnchantBonusType, int> clubBonusValueDic = new Dictionary<Shared.eEnchantBonusType, int>();
        // option_cd and option_lv are parallel lists read by the same index; Dictionary.Add throws
        // if an option code repeats.
        for (int i = 0; i < targetItem.instance.option_cd.Count; i++)
        {
            Shared.eEnchantBonusType option_cd = (Shared.eEnchantBonusType)targetItem.instance.option_cd[i];
            int option_lv = targetItem.instance.option_lv[i];
            clubBonusValueDic.Add(option_cd, option_lv);
        }

        float clubEnchantValue = 0.0f;
        float showValue = 0.0f;
        Dictionary<Shared.eEnchantBonusType, float> clubValue = Shared.Global_BaseClubItemInstance.GetClubEnchantBonusValue(targetItem.info.item_index, clubBonusValueDic);

        // The distance shown is the base driving_distance plus the GB_INC_DISTANCE_METER bonus
        // when there is one, for example 230 + 5 = 235; otherwise it is the base alone.
        if (clubValue.TryGetValue(Shared.eEnchantBonusType.GB_INC_DISTANCE_METER, out clubEnchantValue))
        {
            showValue = targetItem.info.driving_distance + clubEnchantValue;
        }
        else
        {
            showValue = targetItem.info.driving_distance;
        }

        Label_Distance.text = string.Format(Localization.Get("LOCKER_DESC_CLUB_DISTANCE"), showValue);
    }

    #region UI_Button
    /// <summary>
    /// Opens the upgrade popup for this row's item with the stored refresh callback.
    /// </summary>
    public void OnButton_Upgrade()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
        if (panel != null)
        {
            Popup_BaseClubUpgrade script = panel.GetComponent<Popup_BaseClubUpgrade>();
            script.ShowPopup(targetItem, Action_RefreshClubList);
        }
    }
    #endregion
}
