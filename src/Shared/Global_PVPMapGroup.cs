/*
 * Holds one group's fields; metaMapIDs starts as an empty list, so callers can add to it without a
 * null check.
 */
using System.Collections.Generic;

namespace Shared
{
	#region Global_PVPMapGroup
	public class Global_PVPMapGroup
	{
		public int group_id;
		public int grade_min;
		public int grade_max;
		public byte usage;
		public int theme_code;
		public List<int> metaMapIDs = new List<int>();

        public Global_PVPMapGroup()
        {
        }
	}
	#endregion
}
