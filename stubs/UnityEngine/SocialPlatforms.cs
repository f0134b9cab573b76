// Stand-in for the Unity engine: the social platform (Game Center on iOS). No platform is reachable here:
// the local user is not signed in, signing in answers false and reports are not delivered.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform
    {
        sealed class User : ILocalUser
        {
            public bool authenticated => false;
            public string userName => "";
            public string id => "";
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }
        readonly ILocalUser user = new User();
        public ILocalUser localUser => user;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        /// <summary>
        /// Both calls do nothing in this stub, whereas Unity opens the platform's achievement and
        /// leaderboard screens.
        /// </summary>
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        /// <summary>
        /// Does nothing here, whereas on iOS Unity sets whether Game Center shows a banner when an
        /// achievement completes.
        /// </summary>
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new SocialPlatforms.GameCenter.GameCenterPlatform();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
