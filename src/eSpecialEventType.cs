/// <summary>
/// Target mode of a ticket sale event for stage entry, by the tee count it discounts.
/// </summary>
public enum eSpecialEventType
{
	POINT_CHARGE_TICKET_10 = 10,
	POINT_CHARGE_TICKET_20 = 20,
}
