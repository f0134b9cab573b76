/// <summary>
/// Costume slot of a user's costume data; CLOTH (one-piece or top) comes first.
/// </summary>
public enum eCostumeMemberIndex
{
	CLOTH = 0,
	CLOTH_DOWN,
	HAND,
	FOOT,
	HEAD,
	GLASSES,
	MAX
}
