/*
 * Debug screen with immediate-mode buttons. Start activates the Google Play Games platform. The
 * buttons sign in, show achievements or leaderboards, initialize the two tracking managers in
 * either order or alone, and report a handled exception.
 */
using System;
using UnityEngine;

public class GPGTest : MonoBehaviour
{
	private static Action<bool> adm;

	private void Start()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
	}

	private void Update()
	{
	}

	public void OnGUI()
	{
		if (GUI.Button(new Rect(20f, 190f, 400f, 50f), "Login Google Play"))
		{
			// The sign-in result is ignored.
			Social.localUser.Authenticate(delegate(bool success)
			{
			});
		}
		if (GUI.Button(new Rect(20f, 290f, 400f, 100f), "Show AchievementAll"))
		{
			GooglePlayManager.Instance.ShowAchievementAll();
		}
		if (GUI.Button(new Rect(440f, 1900f, 400f, 100f), "Show LeaderboardAll"))
		{
			GooglePlayManager.Instance.ShowLeaderboardAll();
		}
		if (GUI.Button(new Rect(440f, 100f, 400f, 100f), "GrowMobile -> MAT"))
		{
			GrowMobileManager.Instance.Initialize();
			MatManager.Instance.Initialize();
		}
		if (GUI.Button(new Rect(440f, 200f, 400f, 100f), "MAT -> GrowMobile"))
		{
			MatManager.Instance.Initialize();
			GrowMobileManager.Instance.Initialize();
		}
		if (GUI.Button(new Rect(440f, 300f, 400f, 100f), "MAT"))
		{
			MatManager.Instance.Initialize();
		}
		if (GUI.Button(new Rect(440f, 400f, 400f, 100f), "GrowMobile"))
		{
			GrowMobileManager.Instance.Initialize();
		}
		if (GUI.Button(new Rect(440f, 390f, 400f, 100f), "Crittercism Test"))
		{
			try
			{
				// Throws and catches at once, so a real exception object with a stack trace is
				// logged as handled.
				throw new Exception();
			}
			catch (Exception handledException)
			{
				CrittercismAndroid.LogHandledException(handledException);
			}
		}
	}
}
