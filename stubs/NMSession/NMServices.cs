// Stand-in for the sign-in session SDK's services: web views (NMUiView), local push (NMPush), game logs
// (NMLog) and the Facebook / Google+ channel calls. None of those outside services exist here: web views
// answer FAILED, pushes and logs are recorded and logged, channel calls answer from the local session.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NMUiView
{
	static void Fail(Action<NMUiViewState> callback)
	{
		NMUnityObject.Post(() => callback(NMUiViewState.FAILED));
	}

	public static void ShowPromotionView(NMOrientation orientation, Action<NMUiViewState> callback) { Fail(callback); }
	public static void ShowNoticeView(NMOrientation orientation, Action<NMUiViewState> callback) { Fail(callback); }
	public static void ShowGameReviewView(Action<NMUiViewState> callback) { Fail(callback); }
	public static void ShowCouponView(Action<NMUiViewState> callback) { Fail(callback); }
	public static void ShowCustomerSupportView(NMCustomerSupportPage page, Action<NMUiViewState> callback) { Fail(callback); }
}

public static class NMPush
{
	/// <summary>Scheduled local notifications by id: due time and message.</summary>
	public static readonly Dictionary<int, KeyValuePair<DateTime, string>> Scheduled = new Dictionary<int, KeyValuePair<DateTime, string>>();
	static int lastID;

	public static int SetLocalNotification(int seconds, string message, int iconID, string sound, Dictionary<string, object> extras)
	{
		int id = ++lastID;
		Scheduled[id] = new KeyValuePair<DateTime, string>(DateTime.Now.AddSeconds(seconds), message);
		Debug.Log("[NMPush] local notification " + id + " in " + seconds + "s: " + message);
		return id;
	}

	public static void CancelLocalNotification(int id)
	{
		Scheduled.Remove(id);
	}
}

public static class NMLog
{
	public static readonly List<string> Sent = new List<string>();

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void SendGameLog(int logID, int detailID, string pcSeq, Dictionary<string, object> data)
	{
		Sent.Add(logID + "/" + detailID + "/" + pcSeq + ": " + Facebook.MiniJSON.Json.Serialize(data));
	}
}

public class NMFacebookProfile
{
	public string PlayerID;
	public string Name;
	public string ProfileThumbnailImageURL;
}

public class NMGooglePlusProfile
{
	public string PlayerID;
	public string Name;
}

public static class NMFacebook
{
	static NMResult Linked()
	{
		NMSession s = NMSession.GetInstance();
		return (s != null && !string.IsNullOrEmpty(s.GetChannelID(NMChannel.Facebook)))
			? new NMResult(0, "OK") : new NMResult(-1, "Facebook is not connected");
	}

	/// <summary>No friend list can be fetched here: a linked account has none.</summary>
	public static void RequestFriends(Action<NMResult, List<NMFacebookProfile>> callback)
	{
		NMResult result = Linked();
		NMUnityObject.Post(() => callback(result, new List<NMFacebookProfile>()));
	}

	public static void PostStatusUpdate(string name, string picture, string link, string caption, string description,
		Dictionary<string, string> extras, Action<NMResult> callback)
	{
		NMUnityObject.Post(() => callback(new NMResult(-1, "Facebook posting is not available")));
	}
}

public static class NMGooglePlus
{
	public static void RequestMyProfile(Action<NMResult, NMGooglePlusProfile> callback)
	{
		NMSession s = NMSession.GetInstance();
		string id = s == null ? null : s.GetChannelID(NMChannel.GooglePlus);
		if (string.IsNullOrEmpty(id))
			NMUnityObject.Post(() => callback(new NMResult(-1, "Google+ is not connected"), null));
		else
			NMUnityObject.Post(() => callback(new NMResult(0, "OK"), new NMGooglePlusProfile { PlayerID = id }));
	}
}
