namespace Shared
{
    /// <summary>
    /// 스테이지 미션 타입과, 해당조건의 인자
    /// </summary>
    public class StageMission
    {
        public eStageMissionCode missionCode;      // 미션타입
        // 아래 3개는 eStageMissionCode 의 타입에 따라서 달라진다. 아래는 NONE 인 경우의 기본값
        public int   arg1;                         // 조건인자1
        public int   arg2;                         // 조건인자2
        public int   arg3;                         // 조건인자3

        /// <summary>
        /// Every new mission starts as NONE with all arguments zero.
        /// </summary>
        public StageMission()
        {
            missionCode = eStageMissionCode.NONE;
            arg1 = 0;
            arg2 = 0;
            arg3 = 0;
        }
    }
}
