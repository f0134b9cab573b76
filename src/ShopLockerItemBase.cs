/*
 * Base behaviour for one shop or locker list entry. Subclasses fill it through SetDefaultItemInfo,
 * which sets the name label, the stored indexes, the costume preview and a type icon. A click
 * reports the entry to the parent object by SendMessage.
 */
using UnityEngine;
using Shared;


public class ShopLockerItemBase : MonoBehaviour
{
	public UILabel			label_Name;
	public UISprite			sprite_Type;
	public CostumeItem		costumeItem;
	public GameObject		parent;

	/// <summary>
	/// A value of -1 means there is no product sequence, and clicks then report itemIdx instead.
	/// </summary>
	protected int productSeq = 0;
	protected int itemIdx = 0;


	public void OnBtn_Item()
	{
		// Sends productSeq unless it is -1. For example, productSeq 0, the value before
		// SetDefaultItemInfo runs, is sent as 0, while -1 sends itemIdx.
		if (parent != null)
		{
			// 상품 SEQ 가 있는 아바타 상점 리스트ITEM 들은 상품 SEQ를 기준으로 정보를 획득한다.
			parent.SendMessage("OnBtn_Item", productSeq != -1 ? productSeq : itemIdx);
		}
	}

    protected void SetDefaultItemInfo(int item_idx, string name, int product_seq)
    {
        label_Name.text = name;
        itemIdx = item_idx;
        productSeq = product_seq;
        costumeItem.Set(itemIdx);
        // BottomLabel은 하위 상속 클래스에서 갱신되니 여기서 하지 않는다.
        SetSpriteType(itemIdx);
    }

    public void SetSpriteType(int itemIdx)
    {
		// The parameter shadows the itemIdx field, so the icon follows the argument, not the
		// stored index.
		IndexSystem.eIndexType idxType = IndexSystem.GetType(itemIdx);
		if (idxType == IndexSystem.eIndexType.EQUIP)
		{
			//의상
			var equipItem = EquipItemTable.GetInfo(itemIdx);
			// Equipment gets an icon by equip type; an unknown type or an index missing from
			// EquipItemTable hides the icon.
			if (equipItem != null)
			{
				switch (equipItem.equip_type)
				{
					case Shared.eEquipType.CLOTH:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_set";
                        break;
					case Shared.eEquipType.CLOTH_DOWN:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_bottom";
                        break;
					case Shared.eEquipType.CLOTH_UP:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_top";
						break;
					case eEquipType.HAND:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_gloves";
						break;
					case eEquipType.FOOT:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_shoes";
						break;
					case eEquipType.HEAD:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_hair";
						break;
					case eEquipType.GLASSES:
						sprite_Type.gameObject.SetActive(true);
						sprite_Type.spriteName = "shop_icon_glass";
						break;
					default:
						sprite_Type.gameObject.SetActive(false);
						break;
				}
			}
			else
			{
				sprite_Type.gameObject.SetActive(false);
			}
		}
		// 볼
		else if (idxType == IndexSystem.eIndexType.BALL)
		{
			sprite_Type.gameObject.SetActive(true);
			sprite_Type.spriteName = "shop_icon_ball";
		}
		// 채
		else if (idxType == IndexSystem.eIndexType.CLUBSET)
		{
			sprite_Type.gameObject.SetActive(true);
			sprite_Type.spriteName = "shop_icon_club";
		}
		else
		{
			// Any other index type hides the icon, so no earlier icon stays visible.
			sprite_Type.gameObject.SetActive(false);
		}
    }

	public int GetItemIdx()
	{
		return itemIdx;
	}
}
