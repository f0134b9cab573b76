using UnityEngine;

namespace NativeDialogModes
{
    /// <summary>
    /// Values are fixed at 0 and 1 because the mode is passed to the native share dialog.
    /// </summary>
    public enum eModes // Facebook 공유하기 모드
    {
        WEBVIEW_DIALOG_MODE = 0,        // 웹뷰 다이얼로그 모드
        FAST_APP_SWITCH_SHARE_DIALOG,   // 빠른 앱 전환 모드
    }
}
