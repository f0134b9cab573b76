/*
 * Shows one buff item entry in the item popup: its icon, a count badge and a selection highlight,
 * with clicks forwarded to the owning popup. The popup calls Set_Item once per entry. Select turns
 * on the highlight and asks the popup to change the selection, and the popup then calls
 * OnBtn_Unselect on the entry selected before.
 */
using UnityEngine;
using Shared;

public class InGame_Popup_ItemList_Item : MonoBehaviour {

	public UISprite sprite_Item;
	public UISprite Sprite_Select;

	public UISprite Sprite_CountBg;
	public UILabel Label_Count;

	private BuffItemInfo m_info;
	private ItemInstance m_instance;

	private InGame_Popup_Item parent;

	public void Set_Item(BuffItemInfo info, InGame_Popup_Item p)
	{
		this.m_info = info;
		this.parent = p;

		sprite_Item.spriteName = info.imgName;
		sprite_Item.MakePixelPerfect ();

		// Without an item table entry, the method returns here, leaving the badge in its prefab
		// state and the highlight untouched.
		ItemInfo bool_type = Global_ItemTable.GetItemInfo (this.m_info.index);

		if (bool_type == null)
		{
			return;
		}

		if (bool_type.item_type_cd == (int)eGlobal_ItemType.BUFF)
		{
			// Items of BUFF type are drawn at 60% of their pixel-perfect size.
			this.sprite_Item.transform.localScale = Vector3.one * 0.6f;
		}

		// The badge appears only for an owned item with a count above 0: a count of 3 shows "3",
		// and 0 or no entry hides it.
		InventoryItem<BuffItemInfo, ItemInstance> item = CommonDataCenter.m_Inventory.GetBuffItem (m_info.index);

		if (item == null)
		{
			this.Sprite_CountBg.gameObject.SetActive(false);
			this.Label_Count.gameObject.SetActive (false);
		}
		else
		{
			if (item.instance.remain_count > 0)
			{
				this.Sprite_CountBg.gameObject.SetActive (true);
				this.Label_Count.gameObject.SetActive (true);
				this.Label_Count.text = item.instance.remain_count.ToString();
			}
			else
			{
				this.Sprite_CountBg.gameObject.SetActive (false);
				this.Label_Count.gameObject.SetActive (false);
			}
		}

		this.Sprite_Select.gameObject.SetActive (false);
	}

	/// <summary>
	/// Uses the same rule as Set_Item, with the count coming from a server reply.
	/// </summary>
	public void Update_Count(int n)
	{
		if (n > 0)
		{
			this.Sprite_CountBg.gameObject.SetActive (true);
			this.Label_Count.gameObject.SetActive (true);
			this.Label_Count.text = n.ToString();
		}
		else
		{
			this.Sprite_CountBg.gameObject.SetActive (false);
			this.Label_Count.gameObject.SetActive (false);
		}
	}

	public void OnBtn_Click()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0);
		this.Select ();
	}

	/// <summary>
	/// The highlight is turned on before the popup is notified; if this entry is already selected,
	/// the popup returns early and the highlight stays on.
	/// </summary>
	public void Select()
	{
		this.Sprite_Select.gameObject.SetActive (true);
		this.parent.Set_SelectedItem_Info (this.m_info);
	}

	public void OnBtn_Unselect()
	{
		this.Sprite_Select.gameObject.SetActive (false);
	}
}
