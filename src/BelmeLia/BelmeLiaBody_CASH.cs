namespace BelmeLia
{
    //코인/캐시 충전
    public class LOG_CASH_CASHCHARGE : LOG_HEADER
    {
        public int Level;                 //캐릭터 레벨
        public int Grade;                 //캐릭터 등급		  
        public int TopClear;                 //최고 완료 스테이지
        public int RecentlyStage;                 //최근 진행 스테이지
        public string RStageResult;                 //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                 //누적 플레이 수
        /// <summary>
        /// Public field names become the JSON keys as written, so renaming a field changes what the
        /// log service receives.
        /// </summary>
        public string ProductID;                 //상품 코드
        public string Market;                 //마켓(GOOGLE, APPLE)
        public int PayAmount;                 //결제금액
        public string ItemIdx;                 //상품종류(ITEM_GOLD,ITEM_CASH_01)
        /// <summary>
        /// A null string here is written as JSON null rather than left out.
        /// </summary>
        public string TID;                 //트랜잭션 아이디
        public string MarketTID;                 //마켓 자체 트랜잭션 아이디
        public int GetGold;                 //획득 골드
        public int GetCash;                 //획득 캐시
        /// <summary>
        /// This is not only the purchased amount. A purchase of 5 tee while holding 3 is logged as
        /// 8.
        /// </summary>
        public int GetTee;                  //획득 티(유료상품으로 사는 경우 보유하고 있던 티 포함 - 20150629)
        public int GetStoneLv1;                 //획득 업그레이드 재료 아이템Lv1
        public int MyGold;                 //현재 보유 골드
        public int MyCash;                 //현재 보유 캐시
        public int MyTee;                 //현재 보유  티
        public int MyStoneLv1;                 //현재 보유 업그레이드 재료 아이템Lv1
    }

    //캐시개러(코인환전)
    public class LOG_CASH_CASHEXCHANGE : LOG_HEADER
    {
        public int Level;                 //* LV       캐릭터 레벨
        public int Grade;                 //* GRADE    캐릭터 등급	  
        public int TopClear;                 //* TOPCLEAR   최고 완료 스테이지
        public int RecentlyStage;                 //* RECENTLYSTAGE  최근 진행 스테이지
        public string RStageResult;                 //* RSTAGERESULT 최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                 //* TOTALPLAYCNT  누적 플레이 수
        /// <summary>
        /// Only cash is spent here, so there is no UseGold or UseTee field.
        /// </summary>
        public int UseCash;                 //* USECASH 사용 캐쉬
        public int GetGold;                 //* GETGOLD    획득 골드
        public int GetTee;                 //* GETTEE    획득 티
        public int GetStoneLv1;                 //* GETSTONELV1  획득 업그레이드 재료 아이템Lv1
        public int MyGold;                 //* MYGOLD    현재 보유 골드
        public int MyCash;                 //* MYCASH    현재 보유 캐시
        public int MyTee;                 //* MYTEE    현재 보유 티
        public int MyStoneLv1;                 //* MYSTONELV1   현재 보유 업그레이드 재료 아이템Lv1    
    }


    //최초 진입한 시간- 20150629 추가(로그 정리)
    public class LOG_CASH_FIRSTOPEN : LOG_HEADER
    {
        /// <summary>
        /// The first-entry time is the header's Now. It is set when this object is built, so build
        /// the object at the moment of entry.
        /// </summary>
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급		  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                  //누적 플레이 수
    }
}
