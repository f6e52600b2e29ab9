// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform, BasicApi.PlayGamesClientConfiguration): a local user, reports kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>
    /// Signing in always succeeds for the local user. Scores and achievement progress reported while signed in are kept in
    /// ReportedScores and ReportedProgress; the screens shown are kept in ShownScreens.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
        public static readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();
        public static readonly List<string> ShownScreens = new List<string>();

        public static PlayGamesPlatform Instance { get; private set; }

        private bool _authenticated;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        public bool authenticated => _authenticated;

        /// <summary>
        /// Succeeds at once with no sign-in UI, where Play Games can fail or be cancelled by the
        /// user.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            _authenticated = true;
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games: local user signed in");
            }
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            _authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_authenticated)
            {
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            }
            callback?.Invoke(_authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_authenticated)
            {
                ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
            }
            callback?.Invoke(_authenticated);
        }

        public void ShowAchievementsUI()
        {
            ShownScreens.Add("achievements");
        }

        public void ShowLeaderboardUI()
        {
            ShownScreens.Add("leaderboards");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShownScreens.Add("leaderboard " + leaderboardId);
        }
    }
}
