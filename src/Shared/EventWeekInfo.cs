/*
 * Plain data holder pairing a day with an item index and quantity.
 */
namespace Shared
{
	public class EventWeekInfo
	{
		public int day;
		public int itemIndex;
		public int itemQty;
	}
}
