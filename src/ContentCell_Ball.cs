/*
 * Fills a shop list cell for a ball item from the ball item table, showing the ball's durability
 * and its enchant bonus text.
 */
using Shared;
using UnityEngine;

public class ContentCell_Ball : UIWrapContentCell_Shop
{
	public UILabel Label_Durability;

	public override void SetCellInfoFromIndex(int index)
	{
		// Returns early when itemIndex already equals the requested index, so the same item is not
		// rebuilt. A missing table entry still runs the base call but leaves these labels
		// untouched.
		if (itemIndex == index)
		{
			return;
		}
		base.SetCellInfoFromIndex(index);
		Global_BallItemInfo itemInfo = Global_BallItemTable.GetItemInfo(index);
		if (itemInfo != null)
		{
			Label_Durability.text = string.Format("{0} [fff000]{1}", Localization.Get("ALL_TITLE_DURABILITY"), itemInfo.max_durability);
			string itemName = NSUtils.eEnchantBonusTypeToString((eEnchantBonusType)itemInfo.ball_option_cd);
			float itemValue = itemInfo.ball_option_value;
			// The bonus type picks the format string that the option value is written into.
			string format = NSUtils.eEnchantBonusTypeToValueFormat((eEnchantBonusType)itemInfo.ball_option_cd);
			string itemDesc = string.Format(format, itemValue);
			SetContentCellInfo(null, itemName, itemDesc, index, -1, eGlobal_ItemType.GOLD, isLevelLockedItem, false, false);
		}
	}

	public override void OnClick_Cell()
	{
		base.OnClick_Cell();
	}
}
