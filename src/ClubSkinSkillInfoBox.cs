/*
 * Shows one skill slot of a club skin, picked by an option index, in one of two modes. SetInfo
 * with an owned instance reads the skill index and level from that instance and shows the upgrade
 * button. SetInfo with a skill table entry uses level 1 and hides the button. Both modes end in
 * RefreshUI, which finds the matching skill table row and fills the labels. The upgrade button
 * opens the upgrade popup, whose result comes back through OnUpgraded_ClubSkinSkill and is passed
 * on to the callback given to SetInfo.
 */
using UnityEngine;
using Shared;
using System;

public class ClubSkinSkillInfoBox : MonoBehaviour
{
    public UISprite Sprite_Background;
    public UISprite Sprite_SkillIcon;
    public UILabel Label_SkillTitle;
    public UILabel Label_SkillDesc;
    public UILabel Label_SkillLevel;
    public UIButton Button_Upgrade;

    Global_ClubSkinItemInstance targetInstance = null;
    int targetOptIndex = -1;
    int targetSkillIndex = -1;
    int targetSkillLevel = -1;

    Action<Global_ClubSkinItemInstance, eErrorCode> Action_UpgradeCompleted;

    void Start()
    {
    }

    public void SetInfo(Global_SkillInfo info)
    {
        // The level text goes on its own label and also into the title, which wraps the name and
        // level in bracketed colour tags.
        string level_string = string.Format("Lv. {0}", info.skill_lv);
        Label_SkillLevel.text = level_string;

        // option_cd is cast to the bonus type, which selects both the value format string and the
        // bonus name used in the description.
        eEnchantBonusType bonusType = (eEnchantBonusType)info.option_cd;
        string value_string = string.Format(NSUtils.eEnchantBonusTypeToValueFormat(bonusType), info.option_value);

        Sprite_SkillIcon.spriteName = info.skill_icon;
        Label_SkillTitle.text = string.Format("[412504]{0} [FF9000]{1}", Localization.Get(info.skill_name), level_string);
        Label_SkillDesc.text = string.Format("{0} {1}", NSUtils.eEnchantBonusTypeToString(bonusType), value_string);
    }

    /// <summary>
    /// If no row in the skill's list has targetSkillLevel, the labels are left as they were, which
    /// after SetInfo means empty.
    /// </summary>
    public void RefreshUI()
    {
        Global_SkillInfo skillInfo = null;

        var skillList = Global_SkillTable.GetInfo(targetSkillIndex);
        for (int i = 0; i < skillList.Count; ++i)
        {
            var info = skillList[i];
            if(info.skill_lv == targetSkillLevel)
            {
                skillInfo = info;
                break;
            }
        }
        if (skillInfo == null)
            return;

        SetInfo(skillInfo);
    }

    public void RefreshUIFromInstance(Global_ClubSkinItemInstance instance = null)
    {
        Global_ClubSkinItemInstance refreshSource = null;

        // A null argument falls back to the stored instance. targetOptIndex must be a valid
        // position in that instance's skill_index and skill_level lists.
        if(instance == null)
        {
            refreshSource = this.targetInstance;
        }
        else
        {
            refreshSource = instance;
        }

        targetSkillIndex = refreshSource.skill_index[targetOptIndex];
        targetSkillLevel = refreshSource.skill_level[targetOptIndex];

        Button_Upgrade.gameObject.SetActive(true);
        Button_Upgrade.isEnabled = true;
        
        RefreshUI();
    }

    public void RefreshUIFromSkillInfo(Global_ClubSkinItemSkillInfo skillInfo)
    {
        if (skillInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // An unowned skin carries no skill level, so level 1 is shown.
        targetSkillIndex = skillInfo.skill_index_list[targetOptIndex];
        targetSkillLevel = 1;

        Button_Upgrade.gameObject.SetActive(false);
        Button_Upgrade.isEnabled = false;

        RefreshUI();
    }

    /// <summary>
    /// 정보 세팅해주는 함수, 한 번만 실행해준다.
    /// </summary>
    public void SetInfo(Global_ClubSkinItemInstance instance, int optionIndex, Action<Global_ClubSkinItemInstance, eErrorCode> onCompletedAction = null)
    {
        // The labels are cleared before validation, so a null instance or a negative index leaves
        // the box empty.
        Label_SkillTitle.text = string.Empty;
        Label_SkillDesc.text = string.Empty;
        Label_SkillLevel.text = string.Empty;

        if (instance == null || optionIndex < 0)
            return;

        targetInstance = instance;
        targetOptIndex = optionIndex;
        Action_UpgradeCompleted = onCompletedAction;

        RefreshUIFromInstance(null);
    }

    public void SetInfo(Global_ClubSkinItemSkillInfo info, int optionIndex)
    {
        Label_SkillTitle.text = string.Empty;
        Label_SkillDesc.text = string.Empty;
        Label_SkillLevel.text = string.Empty;

        if (info == null || optionIndex < 0)
            return;

        targetInstance = null;
        targetOptIndex = optionIndex;
        Action_UpgradeCompleted = null;

        RefreshUIFromSkillInfo(info);
    }

    /// <summary>
    /// Replaces the stored instance and rereads its skill index and level before refreshing.
    /// </summary>
    public void OnUpgraded_ClubSkinSkill(Global_ClubSkinItemInstance newInst, eErrorCode errorCode)
    {
        targetInstance = newInst;

        RefreshUIFromInstance();

        if (Action_UpgradeCompleted != null)
        {
            Action_UpgradeCompleted(newInst, errorCode);
        }
    }

    //강화창 오픈
    public void OnButton_Upgrade()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        var panel = PanelManager.GetPanel("Popup_ClubSkinSkillUpgrade");
        if (panel != null)
        {
            var popup = panel.gameObject.GetComponent<Popup_ClubSkinSkillUpgrade>();

            Global_SkillInfo skillInfo = null;
            Global_SkillInfo nextInfo = null;
            var skillList = Global_SkillTable.GetInfo(targetSkillIndex);
            for (int i = 0; i < skillList.Count; ++i)
            {
                var info = skillList[i];
                if (info.skill_lv == targetSkillLevel)
                {
                    skillInfo = info;
                    // The next level is taken to be the following list entry; at the last entry it
                    // stays null and is passed to the popup that way.
                    if (i != skillList.Count - 1)
                    {
                        nextInfo = skillList[i + 1];
                    }
                    break;
                }
            }

            // The popup gets this box's handler, so an upgrade result refreshes this box before it
            // reaches Action_UpgradeCompleted.
            popup.ShowPopup(targetInstance, skillInfo, nextInfo, OnUpgraded_ClubSkinSkill);
        }
    }
}
