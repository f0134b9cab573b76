/*
 * Header fields shared by every request (access token, sequence, market code, client version) and
 * every reply (sequence only).
 */
using System;
using System.IO.Compression;

namespace Shared_Global
{
	public class CSPacket
	{
        public Int64 access_token = 0;
        public Int64 packet_sequence = 0;
		public Byte market_code = 0;                // 마켓 코드. enum MARKET_CODE !!
        public String version_info = String.Empty;  // 클라이언트 버전 정보
	}

	public class SCPacket
	{
		public Int64 packet_sequence = 0;
	}
}
