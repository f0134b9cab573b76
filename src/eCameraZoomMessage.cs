/// <summary>
/// Messages of the CameraZoom state machine. Nothing sends one yet, so only NONE and MAX are
/// defined; OnMessage receives them.
/// </summary>
public enum eCameraZoomMessage
{
	NONE = 0,
	MAX
}
