namespace BelmeLia
{
    /*
     *로그발생시점
     * 가입종류(네스트가입, 페이스북가입…)* 
发生日志时间
加入类型（Nest会员、脸谱会员……）
     */
    public class LOG_ACCOUNT_JOIN : LOG_HEADER
    {

    }

    /*
     *로그발생시점
     * 접속종류(네스트아이디, 페이스북계정…)
     */
    public class LOG_ACCOUNT_LOGIN : LOG_HEADER
    {
        /// <summary>
        /// LOGIN and LOGOUT carry the same snapshot fields. Fill both from the same player state so
        /// the two records can be compared.
        /// </summary>
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급		  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                  //누적 플레이 수
        public int MyGold;                  //현재 보유 골드
        public int MyCash;                  //현재 보유 캐시
        public int MyTee;                  //현재 보유  티
        public int MyStoneLv1;                  //현재 보유 업그레이드 재료 아이템Lv1
    }


    /*
    *로그발생시점
    * 게임종료전 버튼 클릭
    * 앱이 background로 전환될 때
    */
    public class LOG_ACCOUNT_LOGOUT : LOG_HEADER
    {
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급		  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                  //누적 플레이 수
        public int MyGold;                  //현재 보유 골드
        public int MyCash;                  //현재 보유 캐시
        public int MyTee;                  //현재 보유  티
        public int MyStoneLv1;                  //현재 보유 업그레이드 재료 아이템Lv1
    }


    /*
     *네스트 패치서버 접속
     */
    public class LOG_ACCOUNT_PATCHSTART : LOG_HEADER
    {
    }

    //네스트 패치서버 접속(종료)
    public class LOG_ACCOUNT_PATCHEND : LOG_HEADER
    {
        /// <summary>
        /// The value is sent exactly as the caller sets it. No unit conversion happens on the way
        /// to the log service.
        /// </summary>
        public int PatchTime;  //패치에 소요된 시스템시간
    }


    //앱실행  게임서버 integratedserver에 접속
    public class LOG_ACCOUNT_APPSTART : LOG_HEADER
    {
    }

    //접속로딩완료
    public class LOG_ACCOUNT_LOADINGEND : LOG_HEADER
    {
        /// <summary>
        /// As with PatchTime, this value is passed through unchanged.
        /// </summary>
        public int LoadingTime;  //접속로딩에 소요된 시스템시간
    }
}
