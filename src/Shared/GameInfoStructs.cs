namespace Shared
{
    public class LogOption
    {
        public eErrorLevel level;
        public eLogLocation location;
        public int user;
        
        /// <summary>
        /// The third argument is stored in user.
        /// </summary>
        public LogOption(eErrorLevel _level, eLogLocation _loc, int _userType)
        {
            level = _level;
            location = _loc;
            user = _userType;
        }
    }

    public class DailyMissionInfoGlobal // 일일미션
    {
        public int missionId; // 미션인덱스
        public string missionName; // 미션 이름
        public string missionDesc; // 미션 설명
        public int goalCount; // 목표 달성 카운트
        public int progressCount; // 진행도
        public int rewardId; // 보상 아이템
        public byte isClear; // 클리어여부
        /// <summary>
        /// isClear and isRewarded are separate flags, so a mission can be cleared but not yet
        /// rewarded.
        /// </summary>
        public byte isRewarded; // 보상을 받았는지 여부 (클라이언트에 들고 있는 값<미션 참여저 함수 Enter>)
    }

    public class ProgressMissionInfoGlobal // 진행형 미션
    {
        public int missionId; // 미션인덱스
        /// <summary>
        /// Missions in the same group are done in order, so progress is meaningful only within a
        /// group.
        /// </summary>
        public int missionGroup; // 미션그룹 (한 그룹안에 있는 미션은 순서대로 진행됨)
        public int missionType; //미션 타입(0:신우표현,1:버디이상 홀 플레이 등)
        /// <summary>
        /// The step is a client-side label only, such as take1 to take3.
        /// </summary>
        public int missionStep;// 미션 단계(클라이언트내에서 편의를 위한 단계, (ex. take1 ~take3))
        public string missionName; //미션 이름
        public string missionDesc; //미션 Description
        public int goalCount; // 목표 달성 카운트
        public int progressCount; // 진행도
        public int rewardId; //보상 아이템
        public byte isClear; //클리어여부
        public byte isRewarded; // 보상을 받았는지 여부 (클라이언트에 들고 있는 값<미션 참여저 함수 Enter>) 
    }
}
