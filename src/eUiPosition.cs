/// <summary>
/// Where the fee icons of PVP_StartButton sit: none, tee pin only (LEFT), gold only (RIGHT) or
/// both (LEFT_RIGHT).
/// </summary>
public enum eUiPosition
{
	NONE = 0,
	LEFT,
	RIGHT,
	LEFT_RIGHT,
}
