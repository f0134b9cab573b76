/// <summary>
/// Game mode as cast from Shared.eGameModeGlobal (STAGE = 0).
/// </summary>
public enum eGameModeType
{
	STAGE = 0,
	PVP = 1,
	AI = 2,
}
