/*
 * Shows gold and trophy counts on two optional labels and opens the social gold popup preset with
 * them. Setting Gold or Trophy stores the value and rewrites its label with grouped thousands,
 * such as 1234567 as 1,234,567 in a culture that uses commas.
 */
using UnityEngine;

public class GoldAndTrophy : MonoBehaviour
{
	public UILabel label_Gold;

	public UILabel label_Trophy;

	protected int gold;

	protected int trophy;

	public int Gold
	{
		get
		{
			return gold;
		}
		set
		{
			gold = value;
			SetGold();
		}
	}

	public int Trophy
	{
		get
		{
			return trophy;
		}
		set
		{
			trophy = value;
			SetTrophy();
		}
	}

	private void SetGold()
	{
		if (label_Gold != null)
		{
			label_Gold.text = string.Format("{0:n0}", gold);
		}
	}

	private void SetTrophy()
	{
		if (label_Trophy != null)
		{
			label_Trophy.text = string.Format("{0:n0}", trophy);
		}
	}

	private void OnBtn_ChargeGold()
	{
		// Acts only if the SocialGoldPopup panel already exists. It shows the popup before handing
		// over the current values and the category.
		UIPanel panel = PanelManager.GetPanel("SocialGoldPopup");
		if (panel != null)
		{
			Popup_SocialGoldItem component = panel.gameObject.GetComponent<Popup_SocialGoldItem>();
			component.show();
			component.Gold = gold;
			component.Trophy = trophy;
			component.SetSelectedCategory(Popup_SocialGoldItem.eSocialGoldItemCategory.GOLD);
		}
	}

	private void OnBtn_ChargeTrophy()
	{
		UIPanel panel = PanelManager.GetPanel("SocialGoldPopup");
		if (panel != null)
		{
			Popup_SocialGoldItem component = panel.gameObject.GetComponent<Popup_SocialGoldItem>();
			component.show();
			component.Gold = gold;
			component.Trophy = trophy;
			// The trophy button opens the CASH category.
			component.SetSelectedCategory(Popup_SocialGoldItem.eSocialGoldItemCategory.CASH);
		}
	}
}
