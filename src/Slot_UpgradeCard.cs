/*
 * Holds one clothes item for the costume enchant screen and shows it on the costume card by its
 * item index.
 */
using UnityEngine;

public class Slot_UpgradeCard : MonoBehaviour
{
    // Inpsector variable.
    public CostumeCard Card;
    public UIButton Button;



    // Local variable.
    Shared.Global_ClothesItemInfo m_item_info;
    ShopCostume_Enchant m_parent;

    public void SetCard(ShopCostume_Enchant parent, Shared.Global_ClothesItemInfo item_info)
    {
        m_parent = parent;
        m_item_info = item_info;

        Card.Init(item_info.item_index, 0);
    }
}
