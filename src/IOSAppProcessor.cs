/*
 * Runs the iOS side of the account flow on NMSession: sign-in, connecting one of three channels,
 * and disconnecting one. Each request shows the transparent loading panel and hands a callback to
 * NMSession. The callback hides the panel, then either advances the app state, calls the success
 * or failure action, or opens a popup for choosing an account. Failed sign-in and connect results
 * keep the returned connect options in List_ConnectOption.
 */
using System.Collections.Generic;
using NetLib;

public class IOSAppProcessor : AppProcessor
{
    // ----------------------------------------------------------------------------------------------------
    public IOSAppProcessor()
    {
    }

    // ----------------------------------------------------------------------------------------------------
    public override void Signin()
    {
        // 최초 접속 시 혹은 갱신 시, 로딩 패널 보여주자.
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        // 'NMSession.SignIn'으로, 'result'와 '게스트에서 연동 가능한   NMChannelConnectOptionList'가 콜백 되면, OnSignIn() 호출된다.
        NMSession.GetInstance().SignIn(OnSignIn);
    }

    // ----------------------------------------------------------------------------------------------------
    public override void ConnectToChannel(NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null)
    {
        // The base call runs before the session request, and only the three channels in the switch
        // start one.
        base.ConnectToChannel(channel, OnSuccessedAction, OnFailedAction);

        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        // 'NMSession.ConnectToChannel'으로, 'result'와 '게스트에서 연동 가능한  NMChannelConnectOptionList'가 콜백 되면,
        // FACEBOOK, GAMECENTER, FENRETO 중 한 채널에 접속하면, 'OnConnectToFACEBOOK', etc 에서 돌아옴.
        switch (channel) {
            // Each channel gets its own completion callback, so each channel's result is handled
            // separately.
            case NMChannel.Facebook:
                NMSession.GetInstance().ConnectToChannel(NMChannel.Facebook, OnConnectToFACEBOOK);
                break;
            case NMChannel.AppleGameCenter:
                NMSession.GetInstance().ConnectToChannel(NMChannel.AppleGameCenter, OnConnectToGAMECENTER);
                break;
            case NMChannel.EveryFenreto:
                NMSession.GetInstance().ConnectToChannel(NMChannel.EveryFenreto, OnConnectToFENRETO);
                break;
            default:
                break;
        }
    }

    // ----------------------------------------------------------------------------------------------------
    public override void DisconnectToChannel(NMChannel channel, System.Action OnSuccessedAction = null, System.Action<string> OnFailedAction = null)
    {
        base.DisconnectToChannel(channel, OnSuccessedAction, OnFailedAction);

        // Same pattern as connect, using DisconnectFromChannel with a separate callback for each
        // channel.
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        switch (channel)
        {
            case NMChannel.Facebook:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.Facebook, OnDisconnectToFACEBOOK);
                break;
            case NMChannel.AppleGameCenter:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.AppleGameCenter, OnDisconnectToGAMECENTER);
                break;
            case NMChannel.EveryFenreto:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.EveryFenreto, OnDisconnectToFENRETO);
                break;
            default:
                break;
        }
    }

    // ----------------------------------------------------------------------------------------------------
    public override void LoginWaitEnter()
    {
    }


    // ----------------------------------------------------------------------------------------------------
    public override void Login()
    {
    }

    // ----------------------------------------------------------------------------------------------------
    private void OnSignIn(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        // 최초 접속 시 혹은 갱신 시, 로딩 패널 보이는 데.
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        // Success moves the app to SIGNIN_COMPLETE. On failure, code 0x00050001 goes to
        // CancelGameAccount, and any other code shows the session message with RestartGame passed
        // to the popup.
        if (result.IsSuccess()) {
            // 최초 접속 시 혹은 갱신 시, 로그인 하면, Post Signin
            SetState(eAppState.SIGNIN_COMPLETE);
        }
        else {
            List_ConnectOption = ChannelConnectOptionList;

            // 실패
            if (result.Code == 0x00050001) {
                CancelGameAccount();
            }
            else {
                PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_APP_PROCESS_ON_SIGN_IN"), result.Message), RestartGame, PopupColorType.Blue, false);
            }
        }
    }

    // ----------------------------------------------------------------------------------------------------
    // GAMECENTER에서 CANCEL 처리
    private void OnCancelToGAMECENTER()
    {
        // Cancel handler passed to the account popups below: it reports through
        // Action_OnFailChannel when that is set, and otherwise shows the same localized message in
        // a popup.
        if (Action_OnFailChannel != null)
            Action_OnFailChannel(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"));
        else
            PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"), null, PopupColorType.Blue, false);
    }

    // Guest에서 GAMECENTER로 연동할 때 콜백
    private void OnConnectToGAMECENTER(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        // The panel is hidden before branching, so it is gone whichever outcome follows.
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess()) {
            if (Action_OnSuccessChannel != null)
                Action_OnSuccessChannel();
        }
        else {
            List_ConnectOption = ChannelConnectOptionList;

            switch (result.Code) {
                // 채널 계정 선택 팝업
                case 0x00050003:
                    // Both account-choice codes set this flag before their popup opens.
                    CommonDataCenter.isChangedChannel = true;

                    // Uses the channel of the first returned option, so this path reads the list
                    // at index 0. It passes CreateChannelGameAccount and OnCancelToGAMECENTER to
                    // the popup.
                    PopupManager.ViewPopupChannelOption(
                        ChannelConnectOptionList[0].Channel,
                        result,
                        CreateChannelGameAccount,
                        OnCancelToGAMECENTER,
                        null,
                        string.Empty
                    );
                    break;
                // 로컬 계정 선택 팝업
                case 0x00050002:
                    CommonDataCenter.isChangedChannel = true;

                    // Looks up the LoadChannelConnection option so its player ID can go to the
                    // popup, together with LoadChannelGameAccount and OnCancelToGAMECENTER.
                    NMChannelConnectOption option_local = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);
                    PopupManager.ViewPopupChannelOption(
                        ChannelConnectOptionList[0].Channel,
                        result,
                        LoadChannelGameAccount,
                        OnCancelToGAMECENTER,
                        null,
                        option_local.PlayerID
                    );
                    break;
                // This code and the default both pass the session's own message to
                // Action_OnFailChannel, while 0x00020001 passes the localized cancel text instead.
                case 0x00010002:
                    if (Action_OnFailChannel != null)
                        Action_OnFailChannel(result.Message);
                    break;
                // 취소
                case 0x00020001:
                    if (Action_OnFailChannel != null)
                        Action_OnFailChannel(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"));
                    break;
                default:
                    if (Action_OnFailChannel != null)
                        Action_OnFailChannel(result.Message);
                    break;
            }
        }
    }

    // ----------------------------------------------------------------------------------------------------
    // GAMECENTER에서 GUEST로 연동 해제 할 때 콜백
    private void OnDisconnectToGAMECENTER(NMResult result)
    {
        // Disconnect offers no account choice: it hides the panel and reports either success or
        // the session message.
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess()) {
            if (Action_OnSuccessChannel != null)
                Action_OnSuccessChannel();
        } else {
            if (Action_OnFailChannel != null)
                Action_OnFailChannel(result.Message);
        }
    }

    // ----------------------------------------------------------------------------------------------------
    public override void RunNmssSa(string playerID)
    {
        base.RunNmssSa(playerID);

        // Passes the player ID to NmssSaRun after the base step has run.
        NMSession.GetInstance().NmssSaRun(playerID);
    }
}
