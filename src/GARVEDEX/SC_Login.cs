using System;
using Shared;

namespace GARVEDEX
{
    /// <summary>
    /// The login answer: the user's code, token and packet key/codes for every later request, the
    /// recommended PVP and chat servers, and the account's state.
    /// </summary>
    public class SC_Login : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int userCode;
        public long accessToken;
        public int cipherCD;
        public int compressCD;                  // eCompressCD
        public string asy = string.Empty;       // 패킷 암호화 키
        public bool isGuest;
        public int sharedNode;
        public string recommendPvpServer = string.Empty;
        public string recommendChatServer = string.Empty;
        public AccountStatCode accountStatus;
        public DateTime restrictedExpireTime;

        public SC_Login(long _seq) { packet_sequence = _seq; }
        public SC_Login() { }
    }

    public enum eCompressCD
    {
        NONE = 0,
        COMPRESS = 1,
    }
}
