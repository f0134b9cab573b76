/*
 * Passes slot setup and activation to an array of costume slots by index and ignores any index
 * outside the array.
 */
using UnityEngine;
using Shared;

public class Container_EnchantCostume : MonoBehaviour
{
    public Slot_EnchantCostume[] Slot_Costume;

    public void SetCard(Global_ClothesItemInstance item_info, int slotIndex, Slot_EnchantCostume.eSlotEnchantState state, int selectNum = 0)
    {
        // An out-of-range index returns silently; for example, index 4 with four slots does
        // nothing.
        if (slotIndex < 0 || Slot_Costume.Length <= slotIndex)
            return;

        Slot_Costume[slotIndex].InitSlot(item_info, state, selectNum);
    }

    public void ActiveSlot(int slotIndex, bool isActive)
    {
        if (slotIndex < 0 || Slot_Costume.Length <= slotIndex)
            return;

        Slot_Costume[slotIndex].ActiveSlot(isActive);
    }
}
