using System;
using System.Collections.Generic;

namespace Shared
{
    [Obsolete("이 클래스는 더이상 사용되지 않습니다", false)]
    public class FriendScoreInfo
    {
        public BaseScoreInfo curr_ama_score_info = new BaseScoreInfo();
        public BaseScoreInfo curr_pro_score_info = new BaseScoreInfo();
        public BaseScoreInfo curr_pvp_score_info = new BaseScoreInfo();
        public List<BaseScoreInfo> ama_hole_score_info = new List<BaseScoreInfo>();
        public List<BaseScoreInfo> stage_score_info = new List<BaseScoreInfo>();
    }

    [Obsolete("이 클래스는 더이상 사용되지 않습니다. FriendInfoGlobal을 사용해주세요", false)]
    public class FriendInfo
    {
        public string kakao_id;
        public int user_code;
        public int db_id;
        public string game_nickname;
        public int exp;
        public int GetLevel() { return UserInfo.GetLevelByExp(exp); }
        public byte battle_message_receive;			//  대전완료, 홀인원 에 대한 메세지 공유동의 deprecated
        public byte friendpoint_message_receive;	//	하트요청시 친구가 나의 하트요청을 받을 수 있는 지에 대한 정보 deprecated
        public long friendpoint_expire_time;		//	나의 하트와 상대방에게 전달 하트에 대한 유효공간(24시간을 리셋되는 시간) deprecated
        public byte profile_image_show;				//	PVP, 친선전을 메세지를 나에게 보낼 수 있는지에 대한 정보
        public ulong lastlogin_datetime_secs;		//	마지막 로그인시간 utc초단위로
        public int worldRank;						//  사이트에 있는 사용자의 랭킹정보 표시 용도(최초는 없음-마지막 설정값 유지)
        /// <summary>
        /// Starts at 1200 when no value is supplied.
        /// </summary>
        public int rankPoint = 1200;                

        public Dictionary<string, BaseScoreInfo> curr_ama_score_info = new Dictionary<string, BaseScoreInfo>();
        public Dictionary<string, BaseScoreInfo> curr_pro_score_info = new Dictionary<string, BaseScoreInfo>();
        public BaseScoreInfo curr_pvp_score_info = new BaseScoreInfo();

        public Dictionary<string, List<BaseScoreInfo>> ama_hole_score_info = new Dictionary<string, List<BaseScoreInfo>>();
        public List<BaseScoreInfo> stage_score_info = new List<BaseScoreInfo>();
        public Dictionary<string, List<BaseScoreInfo>> dic_stage_hole_score_info = new Dictionary<string, List<BaseScoreInfo>>();
    }

	/// <summary>친구 정보 사소에서 제공하는 친구 정보. basegameinfo, accepted 두가지 형태가 있다.</summary>
	public class FriendInfoBase
	{
		public int gameLevel;			//	레벨
		public string nickName = string.Empty;		//	닉네임
	}
	public class FriendInfoWaiting : FriendInfoBase
	{
	}
	public class FriendInfoAccepted : FriendInfoBase
	{
		public int rankGrade;								//	랭크
		/// <summary>
		/// Defaults to the moment the object is created, in UTC, so an entry that never gets a
		/// value looks like it just logged in.
		/// </summary>
		public DateTime lastLoginTime = DateTime.UtcNow;	//	마지막 로그인시간: UTC0
		/// <summary>
		/// Both invite flags default to allowed.
		/// </summary>
		public bool allowPVPInvite = true;					//	PVP 초대 허용여부
		public bool allowFriendInvite = true;				//  친선 초대 허용 여부
		public string profileImgUrl = string.Empty;			//  유저의 프로필 이미지 URL 값
	}

	/// <summary>
	/// One gift: the item in present_item, who sent it, and when it was sent and when it expires.
	/// </summary>
	public class PresentInfo
	{
		public struct PresentItem
		{
			public long present_box_seq;
			public byte present_item_type;
			public int present_item_code;
			public CaddieInstance presentCaddie;
			public int qty;
		}
		public PresentItem present_item;
		public int snd_user_code;
		public DateTime send_datetime;
		public DateTime expire_datetime;
	}

	public class ChannelingUserInfo
	{
		public byte channeling_type;
		public long channeling_id;
	}
}
