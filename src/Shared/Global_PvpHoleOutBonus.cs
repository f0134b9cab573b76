/*
 * A data holder with a shot value, an item index and a quantity.
 */
namespace Shared
{
	#region Global_PvpHoleOutBonus
	public class Global_PvpHoleOutBonus
	{
		public int shot_value;
		public int item_index;
		public int item_qty;
	}
	#endregion
}
