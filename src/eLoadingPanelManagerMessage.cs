/// <summary>
/// Messages of the LoadingPanelManager state machine. Nothing sends one yet, so only NONE and MAX are
/// defined; OnMessage receives them.
/// </summary>
public enum eLoadingPanelManagerMessage
{
	NONE = 0,
	MAX
}
