/*
 * Wraps Unity's Social API backed by Google Play Games. Login initializes and activates the Play
 * Games platform, then starts authentication. The score, achievement and UI calls check IsLogin
 * first and do nothing until the local user is authenticated, so calls made before that are
 * dropped rather than queued.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;

namespace Modules.App.Services
{
    public class SocialGameService
    {
        private static Action<Boolean> showSingInHandler;
        private static Action<Boolean> showSingOutHandler;

        public SocialGameService()
        {

        }

        /// <summary>
        /// Reads Unity's authentication state directly, so it turns true only after the
        /// asynchronous Authenticate succeeds.
        /// </summary>
        public bool IsLogin
        {
            get
            {
                return Social.localUser.authenticated;
            }
        }

        public void Release()
        {

        }

        /// <summary>
        /// InitializeInstance runs before Activate, and Activate is skipped when Play Games is
        /// already the active platform. The numbered Debug.Log lines trace Social.Active through
        /// these steps.
        /// </summary>
        public void Login()
        {
            Debug.Log( "GPGS 1." + Social.Active );

            var config = new PlayGamesClientConfiguration.Builder()
               .Build();

            PlayGamesPlatform.InitializeInstance( config );
            PlayGamesPlatform.DebugLogEnabled = true;

            if ( Social.Active.GetType() != typeof( PlayGamesPlatform) )
            {
                Debug.Log( "GPGS 2." + Social.Active );

                PlayGamesPlatform.Activate();

                Debug.Log( "GPGS 3." + Social.Active );
            }

            Debug.Log( "GPGS 4." + Social.Active );


            AuthenticateLocalUser();
        }

        public void SingOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        /// <summary>
        /// The success flag is ignored; callers see the outcome only through IsLogin.
        /// </summary>
        private void AuthenticateLocalUser()
        {
            Social.localUser.Authenticate( (bool success) =>
            {

            });
        }

        public void SetScoreToLeaderboard( string keyLeaderboard, int score )
        {
            if ( IsLogin)
            {
                Social.ReportScore( score, keyLeaderboard, ( bool success ) => { });
            }
        }


        /// <summary>
        /// progress goes straight to Social.ReportProgress, and the result is written to the SDK
        /// log file.
        /// </summary>
        public void ActivateAchievment( string keyAchievment, double progress )
        {
            if ( IsLogin )
            {
                Social.ReportProgress( keyAchievment, progress, ( bool success ) =>
                {
                    SDKLog.logToFile( keyAchievment + " success ? " + success );
                } );
            }
        }

        public void ShowAchievments()
        {
            if ( IsLogin )
            {
                Social.ShowAchievementsUI();
            }
        }

        public void ShowLeaderboard()
        {
            if ( IsLogin )
            {
                Social.ShowLeaderboardUI();
            }
        }

        /// <summary>
        /// Casts Social.Active to PlayGamesPlatform, so this needs Login to have activated that
        /// platform.
        /// </summary>
        public void ShowLeaderboards( string keyLeaderboard )
        {
            if ( IsLogin )
            {
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI( keyLeaderboard );
            }
        }
    }
}
