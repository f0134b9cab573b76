using System;

namespace BelmeLia
{
    // MISSION은 미션을 클리어 했을 때 남기는 로그 입니다.
    public class LOG_MISSION_MISSION : LOG_HEADER
    {
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급		  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                  //누적 플레이 수
        /// <summary>
        /// This is separate from the header's Now, so the clear time and the send time can differ.
        /// </summary>
        public DateTime ClearTime;                  //미션 클리어 시간
        public int MissionType;                  //미션 종류(1. 일일, 2. 주간, 3. 업적, 4. 에디션)
        /// <summary>
        /// Send one record for each cleared mission, even when several are cleared at once.
        /// </summary>
        public int MissionIDX;                  //미션 종류 인덱스

    }//LOG_MISSION_MISSION
}
