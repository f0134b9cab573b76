/// <summary>
/// Club order of the in-game club changer buttons; the values are the ClubListTable indices
/// (Shared.eClubDetailType), DR = 1 to SP = 15.
/// </summary>
public enum eClubSequence
{
	DR = 1,
	W3,
	W5,
	I4,
	I5,
	I6,
	I7,
	I8,
	I9,
	PW,
	AW,
	SW,
	LW,
	LP,
	SP,
	MAX
}
