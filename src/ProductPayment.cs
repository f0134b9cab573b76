/*
 * Holds one shop product and exposes its price, treating it as a gold sale whenever its gold cost
 * is above 0. Every getter returns false or 0 when no product is set.
 */
using UnityEngine;
using Shared;

public class ProductPayment : MonoBehaviour 
{
	BaseShopProduct product_info;
	
	public BaseShopProduct Product
	{
		get { return product_info; }
		set { product_info = value; }
	}
	
	public void SetProduct(BaseShopProduct product)
	{
		product_info = product;
	}
	
	public bool SalesByGold
	{
		get 
		{
			if(product_info != null && product_info.deduct_gold > 0)
				return true;
			
			return false;
		}
	}
	
	public int DeductAmount
	{
		get 
		{
			if(product_info != null)
			{	
				// A product with gold 0 and trophy 5 returns 5; with gold 3 it returns 3 whatever
				// the trophy cost.
				if(SalesByGold)
					return product_info.deduct_gold;
				
				return product_info.deduct_trophy;
			}
			
			return 0;
		}
	}
	
	public int DeductGold
	{
		get
		{
			if(product_info != null)
			{	
				return product_info.deduct_gold;
			}
			
			return 0;
		}
	}
	
	public int DeductTrophy
	{
		get
		{
			if(product_info != null)
			{	
				return product_info.deduct_trophy;
			}
			
			return 0;
		}
	}
}
