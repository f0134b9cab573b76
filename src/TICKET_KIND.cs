/// <summary>
/// Target mode of a ticket sale event (EventInfoTicketSale.m_TargetMode) for PVP entry.
/// </summary>
public enum TICKET_KIND
{
	ALL_TICKET = 0,		// 모든 입장권
	PLAY_TICKET = 1,	// PVP 입장권
}
