/*
 * Holds one notice: its serial number, the time its posting ends, and contents text that defaults
 * to empty.
 */
using System;

/*
    공지사항 정보 구조
*/
namespace Shared
{
    public class NoticeInfo
    {                                                

        public int seqNoticeID;                 // 일련번호
        public DateTime publishEndTime;         // 게시종료일시

        public string contents = string.Empty;  // 내용

        public NoticeInfo()
        {
        }
    }
}
