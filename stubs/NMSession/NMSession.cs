// Stand-in for the sign-in session SDK (NMSession and its helpers). The session lives on this machine:
// a guest player ID is made once and kept in PlayerPrefs, channel links are recorded locally, and every
// answer reaches the caller's callback on a later frame through NMUnityObject, as the SDK's native side does.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class NMResult
{
	public static class ErrorCode
	{
		public const int NMError_AccountModifiedChannelId = 0x00050001;
		public const int NMError_AccountBlockedByCs = 0x00050002;
		public const int NMError_AccountChannelNotFound = 0x00050003;
	}

	public int Code;
	public string Message;

	public NMResult(int code, string message)
	{
		Code = code;
		Message = message;
	}

	public bool IsSuccess()
	{
		return Code == 0;
	}
}

public class NMChannelConnectOption
{
	public NMChannelConnectOptionType Type;
	public NMChannel Channel;
	public string PlayerID;

	public NMChannelConnectOption(NMChannelConnectOptionType type, NMChannel channel, string playerID)
	{
		Type = type;
		Channel = channel;
		PlayerID = playerID;
	}
}

public enum NMOrientation
{
	PORTRAIT = 0,
	LANDSCAPE,
}

public static class NMConfiguration
{
	static string zone = "real";

	public static void SetZone(string value) { zone = value; }
	public static string GetZone() { return zone; }
	public static string GetGameCode() { return "golfg"; }
}

public class NMSession
{
	const string KEY_PLAYER = "NMSession.PlayerID";
	const string KEY_CHANNEL = "NMSession.Channel.";

	static NMSession instance;

	string playerID;
	string gameToken = string.Empty;
	Action<NMResult, NMChannel> onChannelSignIn;

	public static NMSession GetInstance()
	{
		return instance;
	}

	/// <summary>Opens the session of this machine's guest account, making its player ID the first time.</summary>
	public static bool CreateSession()
	{
		instance = new NMSession();
		instance.playerID = PlayerPrefs.GetString(KEY_PLAYER, string.Empty);
		if (string.IsNullOrEmpty(instance.playerID))
		{
			instance.playerID = NewPlayerID();
			PlayerPrefs.SetString(KEY_PLAYER, instance.playerID);
		}
		instance.gameToken = Guid.NewGuid().ToString("N");
		return true;
	}

	static string NewPlayerID()
	{
		return ((long)(new System.Random().NextDouble() * 9e14) + 100000000000000L).ToString();
	}

	public void SetChannelSignIn(Action<NMResult, NMChannel> callback)
	{
		onChannelSignIn = callback;
	}

	public string GetPlayerID() { return playerID; }
	public string GetGameToken() { return gameToken; }
	public string GetBundleIdentifier() { return Application.bundleIdentifier; }

	public string GetCountryCode()
	{
		string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
		return (code.Length != 2 || code == "IV") ? "US" : code;
	}

	public string GetChannelID(NMChannel channel)
	{
		return PlayerPrefs.GetString(KEY_CHANNEL + (int)channel, string.Empty);
	}

	/// <summary>Guest sign-in: the local account answers at once with success and a new game token.</summary>
	public void SignIn(Action<NMResult, List<NMChannelConnectOption>> callback)
	{
		gameToken = Guid.NewGuid().ToString("N");
		NMUnityObject.Post(() => callback(new NMResult(0, "OK"), new List<NMChannelConnectOption>()));
	}

	/// <summary>Links the channel to this player on this machine; no outside service is asked.</summary>
	public void ConnectToChannel(NMChannel channel, Action<NMResult, List<NMChannelConnectOption>> callback)
	{
		PlayerPrefs.SetString(KEY_CHANNEL + (int)channel, channel + "." + playerID);
		NMResult result = new NMResult(0, "OK");
		NMUnityObject.Post(() =>
		{
			callback(result, new List<NMChannelConnectOption>());
			if (onChannelSignIn != null) onChannelSignIn(result, channel);
		});
	}

	public void DisconnectFromChannel(NMChannel channel, Action<NMResult> callback)
	{
		PlayerPrefs.SetString(KEY_CHANNEL + (int)channel, string.Empty);
		NMUnityObject.Post(() => callback(new NMResult(0, "OK")));
	}

	/// <summary>Applies the chosen option: Load switches to the option's player, Create makes a new one.</summary>
	public void SelectChannelConnectOption(NMChannelConnectOption option, Action<NMResult> callback)
	{
		if (option.Type == NMChannelConnectOptionType.LoadChannelConnection && !string.IsNullOrEmpty(option.PlayerID))
			playerID = option.PlayerID;
		else if (option.Type == NMChannelConnectOptionType.CreateChannelConnection)
			playerID = NewPlayerID();
		PlayerPrefs.SetString(KEY_PLAYER, playerID);
		if (option.Type != NMChannelConnectOptionType.Cancel)
			PlayerPrefs.SetString(KEY_CHANNEL + (int)option.Channel, option.Channel + "." + playerID);
		NMUnityObject.Post(() => callback(new NMResult(0, "OK")));
	}

	/// <summary>The security module is not here; the call is only logged.</summary>
	public void NmssSaRun(string id)
	{
		Debug.Log("[NMSession] NmssSaRun " + id);
	}
}
