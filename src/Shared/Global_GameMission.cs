/*
 * Holds one mission row as public fields. The empty constructor leaves the numbers at zero and the
 * name, description and icon strings null, not empty.
 */
namespace Shared
{
	public class Global_GameMission
	{
		public int mission_group;
		public int mission_type;
		public int mission_key;
		public int pickup_group_id;
		public int group_order;
		public string mission_name;
		public string mission_desc;
		public int goal_count;
		public int item_index;
		public int give_qty;
		public int usage;
		public string icon_name;

		public Global_GameMission()
		{
		}
	}
}
