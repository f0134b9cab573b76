/// <summary>
/// Costume part slots of a character (15 slots), numbered like Shared.eEquipType.
/// </summary>
public enum eCharacterPartsPosition
{
	OUTER = 2,		// 상의
	PANTS = 3,		// 하의
	HAND = 4,
	FOOT = 5,
	HEAD = 6,
	FACE = 7,
	SKIN = 12,
	BODY = 13,
	MAX = 15
}
