/*
 * Fetches the encrypted server configuration for this client type, decrypts and parses it into
 * serverInfo, then derives the update state and the per-zone PVP and chat endpoint lists.
 * ParseClientInfo must succeed before DoRequest, because the URL needs the client type and the
 * version check uses the build version it sets. The result reaches the caller through one stored
 * callback, and each successful load rebuilds the endpoint dictionaries. Later calls add or remove
 * endpoints per zone and set dirty flags, which IsDirtyPVPServer and IsDirtyChatServer read and
 * clear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LitJson;
using Shared;
using UnityEngine;

public class GameServerInfo
{
	/// <summary>
	/// Holds the callback of the latest DoRequest. A second request made before the first answers
	/// replaces it, so both responses report to the newer caller.
	/// </summary>
	private static Action<eGameServerInfoRequestResult> CallWebRequest_callback = null;

	/// <summary>
	/// Starts as NEWEST and is recomputed only after a successful fetch.
	/// </summary>
	public static eClientUpdateState CurrentUpdateState = eClientUpdateState.NEWEST;

	public static string UpdateURL = string.Empty;

	public static string UpdateContents = string.Empty;

	/// <summary>
	/// Becomes true after a successful fetch; CheckServerOn may turn it off again.
	/// </summary>
	public static bool IsServerOn = false;

	public static string RecommendPvpServer = string.Empty;

	public static string RecommendChatServer = string.Empty;

	public static ClientInfo clientInfo;

	public static ServerInfo serverInfo = new ServerInfo();

	private static Dictionary<ServiceZoneType, List<string>> m_chatIPEndpointDic = new Dictionary<ServiceZoneType, List<string>>();

	private static Dictionary<ServiceZoneType, List<string>> m_pvpIPEndpointDic = new Dictionary<ServiceZoneType, List<string>>();

	/// <summary>
	/// Set by the Overwrite methods and cleared when read through the IsDirty methods with reset
	/// true.
	/// </summary>
	private static bool m_isDirtyPVPEndpoints = false;

	private static bool m_isDirtyChatEndpoints = false;

	public static string BasePath = "https://cdn.golfgame.example/golfg/serverinfo/";

	private static readonly string FileName = "serverinfo.json";

	private static Dictionary<string, string> DataDic = new Dictionary<string, string>();

	public static string ServerLoginAddress
	{
		get
		{
			return serverInfo.serverLoginAddress;
		}
		set
		{
			serverInfo.serverLoginAddress = value;
		}
	}

	public static string ServerAddress
	{
		get
		{
			return serverInfo.serverAddress;
		}
		set
		{
			serverInfo.serverAddress = value;
		}
	}

	public static bool isPopupPackageMissionFailed
	{
		get
		{
			return serverInfo.isPopupPackageMissionFailed;
		}
	}

	public static bool isPopupPackageMainEntered
	{
		get
		{
			return serverInfo.isPopupPackageMainEntered;
		}
	}

	public static bool isPopupPackageShopEntered
	{
		get
		{
			return serverInfo.isPopupPackageShopEntered;
		}
	}

	/// <summary>
	/// Read-and-clear: returns whether the PVP list changed since the last reset and clears the
	/// flag unless reset is false. A second call with the default therefore returns false.
	/// </summary>
	public static bool IsDirtyPVPServer(bool reset = true)
	{
		bool result = m_isDirtyPVPEndpoints;
		if (reset)
		{
			m_isDirtyPVPEndpoints = false;
		}
		return result;
	}

	public static bool IsDirtyChatServer(bool reset = true)
	{
		bool result = m_isDirtyChatEndpoints;
		if (reset)
		{
			m_isDirtyChatEndpoints = false;
		}
		return result;
	}

	/// <summary>
	/// Gives each zone below MAX an empty list and drops all entries from earlier loads.
	/// </summary>
	private static int Initialize_IPEndpointDic()
	{
		m_chatIPEndpointDic.Clear();
		m_pvpIPEndpointDic.Clear();
		int result = 0;
		ServiceZoneType[] zoneTypes = (ServiceZoneType[])Enum.GetValues(typeof(ServiceZoneType));
		foreach (ServiceZoneType serviceZoneType in zoneTypes)
		{
			// Skips negative values and MAX itself. A zone parsed to either has no list, and the
			// methods that index the dictionary directly throw KeyNotFoundException for it.
			if ((int)serviceZoneType >= 0 && serviceZoneType < ServiceZoneType.MAX)
			{
				m_chatIPEndpointDic.Add(serviceZoneType, new List<string>());
				m_pvpIPEndpointDic.Add(serviceZoneType, new List<string>());
			}
		}
		return result;
	}

	/// <summary>
	/// Copies the config's chat list into the single zone named by serverInfo.zoneType. It must
	/// follow Initialize_IPEndpointDic, which creates that zone's list, and Enum.Parse throws if
	/// zoneType names no ServiceZoneType. Always returns 0.
	/// </summary>
	private static int Initialize_ChatServerList()
	{
		int result = 0;
		ServiceZoneType serviceZone = GetServiceZone();
		foreach (string item in serverInfo.chatlist)
		{
			m_chatIPEndpointDic[serviceZone].Add(item);
		}
		return result;
	}

	/// <summary>
	/// Works like the chat version, but for the PVP list.
	/// </summary>
	private static int Initialize_PVPServerList()
	{
		int result = 0;
		ServiceZoneType serviceZone = GetServiceZone();
		foreach (string item in serverInfo.pvplist)
		{
			m_pvpIPEndpointDic[serviceZone].Add(item);
		}
		return result;
	}

	/// <summary>
	/// An unknown zone yields one empty string rather than an empty array, so callers still see one
	/// entry, and it parses to an invalid ServerConnectInfo.
	/// </summary>
	public static string[] GetPVPServerList(ServiceZoneType zoneType)
	{
		if (!m_pvpIPEndpointDic.ContainsKey(zoneType))
		{
			return new string[1] { string.Empty };
		}
		return m_pvpIPEndpointDic[zoneType].ToArray();
	}

	public static string[] GetChatServerList(ServiceZoneType zoneType)
	{
		if (!m_chatIPEndpointDic.ContainsKey(zoneType))
		{
			return new string[1] { string.Empty };
		}
		return m_chatIPEndpointDic[zoneType].ToArray();
	}

	/// <summary>
	/// Removes the first entry equal to ip:port and returns false when none matches.
	/// </summary>
	public static bool RemovePvpEndpontFromList(ServiceZoneType zoneType, string ip, int port)
	{
		string item = string.Format("{0}:{1}", ip, port);
		return m_pvpIPEndpointDic[zoneType].Remove(item);
	}

	/// <summary>
	/// Adds the ID of each non-null, activated server not already in the zone's list, and keeps
	/// existing entries. The dirty flag is set even when nothing was added.
	/// </summary>
	public static void OverwritePvpEndpointList(ServiceZoneType zoneType, List<ConnectedServerInfo> ieps)
	{
		for (int i = 0; i < ieps.Count; i++)
		{
			ConnectedServerInfo info = ieps[i];
			if (info != null && info.serviceSnapshot.activate && m_pvpIPEndpointDic[zoneType].FindIndex((string x) => x == info.serverID) < 0)
			{
				m_pvpIPEndpointDic[zoneType].Add(info.serverID);
			}
		}
		m_isDirtyPVPEndpoints = true;
	}

	public static void OverwriteChatEndpointList(ServiceZoneType zoneType, List<ConnectedServerInfo> ieps)
	{
		for (int i = 0; i < ieps.Count; i++)
		{
			ConnectedServerInfo info = ieps[i];
			if (info != null && info.serviceSnapshot.activate && m_chatIPEndpointDic[zoneType].FindIndex((string x) => x == info.serverID) < 0)
			{
				m_chatIPEndpointDic[zoneType].Add(info.serverID);
			}
		}
		m_isDirtyChatEndpoints = true;
	}

	/// <summary>
	/// Returns false only when the endpoint is in the zone's PVP or chat list. Any other server
	/// type checks an empty list and so reports offline.
	/// </summary>
	public static bool IsOffline(ServerType srvType, ServiceZoneType zoneType, string iep)
	{
		List<string> list = new List<string>();
		if (srvType == ServerType.PVP)
		{
			list = m_pvpIPEndpointDic[zoneType];
		}
		else if (srvType == ServerType.CHAT)
		{
			list = m_chatIPEndpointDic[zoneType];
		}
		if (list.Exists((string x) => x == iep))
		{
			return false;
		}
		return true;
	}

	public static bool RemoveChatEndpointFromList(ServiceZoneType zoneType, string ip, int port)
	{
		string item = string.Format("{0}:{1}", ip, port);
		return m_chatIPEndpointDic[zoneType].Remove(item);
	}

	public static string GetChatServerByChannelID(ServiceZoneType zoneType, int channelID)
	{
		string[] chatServerList = GetChatServerList(zoneType);
		if (chatServerList == null)
		{
			return string.Empty;
		}
		foreach (string endpoint in chatServerList)
		{
			string[] hostAndPort = endpoint.Split(new string[1] { ":" }, StringSplitOptions.RemoveEmptyEntries);
			if (hostAndPort.Length != 2)
			{
				continue;
			}
			int port = 0;
			if (int.TryParse(hostAndPort[1], out port))
			{
				// Maps the port to a block of 333 channels. After the modulo, port 32101 gives 1
				// and channels 1 to 333, and port 32102 gives 2 and channels 334 to 666. Entries
				// that don't split into exactly host and port, or whose port is not numeric, are
				// skipped, and no match returns an empty string.
				port %= 32100;
				int firstChannel = (port - 1) * 333 + 1;
				int lastChannel = port * 333;
				if (firstChannel <= channelID && channelID <= lastChannel)
				{
					return endpoint;
				}
			}
		}
		return string.Empty;
	}

	public static ServiceZoneType GetServiceZone()
	{
		// Enum.Parse is case-sensitive here and throws if zoneType is not a ServiceZoneType name.
		return (ServiceZoneType)Enum.Parse(typeof(ServiceZoneType), serverInfo.zoneType);
	}

	public static bool ParseClientInfo()
	{
		try
		{
			// The XML resource is read once. Later calls reuse clientInfo and only log it and set
			// the build version again. Any exception, including a missing resource, returns false.
			if (clientInfo == null)
			{
				TextAsset textAsset = Resources.Load("ClientInfo") as TextAsset;
				MemoryStream stream = new MemoryStream(textAsset.bytes);
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(ClientInfo));
				clientInfo = xmlSerializer.Deserialize(stream) as ClientInfo;
			}
			NSUtils.LOOOG("ClientInfo - " + clientInfo);
			BuildInfo.CLIENT_VERSION = clientInfo.ClientVersionCode;
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	public static void SetClientInfo(string ClientType, string VersionName, int VersionCode)
	{
		// Changes nothing until ParseClientInfo has loaded clientInfo, and does not update
		// BuildInfo.CLIENT_VERSION.
		if (clientInfo != null)
		{
			clientInfo.ClientType = ClientType;
			clientInfo.ClientVersionName = VersionName;
			clientInfo.ClientVersionCode = VersionCode;
		}
	}

	public static void DoRequest(Action<eGameServerInfoRequestResult> callback = null)
	{
		if (clientInfo == null)
		{
			if (callback != null)
			{
				callback(eGameServerInfoRequestResult.FAILED_INCORRECT_DATA);
			}
			return;
		}
		CallWebRequest_callback = callback;
		// The URL is BasePath, the client type, then the file name, with a query of the current
		// month-to-second time, so each second gives a different URL.
		WebManager.EnqueueWebRequestCallback(string.Format("{0}{1}/{2}?{3}", BasePath, clientInfo.ClientType, FileName, DateTime.Now.ToString("MMddHHmmss")), RequestCallback_Succeed, RequestCallback_Failed, 2);
	}

	private static void RequestCallback_Succeed(byte[] buff)
	{
		if (buff == null)
		{
			if (CallWebRequest_callback != null)
			{
				CallWebRequest_callback(eGameServerInfoRequestResult.FAILED_INCORRECT_DATA);
			}
			return;
		}
		byte[] decrypted = null;
		try
		{
			// A decryption exception is swallowed and leaves null, so it reports
			// FAILED_INCORRECT_DATA just like a null result.
			decrypted = ServerInfoCryptoGraphy.Decrypt(buff);
		}
		catch (Exception)
		{
		}
		if (decrypted == null)
		{
			if (CallWebRequest_callback != null)
			{
				CallWebRequest_callback(eGameServerInfoRequestResult.FAILED_INCORRECT_DATA);
			}
			return;
		}
		try
		{
			MemoryStream data = new MemoryStream(decrypted);
			StreamReader streamReader = new StreamReader(data);
			string json = streamReader.ReadToEnd();
			ServerInfo receivedInfo = JsonMapper.ToObject<ServerInfo>(json, true);
			// A null parse result keeps the previous config and lists, and the method still goes
			// on to report success.
			if (receivedInfo != null)
			{
				// The new config replaces the old before the lists are rebuilt. If the zone lookup
				// then throws, serverInfo keeps the new data, the lists stay partly built, and the
				// caller gets FAILED_INCORRECT_DATA.
				serverInfo = receivedInfo;
				Initialize_IPEndpointDic();
				Initialize_ChatServerList();
				Initialize_PVPServerList();
			}
		}
		catch (Exception)
		{
			if (CallWebRequest_callback != null)
			{
				CallWebRequest_callback(eGameServerInfoRequestResult.FAILED_INCORRECT_DATA);
			}
			return;
		}
		IsServerOn = true;
		// UpdateContents is overwritten only when the key is non-empty.
		if (!string.IsNullOrEmpty(serverInfo.updateContentsStringKey))
		{
			UpdateContents = serverInfo.updateContentsStringKey;
		}
		int newestVersion = 0;
		int notSupportVersion = 0;
		// Only Android and iOS builds read versions. On any other target both stay 0, which ends
		// in NEWEST for a positive client version.
		if (BuildInfo.BUILD_TARGET == BuildInfoTarget.android)
		{
			notSupportVersion = serverInfo.googleNotSupportVersion;
			newestVersion = serverInfo.googleNewestVersion;
			UpdateURL = serverInfo.googleUpdateUrl;
		}
		else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
		{
			notSupportVersion = serverInfo.iosNotSupportVersion;
			newestVersion = serverInfo.iosNewestVersion;
			UpdateURL = serverInfo.iosUpdateUrl;
		}
		// With client version 10: a not-supported version of 10 or more forces an update.
		// Otherwise a newest version of 11 offers one. A newest version of 9 means the build is
		// ahead, marked INREVIEW on iOS and NEWEST elsewhere.
		if (notSupportVersion >= BuildInfo.CLIENT_VERSION)
		{
			CurrentUpdateState = eClientUpdateState.EXIST_FORCE_UPDATE;
		}
		else if (newestVersion > BuildInfo.CLIENT_VERSION)
		{
			CurrentUpdateState = eClientUpdateState.EXIST_UPDATE;
		}
		else if (newestVersion < BuildInfo.CLIENT_VERSION)
		{
			if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
			{
				CurrentUpdateState = eClientUpdateState.INREVIEW;
			}
			else
			{
				CurrentUpdateState = eClientUpdateState.NEWEST;
			}
		}
		else
		{
			CurrentUpdateState = eClientUpdateState.NEWEST;
		}
		if (CallWebRequest_callback != null)
		{
			CallWebRequest_callback(eGameServerInfoRequestResult.SUCCEED);
		}
	}

	public static bool CheckServerOn(string user_id)
	{
		// Any status other than SERVICE, compared case-insensitively, turns the server off. The
		// exception is STAGE when the user ID is in the whitelist, since Find returns null when
		// the ID is absent. A SERVICE status leaves IsServerOn as the fetch set it.
		if (string.IsNullOrEmpty(serverInfo.serverStatus) || serverInfo.serverStatus.ToUpper() != "SERVICE")
		{
			IsServerOn = false;
			if (serverInfo.serverStatus != null && serverInfo.serverStatus.ToUpper() == "STAGE" && !string.IsNullOrEmpty(serverInfo.whitelist.Find((string x) => x == user_id)))
			{
				IsServerOn = true;
			}
		}
		return IsServerOn;
	}

	private static void RequestCallback_Failed(string result)
	{
		// Reports that no response came; the stored callback is not cleared.
		if (CallWebRequest_callback != null)
		{
			CallWebRequest_callback(eGameServerInfoRequestResult.FAILED_NO_RESPONSE);
		}
	}

	public static ServerConnectInfo GetRandomPVPConnectInfo()
	{
		string[] pvpServerList = GetPVPServerList(GetServiceZone());
		int serverCount = pvpServerList.Length;
		// The count is never zero for an unknown zone, because that list holds one empty string,
		// which parses to an empty host and port 0. A known but empty zone returns nullObject.
		if (serverCount > 0)
		{
			// Scales the range by 1000 and then divides, giving indices 0 to count minus 1. With 3
			// servers, Next gives 0 to 2999, so the index is 0, 1 or 2.
			int index = new System.Random().Next(0, serverCount * 1000) / 1000;
			return new ServerConnectInfo(pvpServerList[index]);
		}
		return ServerConnectInfo.nullObject;
	}

	public static bool IsPVPExists(ServerConnectInfo info)
	{
		string[] pvpServerList = GetPVPServerList(GetServiceZone());
		// Compares by host:port text, so list entries must be in exactly that form to match.
		string endpoint = info.ToIEPString();
		for (int i = 0; i < pvpServerList.Length; i++)
		{
			if (pvpServerList[i] == endpoint)
			{
				return true;
			}
		}
		return false;
	}

	public static ServerConnectInfo GetRandomChatConnectInfo()
	{
		string[] chatServerList = GetChatServerList(GetServiceZone());
		int serverCount = chatServerList.Length;
		if (serverCount > 0)
		{
			int index = new System.Random().Next(0, serverCount * 1000) / 1000;
			return new ServerConnectInfo(chatServerList[index]);
		}
		return ServerConnectInfo.nullObject;
	}

	public static bool IsChatExists(ServerConnectInfo info)
	{
		string[] chatServerList = GetChatServerList(GetServiceZone());
		string endpoint = info.ToIEPString();
		for (int i = 0; i < chatServerList.Length; i++)
		{
			if (chatServerList[i] == endpoint)
			{
				return true;
			}
		}
		return false;
	}
}
