/*
 * Popup announcing a received mail item. For equipment it chooses which stat area to show, then
 * hands the built title to ItemPopup's Initialize.
 */
using GARVEDEX;
using LitJson;
using Shared;
using UnityEngine;

public class Popup_TakeGift : ItemPopup
{
	public GameObject area_ClubDesc;
	public GameObject area_ClothDesc;
	public GameObject area_AccDesc;
	public UILabel[] label_ClubVals;
	public UILabel[] label_AccDescs;
	public UILabel[] label_ClothDescs;

	public void SetData(MailItemInfo item)
	{
		eItemType itemIndex = IndexSystem.ToItemType(IndexSystem.GetType(item.itemIndex));
		// Non-equipment items return before base.Initialize, so the popup is left unfilled.
		if (itemIndex != eItemType.EQUIP)
		{
			return;
		}
		BaseEquipItemInfo info = EquipItemTable.GetInfo(item.itemIndex);
		BaseItemInfo baseItemInfo = info;
		eEquipType costumeType = IndexSystem.GetCostumeType(item.itemIndex);
		// Any other equip type leaves the three areas as they were.
		switch (costumeType)
		{
		case eEquipType.CLOTH:
		case eEquipType.CLOTH_UP:
		case eEquipType.CLOTH_DOWN:
		case eEquipType.HAND:
		case eEquipType.FOOT:
			this.area_AccDesc.SetActive(false);
			this.area_ClubDesc.SetActive(false);
			this.area_ClothDesc.SetActive(false);
			break;
		case eEquipType.HEAD:
		case eEquipType.GLASSES:
			this.area_ClubDesc.SetActive(false);
			this.area_ClothDesc.SetActive(false);
			this.area_AccDesc.SetActive(true);
			// Accessories show their experience bonus when it is positive, otherwise their gold
			// bonus; the G format drops trailing zeros, so 5 gives "+5%".
			if (info.exp_gauge_enhance > 0)
			{
				this.label_AccDescs[0].text = "경험치";
				this.label_AccDescs[1].text = string.Format("+{0:G}%", info.exp_gauge_enhance);
			}
			else
			{
				this.label_AccDescs[0].text = "획득골드";
				this.label_AccDescs[1].text = string.Format("+{0:G}%", info.gold_enhance);
			}
			break;
		}
		string title = baseItemInfo.name + " 획득!";
		base.Initialize(title, string.Empty, item.itemIndex, true);
	}
}
