/*
 * Lays out the in-app purchase contract. StoreType gives each store a fixed integer code. Apart
 * from setSkuZone and startupSkuService, IIAP's calls report back through an OnCallback listener,
 * whose onResponse gets a CallbackType naming the call answered and the reply as a string.
 * IResult, IPurchase and ISku describe a reply, a purchase and a catalogue entry through getters,
 * and the delegates at the end pair an IAPResult with each call's payload.
 */
using System;
using System.Collections.Generic;

namespace DraveLio.IAP
{
    /// <summary>
    /// Values are set explicitly, so a store code kept or sent as an int only keeps its meaning
    /// while these numbers stay unchanged; Dummy at 0 is what an unset StoreType holds.
    /// </summary>
    public enum StoreType : int
    {
        Dummy       = 0, ////< 상점 미지정 (테스트를 위한 가상 상점)
        GooglePlay  = 1, ////< google 스토어
        TalroBex       = 2, ////< nm 스토어
        TStore      = 3, ////< TStore 스토어
        NStore      = 4, ////< NStore 스토어 
        Cayenne     = 5, ////< Cayenne 스토어
        TDP         = 6, ////< TDP 스토어
        FET         = 7, ////< FET 스토어
        MOLWallet   = 8, ////< MOL Wallet 스토어
        OneTwoCall  = 9, ////< 1Two Call 스토어
        TrueMoney   = 10, ////< TrueMoney 스토어
        KakaoMarket = 11, ////< KakaoMarket 스토어
    }
    
    interface IIAP
    {
        void setSkuZone(string zone);
        void startupSkuService(StoreType storeType, string gameCode);
        void createIAP(StoreType storeType, bool debuggable, OnCallback listener);
        /// <summary>
        /// Takes the store as a string rather than a StoreType; how that text maps to a store is up
        /// to the implementation.
        /// </summary>
        void createIAP(string storeType, bool debuggable, OnCallback listener);
        void initialize(string applicationId, OnCallback listener);
        void getRemainTransactions(OnCallback listener);
        void consumeItems(string purchases, OnCallback listener);
        /// <summary>
        /// The transaction id is a 64-bit Int64, the same type as IPurchase's long
        /// getTransactionId.
        /// </summary>
        void purchase(string itemInfo, Int64 transactionId, OnCallback listener);
        void skuList(string skuInfo, OnCallback listener);
    }

    enum CallbackType
    {
        CREATE,
        INITIALIZE,
        GETREMAIN,
        CONSUME,
        PURCHASE,
        SKULIST,
    }
    // CALLBACK FUNCTION
    interface OnCallback
    {
        /// <summary>
        /// The reply arrives as a raw string, so the listener must switch on type to know which
        /// call answered and how to read it.
        /// </summary>
        void onResponse (CallbackType type, string response);
    }

    interface IResult
    {
        int getResponse();
        string getMessage();
        bool isSuccess();
        string toJSONString();
    }

    interface IPurchase
    {
        long getTransactionId();
        void setTransactionId(long transactionId);
        string getItemId();
        string getProductId();
        string getTransactionIdOnMarket();
        string getCurrencyCodeOnMarket();
        /// <summary>
        /// The market amount comes back as a string, so callers must parse it themselves.
        /// </summary>
        string getAmountMicrosOnMarket();
        string getIpaddr();
        string getPurchaseData();
        string getSignature();
        string getReceipt();
        string getPromoFlag();
        string toJSONString();
    }

    interface ISku
    {
        string getProductId();
    
        string getItemId();
      
        string getMarketId();
      
        string getAmount();
    
        string getCurrencyCd();
       
        string getCurrencySymbol();
    
        string getDispAmount();

        string getDispName();
        
        string getDispNote();
        
        string getDsntRate();
        
        string getImgUrl();

        List<IAPSku.Reward> getRewards();

        void setProductId(string productId);
        
        void setItemId(string itemId);
        
        void setMarketId(string marketId);
        
        void setAmount(string amount);

        void setCurrencyCd(string currencyCd);
    
        void setCurrencySymbol(string currencySymbol);

        void setDispAmount(string dispAmount);

        void setDispName(string dispName);
        
        void setDispNote(string dispNote);
        
        void setDsntRate(string dsntRate);

        void setImgUrl(string getImgUrl);

        void setRewards(List<IAPSku.Reward> rewards);
        
    }

    public delegate void OnPurchaseDelegate(IAPResult result, Purchase purchase);
    public delegate void OnSkuDelegate(IAPResult result, List<IAPSku> skuList);
    public delegate void OnGetRemainTransactionsDeleate(IAPResult result, List<Purchase> purchases);
    public delegate void OnConsumeItemsDelegate(IAPResult result);
    public delegate void OnCreateIAPDelegate(IAPResult result);
    public delegate void OnInitializeDelegate(IAPResult result);
}
