// Stand-in for the DraveLio store SDK (the IAP class the game calls and its data types; the interface and
// IAPResult are the game's own, in src/DraveLio). There is no store here: every call answers through its
// listener on the next frame. The queries (create, initialize, pending purchases, consume) succeed with empty
// lists; the SKU list holds the products the game sells for gems (the market item IDs of its gem table), each at
// its table price; a purchase answers unpaid (a plain IAPResult: not a success, response 0) with no purchase.
// Only a test's own TestResult / TestPurchase changes those answers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine;

namespace DraveLio.IAP
{
	public static class ResultCode
	{
		public const int SUCCESS = 0;
		public const int PARAMETER_INVALIDATE = 1;
		public const int MARKET_ERROR = 2;
		public const int NO_SUPPORTED_API = 3;
		public const int EXCEPTION_OCCURE = 4;
	}

	public static class IAP
	{
		/// <summary>Test hooks: the result and purchase every answer carries; unset, queries succeed and a purchase is unpaid.</summary>
		public static IAPResult TestResult;
		public static Purchase TestPurchase;

		public static StoreType Store;
		public static string SkuGameCode;

		static IAPResult Result()
		{
			return TestResult ?? FromJson("{\"Response\":0,\"Message\":\"\",\"SUCC\":true}");
		}

		/// <summary>Fills an IAPResult as the SDK does from its JSON answer: each key sets the field of that name.</summary>
		static IAPResult FromJson(string json)
		{
			IAPResult result = new IAPResult();
			JsonData data = JsonMapper.ToObject<JsonData>(json);
			foreach (string key in data.Keys)
			{
				FieldInfo field = typeof(IAPResult).GetField(key, BindingFlags.Instance | BindingFlags.NonPublic);
				if (field == null) continue;
				JsonData v = data[key];
				field.SetValue(result, field.FieldType == typeof(int) ? (int)v : field.FieldType == typeof(bool) ? (bool)v : (object)(string)v);
			}
			return result;
		}

		public static void createIAP(StoreType storeType, bool debuggable, OnCreateIAPDelegate listener)
		{
			Store = storeType;
			IAPListener.Post(() => listener(Result()));
		}

		public static void startupSkuService(StoreType storeType, string gameCode)
		{
			SkuGameCode = gameCode;
		}

		public static void initialize(string applicationId, OnInitializeDelegate listener)
		{
			IAPListener.Post(() => listener(Result()));
		}

		public static void getRemainTransactions(OnGetRemainTransactionsDeleate listener)
		{
			IAPListener.Post(() => listener(Result(), new List<Purchase>()));
		}

		public static void consumeItems(List<Purchase> purchases, OnConsumeItemsDelegate listener)
		{
			IAPListener.Post(() => listener(Result()));
		}

		public static void purchase(PurchaseData data, OnPurchaseDelegate listener)
		{
			Debug.Log("[IAP] purchase " + data.productId + " (no store here)");
			IAPListener.Post(() => listener(TestResult ?? new IAPResult(), TestPurchase));
		}

		public static void skuList(string skuInfo, OnSkuDelegate listener)
		{
			var skus = new List<IAPSku>();
			foreach (string country in Shared.ChargeInfoTable_GEM.GetStoreCountryCodeList())
				foreach (Shared.ChargeInfo_GEM gem in Shared.ChargeInfoTable_GEM.GetOnSaleTrophyItem(country, Shared.eMarketCode.GOOGLE_PLAY))
				{
					if (skus.Exists(s => s.getProductId() == gem.billingName)) continue;
					var sku = new IAPSku();
					sku.setProductId(gem.billingName);
					sku.setItemId(gem.billingName);
					sku.setDispName(gem.billingName);
					sku.setAmount(gem.item_price[(int)Shared.eMarketCode.GOOGLE_PLAY]);
					sku.setDispAmount(gem.item_price[(int)Shared.eMarketCode.GOOGLE_PLAY]);
					skus.Add(sku);
				}
			IAPListener.Post(() => listener(Result(), skus));
		}
	}

	/// <summary>Hands the store's answers to their listeners on the next frame, as the store's callbacks arrive.</summary>
	public class IAPListener : MonoBehaviour
	{
		static IAPListener instance;
		static readonly List<Action> pending = new List<Action>();

