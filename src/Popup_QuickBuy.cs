/*
 * Confirms a quick purchase of play tokens or gold paid in trophies. Initialize looks up the
 * charge entry for the item index and shows its amount and trophy cost. Confirm buys through
 * Panel_CashShop and then removes the panel named at Initialize.
 */
using UnityEngine;

public class Popup_QuickBuy : MonoBehaviour
{
    public UILabel Text_Content;
    public UILabel Text_TrophyNum;

    string m_panelName;
    /// <summary>
    /// Overwritten by Initialize before any purchase.
    /// </summary>
    int m_item_idx = 1;
    Shared.eGlobal_ItemType m_item_type;


    public void Initialize(string panelName, int item_idx, Shared.eGlobal_ItemType item_type)
    {
        m_panelName = panelName;
        m_item_idx = item_idx;
        m_item_type = item_type;

        switch (item_type)
        {
            case Shared.eGlobal_ItemType.PLAY_TOKEN:
				Shared.ChargeInfo_Teepeg charge_teepeg_info = Shared.ChargeInfoTable_BaseObject.GetGolfballInfo(item_idx);
                // With no table entry, or with an item type other than PLAY_TOKEN or GOLD, both
                // labels keep their previous text.
                if( charge_teepeg_info != null )
                {
                    Text_Content.text = string.Format(Localization.Get("QUICK_BUY_TEEPIN_FORMET"), charge_teepeg_info.charge_amount);
                    // A deduct_trophy of 30 displays as "X 30".
                    Text_TrophyNum.text = string.Format("X {0}", charge_teepeg_info.deduct_trophy);
                }
                break;
            case Shared.eGlobal_ItemType.GOLD:
				Shared.ChargeInfo_Gold charge_gold_info = Shared.ChargeInfoTable_BaseObject.GetGoldInfo(item_idx);
                if (charge_gold_info != null)
                {
                    Text_Content.text = string.Format(Localization.Get("QUICK_BUY_GOLD_FORMET"), charge_gold_info.charge_amount);
                    Text_TrophyNum.text = string.Format("X {0}", charge_gold_info.deduct_trophy);
                }
                break;
        }
    }

    public void OnButton_Confirm()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        Panel_CashShop.Buy_Item(m_item_idx, m_item_type);
        // Removal uses the name passed to Initialize, so that name must match the panel this popup
        // was opened under.
        PanelManager.RemovePanel(m_panelName);
    }

    public void OnButton_Cancel()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        PanelManager.RemovePanel(m_panelName);
    }
}
