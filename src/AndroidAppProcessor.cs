using UnityEngine;
using System;
using System.Collections.Generic;
using GARVEDEX;

/// <summary>
/// Android용 게임 실행을 위한 단계 별 추가 처리가 정의된 컴포넌트 클래스 입니다.
/// </summary>
public class AndroidAppProcessor : AppProcessor
{
    private AndroidJavaClass currentClass;

    /// <summary>
    /// 초기화를 시작를 시작하는 함수 입니다. 
    /// </summary>
    public override void Initialize()
    {
        // 플랫폼 종류별로 기본 초기화 처리를 한 후, 플랫폼 종류에 맞는 추가 초기화 작업을 처리
        base.Initialize();

        // Cached for the permission check, permission request and security module calls below, so
        // Initialize must run before them.
        currentClass = new AndroidJavaClass("com.fenreto.golfg.FenretoGolfActivity");

        if (currentClass == null)
        {
        }
    }

    /// <summary>
    /// 게임 채널 연결을 위한 함수 입니다.
    /// </summary>
    public override void Signin()
    {
        // 처리과정이 끝나기 전에 touch 방지 처리        
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);
        NMSession.GetInstance().SignIn(OnSignIn);
    }

    public void OnDeniedReqPermission()
    {
        if (Action_OnFailChannel != null)
        {
            Action_OnFailChannel("FAIL");
        }
    }
    
    public void afterGrantPermission(string resultStr)
    {
        // The permission callback is cleared first so a later permission result cannot re-enter
        // this handler.
        NMUnityController.nm_permission_set_callback(null);

        // The native side reports the result as the string "true"; anything else, including null,
        // is treated as a denial.
        if (resultStr == "true")
        {
            NMSession.GetInstance().ConnectToChannel(NMChannel.GooglePlus, OnConnectToGOOGLEPLUS);
        }
           
        else
        {
			LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);
            PopupManager.ViewPopup1(string.Format("{0}\n({1})",
                                                  Localization.Get("MSG_REQUIRED_PERMISSION_GET_ACCOUNTS_DENIED"), 
                                                  Localization.Get("MSG_REQUIRED_PERMISSION_GET_ACCOUNTS")),
                                    OnDeniedReqPermission, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// 채널에 연결하는 함수 입니다.
    /// </summary>
    /// <param name="channel">채널 타입 값</param>
    /// <param name="OnSuccessedAction">채널 연결 성공 시 처리 콜백 함수</param>
    /// <param name="OnFailedAction">채널 연결 실패 시 처리 콜백 함수</param>
    public override void ConnectToChannel(NMChannel channel, Action OnSuccessedAction = null, Action<string> OnFailedAction = null)
    {
        // 채널 연결 후, 해당 이벤트 처리 함수로 데이터가 전달 됨
        base.ConnectToChannel(channel, OnSuccessedAction, OnFailedAction);

        // 처리과정이 끝나기 전에 touch 방지 처리
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        switch (channel)
        {
            case NMChannel.Facebook:
                NMSession.GetInstance().ConnectToChannel(NMChannel.Facebook, OnConnectToFACEBOOK);
                break;
            case NMChannel.GooglePlus:

                //구글 계정 읽기 위한 접근 권한 추가 (아래 참조 https://developer.android.com/training/permissions/requesting.html?hl=ko#explain)
                bool permissionAllowed = currentClass.CallStatic<bool>("CheckGetAccountsPermission");

                if (permissionAllowed)
                {
                    NMSession.GetInstance().ConnectToChannel(NMChannel.GooglePlus, OnConnectToGOOGLEPLUS);
                }
                else
                {
                    // The callback must be registered before the request, since the native side
                    // answers by messaging the named Unity object.
                    NMUnityController.nm_permission_set_callback(afterGrantPermission);
                    
                    currentClass.CallStatic("RequestGetAccountPermission", 
                                            "NMUnityObject", 
                                            "nm_permission_after_callback");
                }                

                break;
            case NMChannel.EveryFenreto:
                NMSession.GetInstance().ConnectToChannel(NMChannel.EveryFenreto, OnConnectToFENRETO);
                break;
            default:
                //없음
                break;
        }
    }

    /// <summary>
    /// 채널에 연결 해제하는 함수 입니다.
    /// </summary>
    /// <param name="channel">채널 타입 값</param>
    /// <param name="OnSuccessedAction">채널 연결 해제 성공 시 처리 콜백 함수</param>
    /// <param name="OnFailedAction">채널 연결 해제 실패 시 처리 콜백 함수</param>
    public override void DisconnectToChannel(NMChannel channel, Action OnSuccessedAction = null, Action<string> OnFailedAction = null)
    {
        // 채널 연결 해제 후, 해당 이벤트 처리 함수로 데이터가 전달 됨
        base.DisconnectToChannel(channel, OnSuccessedAction, OnFailedAction);

        // 처리과정이 끝나기 전에 touch 방지 처리
        LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_PANEL);

        switch (channel)
        {
            case NMChannel.Facebook:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.Facebook, OnDisconnectToFACEBOOK);
                break;
            case NMChannel.GooglePlus:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.GooglePlus, OnDisconnectToGOOGLEPLUS);
                break;
            case NMChannel.EveryFenreto:
                NMSession.GetInstance().DisconnectFromChannel(NMChannel.EveryFenreto, OnDisconnectToFENRETO);
                break;
            default:
                //없음
                break;
        }
    }

    public override void LoginWaitEnter()
    {
    }

    public override void Login()
    {
    }

    #region Call back function from SDK

    /// <summary>
    /// 모든 채널 연결 처리에 대한 콜백 함수 입니다.
    /// </summary>
    /// <param name="result">연결 처리 결과</param>
    /// <param name="ChannelConnectOptionList">연결 처리 결과 옵션</param>
    private void OnSignIn(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (true == result.IsSuccess())
        {
            SetState(eAppState.SIGNIN_COMPLETE);
        }
        else
        {
            // The connect options are kept so the cancel, create or load handlers can use them
            // afterwards.
            List_ConnectOption = ChannelConnectOptionList;

            // This code cancels the account flow without showing the generic sign-in error popup.
            if (result.Code == 327681)
            {
                CancelGameAccount();	
            }
            else
            {
                PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_APP_PROCESS_ON_SIGN_IN"), result.Message), RestartGame, PopupColorType.Blue, false);
            }
        }
    }

    /// <summary>
    /// 구글 채널 연결 처리에 대한 콜백 함수 입니다.
    /// </summary>
    /// <param name="result">연결 처리 결과</param>
    /// <param name="ChannelConnectOptionList">연결 처리 결과 옵션</param>
    private void OnConnectToGOOGLEPLUS(NMResult result, List<NMChannelConnectOption> ChannelConnectOptionList)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            if (Action_OnSuccessChannel != null)
            {
                Action_OnSuccessChannel();
            }
        }
        else
        {
            List_ConnectOption = ChannelConnectOptionList;

            // These two codes offer the player a choice of creating a new game account or loading
            // the one linked to the channel; both index the first option, so the list must not be
            // empty.
            if (result.Code == 327683)
            {
                CommonDataCenter.isChangedChannel = true;
                PopupManager.ViewPopupChannelOption(ChannelConnectOptionList[0].Channel, result, CreateChannelGameAccount, CancelGameAccount, null, string.Empty);
            }
            else if (result.Code == 327682)
            {
                CommonDataCenter.isChangedChannel = true;
                // The load option must be present; if GetChannelConnectOption returns null the
                // PlayerID read throws.
                NMChannelConnectOption option = GetChannelConnectOption(NMChannelConnectOptionType.LoadChannelConnection);
                PopupManager.ViewPopupChannelOption(ChannelConnectOptionList[0].Channel, result, LoadChannelGameAccount, CancelGameAccount, null, option.PlayerID);
            }
            else
            {
                if (Action_OnFailChannel != null)
                {
                    Action_OnFailChannel(result.Message);
                }
            }
        }
    }
    
    /// <summary>
    /// 구글 채널 연결 해제 처리에 대한 콜백 함수 입니다.
    /// </summary>
    /// <param name="result">연결 해제 처리 결과</param>
    private void OnDisconnectToGOOGLEPLUS(NMResult result)
    {
        LoadingPanelManager.HideTransparent(ID_TRANSPARENT_PANEL);

        if (result.IsSuccess())
        {
            // Clears the stored Google login-aborted flag after unlinking and saves it at once.
            DataManager.PutData_Byte(Login_Main.STR_KEY_LOGIN_ABORTED_GOOGLE, 0);
            DataManager.Save();
            if (Action_OnSuccessChannel != null)
            {
                Action_OnSuccessChannel();
            }
        }
        else
        {
            if (Action_OnFailChannel != null)
            {
                Action_OnFailChannel(result.Message);
            }
        }
    }

    #endregion


    public override void RunNmssSa(string playerID)
    {
        base.RunNmssSa(playerID);

        // Forwards to the native activity after the base processing.
        currentClass.CallStatic("RunNmssSa", playerID);
    }
}
