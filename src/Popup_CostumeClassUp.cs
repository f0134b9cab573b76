/*
 * Shows a costume's grade, rank, stats and exp slider, and up to Slot_Cards.Length upgrade cards.
 * InitPopup hides all slots and zeroes the stats, and MakeUpgradeCard fills the slots in order.
 * Hide resets through InitPopup, so the popup is empty the next time it opens.
 */
using UnityEngine;
using Shared;

public class Popup_CostumeClassUp : MonoBehaviour 
{
	public UIGrid		Grid_Card;
	public Slot_UpgradeCard[]	Slot_Cards;		
	public UILabel[]	Text_StatNum;
	public UILabel		Text_Rank;
	public UISlider 	Slider_Exp;
	

	private int slot_index;
	private ShopCostume_Enchant m_parent;

	// Use this for initialization
	public void InitPopup(ShopCostume_Enchant parent)
	{
		m_parent = parent;
		for(int i = 0; i < Slot_Cards.Length; i++)
		{
			Slot_Cards[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < Text_StatNum.Length; i++)
		{
			Text_StatNum[i].text = "0";
		}

		slot_index = 0;
	}

	public void SetStat(int grade, int rank, float exp, int ability_type1, int ability_type2, int ability_value)
	{
		Text_Rank.text = string.Format("{0}-LV.{1}", NSUtils.GetClothesGradeName(grade), rank );
		for(int i = 0; i < Text_StatNum.Length; i++)
		{
			Text_StatNum[i].text = "0";
		}

		// Only the two indexed labels get ability_value, and both indices must be valid for
		// Text_StatNum. If they are equal, a single label is set.
		Text_StatNum[ability_type1].text = ability_value.ToString();
		Text_StatNum[ability_type2].text = ability_value.ToString();

		Slider_Exp.value = exp;
	}

	public void MakeUpgradeCard(Global_ClothesItemInfo item_info)
	{
		// Cards beyond the number of slots are silently dropped.
		if(slot_index >= Slot_Cards.Length)
		{
			return;
		}

		Slot_Cards[slot_index].SetCard(m_parent, item_info);
		Slot_Cards[slot_index].gameObject.SetActive(true);
		slot_index++;

		Grid_Card.Reposition();
	}

	public void OnBtn_Close()
	{
		Hide();
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		Grid_Card.Reposition();
	}

	public void Hide()
	{
		InitPopup(m_parent);
		base.gameObject.SetActive(false);
	}
}
