namespace BelmeLia
{
    // MAILBOX는 우편을 받았을 때 남기는 로그 입니다.
    public class LOG_MAIL_MAILBOX : LOG_HEADER
    {
        public int Level;                   //캐릭터 레벨
        public int Grade;                   //캐릭터 등급		  
        public int TopClear;                   //최고 완료 스테이지
        public int RecentlyStage;                   //최근 진행 스테이지
        public string RStageResult;                   //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                   //누적 플레이 수
        /// <summary>
        /// The Get fields hold whatever the mail gave. Kinds the mail did not include stay 0.
        /// </summary>
        public int MailType;                   //우편 타입(1:공유, 2:일반, 3:미션, 4:에디션)
        public string GetItemIDX;                   //획득  아이템 정보
        public int GetTee;                   //획득 티
        public int GetGold;                   //획득 골드
        /// <summary>
        /// Despite the coin label, this amount is added into MyCash.
        /// </summary>
        public int GetCash;                   //획득 코인
        public int GetStoneLv1;                   //획득 아이템Lv1
        public int MyTee;                   //현재 보유 티
        public int MyGold;                   //현재 보유 골드
        public int MyCash;                   //현재 보유 캐시
        public int MyStoneLv1;                   //현재 보유 업그레이드 재료 아이템Lv1
    }//LOG_MAIL_MAILBOX
}
