/*
 * Makes a slot clickable and reports its item to a target. Start wires a button message to
 * OnBtn_Slot. A click sends callbackFunc to target with the product sequence if it is positive,
 * otherwise with the item index.
 */
using UnityEngine;

public class EquipSlot : MonoBehaviour
{
	public CostumeItem costumeItem;

	private int itemIdx;

	private int productSeq;

	public GameObject target;

	public string callbackFunc;

	private void Start()
	{
		base.gameObject.AddComponent<UIButtonMessage>();
		base.gameObject.GetComponent<UIButtonMessage>().target = base.gameObject;
		base.gameObject.GetComponent<UIButtonMessage>().functionName = "OnBtn_Slot";
	}

	public void SetItemIdx(int idx, bool is_need_image = true, int product_seq = 0)
	{
		itemIdx = idx;
		productSeq = product_seq;
		if (is_need_image)
		{
			costumeItem.Set(itemIdx);
			costumeItem.gameObject.SetActive(true);
			productSeq = product_seq;
		}
		else
		{
			// Without an image the product sequence is cleared, so a later click reports the item
			// index instead.
			costumeItem.gameObject.SetActive(false);
			productSeq = 0;
		}
	}

	public void SetProductSeq(int product_seq)
	{
		productSeq = product_seq;
	}

	public int GetItemIdx()
	{
		return itemIdx;
	}

	public void OnBtn_Slot()
	{
		if (target != null)
		{
			if (productSeq > 0)
			{
				target.SendMessage(callbackFunc, productSeq);
			}
			else
			{
				target.SendMessage(callbackFunc, itemIdx);
			}
		}
	}
}
