namespace BelmeLia
{
    //게임로그 공통 포맷
    public class BelmeLiaBody
    {
        public string I_GameCode;  //게임코드(Alias)   //외부연동시 <필수>
        public int I_LogId; 	    //로그종류(ACCOUNT), eBelmeLiaID
        public int I_LogDetailId;   //로그세부종류(ACCOUNT_JOIN)  
        public string I_ChannelUserId;     //네스트유저ID    //게임로그처리될때 암호화됨
        /// <summary>
        /// Shared log fields. This class is not a LOG_HEADER, so none of the SendLog_ methods
        /// accept it.
        /// </summary>
        public int I_PCSeq;    //사용자 통합계정 식별자
        public string I_ConnectIP;   //IP
        public string I_LogDes;  //접속디바이스, 
        public int I_ServerNo;  //게임 종류별 개발사nClientVersion
    }
}
