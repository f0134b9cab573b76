/// <summary>
/// Index into GolfTournament.consecutive (2 slots): the current win and loss streaks.
/// </summary>
public enum eRecentConsecutive
{
	WIN = 0,
	LOSE = 1,
}
