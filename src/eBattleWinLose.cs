/// <summary>
/// Index into GolfTournament.playcount (3 slots): games played, wins, losses, the order Info_Record reads.
/// </summary>
public enum eBattleWinLose
{
	PLAY = 0,
	WIN = 1,
	LOSE = 2,
}
