/*
 * Shows a VIP icon for the first owned premium product and, when toggled on, its remaining time,
 * refreshed every frame.
 */
using UnityEngine;
using System;
using Shared;

public class MainGlobal_Vip : MonoBehaviour {


    public UISprite Sprite_Vip;
    public UILabel Text_Vip;

    private PremiumOwnedInfo premiumOwnInfo = null;

    void Update()
    {
        // Redraws the remaining time each frame only while the text is visible.
        if (this.Text_Vip.enabled)
        {
            SetVipTime();
        }
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            // vip 아이콘 On/Off
            if (CommonDataCenter.m_GlobalPremiumOwnList.Count > 0)
            {
                // Only the first owned premium entry is kept for the time display.
                Sprite_Vip.enabled = true;

                // 보유 vip 상품 정보 얻기
                premiumOwnInfo = CommonDataCenter.m_GlobalPremiumOwnList[0];
            }
            else
            {
                Sprite_Vip.enabled = false;
            }

            // The time text always starts hidden; ToggleVipText shows it.
            Text_Vip.enabled = false;

            SetVipTime();
        }
        else
        {
            Sprite_Vip.enabled = false;
            Text_Vip.enabled = false;
        }
    }

    public void ToggleVipText()
    {
        // The text can only be toggled while the VIP icon is showing.
        if (Sprite_Vip.enabled)
        {
            Text_Vip.enabled = !Text_Vip.enabled;
            SetVipTime();
        }
    }

    // VIP 시간 표시
    private void SetVipTime()
    {
        if (premiumOwnInfo == null)
        {
            return;
        }

        TimeSpan expireTimeData = premiumOwnInfo.m_ExpireTime - Time_Handler.ServerTime;

        // With days left, the day text comes before the hours-and-minutes text; with no days left,
        // only hours and minutes are shown.
        if (expireTimeData.Days > 0)
        {
            string day = string.Format(Localization.Get("MAIN_FRIENDS_DESC_TIME_DAY"), expireTimeData.Days);
            string hour = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), expireTimeData.Hours, expireTimeData.Minutes);

            Text_Vip.text = string.Format("{0} {1}", day, hour);
        }
        else
        {
            string hour = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), expireTimeData.Hours, expireTimeData.Minutes);

            Text_Vip.text = hour;
        }
    }
}
