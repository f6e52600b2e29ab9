// Stand-in for UnityEngine.SocialPlatforms (Unity engine): Social routes to the active platform; the default one is a local user on this machine.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public sealed class Local : ISocialPlatform
    {
        sealed class User : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }
        public ILocalUser localUser { get; } = new User();
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(localUser.authenticated);
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(localUser.authenticated);
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        /// <summary>
        /// Active always starts as Local in this stub, on every device. Unity starts it as the
        /// platform's own service where one exists, such as Game Center on iOS.
        /// </summary>
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
