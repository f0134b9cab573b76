using System;

/*
    우편 정보 구조
*/
namespace Shared
{
    public class MailInfo
    {
        /// <summary>
        /// 클라이언트용 생성자
        /// </summary>
        public MailInfo()
        {
        }

        public long   seqMailID;                    // 일련번호
        public int    sendUserCode;                 // 보낸이 ID
        public byte   mailCategory;                 // 우편 분류(2: 관리자 우편, 3: 이벤트 우편)
        public short  mailType;                     // 우편타입(FRIEND_INVITE_MAIL, FRIEND_BATTLE_REQ 등등.)
        public int    itemIndex;                    // 아이템 번호
        public int    itemQty;                      // 아이템 수량
        public DateTime expireTime;                 // 유효기간
        public string sendUserNickname = string.Empty;      // 보낸이 닉네임
        public string sendUserProfileUrl = string.Empty;    // 보낸이 프로필 URL

        public string postStringKey = string.Empty; // 참조하는 텍스트 테이블 PostBase 의  "TextStringKey" 값
        public string postStringParam = string.Empty;
    }


    /// <summary>
    /// 우편 내용 중에서 수령 가능한 아이템 정보에 대한 MailInfo 의 하위정보
    /// </summary>
    public class MailItemInfo
    {
        /// <summary>
        /// 클라이언트용 생성자
        /// </summary>
        public MailItemInfo()
        {
        }

        public short mailType;           // 우편타입. 
                                         // 친구초대 보상 =  FRIEND_INVITE_MAIL         
                                         // 친구대전 보상 = 금액 FRIEND_BATTLE_GOLD_AWARD 
                                         // 친구대전 보상 = 보석 FRIEND_BATTLE_JWEL_AWARD 

        public long itemSeq;                // 아이템 고유번호
        public int  itemIndex;              // 아이템 번호
        public int  itemQty;                // 아이템 개수

        public string postStringKey = string.Empty; // 참조하는 텍스트 테이블 PostBase 의  "TextStringKey" 값
        public string postStringParam = string.Empty;
    }


    /// <summary>
    /// 우편 보상받기위한 요약 정보
    /// </summary>
    public class MailRewardSummaryInfo
    {
        public int item_index;          // 아이템 고유번호
        public int sum_of_qty;          // 합산된 아이템 개수        
        /// <summary>
        /// -1 means no sequence; only jewel and club items carry one.
        /// </summary>
        public long item_seq = -1;      // 아이템 시퀀스 (보석, 클럽정보)
    }


    /// <summary>
    /// 우편 보상 정보
    /// </summary>
    public class MailRewardInfo
    {
        public long seqMailID;
        public int  index;          // 아이템 인덱스
        public int  qty;            // 갯수
        public int grade;   		// 인첸트 등급
        public long seq;			// 인첸트 시퀀스 (보석, 클럽정보)
		
    }
}
