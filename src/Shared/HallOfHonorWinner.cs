namespace Shared
{
    public class HallOfHonorWinner
    {
        public int round_no; // 명예의 전당 주별회차
        public int theme_cd; // 명예의 전당 테마 코드
        public int user_code; // 유저 코드
        public int game_score; // 타수
        /// <summary>
        /// This is a short here, while HallOfHonorPersonal stores the shot count as an int.
        /// </summary>
        public short shot_count; // 친횟수
        public string nickname; // 닉네임
        public string image_url; // 이미지 Url
    }

    public class HallOfHonorPersonal
    {
        public int round_no; // 명예의 전당 주별회차
        public int theme_cd; // 명예의 전당 테마 코드
        /// <summary>
        /// Global rank and friend rank are held separately, so one record carries both rankings.
        /// </summary>
        public int rank_global; // 전체 랭킹
        public int rank_friend; // 친구 랭킹
        public int game_score; // 타수
        public int shot_count; //친횟수
    }
}
