/*
 * Listens to two signals of the game core's event scope: input awaiting approval, and game
 * finished. Setup must run before either signal fires, because the handlers use the achievement
 * service that Setup fetches from the AppContext singleton. Clear removes both listeners and drops
 * the references, so the controller can be set up again for another game.
 */
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Services;
using Modules.App.Services.Game;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Data.Types.Enum.Input;
using m3core.v3.api;
using m3core.v3.type;

namespace Modules.States.InGame.Game
{
    /// <summary>
    /// Feeds the achievement counters from the game: each power-up the core applies, and the
    /// score of each finished level; the counters are saved when the level ends.
    /// </summary>
    public class GameAchievementController
    {
        /// <summary>
        /// Taken from AppContext in Setup; null before Setup and after Clear.
        /// </summary>
        private AchievementService _achievementService;

        private EventSignalScope _gameEventSignalScope;

        //==============================================================================================================
        // Constructors
        //==============================================================================================================

        public GameAchievementController()
        {
        }

        //==============================================================================================================
        // Setup & Clear methods
        //==============================================================================================================

        public void Setup(GameController gameController)
        {
            _achievementService = MonoSingleton<AppContext>.Instance.AchievementService;
            _gameEventSignalScope = gameController.GameEventSignalScope;

            // Power-up counts follow the moment the core asks to approve an input, so each such
            // request for a power-up adds one to the matching counter.
            _gameEventSignalScope.InputApprovingAwaitingSignal.AddListener(Game_InputApprovingAwaiting);
            _gameEventSignalScope.GameFinishedSignal.AddListener(Game_GameFinished);
        }

        /// <summary>
        /// Safe before Setup or twice.
        /// </summary>
        public void Clear()
        {
            if (_gameEventSignalScope != null)
            {
                _gameEventSignalScope.InputApprovingAwaitingSignal.RemoveListener(Game_InputApprovingAwaiting);
                _gameEventSignalScope.GameFinishedSignal.RemoveListener(Game_GameFinished);
            }

            _gameEventSignalScope = null;
            _achievementService = null;
        }

        //==============================================================================================================
        // Event handlers
        //==============================================================================================================

        private void Game_InputApprovingAwaiting(CoreInputType typeInput)
        {
            // Input types other than the three power-ups fall through the switch and count
            // nothing.
            switch (typeInput)
            {
                case CoreInputType.NetPowerUp:
                    _achievementService.ActivateTheDreamCatcher(1);
                    break;
                case CoreInputType.SnozzcumberPowerUp:
                    _achievementService.ActivateSnozzcumber(1);
                    break;
                case CoreInputType.FrobscottlePowerUp:
                    _achievementService.ActivateFrobscottle(1);
                    break;
            }
        }

        private void Game_GameFinished(ITarget target)
        {
            // The score comes from the target's USER_SCORE setting, and its collected value is
            // what is recorded for this level.
            var scoreSetting = target.findSetting(TypeTrSetting.USER_SCORE);
            // A target with no score setting records no score, but progress is still saved below.
            if (scoreSetting != null)
            {
                _achievementService.SetScoreByLevel(scoreSetting.collected);
            }

            // Runs for every finished game, whether won or lost.
            _achievementService.SaveSqProgress();
        }
    }
}
