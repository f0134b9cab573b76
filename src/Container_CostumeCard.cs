/*
 * Passes card data and activation to one slot of the costume card array, ignoring any index
 * outside the array's bounds.
 */
using Shared;
using UnityEngine;

public class Container_CostumeCard : MonoBehaviour
{
	public Slot_CostumeCard[] Slot_CostumeCard;

	public void SetCard(Global_ClothesItemInfo item_info, int slotIndex)
	{
		if (slotIndex >= 0 && Slot_CostumeCard.Length > slotIndex)
		{
			Slot_CostumeCard[slotIndex].SetCard(item_info);
		}
	}

	public void ActiveSlot(int slotIndex, bool isActive)
	{
		if (slotIndex >= 0 && Slot_CostumeCard.Length > slotIndex)
		{
			Slot_CostumeCard[slotIndex].Active(isActive);
		}
	}
}
