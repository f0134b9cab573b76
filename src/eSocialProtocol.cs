/// <summary>
/// Page names of the game server's SOCIAL routes ("SOCIAL/" + name + ".aspx").
/// </summary>
public enum eSocialProtocol
{
	GetInfo,
	GetSocialFriendInfo,
	FindUser,
	RecommendUser,
	DeleteFriend,
}
