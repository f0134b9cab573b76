namespace Shared
{
    /// <summary>
    /// 해당 테마의 베이스 스코어 정보
    /// </summary>
    public class BaseScoreInfo
    {
        public int theme_code;          // 테마 코드
        public int best_record;         // 역대 기록
        public int sum_shot_count;      // 누적 샷카운트
    }
}
