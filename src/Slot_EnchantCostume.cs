/*
 * One selectable costume card in the enchant screen. InitSlot records the item's sequence, shows
 * the card only if the item index is in the clothes table, and styles the selection overlay for
 * the given state: TARGET gets a red label and a T badge, and MATERIAL gets a white label and the
 * pick number. Pressing the slot passes the stored sequence to the parent ShopCostume_Enchant,
 * except during the tutorial.
 */
using UnityEngine;

public class Slot_EnchantCostume : MonoBehaviour
{
    public enum eSlotEnchantState
    {
        NONE,
        TARGET,
        MATERIAL,
        IN_USE,
    }

    public CostumeCard_BigNew Card_Costume;

    public GameObject Obj_Selected;
    public GameObject Obj_Mark;
    public UISprite Sprite_OutLine;
    public UILabel Text_Selected;

    public UILabel Text_Num;
    public UISprite Sprite_Num;

    /// <summary>
    /// Sequence of the costume shown; ActiveSlot(false) resets it to 0, and a press then reports 0.
    /// </summary>
    long m_costume_seq = 0;

    public ShopCostume_Enchant m_parent;

    public void InitSlot(Shared.Global_ClothesItemInstance item_info, eSlotEnchantState state, int selectNum)
    {
        // The sequence is stored even when the item is not in the table and the card stays hidden.
        m_costume_seq = item_info.item_seq;

        Shared.Global_ClothesItemInfo itemInfo = Shared.Global_ClothesItemTable.GetItemInfo(item_info.item_index);
        if (itemInfo == null)
        {
            Card_Costume.gameObject.SetActive(false);
        }
        else
        {
            Card_Costume.gameObject.SetActive(true);
            Card_Costume.Init(item_info);
        }
        switch (state)
        {
            case eSlotEnchantState.NONE:
                {
                    Obj_Selected.SetActive(false);
                }
                break;
            case eSlotEnchantState.TARGET:
                {
                    Obj_Selected.SetActive(true);
                    Obj_Mark.SetActive(true);
                    Sprite_OutLine.spriteName = "box_09_line3";
                    Text_Selected.text = Localization.Get("SHOP_COSTUME_ENCHANT_UPGRADE");
                    // Colour channels are written as byte values divided by 255, which gives a red
                    // tint.
                    Text_Selected.color = new Color(255.0f / 255.0f, 66.0f / 255.0f, 66.0f / 255.0f);
                    Text_Num.text = "T";
                    Sprite_Num.spriteName = "bt_15";
                }
                break;
            case eSlotEnchantState.MATERIAL:
                {
                    Obj_Selected.SetActive(true);
                    Obj_Mark.SetActive(true);
                    Sprite_OutLine.spriteName = "box_09_line";
                    Text_Selected.text = Localization.Get("SHOP_COSTUME_ENCHANT_SELECTED");
                    Text_Selected.color = Color.white;
                    // selectNum is shown only in the MATERIAL state.
                    Text_Num.text = selectNum.ToString();
                    Sprite_Num.spriteName = "bt_01";
                }
                break;
            // IN_USE shows the overlay with no mark or text and keeps whatever outline and badge
            // sprites the slot last had.
            case eSlotEnchantState.IN_USE:
                {
                    Obj_Selected.SetActive(true);
                    Obj_Mark.SetActive(false);
                    Text_Selected.text = string.Empty;
                }
                break;
        }
    }
    /// <summary>
    /// Turning a slot on only shows the card; turning it off also hides the overlay and clears the
    /// sequence.
    /// </summary>
    public void ActiveSlot(bool isActive)
    {
        Card_Costume.gameObject.SetActive(isActive);
        if (!isActive)
        {
            Obj_Selected.SetActive(isActive);
            m_costume_seq = 0;
        }
    }

    public void OnBtn_ToggleSelect()
    {
        // Presses are ignored while the tutorial runs.
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            return;
        }

        if (m_parent != null)
        {
            m_parent.SelectCard(m_costume_seq);
        }
    }
}
