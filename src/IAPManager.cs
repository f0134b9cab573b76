/*
 * Runs in-app billing as a state machine that advances once per frame. Update looks up the handler
 * for the current eIAPState in m_ProcessFunc and runs it, while store and server callbacks move
 * the state along. Initialize resets the session and creates the store connection, then the flow
 * checks pending rewards on the game server before settling in PURCHASE_WAIT. Purchase
 * re-initializes the store, asks the server for a transaction, buys through the IAP library and
 * sends the receipt for verification. Every verification reply goes through
 * BillingVerifyResponseFunc, which grants items, logs purchases and consumes whatever is held in
 * _purchases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using GARVEDEX;
using DraveLio.IAP;
using Shared;
using LitJson;
using DraveLioJ.Api;
using BelmeLia;

public class IAPManager : MonoBehaviour {

	/// <summary>
	/// Backing field for Instance, filled lazily on first access rather than in Awake.
	/// </summary>
	private static IAPManager _instance = null;
	/// <summary>
	/// Current state; Update indexes m_ProcessFunc with it, so it selects which handler runs each
	/// frame.
	/// </summary>
	private eIAPState _state = eIAPState.NONE;
	/// <summary>
	/// Marks whether the pending verify request restores remaining transactions (REMAIN) or follows
	/// a fresh buy (PURCHASE). BillingVerifyResponseFunc uses it to decide whether to log, and
	/// whether to consume after a server error.
	/// </summary>
	private ePurchaseType _purchaseType = ePurchaseType.NONE;
	
	private StoreType _storeType = StoreType.GooglePlay;
	
	private eBillingStoreType _eBillingStoreType;
	
	/// <summary>
	/// Purchases waiting for server verification and consumption. OnRemainTransaction and
	/// OnPurchase fill it; Purchase, Initialize and onConsumeItems empty it.
	/// </summary>
	List<Purchase> _purchases = new List<Purchase>();
	
    string _purchaseProductID = string.Empty;
	
    /// <summary>
    /// Player ID sent as the user key in every billing packet. It is read in Initialize, so
    /// Initialize must run before any purchase.
    /// </summary>
    string _userID = string.Empty;
    
	readonly string URL_GOOGLE_PLAY_SERVICE = "market://details?id=com.google.android.gms";
	
	readonly string KEY_TRANSPARENT_IAP = "TRANSPARENT_IAP";

    /// <summary>
    /// Handler table indexed by the integer value of eIAPState; slots left unset stay null and
    /// Update skips them. The array is static, so the IAPManager that last ran Awake owns the
    /// delegates.
    /// </summary>
    public static IAPProcessFunc[] m_ProcessFunc = new IAPProcessFunc[13];
    private DraveLio.IAP.PurchaseData mPurchaseData;

    public eIAPState GetState()
    {
        return _state;
    }

    void SetState(eIAPState state)
    {
        _state = state;
    }

	/// <summary>
	/// Returns the IAPManager already present in the scene if there is one, otherwise creates a new
	/// GameObject carrying one; the result is cached for later calls.
	/// </summary>
	public static IAPManager Instance
	{
		get
		{	
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(IAPManager)) as IAPManager;
				
				if (_instance == null)
				{
					_instance = new GameObject("IAPManager").AddComponent<IAPManager>();
				}
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		// Keeps the manager, and any callbacks still pending on it, alive across scene loads.
		Object.DontDestroyOnLoad(this);


        // Each ENTER_ handler moves to its plain state, whose handler then runs once or waits for a callback.
        m_ProcessFunc[(int)eIAPState.CREATEIAP] = IAPProcess_CreateIAP;
        m_ProcessFunc[(int)eIAPState.ENTER_CREATEIAP] = IAPProcess_EnterCreateIAP;

        m_ProcessFunc[(int)eIAPState.ENTER_REMAIN_CHECK] = IAPProcess_EnterRemainCheck;
        m_ProcessFunc[(int)eIAPState.REMAIN_CHECK] = IAPProcess_RemainCheck;

        m_ProcessFunc[(int)eIAPState.ENTER_RM_CHECK] = IAPProcess_EnterRMCheck;
        m_ProcessFunc[(int)eIAPState.RM_CHECK] = IAPProcess_RMCheck;
        m_ProcessFunc[(int)eIAPState.RM_CHECK_PENDING] = IAPProcess_RMCheckPending;

        m_ProcessFunc[(int)eIAPState.PURCHASE_WAIT] = IAPProcess_PurchaseWait;

        m_ProcessFunc[(int)eIAPState.INITIAP] = IAPProcess_InitIAP;
        m_ProcessFunc[(int)eIAPState.ENTER_INITIAP] = IAPProcess_EnterInitIAP;

        m_ProcessFunc[(int)eIAPState.ENTER_PURCHASE] = IAPProcess_EnterPurchase;
        m_ProcessFunc[(int)eIAPState.PURCHASE] = IAPProcess_Purchase;

    }

	private void IAPProcess_EnterCreateIAP()
	{
        SetState( eIAPState.CREATEIAP );
	}
	
	private void IAPProcess_CreateIAP()
	{
	}

    private void IAPProcess_EnterRemainCheck()
    {
        SetState(eIAPState.REMAIN_CHECK);
    }

	/// <summary>
	/// Asks the store for transactions that were bought but not yet consumed; the answer arrives in
	/// OnRemainTransaction.
	/// </summary>
	private void IAPProcess_RemainCheck()
	{
        IAP.getRemainTransactions(OnRemainTransaction);
	}

    private void IAPProcess_EnterRMCheck()
    {
        SetState(eIAPState.RM_CHECK);
    }

    /// <summary>
    /// Sends the RM reward check, then parks in RM_CHECK_PENDING. That state's empty handler keeps
    /// the request from being sent again on the next frame until the verify response moves the
    /// state on.
    /// </summary>
    private void IAPProcess_RMCheck()
    {
        OnCheckRMRemainReward(BillingVerifyResponseFunc);
        SetState(eIAPState.RM_CHECK_PENDING);
    }

    private void IAPProcess_RMCheckPending()
    {
    }

    /// <summary>
    /// Starts store initialization and then waits in INITIAP, whose handler does nothing;
    /// OnInitialize moves on to ENTER_PURCHASE on success.
    /// </summary>
    private void IAPProcess_EnterInitIAP()
    {
        string skuGroupName = "golfg";
        IAP.initialize(skuGroupName, OnInitialize);
        SetState(eIAPState.INITIAP);
    }

    void IAPProcess_InitIAP()
    {
    }

    /// <summary>
    /// Idle state reached when each flow ends; Update does nothing here until Purchase starts a new
    /// flow.
    /// </summary>
    void IAPProcess_PurchaseWait()
    {
    }
	
	/// <summary>
	/// Runs the current state's handler once per frame. A handler that changes the state causes the
	/// next frame to run the new state's handler.
	/// </summary>
	void Update()
	{
		if (m_ProcessFunc[(int)GetState()] != null)
		{
			m_ProcessFunc[(int)GetState()]();
		}
	}
	
	/// <summary>
	/// Resets purchase state and the player ID, then starts store creation; any purchases not yet
	/// consumed are dropped from the list here.
	/// </summary>
	public void Initialize()
	{
        SetState(eIAPState.NONE);

		_purchaseType = ePurchaseType.NONE;
		
		_purchases = new List<Purchase>();
		
        _purchaseProductID = string.Empty;
		
        _userID = NMSession.GetInstance().GetPlayerID();
        
		CreateIAP();
	}
	
	private void CreateIAP()
    {
        // The state is set before createIAP, so a callback that fires during the call leaves
        // ENTER_RM_CHECK in place instead of being overwritten.
        SetState(eIAPState.ENTER_CREATEIAP);

        IAP.createIAP(_storeType, true, OnCreateIAP);
    }
	
    /// <summary>
    /// Starts the SKU service for the same store and moves to the RM check regardless of what
    /// result.isSuccess() returns.
    /// </summary>
    public void OnCreateIAP(IAPResult result)
    {
        if (result.isSuccess())
        {
        }

        IAP.startupSkuService(_storeType, "golfg");

        SetState(eIAPState.ENTER_RM_CHECK);
    }
	
	
    void GoToGooglePlayServiceMarket()
    {
        Application.OpenURL(URL_GOOGLE_PLAY_SERVICE);
    }
	
    /// <summary>
    /// Handles the store's list of unconsumed transactions. With none, it goes straight to
    /// PURCHASE_WAIT; with some, it sends them to the server as a PU verify marked REMAIN; a store
    /// failure shows a popup that returns to the login scene.
    /// </summary>
    public void OnRemainTransaction(IAPResult result, List<Purchase> purchases)
    {
        if (result.isSuccess())
        {
            if (purchases != null && purchases.Count > 0)
            {
                CS_BillingVerify packetData = new CS_BillingVerify();
                packetData.verifyType = eBillingVerifyType.PU;

                RemainData tmpRemainData = new RemainData(purchases);
                List<Purchase> tmpRemains = tmpRemainData.getRemainData();

                StringBuilder sb = new StringBuilder();
                JsonWriter jsonWriter = new JsonWriter(sb);

                // Builds a JSON array in which each purchase writes its own element through
                // toJSONWriter, e.g. two pending purchases give "[{...},{...}]".
                jsonWriter.WriteArrayStart();
                for (int i=0; i< tmpRemains.Count; i++)
                {
                    _purchases.Add(purchases[i]);

                    Purchase purchaseComp = purchases[i];
                    purchaseComp.toJSONWriter(ref jsonWriter);
                }
                jsonWriter.WriteArrayEnd();

                packetData.appIdentifier = "com.fenreto.golfg";
                packetData.storeType = _eBillingStoreType;
                packetData.purchases = sb.ToString();
                packetData.userKey = _userID;

                _purchaseType = ePurchaseType.REMAIN;
		
                string jsonData = JsonMapper.ToPacketJson(packetData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

                PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerLoginAddress + "BILLING/BillingVerify.aspx", jsonData, BillingVerifyResponseFunc);
            }
            else
            {
                SetState(eIAPState.PURCHASE_WAIT);
            }
        }
        else
        {
            // Known failure codes map to localized messages, and any other code shows the raw code
            // and message; every branch returns to the login scene when confirmed.
            if (result.getResponse() == DraveLio.IAP.ResultCode.PARAMETER_INVALIDATE)
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_IAP_PARAMETER_INVALIDATE"), new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue);
            }
            else if (result.getResponse() == DraveLio.IAP.ResultCode.MARKET_ERROR)
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_IAP_MARKET_ERROR"), new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue);
            }
            else if (result.getResponse() == DraveLio.IAP.ResultCode.NO_SUPPORTED_API)
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_IAP_NO_SUPPORTED_API"), new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue);
            }
            else if (result.getResponse() == DraveLio.IAP.ResultCode.EXCEPTION_OCCURE)
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_IAP_EXCEPTION_OCCURE"), new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue);
            }
            else
            {
                PopupManager.ViewPopup1("ERROR : response code - " + result.getResponse().ToString() + " msg - " + result.getMessage(), new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue);
            }
                
        }
    }
    
    /// <summary>
    /// Entry point for a buy: remembers the product, drops leftover purchases and re-initializes
    /// the store. The rest of the flow runs through OnInitialize and the ENTER_PURCHASE handler.
    /// </summary>
    public void Purchase(string productID)
    {
        _purchaseProductID = productID;

        _purchases.Clear();

        IAP.initialize("golfg", OnInitialize);
    }

    /// <summary>
    /// Shared callback for both initialize calls; on failure the state is left as it was.
    /// </summary>
    public void OnInitialize(IAPResult result)
    {
        if (result.isSuccess())
        {
            SetState(eIAPState.ENTER_PURCHASE);
        }
    }

    /// <summary>
    /// Covers the screen with the transparent loading panel under KEY_TRANSPARENT_IAP, asks the
    /// server for a transaction for the product, then waits in PURCHASE. Each failure branch later
    /// hides the panel, and BillingVerifyResponseFunc hides it when a reply arrives.
    /// </summary>
    private void IAPProcess_EnterPurchase()
    {
        LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_IAP);

        CS_BillingInitialize packetData = new CS_BillingInitialize();

        packetData.m_StoreType = eBillingStoreType.googleplay;
        packetData.m_UserType = eBillingUserType.fenreto;
        packetData.m_UserKey = _userID;
        packetData.m_ItemId = _purchaseProductID;

        string jsonData = JsonMapper.ToPacketJson(packetData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "BILLING/BillingInitialize.aspx", jsonData, BillingInitializeResponseFunc);

        SetState(eIAPState.PURCHASE);
    }

	/// <summary>
	/// Coroutine for the BillingInitialize reply. On success it builds purchase data from the
	/// server's transaction and product IDs and starts the store purchase, which continues in
	/// OnPurchase.
	/// </summary>
	private IEnumerator BillingInitializeResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            try
            {
                SC_BillingInitialize packet = JsonMapper.ToPacketObject<SC_BillingInitialize>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

                if (packet.error_info.error_code == eErrorCode.ERR_SUCCEED)
                {
                    // long.Parse throws on a missing or non-numeric ID; the catch below then hides
                    // the loading panel and sends an error report instead of purchasing.
                    long longTransactionID = long.Parse(packet.transactionId);

                    mPurchaseData = new DraveLio.IAP.PurchaseData(
                         _userID
                        , "googleplay"
                        , longTransactionID
                        , packet.productId
                    );
                                
                    IAP.purchase(mPurchaseData, OnPurchase);
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_IAP);

                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else
                {
                    LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_IAP);

                    // For server errors other than memcached, two codes have their own messages
                    // and every other code shows the timeout text.
                    switch (packet.error_info.error_code)
                    {
                        case eErrorCode.ERR_RAVEN_PARSING:
                            PopupManager.ViewPopup1(Localization.Get("ERR_RAVEN_PARSING"), null, PopupColorType.Yellow);

                            break;
                        case eErrorCode.ERR_RAVEN_INIT:
                            PopupManager.ViewPopup1(Localization.Get("ERR_RAVEN_INIT"), null, PopupColorType.Yellow);

                            break;

                        default:
                            PopupManager.ViewPopup1(Localization.Get("ERR_TIMEOUT"), null, PopupColorType.Yellow);
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_IAP);

                // Frame 0 of the exception's trace, with file information when available, goes
                // into the report.
                StackTrace st = new StackTrace(ex, true);
                StackFrame frame = st.GetFrame(0);

                string error = string.Format("ProcessPacket Exception: {0}, Stack: {1}, asy: {2}", ex.Message, (frame != null ? frame.ToString() : string.Empty), PacketManager.Instance.asy);
                PacketManager.Instance.SendErrorReport("SC_BillingInitialize", error);
            }
        }
        else
        {
            // On a network error it only hides the loading panel, and the state stays PURCHASE.
            LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_IAP);
        }
    }
	
	private void IAPProcess_Purchase()
    {
    }
	
    /// <summary>
    /// Sends an RM verify with an empty purchase list plus the country code and time zone, marked
    /// REMAIN so the reply consumes _purchases even if the server returns an error. The reply goes
    /// to responseFunc; IAPProcess_RMCheck passes BillingVerifyResponseFunc.
    /// </summary>
    public void OnCheckRMRemainReward(PacketManager.ResponseFunc responseFunc)
    {
        CS_BillingVerify packetData = new CS_BillingVerify();

        packetData.verifyType = eBillingVerifyType.RM;
        packetData.appIdentifier = "com.fenreto.golfg";
        packetData.storeType = _eBillingStoreType;
        packetData.purchases = string.Empty;
        packetData.userKey = _userID;
        packetData.countyCode = NMSession.GetInstance().GetCountryCode();
        packetData.timezone = System.TimeZone.CurrentTimeZone.StandardName;

        _purchaseType = ePurchaseType.REMAIN;
		
        string jsonData = JsonMapper.ToPacketJson(packetData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerLoginAddress + "BILLING/BillingVerify.aspx", jsonData, responseFunc);
    }

    /// <summary>
    /// Moves to PURCHASE_WAIT directly, without going through the verify response.
    /// </summary>
    public void OnCheckRemainRewardDone()
    {
        SetState(eIAPState.PURCHASE_WAIT);
    }
	
    /// <summary>
    /// On a bought item, adds it to _purchases and sends it as a one-element JSON array in a PU
    /// verify marked PURCHASE. On failure or a null purchase, hides the loading panel and shows a
    /// popup only when the response code is above zero, so zero or negative codes end silently.
    /// </summary>
    public void OnPurchase(IAPResult result, Purchase purchase)
    {
        if (result.isSuccess() && purchase != null)
        {
                _purchases.Add(purchase);

                StringBuilder sb = new StringBuilder();
                JsonWriter jsonWriter = new JsonWriter(sb);
        
                jsonWriter.WriteArrayStart();
                purchase.toJSONWriter(ref jsonWriter);
                jsonWriter.WriteArrayEnd();

            
                CS_BillingVerify packetData = new CS_BillingVerify();

                packetData.verifyType = eBillingVerifyType.PU;
                packetData.appIdentifier = "com.fenreto.golfg";
                packetData.storeType = _eBillingStoreType;
                packetData.purchases = sb.ToString();
                packetData.userKey = _userID;
        
                _purchaseType = ePurchaseType.PURCHASE;
		
                string jsonData = JsonMapper.ToPacketJson(packetData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

                PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerLoginAddress + "BILLING/BillingVerify.aspx", jsonData, BillingVerifyResponseFunc);
        }
        else
        {
            LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_IAP);

            if (result.getResponse() > 0 )
            {
                string message = string.Format(Localization.Get("POPUP_DESC_FORMAT_ERROR_CODE"), result.getMessage());
                string msg = string.Format("{0}\n({1})", Localization.Get("POPUP1_23"), message);
                PopupManager.ViewPopup1(msg, null, PopupColorType.Yellow);
            }
        }
    }
	
    /// <summary>
    /// Coroutine that handles every BillingVerify reply, whether it comes from the RM check,
    /// remaining transactions or a fresh purchase; it hides the loading panel first because any of
    /// those callers may have shown it.
    /// </summary>
    private IEnumerator BillingVerifyResponseFunc(WWW www)
    {
        yield return www;

        LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_IAP);

        if (www.error == null)
        {
            SC_BillingVerify packet = JsonMapper.ToPacketObject<SC_BillingVerify>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			
            foreach(var pur in _purchases)
            {
            }

            if (packet.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
                StringBuilder popupStrBuilder = new StringBuilder();
				StringBuilder logItemIdxBuilder = new StringBuilder();
				int logGetGold = 0;
				int logGetCash = 0;
				int logGetTee = 0;
				int logGetStoneLv1 = 0;
				// Adds each granted product to local currency and builds one popup line per
				// product, plus a log string of comma-separated "index-qty" pairs; e.g. items
				// 101×5 and 202×1 give "101-5,202-1".
				for( int i = 0; i < packet.productList.Count; ++i)
				{
					var tmpProductInfo = packet.productList[i];
					eGlobal_ItemType productItemType = NSUtils.GetItemTypeFromIndex( tmpProductInfo.m_ItemIndex );
					if( i != 0 )
						logItemIdxBuilder.Append(",");
					logItemIdxBuilder.AppendFormat("{0}-{1}", tmpProductInfo.m_ItemIndex, tmpProductInfo.m_ItemQty);
					switch(productItemType)
					{
					case eGlobal_ItemType.GOLD:
						logGetGold += tmpProductInfo.m_ItemQty;
						int currentGold = CommonDataCenter.GetGOLD();
						CommonDataCenter.SetGOLD(currentGold + tmpProductInfo.m_ItemQty);
						popupStrBuilder.AppendLine(string.Format(Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GOLD"), tmpProductInfo.m_ItemQty));
						break;
					case eGlobal_ItemType.CASH:
						logGetCash += tmpProductInfo.m_ItemQty;
						int currentCash = CommonDataCenter.GetCASH();
						// The CASH and TEEPEG sums are cast to short before they are stored.
						CommonDataCenter.SetCASH((short)(currentCash + tmpProductInfo.m_ItemQty));
						popupStrBuilder.AppendLine(string.Format(Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GEM"), tmpProductInfo.m_ItemQty));
						break;
					case eGlobal_ItemType.PLAY_TOKEN:
						logGetTee += tmpProductInfo.m_ItemQty;
						int currentToken = CommonDataCenter.GetTEEPEG();
						CommonDataCenter.SetTEEPEG((short)(currentToken + tmpProductInfo.m_ItemQty));
						popupStrBuilder.AppendLine(string.Format(Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_TEEPEG"), tmpProductInfo.m_ItemQty));
						break;
					// Other item types only get a popup line; enchant stones are also counted for
					// the log.
					default:
						if( productItemType == eGlobal_ItemType.ENCHANT_STONE )
							logGetStoneLv1 += tmpProductInfo.m_ItemQty;
                        popupStrBuilder.AppendLine(string.Format(Localization.Get("MAIL_BOX_GETALL_MESSAGE"), NSUtils.ToStringItemType(productItemType), tmpProductInfo.m_ItemQty));
						break;
					}
				}
				
				CommonTopMenuGlobal.UpdateTopMenu();
				
                string popupMsg = popupStrBuilder.ToString();
                if (string.IsNullOrEmpty(popupMsg) == false)
                {
                    PopupManager.ViewPopup1(popupMsg, null, PopupColorType.Yellow);
                }
                                    

                // Requests fresh premium shop data if any verified item is a premium product;
                // package events are refreshed only when none is, so one reply triggers at most
                // one of the two requests.
                bool isPremiumProduct = UpdatePremiumProductInfo(packet.billingVerifyResults.results);
                if (!isPremiumProduct)
                {
                    UpdatePackageProductInfo(packet.billingVerifyResults.results);
                }

                // Only fresh purchases are logged, one cash-charge log per purchase, and every log
                // carries the totals of the whole reply rather than per-purchase amounts.
                if (_purchaseType == ePurchaseType.PURCHASE)
                {
                    if (_purchases != null)
                    {
                        for (int n = 0; n < _purchases.Count; ++n)
                        {
                            BelmeLia.LOG_CASH_CASHCHARGE logbody = new BelmeLia.LOG_CASH_CASHCHARGE();
							
                            Purchase targetPurchase = _purchases[n];
							
							logbody.Level = CommonDataCenter.GetLevel();
							logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
                            logbody.ProductID = targetPurchase.getProductId();
                            logbody.Market = "G";
							
							long parseResult = 0;
							if( long.TryParse(targetPurchase.getAmountMicrosOnMarket(), out parseResult) )
							{
							}
							// Converts the store price from micros to whole units by truncating
							// division, e.g. "1990000" gives 1; an amount that fails to parse
							// leaves 0.
							logbody.PayAmount = (int)(parseResult / 1000000);
							logbody.ItemIdx = logItemIdxBuilder.ToString();
							logbody.TID = string.Format("{0}", targetPurchase.getTransactionId());
							logbody.MarketTID = targetPurchase.getTransactionIdOnMarket();
							logbody.GetGold = logGetGold;
							logbody.GetCash = logGetCash;
							logbody.GetTee = logGetTee;
							logbody.GetStoneLv1 = logGetStoneLv1;
							
							logbody.TopClear = CommonDataCenter.m_slog_TopClear;
							logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
							logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
							logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
							logbody.MyGold = CommonDataCenter.GetGOLD();
							logbody.MyCash = CommonDataCenter.GetCASH();
							logbody.MyTee = CommonDataCenter.GetTEEPEG();
							logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
							
							logbody.TopClear = CommonDataCenter.m_slog_TopClear;
							logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
							logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
							logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt; 
                            BelmeLiaManager.Instance.SendLog_CASH_CASHCHARGE(logbody);
                        }
                    }
                }

                // Consuming ends in onConsumeItems, which clears _purchases and returns to
                // PURCHASE_WAIT.
                IAP.consumeItems(_purchases, onConsumeItems);
            }
            else if (_purchaseType == ePurchaseType.REMAIN)
            {
                // Reached when the server reported an error. REMAIN requests still consume their
                // purchases, while fresh purchases keep theirs and show an error popup instead.
                IAP.consumeItems(_purchases, onConsumeItems);
            }
            else
            {
                switch (packet.error_info.error_code)
                {
                    case eErrorCode.ERR_RAVEN_PARSING:
                        PopupManager.ViewPopup1(Localization.Get("ERR_RAVEN_PARSING"), null, PopupColorType.Yellow);

                        break;
                    case eErrorCode.ERR_RAVEN_INIT:
                        PopupManager.ViewPopup1(Localization.Get("ERR_RAVEN_INIT"), null, PopupColorType.Yellow);

                        break;

                    default:
                        PopupManager.ViewPopup1(Localization.Get("ERR_GIVE_ASSET_FAILED"), null, PopupColorType.Yellow);
                        break;
                }
            }
        }
        else
        {
            // On a network failure it goes idle without consuming, so the purchases stay in
            // _purchases until the list is next cleared or ForceConsumeItems runs.
            SetState(eIAPState.PURCHASE_WAIT);
        }
    }
    /// <summary>
    /// Both outcomes clear the list and go idle; a failed consume is not retried here.
    /// </summary>
    public void onConsumeItems(IAPResult result)
    {
        if (result.isSuccess())
        {

            _purchases.Clear();

            SetState(eIAPState.PURCHASE_WAIT);
        }
        else
        {
            _purchases.Clear();
                
            SetState(eIAPState.PURCHASE_WAIT);
        }
    }
	
	
#region UPDATE UI - PRODUCT INFO
	/// <summary>
	/// Returns true at the first verified item whose ID matches a premium product name, after
	/// requesting a fresh premium list; returns false when nothing matches or the list is empty.
	/// </summary>
	private bool UpdatePremiumProductInfo(List<BillingVerifyResult> list_billing) 
	{
		for(int i=0; i<list_billing.Count; ++i) 
		{
			string product_id = list_billing[i].itemId;
			var tmpPremiumInfo = CommonDataCenter.m_GlobalPremiumList.Find(x => x.m_ProductName == product_id);
			if (tmpPremiumInfo != null)
			{                
				ShopNew_Premium.SendGetPremiumProductList();
				return true;
			}
		}

		return false;                                        
	}
	
	
	/// <summary>
	/// Runs the same search across every package event's item list; the first match requests the
	/// event list and ends the search.
	/// </summary>
	private bool UpdatePackageProductInfo(List<BillingVerifyResult> list_billing)
	{
		for (int i = 0; i < list_billing.Count; ++i)
		{
			string product_id = list_billing[i].itemId;
			foreach (EventInfoPackage each_info in CommonDataCenter.m_PackageEvents.Values)
			{
				var temp_package_info = each_info.m_InfoList.Find(x => x.m_ProductName == product_id);
				if (temp_package_info != null)
				{
					ShopNew_Package.SendGetEventList();
					return true;
				}
			}
		}
		return false;
	}
   
#endregion   
	
    /// <summary>
    /// Consumes whatever is currently in _purchases, such as purchases kept after a network failure
    /// during verification; completion goes through onConsumeItems.
    /// </summary>
    public void ForceConsumeItems()
    {
        IAP.consumeItems(_purchases, onConsumeItems);
    }

    // 상품 목록.
    public void GetStoreKitUnitList(OnSkuDelegate _delegate)
    {
        // Returns without a request when no delegate is given; otherwise the SKU list for the
        // fixed group is delivered to that delegate.
        OnSkuDelegate callback = null;

        if (_delegate == null)
            return;
        callback = _delegate;

        SkuData skuData = new SkuData("golfg");

        IAP.skuList(skuData.toJSONString(), callback);
    }
    public void OnStoreKitUnitList(IAPResult result, List<IAPSku> skuList)
    {
        if (result.isSuccess())
        {
            if (skuList != null)
            {
                for (int Index = 0; Index < skuList.Count; Index++)
                {
                    IAPSku sku = skuList[Index];

                    sku.getProductId();
                    sku.getMarketId();
                    sku.getAmount();
                    sku.getCurrencyCd ();
                    sku.getCurrencySymbol(); // 디스플레이용 통화기호
                    sku.getDispAmount(); // 디스플레이용 가격
                    sku.getDispName(); // 디스플레이용 상품명
                    sku.getDispNote(); // 디스플레이용 상품설명
                    sku.getImgUrl(); // 디스플레이용 상품이미지
                }
            }
        }
    }

	/// <summary>
	/// Signature of the per-state handlers stored in m_ProcessFunc.
	/// </summary>
	public delegate void IAPProcessFunc();
}
