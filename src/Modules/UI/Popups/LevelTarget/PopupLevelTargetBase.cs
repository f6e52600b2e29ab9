/*
 * A passive view: callers fill the texts, turn the buttons and panels on or off for the current
 * context and add goal items, and button clicks are passed on as plain events. It builds no
 * leaderboard rows itself. It keeps the row template, the container and a list that callers fill,
 * and ClearScore empties that list and destroys every child of the container. Clear and ClearScore
 * are separate, so the goals and the leaderboard can be reset on their own.
 */
using System;
using System.Collections.Generic;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.Goal;
using Modules.UI.Controls.Common.Panels.Goal.Items;
using Modules.UI.Controls.Common.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.LevelTarget
{
    /// <summary>
    /// Level goal popup shown before a level and after it (failed or complete): the goal, the
    /// buttons of each context, the description texts and the friends' leaderboard.
    /// </summary>
    public class PopupLevelTargetBase : UIPopupView
    {
        #region Inspector

        /// <summary>
        /// Context buttons; only SetContextButtonVisible turns them on or off.
        /// </summary>
        [SerializeField] private GameObject _buttonPlay;
        [SerializeField] private GameObject _buttonRetry;
        [SerializeField] private GameObject _buttonNext;

        [SerializeField] private Text _textButtonPlay;
        [SerializeField] private Text _textButtonRetry;
        [SerializeField] private Text _textButtonNext;
        [SerializeField] private Text _textButtonConnect;

        /// <summary>
        /// Two description panels: one for the level's own text and one for the text shown on
        /// retry.
        /// </summary>
        [SerializeField] private GameObject _panelDescription;
        [SerializeField] private GameObject _panelRetryDescription;
        [SerializeField] private Text _textLevelDescription;
        [SerializeField] private Text _textRetryDescription;

        [SerializeField] private Text _textGoal;
        [SerializeField] private PanelGoalElements _panelGoalElements;
        [SerializeField] private PanelGoalReScores _panelGoalScores;

        /// <summary>
        /// Leaderboard: the header panel, the row template, and the container the rows are placed
        /// under.
        /// </summary>
        [SerializeField] private PanelLevelTargetScores _panelTopScores;
        [SerializeField] private PanelFriendScoresItem _panelFriendItem;
        [SerializeField] private Transform _panelContentScores;

        #endregion

        /// <summary>
        /// Filled by callers, not by this class. It is readonly, so the same list instance lasts as
        /// long as the popup.
        /// </summary>
        private readonly List<PanelFriendScoresItem> _friendsScores = new List<PanelFriendScoresItem>();

        #region Events

        /// <summary>
        /// Raised by the On...Click methods that the buttons call; when no one listens, the click
        /// is ignored.
        /// </summary>
        public event Action PlayClicked;
        public event Action RetryClicked;
        public event Action NextClicked;
        public event Action CloseClicked;
        public event Action FacebookClicked;

        #endregion

        #region Properties

        /// <summary>
        /// Leaderboard rows still waiting for their friend's avatar.
        /// </summary>
        public List<PanelFriendScoresItem> FriendsScores { get { return _friendsScores; } }

        /// <summary>
        /// The row template each leaderboard entry is copied from.
        /// </summary>
        public PanelFriendScoresItem PanelFriendItem { get { return _panelFriendItem; } }

        public Transform PanelContentScores { get { return _panelContentScores; } }

        #endregion

        #region View

        public void SetButtonPlayText(string text) { _textButtonPlay.text = text; }

        public void SetButtonRetryText(string text) { _textButtonRetry.text = text; }

        public void SetButtonNextText(string text) { _textButtonNext.text = text; }

        public void SetButtonConnectText(string text) { _textButtonConnect.text = text; }

        /// <summary>
        /// Play before the level, Retry after a failure, Next after a win.
        /// </summary>
        public void SetContextButtonVisible(bool isPlayVisible, bool isRetryVisible, bool isNextVisible)
        {
            // Each flag is independent, so any number of the three buttons, including none, can be
            // shown at once.
            _buttonPlay.SetActive(isPlayVisible);
            _buttonRetry.SetActive(isRetryVisible);
            _buttonNext.SetActive(isNextVisible);
        }

        public void SetPanelsDescriptionTextVisible(bool isDescriptionVisible, bool isRetryDescriptionVisible)
        {
            _panelDescription.SetActive(isDescriptionVisible);
            _panelRetryDescription.SetActive(isRetryDescriptionVisible);
        }

        public void SetLevelDescription(string text) { _textLevelDescription.text = text; }

        public void SetRetryDescriptionText(string text) { _textRetryDescription.text = text; }

        public void SetTopScoresText(string text) { _panelTopScores.SetTopScoresText(text); }

        public void SetGoalText(string text) { _textGoal.text = text; }

        /// <summary>
        /// The first panel holds collectible goals, the second the score goal.
        /// </summary>
        public void SetGoalPanelsVisible(bool isElementsVisible, bool isScoresVisible)
        {
            _panelGoalElements.SetVisible(isElementsVisible);
            // The score panel is turned on or off through its GameObject, while the elements panel
            // uses its own SetVisible.
            _panelGoalScores.gameObject.SetActive(isScoresVisible);
        }

        public void SetScoresCount(int scores) { _panelGoalScores.Setup(scores); }

        public void AddGoalItem(GoalElementType goalElementType, int count, bool isComplete)
        {
            _panelGoalElements.AddItem(goalElementType, count, isComplete);
        }

        /// <summary>
        /// Hides the goal items.
        /// </summary>
        public void Clear()
        {
            // Leaderboard rows are left alone; ClearScore handles them.
            _panelGoalElements.Clear();
        }

        /// <summary>
        /// Removes the leaderboard rows.
        /// </summary>
        public void ClearScore()
        {
            // The list is emptied along with the rows, so it holds no rows that are being
            // destroyed.
            _friendsScores.Clear();
            // Unity defers Destroy to the end of the frame, so childCount still counts these rows
            // until then. Rows added in the same frame sit beside the old ones until those are
            // gone.
            for (int i = _panelContentScores.childCount - 1; i >= 0; i--)
            {
                Destroy(_panelContentScores.GetChild(i).gameObject);
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Each handler checks for listeners first, because raising an event with no subscribers
        /// would throw a NullReferenceException.
        /// </summary>
        public void OnButtonPlayClick() { if (PlayClicked != null) PlayClicked(); }

        public void OnButtonRetryClick() { if (RetryClicked != null) RetryClicked(); }

        public void OnButtonNextClick() { if (NextClicked != null) NextClicked(); }

        public void OnButtonCloseClick() { if (CloseClicked != null) CloseClicked(); }

        public void OnButtonFacebookClick() { if (FacebookClicked != null) FacebookClicked(); }

        #endregion
    }
}
