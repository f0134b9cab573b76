/*
 * Shows one costume card and opens the costume info popup for it on request; Active(false) hides
 * the card and forgets the item, so a later ShowDetailCard does nothing.
 */
using Shared;
using UnityEngine;

public class Slot_CostumeCard : MonoBehaviour
{
    public CostumeCard_BigNew Card;

    Global_ClothesItemInfo m_item_info;

    readonly string STRING_COSTUME_SET = "Popup_CostumeInfo";

    public void SetCard( Global_ClothesItemInfo item_info )
    {
        m_item_info = item_info;

        Card.Init(item_info.item_index, 0);
    }

    public void Active( bool isActive )
    {
        if (isActive == false)
        {
            m_item_info = null;
        }
        Card.gameObject.SetActive(isActive);
    }

    public void ShowDetailCard()
    {
        if (m_item_info != null)
        {
            UIPanel panel = PanelManager.GetPanel(STRING_COSTUME_SET);

            // If the popup panel is not found, the request is dropped.
            if (panel != null)
            {
                Popup_CostumeInfo popup_costumeinfo = panel.GetComponent<Popup_CostumeInfo>();
                popup_costumeinfo.ShowPopup(m_item_info);
            }
        }
    }
}
