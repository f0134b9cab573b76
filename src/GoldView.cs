/*
 * Keeps a gold label in step with CommonDataCenter by polling each frame, and opens the social
 * gold popup on the gold tab when its button is pressed.
 */
using UnityEngine;

public class GoldView : MonoBehaviour
{
	public UILabel lbGoldText;

	public GameObject pfPopup_SocialGold;

	/// <summary>
	/// Starting at -1 makes the first Update always write the label.
	/// </summary>
	private int gold = -1;

	private void Start()
	{
	}

	private void Update()
	{
		if (CommonDataCenter.GetGOLD() != gold)
		{
			gold = CommonDataCenter.GetGOLD();
			// The #,# format shows zero as an empty string.
			lbGoldText.text = gold.ToString("#,#");
		}
	}

	public void OnButton_ChargeGold()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		UIPanel panel = PanelManager.GetPanel("SocialGoldPopup");
		if (panel == null)
		{
			// Creates the panel from the prefab on first use. The popup then gets cash as its
			// Trophy value.
			panel = PanelManager.CreatePanel(pfPopup_SocialGold, "SocialGoldPopup", false, eCameraType.UI);
		}
		Popup_SocialGoldItem component = panel.gameObject.GetComponent<Popup_SocialGoldItem>();
		PanelManager.ShowPanel("SocialGoldPopup", false);
		if (component != null)
		{
			component.show();
			component.Gold = gold;
			component.Trophy = CommonDataCenter.GetCASH();
			component.SetSelectedCategory(Popup_SocialGoldItem.eSocialGoldItemCategory.GOLD);
		}
	}
}
