/*
 * Drives a popup offering leaderboard, achievements and sign-in actions plus a close button. Each
 * public button handler calls one private raiser, which invokes the matching event only when
 * someone has subscribed. The setters write caller-chosen captions into the four serialized Text
 * fields.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.PlayService
{
    public class PopupPlayService : UIPopupView
    {
        #region Inspector

        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textAchievements;
        [SerializeField] private Text _textLeaderboard;
        [SerializeField] private Text _textSign;

        #endregion

        #region Events

        /// <summary>
        /// The four events carry no arguments, so handlers learn only which button was pressed.
        /// </summary>
        public event Action CloseClicked;
        public event Action LeaderboardClicked;
        public event Action AchievementsClicked;
        public event Action SignInClicked;

        #endregion

        #region Methods:Private

        /// <summary>
        /// Checking for null before invoking avoids the NullReferenceException thrown when no
        /// handler is attached.
        /// </summary>
        private void OnCloseClicked()
        {
            if (CloseClicked != null)
            {
                CloseClicked();
            }
        }

        private void OnLeaderboardCliked()
        {
            if (LeaderboardClicked != null)
            {
                LeaderboardClicked();
            }
        }

        private void OnAchievementsClicked()
        {
            if (AchievementsClicked != null)
            {
                AchievementsClicked();
            }
        }

        private void OnSignInClicked()
        {
            if (SignInClicked != null)
            {
                SignInClicked();
            }
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// The button handlers are public and take no parameters, so they can be bound to a UI
        /// Button's click. Each maps to exactly one event: Leaderboard, Close, Achievements or
        /// SignIn.
        /// </summary>
        public void OnButtonLeaderboardClick()
        {
            OnLeaderboardCliked();
        }

        public void OnButtonCloseClick()
        {
            OnCloseClicked();
        }

        public void OnButtonAchievementsClick()
        {
            OnAchievementsClicked();
        }

        public void OnButtonSignInClick()
        {
            OnSignInClicked();
        }

        #endregion

        #region View

        public void SetLeaderboardText(string text)
        {
            _textLeaderboard.text = text;
        }

        public void SetAchievementsText(string text)
        {
            _textAchievements.text = text;
        }

        public void SetSignText(string text)
        {
            _textSign.text = text;
        }

        public void SetTitleText(string text)
        {
            _textTitle.text = text;
        }

        #endregion
    }
}
