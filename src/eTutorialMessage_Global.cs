/// <summary>
/// Messages of the Tutorial_Processor state machines. Nothing sends one yet, so only NONE and MAX are
/// defined; OnMessage receives them.
/// </summary>
public enum eTutorialMessage_Global
{
	NONE = 0,
	MAX
}
