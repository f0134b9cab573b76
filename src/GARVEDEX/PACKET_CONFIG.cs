namespace GARVEDEX
{
    /// <summary>
    /// The header values every CSPacket copies when it is built: set by Login_Main after a
    /// successful login (token, node, version, market) and reset there before one.
    /// </summary>
    public static class PACKET_CONFIG
    {
        public static bool m_IsClient = false;              // 클라이언트에서는 서버 전용 테이블 열을 읽지 않는다
        public static long m_clientAccessToken = 0;
        public static int m_clientSharedNode = 0;
        public static long m_clientPacketSequence = 0;
        public static byte m_clientMarketCode = 0;
        public static string m_clientVersion = string.Empty;
    }
}
