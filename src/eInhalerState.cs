/// <summary>
/// Inhaler phases in order NONE, ENTER, MOVING, EXIT; NONE is 0, the default.
/// </summary>
public enum eInhalerState
{
	NONE,
	ENTER,
	MOVING,
	EXIT
}
