/*
 * Holds five leaderboard ID strings as constants in one static class, so other code can name each
 * leaderboard without repeating literals.
 */
namespace golfg
{
    public static class GPGSIDs
    {
        /// <summary>
        /// Being const, each value is copied into any assembly that reads it, so changing one
        /// requires rebuilding those callers.
        /// </summary>
        public const string leaderboard_perfectshot = "YOUR_LEADERBOARD_ID_PERFECTSHOT";
        public const string leaderboard_puttin = "YOUR_LEADERBOARD_ID_PUTTIN";
        public const string leaderboard_prizemoney = "YOUR_LEADERBOARD_ID_PRIZEMONEY";
        public const string leaderboard_chipin = "YOUR_LEADERBOARD_ID_CHIPIN";
        public const string leaderboard_driveshot = "YOUR_LEADERBOARD_ID_DRIVESHOT";
    }
}
