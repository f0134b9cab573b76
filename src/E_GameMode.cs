/// <summary>
/// Game mode compared with a cast of Shared.eGameModeGlobal. BossRaid has no eGameModeGlobal mode
/// (STAGE 0 to PVPTab 5, MAX 99), so no game of this client is in it.
/// </summary>
public enum E_GameMode
{
	BossRaid = 6,
}
