namespace Shared
{
    public enum ePVPMissionGroup
    {
        NONE = 0,

        // 경기 방식
        MODE = 1,
        // 홀 기록
        HOLE = 2,
        // 샷 기록
        SHOT = 3,
        // 플레이 기록
        PLAY = 4,
        MAX = 99
    }
}
