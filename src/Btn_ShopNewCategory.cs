/*
 * Shop category tab that swaps its background sprite when selected or deselected, and shows or
 * hides the product page assigned through SetProductPage.
 */
using UnityEngine;

public class Btn_ShopNewCategory : Btn_Base
{
	public UIButton Button_Base;

	public UILabel Text_Category;

	private ShopNew_Base m_ProductPage;

	public override void SelectButton()
	{
		Button_Base.normalSprite = "bt_01";
		// The page is refreshed before it is shown. With no page assigned, only the sprite
		// changes.
		if (m_ProductPage != null)
		{
			m_ProductPage.RefrashPageInfo();
			m_ProductPage.gameObject.SetActive(true);
		}
	}

	public override void DeselectButton()
	{
		Button_Base.normalSprite = "bt_02";
		if (m_ProductPage != null)
		{
			m_ProductPage.gameObject.SetActive(false);
		}
	}

	public void SetProductPage(ShopNew_Base productPage)
	{
		m_ProductPage = productPage;
	}

	public void SetProductName(string product_name_key)
	{
		Text_Category.text = Localization.Get(product_name_key);
	}

	public void OnBtn_ShopCategory()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
	}
}
