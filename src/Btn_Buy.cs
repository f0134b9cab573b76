/*
 * Sets up a purchase button's price display. It shows either a cash label with a currency code, or
 * an icon-and-number row used for card packs, trophies and gold. Each setter first makes the
 * button's GameObject active, then chooses which of the two rows is visible.
 */
using UnityEngine;

public class Btn_Buy : MonoBehaviour
{
	public UIButton Button;

	public GameObject Obj_Cash;

	public UILabel Text_PriceCash;

	public GameObject Obj_Trophy;

	public UISprite Sprite_PriceIcon;

	public UILabel Text_Price;

	public void SetCash(string currencyCd, string price)
	{
		SetActive(true);
		Obj_Trophy.SetActive(false);
		Obj_Cash.SetActive(true);
		// For example, ("USD", "0.99") displays "USD 0.99".
		Text_PriceCash.text = $"{currencyCd} {price}";
	}

	public void SetCardPack(int packNum)
	{
		SetActive(true);
		Obj_Trophy.SetActive(true);
		Obj_Cash.SetActive(false);
		Sprite_PriceIcon.spriteName = "costume_drawbox_s";
		Sprite_PriceIcon.MakePixelPerfect();
		// N0 adds group separators, so 1500 becomes "X 1,500" in an English culture.
		Text_Price.text = $"X {packNum:N0}";
	}

	/// <summary>
	/// Both rows are hidden first, so a type other than 10 or 11 leaves the button active with no
	/// price shown.
	/// </summary>
	public void SetPrice(int type, int price)
	{
		SetActive(true);
		Obj_Cash.SetActive(false);
		Obj_Trophy.SetActive(false);
		switch (type)
		{
		case 10:
			SetTrophy(price);
			break;
		case 11:
			SetGold(price);
			break;
		}
	}

	private void SetTrophy(int price)
	{
		Obj_Trophy.SetActive(true);
		Sprite_PriceIcon.spriteName = "trophy";
		Sprite_PriceIcon.MakePixelPerfect();
		Text_Price.text = $"{price:N0}";
	}

	private void SetGold(int price)
	{
		Obj_Trophy.SetActive(true);
		Sprite_PriceIcon.spriteName = "gold";
		Sprite_PriceIcon.MakePixelPerfect();
		Text_Price.text = $"{price:N0}";
	}

	public void SetActive(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}
}
