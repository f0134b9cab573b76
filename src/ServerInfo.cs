/*
 * Server configuration that GameServerInfo parses from the decrypted JSON. GameServerInfo starts
 * with a new instance, so these initial values apply before any fetch and for keys the JSON leaves
 * out.
 */
using System.Collections.Generic;

public class ServerInfo
{
	/// <summary>
	/// Client versions at or below these values are forced to update.
	/// </summary>
	public int googleNotSupportVersion;

	public int iosNotSupportVersion;

	public bool useCoupon;

	public bool usePresent;

	public bool useInvite;

	public string docDescription = "성능/라이브 서버_2015_08_28";

	public string sdkZone = "real";

	/// <summary>
	/// Must name a ServiceZoneType member, or the endpoint lists cannot be built.
	/// </summary>
	public string zoneType = "DEV";

	public string serverLoginAddress = "https://login.golfgame.example/";

	public string serverAddress = "http://api.golfgame.example/";

	/// <summary>
	/// SERVICE keeps the server on, while STAGE admits only user IDs in the whitelist.
	/// </summary>
	public string serverStatus = "SERVICE";

	public string serverDownMessage = "SERVER_DOWN_MESSAGE_KEY";

	public string serverDownStartTime = string.Empty;

	public string serverDownEndTime = string.Empty;

	public bool pvpAvailable = true;

	public bool chatAvailable = true;

	public int googleNewestVersion = 1;

	public string googleUpdateUrl = "market://details?id=com.example.golfgame";

	public int iosNewestVersion = 1;

	public string iosUpdateUrl = "https://apps.example/app/golfgame";

	public string updateContentsStringKey = "UPDATE_CONTENTS_KEY";

	public bool useClientErrorReport = true;

	public bool useGuestBilling = true;

	public bool useRecommendPVP = true;

	public bool useRecommendChat = true;

	public bool showVersionInfo = true;

	public bool useReview = true;

	public List<string> whitelist = new List<string>();

	/// <summary>
	/// Entries in host:port form, loaded into the zone named by zoneType.
	/// </summary>
	public List<string> pvplist = new List<string>();

	public List<string> chatlist = new List<string>();

	public bool isPopupPackageMissionFailed = true;

	public bool isPopupPackageMainEntered = true;

	public bool isPopupPackageShopEntered = true;
}
