/*
 * Static wrappers around Unity's Social API for authentication, leaderboards and achievements. The
 * inherited singleton holds no state of its own.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterManager : SingletonComponent<GameCenterManager>
{
	void Start ()
	{
	}
	
	public static bool IsAutheticated()
	{
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// Turns on the achievement banner, then calls back true at once if the user is already signed
	/// in. Otherwise the platform's authentication reports success or failure to the callback.
	/// </summary>
	public static void Authenticate(Action<bool> Action_OnAuthenticated)
	{
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

		if(Social.localUser.authenticated) {
			Action_OnAuthenticated(true);
		}
		else {
			Social.localUser.Authenticate(Action_OnAuthenticated);
		}
	}
	
	public static void ShowGameCenterLeaderboards()
	{
		NMLog.Log("[GameCenterManager] ShowGameCenterLeaderboards");
		Social.ShowLeaderboardUI();
	}
	
	public static void ShowGameCenterAchievements()
	{
		NMLog.Log("[GameCenterManager] ShowGameCenterAchievements");
		Social.ShowAchievementsUI();
	}
	
	public static void ReportAchievement(string identifier, float percent)
	{
		NMLog.Log("[GameCenterManager] ReportAchievement");
		// Progress and score results are dropped by empty callbacks.
		Social.ReportProgress(identifier, percent, (bool result) => {});
	}
	
	public static void ReportScore(string identifier, long score)
	{
		NMLog.Log("[GameCenterManager] ReportScore");
		Social.ReportScore(score, identifier, (bool success) => {});
	}
}
