/*
 * Runs app start-up and channel account linking on an NMSession. Initialize starts three managers,
 * creates or reuses the session, registers the sign-in callback and moves the state to
 * SIGNIN_ENTER; the IAP methods then move it to IAPCHECK and LOGINWAIT. ConnectToChannel and
 * DisconnectToChannel store the caller's success and fail actions in shared fields, and the
 * completion handlers call them. When a connect fails with code 327683 or 327682, the returned
 * options are kept and a confirm popup leads to selecting a create, load or cancel option; the
 * list is cleared when that selection completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using GARVEDEX;

public class AppProcessor
{
    /// <summary>
    /// Set by ConnectToChannel or DisconnectToChannel and called by the completion handlers. It
    /// stays null when the caller passes none, and every call site checks for null first.
    /// </summary>
    protected System.Action Action_OnSuccessChannel;
    /// <summary>
    /// Receives a message on failure. When it is null, several handlers show a localized popup
    /// instead, but the disconnect handlers then report nothing at all.
    /// </summary>
    protected System.Action<string> Action_OnFailChannel;
    /// <summary>
    /// Options that came with a failed connect result. GetChannelConnectOption searches this list,
    /// so it must be set before the create, load, update or cancel flows run. It is reset to null
    /// once a selection or cancel completes.
    /// </summary>
    protected List<NMChannelConnectOption> List_ConnectOption;
    /// <summary>
    /// One identifier is used for every ShowTransparent and HideTransparent call, so a handler can
    /// hide the overlay that a Run method or CancelGameAccount showed.
    /// </summary>
    protected readonly string ID_TRANSPARENT_PANEL = "LOADING_TRANSPARENT_ACCOUNT";

    /// <summary>
    /// Current step of the app flow. Here it changes only through SetState, which Initialize,
    /// IAPInit and IAPCheck call.
    /// </summary>
    private eAppState _state;
    public eAppState GetState()
    {
        return _state;
    }

    public void SetState(eAppState state)
    {
        _state = state;
    }

    /// <summary>
    /// Confirm action of the session-failure popup in Initialize; it sends the player back to the
    /// login scene.
    /// </summary>
    protected void RestartGame()
    {
        SceneChanger.instance.GoToLoginScene();
    }

    /// <summary>
    /// Linear search that returns the first option whose Type matches, or null when none does. If
    /// two options share a type, the earlier one in the list wins.
    /// </summary>
    protected NMChannelConnectOption GetChannelConnectOption(NMChannelConnectOptionType type)
    {
        NMChannelConnectOption connectoption = null;
        for (int i = 0; i < List_ConnectOption.Count; ++i)
        {
            NMChannelConnectOption option = List_ConnectOption[i];
            if (option.Type == type)
            {
                connectoption = option;
                break;
            }
        }
        return connectoption;
    }

    /// <summary>
    /// Set when the player confirms starting a new game. The next successful option selection
    /// writes the "Agreement" byte as 0, saves, and clears the flag. Initialize also clears it, but
    /// a failed selection leaves it set.
    /// </summary>
    private bool isStartNewGame = false;
    
    /// <summary>
    /// Starts the three managers first, then makes sure a session exists before any session call.
    /// If session creation fails, every session step is skipped and only the popup is shown.
    /// </summary>
    public virtual void Initialize()
    {
        isStartNewGame = false;
		GrowMobileManager.Instance.Initialize();
        MatManager.Instance.Initialize();
        CrittercismManager.Instance.Initialize();

        bool isSessionSuccess = false;
        // An existing session counts as success. The zone from the server info is set only when a
        // new session is about to be created.
        if (null == NMSession.GetInstance())
        {
            NMConfiguration.SetZone(GameServerInfo.serverInfo.sdkZone);
            isSessionSuccess = NMSession.CreateSession();
        }
        else
        {
            isSessionSuccess = true;
        }

        if (true == isSessionSuccess)
        {
            // From here on, sign-in results for any channel arrive in Callback_SetChannelSignIn.
            NMSession.GetInstance().SetChannelSignIn(Callback_SetChannelSignIn);

            string playerID = NMSession.GetInstance().GetPlayerID();
            // The crash-reporting username is set only when the player ID is non-empty; otherwise
            // it is left untouched.
            if (false == string.IsNullOrEmpty(playerID))
            {
                CrittercismManager.Instance.SetUsername(playerID);
            }

            BelmeLia.LOG_ACCOUNT_APPSTART log = new BelmeLia.LOG_ACCOUNT_APPSTART();
            BelmeLiaManager.Instance.SendLog_ACCOUNT_APPSTART(log);

            // Reached only with a working session, so the SIGNIN_ENTER state implies the session
            // exists.
            SetState(eAppState.SIGNIN_ENTER);
        }
        else
        {
            // The app state is left unchanged here. The popup's action leads back to the login
            // scene.
            PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_FAILED_SESSION_INIT"), RestartGame, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Empty in the base class, as are LoginWaitEnter, LoginEnter, Login and RunNmssSa below. The
    /// processor built for an unlisted platform therefore does nothing in these steps.
    /// </summary>
    public virtual void Signin()
    {

    }

    /// <summary>
    /// The base version only records the actions for the handlers. Each call replaces whatever an
    /// earlier connect or disconnect stored, so only the latest caller is notified.
    /// </summary>
    public virtual void ConnectToChannel(NMChannel channel, System.Action OnSuccessAction = null, System.Action<string> OnFailAction = null)
    {
        Action_OnSuccessChannel = OnSuccessAction;
        Action_OnFailChannel = OnFailAction;
    }

    /// <summary>
    /// Stores the actions the same way as ConnectToChannel. Calling it without actions clears both
    /// fields.
    /// </summary>
    public virtual void DisconnectToChannel(NMChannel channel, System.Action OnSuccessAction = null, System.Action<string> OnFailAction = null)
    {
        Action_OnSuccessChannel = OnSuccessAction;
        Action_OnFailChannel = OnFailAction;
    }

    public virtual void LoginWaitEnter()
    {

    }

    public virtual void LoginEnter()
    {

    }

    public virtual void Login()
    {

    }

    public virtual void RunNmssSa(string playerID)
    {

    }

    /// <summary>
    /// The state becomes IAPCHECK before IAPManager is initialized.
    /// </summary>
    public virtual void IAPInit()
    {
        SetState(eAppState.IAPCHECK);
        IAPManager.Instance.Initialize();
    }

    /// <summary>
    /// Moves to LOGINWAIT only once IAPManager reports PURCHASE_WAIT. In any other IAP state the
    /// app state is unchanged, so repeated calls are harmless until then.
    /// </summary>
    public virtual void IAPCheck()
    {
        if (IAPManager.Instance.GetState() == eIAPState.PURCHASE_WAIT)
        {
            SetState(eAppState.LOGINWAIT);
        }
    }

    /// <summary>
    /// Returns true when a tracked channel other than the option's own is signed in. For example, a
    /// Facebook option with IsSignedGameCenter true gives true. GooglePlus is matched with
    /// IsSignedGooglePlay, and any other channel gives false. The result picks the second message
    /// line of the create and load popups.
    /// </summary>
    private bool IsConnectedAnotherChannel(NMChannelConnectOption option)
    {
        bool result = false;

        switch (option.Channel)
        {
            case NMChannel.EveryFenreto:
                if (AppManager.Instance.IsSignedFacebook 
                    || AppManager.Instance.IsSignedGameCenter 
                    || AppManager.Instance.IsSignedGooglePlay)
                {
                    result = true;
                }
                break;

            case NMChannel.Facebook:
                if (AppManager.Instance.IsSignedEveryFenreto 
                    || AppManager.Instance.IsSignedGameCenter 
                    || AppManager.Instance.IsSignedGooglePlay)
                {
                    result = true;
                }
                break;

            case NMChannel.AppleGameCenter:
                if (AppManager.Instance.IsSignedEveryFenreto 
                    || AppManager.Instance.IsSignedFacebook 
                    || AppManager.Instance.IsSignedGooglePlay)
                {
                    result = true;
                }
                break;

            case NMChannel.GooglePlus:
                if (AppManager.Instance.IsSignedEveryFenreto 
                    || AppManager.Instance.IsSignedFacebook 
                    || AppManager.Instance.IsSignedGameCenter)
                {
                    result = true;
                }
                break;

            default:
                break;
        }
        return result;
    }

    /// <summary>
    /// Completes a create, load or update selection. It hides the overlay and drops the options
    /// list before reporting, so the stale list is not searched again.
    /// </summary>
    private void OnSelectChannelConnectOption(NMResult result)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        List_ConnectOption = null;

        if (result.IsSuccess()) 
        {
            // Only the create path sets this flag, so a successful load or update leaves the saved
            // "Agreement" value alone.
            if (isStartNewGame == true)
            {
                isStartNewGame = false;
                DataManager.PutData_Byte("Agreement", 0);
                DataManager.Save();
            }
            
            if (null != Action_OnSuccessChannel) Action_OnSuccessChannel();
        }
        else
        {
            // The fail action gets the SDK's message. Without a fail action, a generic
            // channel-change failure popup is shown.
            if (null != Action_OnFailChannel) Action_OnFailChannel(result.Message);
            else PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_FAILED_CHANNEL_CHANGE"), null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Completes the cancel selection. Even a successful cancel goes to the fail action, with the
    /// localized cancel message, because no connection was made.
    /// </summary>
    private void OnCancelChannelConnectOption(NMResult result)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        List_ConnectOption = null;

        if (result.IsSuccess()) 
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"));
            else PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"), null, PopupColorType.Blue, false);
        }
        else
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(result.Message);
            else PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_FAILED_CHANNEL_CHANGE"), null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Runs when the update confirmation is accepted: it shows the overlay, then selects the update
    /// option with OnSelectChannelConnectOption as completion.
    /// </summary>
    void RunUpdateChannelGameAccount()
    {
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.UpdateChannelConnection);                
        if (null != option) 
        {
            NMSession.GetInstance().SelectChannelConnectOption(option, OnSelectChannelConnectOption);
        }
    }

    /// <summary>
    /// Asks with a two-line message. Confirming runs RunUpdateChannelGameAccount, and declining
    /// runs CancelGameAccount.
    /// </summary>
    protected void UpdateChannelGameAccount()
    {
        string message = string.Format("{0}\n{1}", 
            Localization.Get("POPUP_ACCOUNT_DESC_ASK_UPDATE_CHANNEL"
            ), Localization.Get("POPUP_ACCOUNT_DESC_WARNING_UPDATE_CHANNEL"));

        PopupManager.ViewPopup2(message, RunUpdateChannelGameAccount, CancelGameAccount, PopupColorType.Yellow);
    }

    /// <summary>
    /// The flag is set before the selection starts, so OnSelectChannelConnectOption can recognise a
    /// new game. If the list has no create option, the caller gets the connect-failure message
    /// instead.
    /// </summary>
    void RunCreateChannelGameAccount()
    {
        isStartNewGame = true;
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.CreateChannelConnection);        
        if (null != option) 
        {
            NMSession.GetInstance().SelectChannelConnectOption(option, OnSelectChannelConnectOption);
        }
        else
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"));
            else PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"), null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Both branches use the same confirm and decline actions. Only the second line differs: the
    /// INFO_BACKUP_ACCOUNT text when another channel is signed in, the WARNING_NEED_BACKUP text
    /// otherwise.
    /// </summary>
    protected void CreateChannelGameAccount()
    {        
        NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.CreateChannelConnection);
        bool bIsConnectedAnotherChannel = IsConnectedAnotherChannel(option);
        if (true == bIsConnectedAnotherChannel)
        {
            string message = string.Format("{0}\n{1}", 
                Localization.Get("POPUP_ACCOUNT_DESC_ASK_START_NEW_GAME"), Localization.Get("POPUP_ACCOUNT_DESC_INFO_BACKUP_ACCOUNT"));

            PopupManager.ViewPopup2(message, RunCreateChannelGameAccount, CancelGameAccount, PopupColorType.Yellow);
        }
        else
        {
            string message = string.Format("{0}\n{1}", 
                Localization.Get("POPUP_ACCOUNT_DESC_ASK_START_NEW_GAME"), Localization.Get("POPUP_ACCOUNT_DESC_WARNING_NEED_BACKUP"));

            PopupManager.ViewPopup2(message, RunCreateChannelGameAccount, CancelGameAccount, PopupColorType.Yellow);
        }
    }

    /// <summary>
    /// Load counterpart of RunCreateChannelGameAccount. It does not set the new-game flag, so a
    /// successful load keeps the saved "Agreement" value.
    /// </summary>
    void RunLoadChannelGameAccount()
    {
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);
        if (null != option)
        {
            NMSession.GetInstance().SelectChannelConnectOption(option, OnSelectChannelConnectOption);
        }
        else
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"));
            else PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"), null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Chooses the second line the same way as CreateChannelGameAccount, but asks the load question
    /// and confirms with RunLoadChannelGameAccount.
    /// </summary>
    protected void LoadChannelGameAccount()
    {
        NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);
        bool bIsConnectedAnotherChannel = IsConnectedAnotherChannel(option);
        if (true == bIsConnectedAnotherChannel)
        {
            string message = string.Format("{0}\n{1}", 
                Localization.Get("POPUP_ACCOUNT_DESC_ASK_LOAD_GAME"), Localization.Get("POPUP_ACCOUNT_DESC_INFO_BACKUP_ACCOUNT"));

            PopupManager.ViewPopup2(message, RunLoadChannelGameAccount, CancelGameAccount, PopupColorType.Yellow);
        }
        else
        {
            string message = string.Format("{0}\n{1}", 
                Localization.Get("POPUP_ACCOUNT_DESC_ASK_LOAD_GAME"), Localization.Get("POPUP_ACCOUNT_DESC_WARNING_NEED_BACKUP"));

            PopupManager.ViewPopup2(message, RunLoadChannelGameAccount, CancelGameAccount, PopupColorType.Yellow);
        }
    }

    /// <summary>
    /// Also the decline action of every confirm popup here. With a cancel option, the SDK is told
    /// and OnCancelChannelConnectOption reports the result. Without one, the cancel message goes to
    /// the fail action or a popup, and List_ConnectOption is left as it is.
    /// </summary>
    protected void CancelGameAccount()
    {
        NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.Cancel);
        if (null != option)
        {
            LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);
            NMSession.GetInstance().SelectChannelConnectOption(option, OnCancelChannelConnectOption);
        }
        else
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"));
            else PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"), null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Receives the result of the Game Center re-authentication started after a cancelled sign-in.
    /// On failure it opens the "gamecenter:" URL.
    /// </summary>
    private void Callback_GameCenterLogin(bool result)
    {
        if (result == false)
        {
            Application.OpenURL("gamecenter:");
        }
    }

    /// <summary>
    /// Registered with the session in Initialize. On success, only Game Center does extra work,
    /// turning on the default achievement banner. On failure, only the two cancel codes below are
    /// handled.
    /// </summary>
    protected void Callback_SetChannelSignIn(NMResult result, NMChannel channel)
    {
        if (result.IsSuccess())
        {
            if (channel == NMChannel.AppleGameCenter)
            {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            }
        }
        else
        {
            if (channel == NMChannel.GooglePlus && result.Code == 4)//구글 취소
            {
                // In the base class this call also resets both stored actions to null. The byte
                // under the aborted-Google key is then saved immediately.
                DisconnectToChannel(NMChannel.GooglePlus);
                DataManager.PutData_Byte(Login_Main.STR_KEY_LOGIN_ABORTED_GOOGLE, 0);
                DataManager.Save();
            }
        
            if( channel == NMChannel.AppleGameCenter && result.Code == 65538)//애플 취소
            {
                // The cancel mark is written and saved before authentication is retried, so it is
                // kept whatever the retry returns.
                DataManager.PutData_Byte("CANCEL_LOGIN_APPLE_GAME_CENTER", 0);
                DataManager.Save();

                GameCenterManager.Authenticate(Callback_GameCenterLogin);
            }
        }
    }

    /// <summary>
    /// Coroutine passed to SendMsgAndWaitResponse. It waits for the request, then ignores network
    /// errors, replies that do not parse and replies without error_info, showing no popup for any
    /// of them.
    /// </summary>
    private System.Collections.IEnumerator EventAddCountResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_EventAddCount packet = LitJson.JsonMapper.ToPacketObject<SC_EventAddCount>(
                                www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null || packet.error_info == null) yield break;

            // Four known error codes get their own popup; any other error code is sent as an error
            // report.
            if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                }
                else if (packet.error_info.error_code == Shared.eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_69"), null, PopupColorType.Blue, false);
                }
                else if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_GAME_INDEX)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_70"), null, PopupColorType.Blue, false);
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                }
            }
            else
            {
                // The event is removed locally after the reward popup. A later Facebook connect
                // then finds nothing in FindEventByType and sends no second request.
                PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_GET_FACEBOOK_REWARD"), null, PopupColorType.Blue, false);
                CommonDataCenter.RemoveEventByType(Shared.eEventType.EVENT_FACEBOOK_AUTHENTY);
            }
        }
    }

    /// <summary>
    /// Handles a Facebook connect result. On success the count request is only started, and the
    /// success action runs at once without waiting for its reply.
    /// </summary>
    protected void OnConnectToFACEBOOK(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (null != CommonDataCenter.FindEventByType(Shared.eEventType.EVENT_FACEBOOK_AUTHENTY))
            {
                // 서버에서 유저의 FACEBOOK 인증여부를 알지 못하기 때문에 연동 성공시 서버에 카운트 요청을 하고자 한다.
                // EventAddCount 이벤트는 1회성 이벤트, 서버에서 중복처리 된다.
                CS_EventAddCount packet = new CS_EventAddCount();
                packet.event_type = Shared.eEventType.EVENT_FACEBOOK_AUTHENTY;
                packet.count = 1;

                string msg = LitJson.JsonMapper.ToPacketJson(
                    packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

                PacketManager.Instance.SendMsgAndWaitResponse(
                    GameServerInfo.ServerAddress + "EVENT/EventAddCount.aspx", msg, EventAddCountResponseFunc, true, false);
            }

            if (null != Action_OnSuccessChannel) Action_OnSuccessChannel();
        }
        else
        {
            // The list is kept so that the create, load and cancel flows started from the popups
            // can look up their options.
            List_ConnectOption = ChannelConnectOptionList;

            // Code 327683 leads to the create flow, and 327682 to the load flow, which shows the
            // load option's PlayerID. Both popups take the channel from the first option in the
            // list.
            if (result.Code == 327683)
            {
                // 영구 번호가 변경되어 신규계정으로 시작하시겠습니까?
                CommonDataCenter.isChangedChannel = true;
                PopupManager.ViewPopupChannelOption(ChannelConnectOptionList[0].Channel, 
                    result, CreateChannelGameAccount, CancelGameAccount, null, string.Empty);
            }
            else if (result.Code == 327682)
            {
                // 이전에 기기에서 로그인한 계정이 있습니다. 이전기기에 로그인 계정이 기존 기기의 계쩡입니다.이어하시겠습니까?
                CommonDataCenter.isChangedChannel = true;
                NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);
                PopupManager.ViewPopupChannelOption(ChannelConnectOptionList[0].Channel, 
                    result, LoadChannelGameAccount, CancelGameAccount, null, option.PlayerID);
            }
            else if (null != Action_OnFailChannel) Action_OnFailChannel(result.Message);
            else PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_APP_PROCESS_AUTH_FACEBOOK"), result.Message),
                null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Hides the overlay, then calls the success or fail action. A failure with no fail action set
    /// is not shown to the player.
    /// </summary>
    protected void OnDisconnectToFACEBOOK(NMResult result)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (null != Action_OnSuccessChannel) Action_OnSuccessChannel();
        }
        else
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(result.Message);
        }
    }

    /// <summary>
    /// Same flow as OnConnectToFACEBOOK, but with no event count request and with the FENRETO error
    /// text in the fallback popup.
    /// </summary>
    protected void OnConnectToFENRETO(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (null != Action_OnSuccessChannel) Action_OnSuccessChannel();
        }
        else
        {
            List_ConnectOption = ChannelConnectOptionList;

            if (result.Code == 327683)
            {
                // 영구 번호가 변경되어 신규계정으로 시작하시겠습니까?
                CommonDataCenter.isChangedChannel = true;
                PopupManager.ViewPopupChannelOption(ChannelConnectOptionList[0].Channel, 
                    result, CreateChannelGameAccount, CancelGameAccount, null, string.Empty);
            }
            else if (result.Code == 327682)
            {
                // 이전에 기기에서 로그인한 계정이 있습니다. 이전기기에 로그인 계정이 기존 기기의 계쩡입니다.이어하시겠습니까?
                CommonDataCenter.isChangedChannel = true;
                NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);
                PopupManager.ViewPopupChannelOption(ChannelConnectOptionList[0].Channel, 
                    result, LoadChannelGameAccount, CancelGameAccount, null, option.PlayerID);
            }
            else if (null != Action_OnFailChannel) Action_OnFailChannel(result.Message);
            else PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_APP_PROCESS_AUTH_FENRETO"), result.Message),
                null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// Behaves exactly like OnDisconnectToFACEBOOK: it hides the overlay, then calls only the
    /// stored success or fail action.
    /// </summary>
    protected void OnDisconnectToFENRETO(NMResult result)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (null != Action_OnSuccessChannel) Action_OnSuccessChannel();
        }
        else
        {
            if (null != Action_OnFailChannel) Action_OnFailChannel(result.Message);
        }
    }
}
