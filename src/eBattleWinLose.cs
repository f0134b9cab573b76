/// <summary>
/// Index into GolfTournament.playcount (3 slots): wins, losses, draws.
/// </summary>
public enum eBattleWinLose
{
	WIN = 0,
	LOSE = 1,
	DRAW = 2,
}
