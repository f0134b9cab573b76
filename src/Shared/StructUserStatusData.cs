/*
 * Plain data holders for PvP user status, friend status and room-game status, plus an index and
 * count pair. None has logic beyond field defaults.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Shared {
	public class PvpUserStatusInfo {
		public int userCode;
		public USER_STATUS userStatus;
		public string serverID = string.Empty;
		public string userNickname = string.Empty;
	}

	public class PvpFriendStatusInfo {
		public USER_STATUS userStatus;
		public ePVPRank prizeGrade = ePVPRank.BEGINNER_Lv1;						// PVP 계급.
		public string nickName = string.Empty;
	}

	public class PvpUserRoomGameStatusInfo {
		public long roomIndex;
		public long gameIndex;
		public int holeIndex;
		public eRoomGameState state;
		public string serverID = string.Empty;
		/// <summary>
		/// Starts as an empty list, never null.
		/// </summary>
		public List<int> mapIDs = new List<int>();
	}

    public class GenericItemInfo
    {
        public GenericItemInfo() { }
        /// <summary>
        /// The empty constructor leaves both index and count at 0.
        /// </summary>
        public GenericItemInfo(int _index, int _count) { this.index = _index; this.count = _count; }

        public int index;
        public int count;
    }
}
