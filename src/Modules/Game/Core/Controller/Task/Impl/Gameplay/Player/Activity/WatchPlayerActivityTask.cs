/*
 * Runs every tick to decide when to show hints after the player goes idle. TickEnter first checks
 * inactivity against a delay taken from the tutorial or the normal hint settings. Once the player
 * is idle, CheckHintsPossibility refreshes the NeedMatchHints and NeedTutorialHints flags on the
 * hint model from the control state. WatchHintsTime then spaces repeat hints by an interval. A
 * match hint dispatches the current possible matches, and a tutorial hint dispatches the current
 * tutorial step.
 */
using System.Collections.Generic;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Service.Heartbeat;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.type;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Player.Activity
{
    public class WatchPlayerActivityTask : GameTask
    {
        public WatchPlayerActivityTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region TaskBase

        protected override void TickEnter(float deltaTime)
        {
            bool isTutorialMode = _tutorialModel.IsTutorialMode;
            HintsSettings settings = _gameSettingsModel.HintsSettings;
            HintsSettings tutorialSettings = _gameSettingsModel.TutorialHintsSettings;

            float lastActivityDelay = isTutorialMode ? tutorialSettings.LastActivityDelay : settings.LastActivityDelay;
            // True on the tick inactivity is first detected and on every later tick while
            // IsInactivityOccurred stays set, so hints keep being considered while the player
            // stays idle.
            bool watchResult = WatchInactivity(lastActivityDelay);
            if (watchResult)
            {
                // This must run before the checks below, because it sets the NeedMatchHints and
                // NeedTutorialHints flags they read.
                CheckHintsPossibility();

                if (!isTutorialMode)
                {
                    // The interval is measured from LastMatchHintsEndTime, the hint model's end
                    // time for the previous match hint.
                    bool watchNeedToShowHint = WatchHintsTime(_hintModel.MatchHintsCount,
                        _hintModel.LastMatchHintsEndTime, settings.IntervalTime);
                    if (_hintModel.NeedMatchHints && watchNeedToShowHint)
                    {
                        List<StepMatch> hintMatches = _handlingModel.HandlingPossibleMatches;
                        _handleMatchHintSignal.Dispatch(hintMatches);
                    }
                }
                else
                {
                    // In tutorial mode only the tutorial counters and interval matter.
                    // TutorialHintTask updates LastTutorialHintsEndTime and TutorialHintsCount
                    // each time it runs.
                    bool watchNeedToShowHint = WatchHintsTime(_hintModel.TutorialHintsCount,
                        _hintModel.LastTutorialHintsEndTime, tutorialSettings.IntervalTime);
                    if (_hintModel.NeedTutorialHints && watchNeedToShowHint)
                    {
                        SGTutorial tutorialStep = _tutorialModel.TutorialStep;
                        _handleTutorialHintSignal.Dispatch(tutorialStep);
                    }
                }
            }

            base.TickEnter(deltaTime);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true once the time since the last recorded activity reaches the delay. The first
        /// time, it sets IsInactivityOccurred and dispatches the inactivity signal with the delay;
        /// while the flag stays set it returns true without signalling again. Example: last
        /// activity at 10.0 with a delay of 5 gives false at 14.9, and at 15.0 gives true and fires
        /// the signal once.
        /// </summary>
        private bool WatchInactivity(float lastActivityDelay)
        {
            bool result = false;
            if (!_playerActivityModel.IsInactivityOccurred)
            {
                float currentTime = HeartbeatService.Time;
                float gap = currentTime - _playerActivityModel.LastActivityTime;
                if (gap >= lastActivityDelay)
                {
                    _playerActivityModel.IsInactivityOccurred = true;
                    _playerInactivityOccurredSignal.Dispatch(lastActivityDelay);
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The first hint (count 0) is allowed at once; later hints wait until intervalTime has
        /// passed since lastHintsTime. Example: a last hint time of 20 with an interval of 8 gives
        /// false at 27 and true at 28.
        /// </summary>
        private bool WatchHintsTime(int hintsCount, float lastHintsTime, float intervalTime)
        {
            bool isFirstTimeHints = hintsCount == 0;
            bool timeForHints = false;
            if (isFirstTimeHints)
            {
                timeForHints = true;
            }
            else
            {
                float currentTime = HeartbeatService.Time;
                float gap = currentTime - lastHintsTime;
                if (gap >= intervalTime)
                {
                    timeForHints = true;
                }
            }

            return timeForHints;
        }

        /// <summary>
        /// Only player control can enable hints; under any other control both flags end up false.
        /// Outside the tutorial, match hints need swap input. In the tutorial, a MATCH_SET step
        /// always qualifies. A POWER_UP_SET step qualifies only for the net or trumpet powerup,
        /// with a powerup active and the input selection not yet validated. Each flag is also
        /// forced false when its settings are disabled.
        /// </summary>
        private void CheckHintsPossibility()
        {
            bool isPlayerControlState = _gameStateModel.Control == GameControlType.Player;
            bool isMatchControlState = false;
            bool isPowerUpControlState = false;

            if (isPlayerControlState)
            {
                bool isTutorialMode = _tutorialModel.IsTutorialMode;
                if (isTutorialMode)
                {
                    SGTutorial tutorialStep = _tutorialModel.TutorialStep;
                    TypeTutorial tutorialStepType = tutorialStep.type;
                    // Any other step type leaves both flags false.
                    switch (tutorialStepType)
                    {
                        case TypeTutorial.MATCH_SET:
                            // MATCH_SET sets the tutorial flag, not the match flag, because in
                            // tutorial mode TickEnter only checks NeedTutorialHints.
                            isPowerUpControlState = true;
                            break;
                        case TypeTutorial.POWER_UP_SET:
                            TypePower activePowerUp = tutorialStep.activePowerUp;
                            bool needShowHint = activePowerUp == TypePower.POWER_UP_NET ||
                                                activePowerUp == TypePower.POWER_UP_TRUMPET;
                            isPowerUpControlState = _powerUpModel.HasActivePowerUp && needShowHint &&
                                                    !_inputSelectionModel.IsValidated;
                            break;
                    }
                }
                else
                {
                    CoreInputType inputType = _coreProviderService.GetCoreInputType();
                    isMatchControlState = inputType == CoreInputType.Swap;
                }
            }

            HintsSettings hintsSettings = _gameSettingsModel.HintsSettings;
            _hintModel.NeedMatchHints = hintsSettings.IsEnabled ? isMatchControlState : false;

            HintsSettings tutorialSettings = _gameSettingsModel.TutorialHintsSettings;
            _hintModel.NeedTutorialHints = tutorialSettings.IsEnabled ? isPowerUpControlState : false;
        }

        #endregion
    }
}
