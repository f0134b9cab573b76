namespace Shared
{
    /// <summary>
    /// Mail types past eMailType (NOTICE 0, GIFTBOX 1, SOCIAL 2); MailInfo.mailType is a short.
    /// </summary>
    public enum eGlobal_MailType : short
    {
        CASPER_EVENT = 3,       // 이벤트 우편 (목록 맨 앞에 표시)
    }
}
