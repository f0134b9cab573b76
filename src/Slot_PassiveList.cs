/*
 * Draws one passive option row of a base club in one of three looks chosen by ePassiveStatus.
 * SetInfo stores its inputs and sets the icon and stat text from the option code. It then picks a
 * grade sprite and, per status, toggles the blur overlay, background, glow effect and the
 * activated or not-activated markers. INCOMING and INACTIVE differ only in the blur overlay, and
 * both show the club level that the option requires.
 */
using UnityEngine;

public class Slot_PassiveList : MonoBehaviour
{
    /// <summary>
    /// MAX is not a real status; like any value other than ACTIVE or INCOMING, it gets the inactive
    /// look in SetInfo.
    /// </summary>
    public enum ePassiveStatus
    {
        INACTIVE = 0,
        INCOMING,
        ACTIVE,
        MAX,
    }



    // Inspector variable.

    public UISprite Sprite_Blur;
    public UISprite Sprite_Background;
    public GameObject GameObject_EF_PassiveOn;
    public UISprite Sprite_PassiveGrade;
    public UILabel Label_OptionName;
    public UISprite Sprite_PassiveIcon;
    public UISprite Sprite_Activated;
    public UISprite Sprite_NotActivated;
    public UILabel Label_NotActivatedInfo;



    // Local variable.
    Shared.Global_BaseClubPassiveOptionInfo targetInfo;
    ePassiveStatus currentStatus;
    Shared.eClubPassiveGrade currentGrade;

    /// <summary>
    /// Hex colour values placed inside NGUI [c][rrggbb] tags in the option label.
    /// </summary>
    readonly string STRING_COLOR_INACTIVE = "b6b6b6";
    readonly string STRING_COLOR_ACTIVE_DESC = "724611";
    readonly string STRING_COLOR_ACTIVE_STAT = "ff9000";



    // Public method.
    public void SetInfo(Shared.Global_BaseClubPassiveOptionInfo info, ePassiveStatus status, Shared.eClubPassiveGrade grade)
    {
        targetInfo = info;
        currentStatus = status;
        currentGrade = grade;

        // option_cd is cast straight to eEnchantBonusType, so the table's codes must match that
        // enum's values.
        Shared.eEnchantBonusType type = (Shared.eEnchantBonusType)info.option_cd;
        Sprite_PassiveIcon.spriteName = NSUtils.GetEnchantIconSpriteName(type);

        string statName = NSUtils.eEnchantBonusTypeToString(type);
        // The format string depends on the bonus type and decides how option_value is printed.
        string valueFormat = NSUtils.eEnchantBonusTypeToValueFormat(type);
        string statValue = string.Format(valueFormat, info.option_value);

        // Grade sprites are numbered from 1: a grade whose int value is 0 gives "cp_01", and 2
        // gives "cp_03".
        Sprite_PassiveGrade.spriteName = string.Format("cp_0{0}", (int)grade + 1);

        switch (status)
        {
            // Active: no blur, the first box sprite and the glow effect on, and the name and value
            // in two separate colours.
            case ePassiveStatus.ACTIVE:
                {
                    Sprite_Blur.gameObject.SetActive(false);
                    Sprite_Background.spriteName = "popup_box_01";
                    GameObject_EF_PassiveOn.SetActive(true);
                    Sprite_Activated.gameObject.SetActive(true);
                    Sprite_NotActivated.gameObject.SetActive(false);
                    Label_OptionName.text = string.Format("[c][{0}]{1}[-][/c] [c][{2}]{3}[-][/c]", STRING_COLOR_ACTIVE_DESC, statName, STRING_COLOR_ACTIVE_STAT, statValue);
                }
                break;
            // Incoming: looks like inactive but without the blur. UIWrapContent_ClubPassive uses
            // it for the first locked option after an active one.
            case ePassiveStatus.INCOMING:
                {
                    Sprite_Blur.gameObject.SetActive(false);
                    Sprite_Background.spriteName = "popup_box_02";
                    GameObject_EF_PassiveOn.SetActive(false);
                    Sprite_Activated.gameObject.SetActive(false);
                    Sprite_NotActivated.gameObject.SetActive(true);
                    // The localized text's {0} receives the lowest club level at which this option
                    // applies.
                    Label_NotActivatedInfo.text = string.Format(Localization.Get("LOCKER_CLUB_DESC_NOT_ACTIVATED_PASSIVE"), info.club_lv_lowest);
                    Label_OptionName.text = string.Format("[c][{0}]{1} {2}[-][/c]", STRING_COLOR_INACTIVE, statName, statValue);
                }
                break;
            // Inactive and every other value: blurred, with name and value together in the
            // grey-tagged colour.
            case ePassiveStatus.INACTIVE:
            default:
                {
                    Sprite_Blur.gameObject.SetActive(true);
                    Sprite_Background.spriteName = "popup_box_02";
                    GameObject_EF_PassiveOn.SetActive(false);
                    Sprite_Activated.gameObject.SetActive(false);
                    Sprite_NotActivated.gameObject.SetActive(true);
                    Label_NotActivatedInfo.text = string.Format(Localization.Get("LOCKER_CLUB_DESC_NOT_ACTIVATED_PASSIVE"), info.club_lv_lowest);
                    Label_OptionName.text = string.Format("[c][{0}]{1} {2}[-][/c]", STRING_COLOR_INACTIVE, statName, statValue);
                }
                break;
        }
    }
}