		public static void Post(Action answer)
		{
			pending.Add(answer);
			if (instance == null)
			{
				GameObject go = new GameObject("IAPListener");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<IAPListener>();
			}
		}

		void Update()
		{
			if (pending.Count == 0) return;
			Action[] answers = pending.ToArray();
			pending.Clear();
			foreach (Action answer in answers) answer();
		}
	}

	public class PurchaseData
	{
		public string userKey;
		public string storeType;
		public long transactionId;
		public string productId;

		public PurchaseData(string userKey, string storeType, long transactionId, string productId)
		{
			this.userKey = userKey;
			this.storeType = storeType;
			this.transactionId = transactionId;
			this.productId = productId;
		}
	}

	public class Purchase : IPurchase
	{
		public long transactionId;
		public string itemId, productId, transactionIdOnMarket, currencyCodeOnMarket, amountMicrosOnMarket;
		public string ipaddr, purchaseData, signature, receipt, promoFlag;

		public long getTransactionId() { return transactionId; }
		public void setTransactionId(long id) { transactionId = id; }
		public string getItemId() { return itemId; }
		public string getProductId() { return productId; }
		public string getTransactionIdOnMarket() { return transactionIdOnMarket; }
		public string getCurrencyCodeOnMarket() { return currencyCodeOnMarket; }
		public string getAmountMicrosOnMarket() { return amountMicrosOnMarket; }
		public string getIpaddr() { return ipaddr; }
		public string getPurchaseData() { return purchaseData; }
		public string getSignature() { return signature; }
		public string getReceipt() { return receipt; }
		public string getPromoFlag() { return promoFlag; }

		public void toJSONWriter(ref JsonWriter w)
		{
			w.WriteObjectStart();
			w.WritePropertyName("transactionId"); w.Write(transactionId);
			w.WritePropertyName("itemId"); w.Write(itemId);
			w.WritePropertyName("productId"); w.Write(productId);
			w.WritePropertyName("transactionIdOnMarket"); w.Write(transactionIdOnMarket);
			w.WritePropertyName("currencyCodeOnMarket"); w.Write(currencyCodeOnMarket);
			w.WritePropertyName("amountMicrosOnMarket"); w.Write(amountMicrosOnMarket);
			w.WritePropertyName("ipaddr"); w.Write(ipaddr);
			w.WritePropertyName("purchaseData"); w.Write(purchaseData);
			w.WritePropertyName("signature"); w.Write(signature);
			w.WritePropertyName("receipt"); w.Write(receipt);
			w.WritePropertyName("promoFlag"); w.Write(promoFlag);
			w.WriteObjectEnd();
		}

		public string toJSONString()
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter w = new JsonWriter(sb);
			toJSONWriter(ref w);
			return sb.ToString();
		}
	}

	public class IAPSku : ISku
	{
		public class Reward
		{
			public string itemId;
			public int quantity;
		}

		string productId, itemId, marketId, amount, currencyCd, currencySymbol, dispAmount, dispName, dispNote, dsntRate, imgUrl;
		List<Reward> rewards = new List<Reward>();

		public string getProductId() { return productId; }
		public string getItemId() { return itemId; }
		public string getMarketId() { return marketId; }
		public string getAmount() { return amount; }
		public string getCurrencyCd() { return currencyCd; }
		public string getCurrencySymbol() { return currencySymbol; }
		public string getDispAmount() { return dispAmount; }
		public string getDispName() { return dispName; }
		public string getDispNote() { return dispNote; }
		public string getDsntRate() { return dsntRate; }
		public string getImgUrl() { return imgUrl; }
		public List<Reward> getRewards() { return rewards; }
		public void setProductId(string v) { productId = v; }
		public void setItemId(string v) { itemId = v; }
		public void setMarketId(string v) { marketId = v; }
		public void setAmount(string v) { amount = v; }
		public void setCurrencyCd(string v) { currencyCd = v; }
		public void setCurrencySymbol(string v) { currencySymbol = v; }
		public void setDispAmount(string v) { dispAmount = v; }
		public void setDispName(string v) { dispName = v; }
		public void setDispNote(string v) { dispNote = v; }
		public void setDsntRate(string v) { dsntRate = v; }
		public void setImgUrl(string v) { imgUrl = v; }
		public void setRewards(List<Reward> v) { rewards = v; }
	}
}
