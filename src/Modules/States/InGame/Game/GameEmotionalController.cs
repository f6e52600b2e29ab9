/*
 * Turns gameplay signals into short on-screen texts for the in-game window. Setup subscribes four
 * handlers to the game controller's event signal scope, and Clear removes them, so the two calls
 * must be paired. Each handler picks one text from a fixed set of strings. It calls
 * SetEmotionalText only when it chose a non-empty text, so events with no match leave the window's
 * current text as it is.
 */
using System.Collections.Generic;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Services.Audio;
using Modules.App.Services.Game;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.UI.Windows.InGame;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.type;

namespace Modules.States.InGame.Game
{
    public class GameEmotionalController
    {
        private static readonly string Cascade4PlusText = "Delumptious";
        private static readonly string Cascade8PlusText = "Razztwizzler";
        private static readonly string ComboSuperBoostersText = "A Heart's Desire";
        private static readonly string ShufflingText = "Shuffling";
        private static readonly string Progress1Stars = "Wonderful";
        private static readonly string Progress2Stars = "Wonderful";
        private static readonly string Progress3Stars = "Gloriumptious";
        private static readonly string LevelCompletedText = "Level Complete!";

        /// <summary>
        /// Set by Setup and read by every handler. Listeners are attached only in Setup and removed
        /// in Clear, so the handlers run only while this is set.
        /// </summary>
        private InGameWindow _inGameWindow;

        /// <summary>
        /// Kept so Clear removes the listeners from the same scope that Setup added them to.
        /// </summary>
        private EventSignalScope _gameEventSignalScope;

        //==============================================================================================================
        // Constructors
        //==============================================================================================================

        public GameEmotionalController()
        {
        }

        //==============================================================================================================
        // Setup & Clear methods
        //==============================================================================================================

        public void Setup(InGameWindow inGameWindow, GameController gameController)
        {
            _inGameWindow = inGameWindow;

            _gameEventSignalScope = gameController.GameEventSignalScope;
            _gameEventSignalScope.TaskRunningSignal.AddListener(Game_TaskRunning);
            _gameEventSignalScope.GameTargetCompletedSignal.AddListener(Game_GameTargetCompleted);
            _gameEventSignalScope.GameFinishedSignal.AddListener(Game_GameFinished);
            _gameEventSignalScope.PlayerScoresCountChangedSignal.AddListener(Game_PlayerScoresCountChanged);
        }

        public void Clear()
        {
            // Lets Clear be called without a prior Setup, or a second time, without touching a
            // null scope.
            if (_gameEventSignalScope != null)
            {
                _gameEventSignalScope.TaskRunningSignal.RemoveListener(Game_TaskRunning);
                _gameEventSignalScope.GameTargetCompletedSignal.RemoveListener(Game_GameTargetCompleted);
                _gameEventSignalScope.GameFinishedSignal.RemoveListener(Game_GameFinished);
                _gameEventSignalScope.PlayerScoresCountChangedSignal.RemoveListener(Game_PlayerScoresCountChanged);
            }

            _gameEventSignalScope = null;
            _inGameWindow = null;
        }

        //==============================================================================================================
        // Event handlers
        //==============================================================================================================

        private void Game_TaskRunning(TaskBase task)
        {
            if (task == null)
            {
                return;
            }

            // An empty string means no text. The IsNullOrEmpty check at the end relies on this to
            // skip the window call.
            string emotionalText = string.Empty;

            switch (task.Label)
            {
                case 117:
                case 118:
                case 119:
                case 120:
                case 121:
                    // The five labels share one branch, and the cast assumes each such task is an
                    // ActionPackageTask. A task of another type with one of these labels would
                    // throw InvalidCastException.
                    ActionPackageTask actionPackageTask = (ActionPackageTask) task;
                    Package package = actionPackageTask.Package;
                    int packageIteration = package.numberIteration;

                    // Only the exact iterations 4 and 8 produce text. Iterations 5, 6 or 7, or 9
                    // and above, keep the empty string, so no text appears for them.
                    if (packageIteration == 4)
                    {
                        emotionalText = Cascade4PlusText;
                    }
                    else if (packageIteration == 8)
                    {
                        emotionalText = Cascade8PlusText;
                    }
                    break;

                case 135:
                    emotionalText = ComboSuperBoostersText;
                    break;

                case 115:
                    emotionalText = ShufflingText;
                    break;

                default:
                    break;
            }

            if (!string.IsNullOrEmpty(emotionalText))
            {
                _inGameWindow.SetEmotionalText(emotionalText);
            }
        }

        private void Game_GameTargetCompleted(ITarget target, LevelState targetState)
        {
            // Other target states are ignored, so only a COMPLETE state shows the completion text.
            if (targetState == LevelState.COMPLETE)
            {
                _inGameWindow.SetEmotionalText(LevelCompletedText);
            }
        }

        private void Game_GameFinished(ITarget target)
        {
            if (target.complete)
            {
            }
        }

        private void Game_PlayerScoresCountChanged(int scores, bool starsWasChecked, List<int> starsCheckedIndexes, bool starsSuccess)
        {
            // When no star threshold was checked, the index list is not read at all.
            if (!starsWasChecked)
            {
                return;
            }

            // Only the last checked index is used, so the list must be non-empty whenever
            // starsWasChecked is true, or indexing throws. For indexes [0, 1] the index is 1 and
            // the second progress text is shown. Indexes above 2 give no text.
            int index = starsCheckedIndexes[starsCheckedIndexes.Count - 1];
            string emotionalText = string.Empty;

            switch (index)
            {
                case 0:
                    emotionalText = Progress1Stars;
                    break;

                case 1:
                    emotionalText = Progress2Stars;
                    break;

                case 2:
                    emotionalText = Progress3Stars;
                    break;

                default:
                    break;
            }

            if (!string.IsNullOrEmpty(emotionalText))
            {
                _inGameWindow.SetEmotionalText(emotionalText);
            }
        }
    }
}
