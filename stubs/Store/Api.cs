// Stand-in for the DraveLio store SDK's API data helpers (DraveLioJ.Api): the SKU query, the list of
// purchases still to be verified, and one item's result of the billing server's verify.
using System.Collections.Generic;
using System.Text;
using DraveLio.IAP;
using LitJson;

namespace DraveLioJ.Api
{
	public class SkuData
	{
		public string skuGroup;

		public SkuData(string skuGroup)
		{
			this.skuGroup = skuGroup;
		}

		public string toJSONString()
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter w = new JsonWriter(sb);
			w.WriteObjectStart();
			w.WritePropertyName("skuGroup"); w.Write(skuGroup);
			w.WriteObjectEnd();
			return sb.ToString();
		}
	}

	/// <summary>The purchases still pending, in the order the store gave them.</summary>
	public class RemainData
	{
		List<Purchase> purchases;

		public RemainData(List<Purchase> purchases)
		{
			this.purchases = new List<Purchase>(purchases);
		}

		public List<Purchase> getRemainData()
		{
			return purchases;
		}
	}

	public class BillingVerifyResult
	{
		public string itemId;
	}
}
