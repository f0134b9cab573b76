/// <summary>
/// A byte flag as the server sends it (is_hole_ended, retire result): F = 0, T = 1.
/// </summary>
public enum eBoolean
{
	F = 0,
	T = 1,
}
