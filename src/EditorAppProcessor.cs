using UnityEngine;
using System;

/// <summary>
/// 유니티에서 테스트 시엔 해당 플랫폼 경로로 처리 됩니다.
/// 게임 실행을 위한 단계 별 추가 처리가 정의된 컴포넌트 클래스 입니다.
/// </summary>
public class EditorAppProcessor : AppProcessor
{
    public override void Signin()
    {
        // In the editor sign-in completes immediately with no SDK call.
        SetState(eAppState.SIGNIN_COMPLETE);
    }

    /// <summary>
    /// 게임 IAP 초기화를 위한 단계별 처리 함수 입니다.
    /// </summary>
    public override void IAPInit()
    {
        SetState(eAppState.LOGINWAIT);
    }

    public override void ConnectToChannel(NMChannel channel, Action OnSuccessAction = null, Action<string> OnFailAction = null)
    {
        // 채널 연결 후, 해당 이벤트 처리 함수로 데이터가 전달 됨
        base.ConnectToChannel(channel, OnSuccessAction, OnFailAction);

        // The requested channel is ignored; the editor always connects to Facebook.
        NMSession.GetInstance().ConnectToChannel(NMChannel.Facebook, OnConnectToFACEBOOK);
    }

    public override void DisconnectToChannel(NMChannel channel, Action OnSuccessAction = null, Action<string> OnFailAction = null)
    {
        // 채널 연결 해제 후, 해당 이벤트 처리 함수로 데이터가 전달 됨
        base.DisconnectToChannel(channel, OnSuccessAction, OnFailAction);

        // Likewise always unlinks Facebook, whatever channel is passed.
        NMSession.GetInstance().DisconnectFromChannel(NMChannel.Facebook, OnDisconnectToFACEBOOK);
    }



    public override void Login()
    {
    }
}
