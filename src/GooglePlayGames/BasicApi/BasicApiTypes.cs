/*
 * Option enums for data reads and leaderboard queries, plus the callback type for a received
 * invitation with its auto-accept flag; the leaderboard enums start at 1, not 0.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork = 0,
		ReadNetworkOnly = 1,
	}
	
	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
	
	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2,
	}
	
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2,
	}
	
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3,
	}
}
